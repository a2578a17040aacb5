/*
 * Builds lists of help-file entries either from an online catalog text file or from the files in a
 * local folder. Both use the same naming rule: an underscore-separated name whose first two groups
 * are integers giving the HelpFileIDs value and the version. In both cases FileURI points into the
 * Help folder under the public base address, not at a local file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.IO;

namespace elriLix
{
    public enum HelpFileIDs { RenteRoUtil_Help }

    /// <summary>
    /// One help file: its name, online location, version and ID. ID is cast from the parsed integer
    /// without a range check, so it can hold values outside HelpFileIDs.
    /// </summary>
    public class HelpFileEntry
    {
        public string FileName;
        public Uri FileURI;
        public int Version;
        public HelpFileIDs ID;
    }

    public class VEXHelpFiles
    {
        const string HOST = @"content.firmware-cdn.example";
        const string CATALOG_FILE_NAME = @"catalog.txt";

        /// <summary>
        /// Downloads and parses the catalog. Network or read failures are logged and the entries
        /// collected so far are returned, so the result can be empty but is not null.
        /// </summary>
        public static HelpFileEntry[] GetOnlineHelpFileList()
        {
            string root = VEXDirectorys.PUBLIC_URI + @"Help/";
            string uri = root + CATALOG_FILE_NAME;

            List<HelpFileEntry> retVal = new List<HelpFileEntry>();
            VEXIQCDCLibWrapper.LogInfo(string.Format("Getting help catalog file from: {0}", uri));
            HttpWebRequest myReq = (HttpWebRequest)WebRequest.Create(uri);
            myReq.Accept = @"text/html, application/xhtml+xml, */*";
            myReq.Referer = @"http://content.firmware-cdn.example/";
            myReq.UserAgent = @"Mozilla/5.0 (compatible; MSIE 10.0; Windows NT 6.2; Trident/6.0)";
            myReq.Host = HOST;

            myReq.UseDefaultCredentials = true;
            if (!elriLix.Properties.Settings.Default.AutoProxy)
            {
                myReq.Proxy = new WebProxy(elriLix.Properties.Settings.Default.ProxyURI);
            }

            try
            {
                using (WebResponse response = myReq.GetResponse())
                {
                    using (Stream stream = response.GetResponseStream())
                    {
                        using (StreamReader sr = new StreamReader(stream))
                        {
                            // Lines must end in CRLF; with bare LF endings the whole text reads as
                            // a single line.
                            string[] files = sr.ReadToEnd().Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                            foreach (string s in files)
                            {
                                // Lines starting with '#' are comments and are skipped.
                                if (s.StartsWith("#"))
                                {
                                    continue;
                                }
                                string[] info = s.Split(new char[] { '_' });
                                // Example: "0_3_Guide.pdf" gives ID 0 (RenteRoUtil_Help), version
                                // 3, and a URI of the Help root plus the whole line. A line with
                                // three or more groups whose first two are not integers is dropped
                                // without logging; only lines with fewer groups are logged.
                                if (info != null && info.Length > 2)
                                {
                                    int id = 0; int version = 0;
                                    if (int.TryParse(info[0], out id) && int.TryParse(info[1], out version))
                                    {
                                        HelpFileEntry entry = new HelpFileEntry();
                                        entry.FileName = s;
                                        entry.FileURI = new Uri(root + entry.FileName);
                                        entry.Version = version;
                                        entry.ID = (HelpFileIDs)id;
                                        retVal.Add(entry);
                                    }
                                }
                                else
                                {
                                    VEXIQCDCLibWrapper.LogError(string.Format("Error Reading help catalog. Invalid line: {0}", s));
                                }

                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                VEXIQCDCLibWrapper.LogError(string.Format("Error getting Help File List. Base URI: {0} Error: {1}", uri, ex));
            }

            return retVal.ToArray();
        }

        /// <summary>
        /// Returns null when the folder is missing, but an empty array when none of its files
        /// match. Only files directly in the folder are read, each by the catalog's naming rule.
        /// </summary>
        public static HelpFileEntry[] ParseFolder(string folder)
        {
            List<HelpFileEntry> retVal = new List<HelpFileEntry>();
            string root = VEXDirectorys.PUBLIC_URI + @"Help/";
            if (!Directory.Exists(folder))
            {
                return null;
            }
            string[] files = Directory.GetFiles(@folder);
            foreach (var f in files)
            {
                var fileName = Path.GetFileName(f);
                string[] info = fileName.Split(new char[] { '_' });
                if (info != null && info.Length > 2)
                {
                    int id = 0; int version = 0;
                    if (int.TryParse(info[0], out id) && int.TryParse(info[1], out version))
                    {
                        HelpFileEntry entry = new HelpFileEntry();
                        entry.FileName = fileName;
                        // The URI is built from the online Help root and the file name, not from
                        // the local path f.
                        entry.FileURI = new Uri(root + entry.FileName);
                        entry.Version = version;
                        entry.ID = (HelpFileIDs)id;
                        retVal.Add(entry);
                    }
                }
                else
                {
                    VEXIQCDCLibWrapper.LogError(string.Format("Error Reading help catalog. Invalid line: {0}", fileName));
                }
            }

            return retVal.ToArray();
        }
    }
}
