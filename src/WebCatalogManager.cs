/*
 * Downloads firmware catalogs over HTTP and keeps them in per-product dictionaries. UpdateCatalog
 * starts one background task that, for each product in the product list, replaces that product's
 * release and public beta lists with entries from GetEntrys, then reads the newest setup file name
 * through GetLatestSetup and raises OnCatalogUpdate. UpdatePrivateCatalog fetches one product's
 * private beta list on the caller's thread, sending Basic credentials. GetEntrys reads a
 * catalog.txt listing, turns each line into package and notes URIs, then calls getInfoString once
 * per entry to fill in the notes text. HaveConnection is cleared when a background update starts
 * and set by GetEntrys once any catalog line is read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;

namespace elriLix
{
	/// <summary>
	/// hasConnection carries HaveConnection as it stands when the background update ends, so it is
	/// false when no catalog line was read.
	/// </summary>
	public delegate void WebCatalogUpdateHandler(object sender, bool hasConnection);

	/// <summary>
	/// One catalog entry: the package and notes URIs on the server, or LocalPath for a package
	/// that is only on disk.
	/// </summary>
	public struct WebCatalogEntry
	{
		public Uri FileURI;
		public Uri InfoURI;
		/// <summary>
		/// Filled from the .txt notes file by the second pass in GetEntrys; empty when that
		/// download fails.
		/// </summary>
		public string InfoText;
		public string LocalPath;
	}

	public class WebCatalogManager
	{
		const string HOST = "content.firmware-downloads.example";
		const string CATALOG_FILE_NAME = "catalog.txt";

		/// <summary>
		/// The last background update; UpdateCatalog checks it so that only one fetch runs at a
		/// time.
		/// </summary>
		Task deviceTask;

		public event WebCatalogUpdateHandler OnCatalogUpdate;
		
		/// <summary>
		/// Keyed by product; each update removes a product's list and adds a freshly fetched one
		/// rather than merging the two.
		/// </summary>
		public Dictionary<ProductCode, List<WebCatalogEntry>> PublicReleases { get; private set; }
		public Dictionary<ProductCode, List<WebCatalogEntry>> PublicBetas { get; private set; }
		/// <summary>
		/// Filled only by UpdatePrivateCatalog, one product per call, and null until the first such
		/// call.
		/// </summary>
		public Dictionary<ProductCode, List<WebCatalogEntry>> PrivateBetas { get; private set; }

		/// <summary>
		/// Reset by UpdateCatalog before its task starts and set by GetEntrys whenever a catalog
		/// has at least one non-empty line, so a single reachable catalog is enough to make it
		/// true.
		/// </summary>
		public bool HaveConnection { get; private set; }

		public DateTime LatestSetupTimestamp { get; private set; }
		public Uri LatestSetupURI { get; private set; }
		public string LatestSetupFileName { get; private set; }

		public WebCatalogManager()
		{
			// These defaults stand until GetLatestSetup parses a setup line, so a null
			// LatestSetupURI means no setup was found.
			LatestSetupTimestamp	= DateTime.MinValue;
			LatestSetupURI			= null;
			LatestSetupFileName		= string.Empty;
		}

		/// <summary>
		/// Creates a new task and keeps the Public catalog up to date.
		/// </summary>
		public bool UpdateCatalog()
		{
			bool loginFailure = false;

			// A new fetch starts only when no task is queued or running, so a second call during a
			// fetch does nothing. The method returns true in both cases.
			if (deviceTask == null || deviceTask.IsCompleted)
			{
				HaveConnection = false;

				// The work runs on the thread pool, so OnCatalogUpdate handlers run on that
				// thread, not on the caller's.
				deviceTask = Task.Run(() =>
				{
					try
					{
						if (PublicBetas == null) { PublicBetas = new Dictionary<ProductCode, List<WebCatalogEntry>>(); }
						if (PublicReleases == null) { PublicReleases = new Dictionary<ProductCode, List<WebCatalogEntry>>(); }

						List<WebCatalogEntry> releases = new List<WebCatalogEntry>();
						List<WebCatalogEntry> betas = new List<WebCatalogEntry>();

						foreach (ProductCode prod in VEXProducts.VEXProductList)
						{
							if (PublicReleases.ContainsKey(prod)) { PublicReleases.Remove(prod); }
							if (PublicBetas.ContainsKey(prod)) { PublicBetas.Remove(prod); }

							// GetEntrys logs and absorbs its own download errors and returns
							// whatever entries it gathered, so one unreachable product does not
							// stop the loop; loginFailure is overwritten by the second call.
							releases = GetEntrys(VEXDirectorys.GetReleaseURLForProduct(prod), out loginFailure);
							betas = GetEntrys(VEXDirectorys.GetPublicBetaURLForProduct(prod), out loginFailure);

							PublicReleases.Add(prod, releases);
							PublicBetas.Add(prod, betas);
						}
					}
					catch (Exception ex)
					{
						VEXIQCDCLibWrapper.LogError(string.Format("Error getting RenteRo Catalogs. Error: {0}", ex));
					}

					// Kept in its own try so that the setup check and the event still run after a
					// catalog error.
					try
					{
						GetLatestSetup();
					}
					catch (Exception ex)
					{
						VEXIQCDCLibWrapper.LogError(string.Format("Error getting latest setup info. Error: {0}", ex));
					}

					//Fire event to signal that the catalog is updated.
					if (OnCatalogUpdate != null) { OnCatalogUpdate(this, HaveConnection); }
				});
			}

			return true;
		}

		/// <summary>
		/// Creates a new task and keeps the Private catalog up to date.
		/// </summary>
		/// <returns>Whether the catalog was retrieved without error</returns>
		public bool UpdatePrivateCatalog(ProductCode product, string username, string password)
		{
			bool result = true;
			bool loginFailure = false;

			if (PrivateBetas == null) { PrivateBetas = new Dictionary<ProductCode, List<WebCatalogEntry>>(); }
			
			try
			{
				List<WebCatalogEntry> newBetas = new List<WebCatalogEntry>();

				if (PrivateBetas.ContainsKey(product)) { PrivateBetas.Remove(product); }
				
				// The stored password is decrypted with a token before being sent as Basic
				// credentials to both the catalog and every notes file.
				newBetas = GetEntrys(VEXDirectorys.GetPrivateBetaURLForProduct(product), out loginFailure, username, Encryption.Decrypt(password, VEXIQCDCLibWrapper.GetToken((int)WinVEXUtilityToken.UPGRADE_PASS)));
				
				PrivateBetas.Add(product, newBetas);
			}
			catch (Exception ex)
			{
				result = false;
				VEXIQCDCLibWrapper.LogError(string.Format("Error getting RenteRo Catalogs. Error: {0}", ex));
			}

			// GetEntrys sets this flag for any failure while fetching or reading the catalog, not
			// just a refused login, so result becomes false even though no exception reached this
			// method.
			if (loginFailure)
			{
				result = false;
				VEXIQCDCLibWrapper.LogError(string.Format("Login for Private betas failed."));
			}

			return result;
		}

		private string GetLatestSetup()
		{
			string infoText = string.Empty;
			string setupURI = VEXDirectorys.GetSetupURL() + CATALOG_FILE_NAME;

			VEXIQCDCLibWrapper.LogInfo(string.Format("Getting catalog file from: {0}", setupURI));

			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(setupURI);
			request.Accept = "text/html, application/xhtml+xml, */*";
			request.Referer = "http://content.firmware-downloads.example/";
			request.UserAgent = "Mozilla/5.0 (compatible; MSIE 10.0; Windows NT 6.2; Trident/6.0)";
			request.Host = HOST;
			if (!elriLix.Properties.Settings.Default.AutoProxy)
			{
				request.Proxy = new WebProxy(elriLix.Properties.Settings.Default.ProxyURI);
			}

			try
			{
				using (WebResponse response = request.GetResponse())
				{
					using (Stream stream = response.GetResponseStream())
					{
						using (StreamReader sr = new StreamReader(stream))
						{
							// Only the first non-empty line is read, as the newest setup.
							string[] entrys = sr.ReadToEnd().Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
							if (entrys != null && entrys.Length > 0)
							{
								string[] entryInfo;
								DateTime dateTime;
								entryInfo = entrys[0].Split('_');

								if (entryInfo.Length > 1)
								{
									// The piece after the first underscore must start with eight
									// date digits followed by four more characters, as in
									// name_yyyyMMdd.exe, where Remove(8,4) drops .exe. A shorter
									// piece makes Remove throw, which the catch below logs. A line
									// with no underscore or a bad date leaves the previous values.
									if (DateTime.TryParseExact(entryInfo[1].Remove(8,4), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out dateTime))
									{
										LatestSetupTimestamp = dateTime;
										LatestSetupURI = new Uri(VEXDirectorys.GetSetupURL() + entrys[0]);
										LatestSetupFileName = entrys[0];
									}
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				VEXIQCDCLibWrapper.LogError(string.Format("Error getting Setup File List. Base URI: {0} Error: {1}", setupURI, ex));
			}

			return infoText;
		}

		private List<WebCatalogEntry> GetEntrys(string baseURI, out bool loginFailure, string userName="", string password="")
		{
			// baseURI must end with a separator, since file names are appended to it directly.
			string catalogURI = baseURI + CATALOG_FILE_NAME;
			loginFailure = false;

			VEXIQCDCLibWrapper.LogInfo(string.Format("Getting catalog file from: {0}", catalogURI));

			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(catalogURI);
			request.Accept = "text/html, application/xhtml+xml, */*";
			request.Referer = "http://content.firmware-downloads.example/";
			request.UserAgent = "Mozilla/5.0 (compatible; MSIE 10.0; Windows NT 6.2; Trident/6.0)";
			request.Host = HOST;
			if (string.IsNullOrEmpty(userName))
			{
				request.UseDefaultCredentials = true;
			}
			else
			{
				// Basic authentication sends user:password as ISO-8859-1 bytes in Base64, so user
				// a with password b sends YTpi; PreAuthenticate asks for the header on later
				// requests too.
				request.Headers.Add("Authorization", "Basic " + Convert.ToBase64String(Encoding.GetEncoding("ISO-8859-1").GetBytes(userName + ":" + password)));
				request.PreAuthenticate = true;
			}

			List<WebCatalogEntry> entries = new List<WebCatalogEntry>();
			List<WebCatalogEntry> returnEntries = new List<WebCatalogEntry>();

			if (!elriLix.Properties.Settings.Default.AutoProxy)
			{
				request.Proxy = new WebProxy(elriLix.Properties.Settings.Default.ProxyURI);
			}

			try
			{
				using (WebResponse response = request.GetResponse())
				{
					using (Stream stream = response.GetResponseStream())
					{
						using (StreamReader sr = new StreamReader(stream))
						{
							string[] contents = sr.ReadToEnd().Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
							foreach (string content in contents)
							{
								HaveConnection = true;
								string entryName = content;
								// A line is either a bare name or name,yyyyMMdd; with a comma, the
								// name is the part before the first comma, whatever the date
								// parses to.
								if (content.Contains(","))
								{
									//Get the timestamp for the file.
									string[] entryInfo = content.Split(',');
									DateTime dateTime;

									if (entryInfo.Length > 1 && DateTime.TryParseExact(entryInfo[1], "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out dateTime))
									{
										//Skip entries dated later than the creation date of this program's build.
										DateTime currentDateTime = File.GetCreationTime(Assembly.GetExecutingAssembly().Location);
										// Only whole days are compared, so an entry dated the same
										// day the assembly file was created is kept and one dated
										// the next day is skipped; an unparsable date keeps the
										// entry.
										if (dateTime.Date > currentDateTime.Date)
										{
											continue;
										}
									}
									
									entryName = entryInfo[0];
								}

								WebCatalogEntry entry = default(WebCatalogEntry);
								// Each entry name gives two files beside the catalog: the firmware
								// image (.rentero) and its notes (.txt).
								entry.FileURI = new Uri(baseURI + entryName + ".rentero");
								entry.InfoURI = new Uri(baseURI + entryName + ".txt");
								entries.Add(entry);
							}
						}
					}
				}
			}

			catch (Exception ex)
			{
				VEXIQCDCLibWrapper.LogError(string.Format("Error getting Info string. Base URI: {0} Error: {1}", baseURI, ex));
				// Entries collected before the error are still returned below.
				loginFailure = true;
			}

			// Notes are fetched in a second pass, one request per entry, with the same
			// credentials; a failed fetch leaves InfoText empty rather than dropping the entry.
			foreach (WebCatalogEntry uri in entries)
			{
				WebCatalogEntry entry = default(WebCatalogEntry);
				entry.FileURI = uri.FileURI;
				entry.InfoURI = uri.InfoURI;

				entry.InfoText = getInfoString(uri.InfoURI.AbsoluteUri, userName, password);
				returnEntries.Add(entry);
			}

			return returnEntries;
		}

		private string getInfoString(string uri, string username = "", string password = "")
		{
			string contents = string.Empty;
			
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
			request.Accept = "text/html, application/xhtml+xml, */*";
			request.Referer = "http://content.firmware-downloads.example/";
			request.UserAgent = "Mozilla/5.0 (compatible; MSIE 10.0; Windows NT 6.2; Trident/6.0)";
			request.Host = HOST;
			if (string.IsNullOrEmpty(username))
			{
				request.UseDefaultCredentials = true;
			}
			else
			{
				request.Headers.Add("Authorization", "Basic " + Convert.ToBase64String(Encoding.GetEncoding("ISO-8859-1").GetBytes(username + ":" + password)));
				request.PreAuthenticate = true;
			}

			if (!elriLix.Properties.Settings.Default.AutoProxy)
			{
				request.Proxy = new WebProxy(elriLix.Properties.Settings.Default.ProxyURI);
			}

			try
			{
				using (WebResponse response = request.GetResponse())
				{
					using (Stream stream = response.GetResponseStream())
					{
						using (StreamReader sr = new StreamReader(stream))
						{
							// The whole body is returned as is; on any error the empty string set
							// above is returned after logging.
							contents = sr.ReadToEnd();
						}
					}
				}
			}
			catch (Exception ex)
			{
				VEXIQCDCLibWrapper.LogError(string.Format("Error getting Info string. URI: {0} Error: {1}", uri, ex));
			}

			return contents;
		}
	}
}
