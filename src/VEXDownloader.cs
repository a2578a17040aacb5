/*
 * Streams one HTTP resource to a file, exposing progress and a cancel flag through static members,
 * so only one download's state is tracked at a time. quickDownload configures the request, adding
 * Basic authentication built from a decrypted password when a username is given. It then deletes
 * any existing destination and copies the response in 50 KB chunks while updating PercentDone.
 * AbortDownload sets the flag that the copy loop checks after each chunk.
 */
using System;
using System.Linq;
using System.Text;
using System.Net;
using System.Security.Cryptography;
using System.IO;
using System.Windows.Forms;

namespace elriLix
{
    public enum WinVEXUtilityToken { UPGRADE_PASS = 1 }

    public class VEXDownloader
    {
        /// <summary>
        /// This flag is static and reset at the start of each quickDownload, so an AbortDownload
        /// call made before a download begins does not affect it.
        /// </summary>
        private static bool abort = false;
        public static int PercentDone { private set; get; }

        public static void AbortDownload()
        {
            abort = true;
        }

        public static bool quickDownload(string srcURL, string destFile, string username="", string password="")
        {
            abort = false;

            VEXIQCDCLibWrapper.LogInfo(string.Format("Getting catalog file from: {0}", srcURL));
            HttpWebRequest myReq = (HttpWebRequest)WebRequest.Create(srcURL);
            myReq.Accept = @"text/html, application/xhtml+xml, */*";
            myReq.Referer = @"http://content.firmware-cdn.example/";
            myReq.UserAgent = @"Mozilla/5.0 (compatible; MSIE 10.0; Windows NT 6.2; Trident/6.0)";
            myReq.Host = @"content.firmware-cdn.example";
            if (string.IsNullOrEmpty(username))
            {
                myReq.UseDefaultCredentials = true;
            }
            else
            {
                // The stored password is decrypted with the key string from GetToken. The code
                // then encodes "username:password" as ISO-8859-1 bytes in Base64.
                myReq.Headers.Add("Authorization", "Basic " +
           Convert.ToBase64String(System.Text.Encoding.GetEncoding("ISO-8859-1").GetBytes(
           username + ":" + Encryption.Decrypt(password, VEXIQCDCLibWrapper.GetToken((int)WinVEXUtilityToken.UPGRADE_PASS)))));
            }

            // When the AutoProxy setting is false, ProxyURI from settings becomes the request's
            // proxy.
            if (!elriLix.Properties.Settings.Default.AutoProxy)
            {
                myReq.Proxy = new WebProxy(elriLix.Properties.Settings.Default.ProxyURI);
            }

            // If an earlier file cannot be deleted, the error is logged and false is returned
            // before any request is sent.
            if (File.Exists(destFile))
            {
                try
                {
                    File.Delete(destFile);
                }
                catch (Exception ex)
                {
                    VEXIQCDCLibWrapper.LogError(string.Format("Trying to download file: {0} from {1} Could not delete old file. Error: {2}", destFile, srcURL, ex));
                    return false;
                }
            }

            DateTime start = DateTime.Now;
            PercentDone = 0;
            try
            {
                using (WebResponse response = myReq.GetResponse())
                {
                    using (Stream stream = response.GetResponseStream())
                    {
                        using (FileStream fs = File.Create(destFile))
                        {
                            byte[] buffer = new byte[1024 * 50]; //50k
                            int count = stream.Read(buffer, 0, buffer.Length);
                            long readCount = count;

                            while (count > 0)
                            {
                                fs.Write(buffer, 0, count);
                                count = stream.Read(buffer, 0, buffer.Length);
                                readCount += count;
                                // ContentLength is -1 when the response gives no length, which
                                // leaves PercentDone at 0. With a length, 100000 of 200000 bytes
                                // gives 50.
                                if (response.ContentLength > 0)
                                    PercentDone = (int)(((double)readCount / response.ContentLength) * 100);

                                // An abort returns false after the current chunk is written,
                                // leaving the partial file on disk.
                                if (abort) { return false; }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                VEXIQCDCLibWrapper.LogError(string.Format("Error getting Info string. Base URI: {0} Error: {1}", srcURL, ex));
                return false;
            }
            VEXIQCDCLibWrapper.LogInfo(string.Format("Total Download Time: {0}", (DateTime.Now - start)));

            return true;
        }
    }
}
