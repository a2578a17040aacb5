/*
 * Provides static lookups of local folder paths and download base addresses per ProductCode. The
 * public getters use one "IQ/" folder for both IQ and IQ_V2, while the private getters give IQ_V2
 * its own folder. Any other product code yields an empty string.
 */
using System;

namespace elriLix
{
    public static class VEXDirectorys
    {
        public const string PUBLIC_BETA_URI = @"https://content.firmware-cdn.example/rentero/public_beta/";
        public const string PUBLIC_URI = @"https://content.firmware-cdn.example/rentero/public/";
        public const string PRIVATE_BETA_URI = @"https://content.firmware-cdn.example/rentero/private/";
        public const string RenteRoUTIL_SETUP_URI = @"https://content.firmware-cdn.example/rentero/public/VEXUtility/";

        public static string GetFolderForSetup(string baseFolder)
        {
            // Path.Combine keeps the trailing '/', so the result ends as a folder path.
            return (System.IO.Path.Combine(baseFolder, "Installs/"));
        }

        public static string GetHelpFolderPath(string baseFolder)
        {
            return (System.IO.Path.Combine(baseFolder, "Help/"));

        }

        /// <summary>
        /// Returns the setup base constant unchanged.
        /// </summary>
        public static string GetSetupURL()
        { return RenteRoUTIL_SETUP_URI; }

        #region Public Data
        public static string GetPublicFolderForProduct(string baseFolder, ProductCode product)
        {
            if (product == ProductCode.IQ || product == ProductCode.IQ_V2)
            {
                return (System.IO.Path.Combine(baseFolder, "IQ/"));
            }
            return String.Empty;
        }

        public static string GetReleaseURLForProduct(ProductCode product)
        {
            if (product == ProductCode.IQ || product == ProductCode.IQ_V2)
            {
                // Path.Combine is applied to an address here. Each base constant ends in '/', so
                // it appends the segment without inserting a backslash, giving the constant
                // followed by "IQ/".
                return System.IO.Path.Combine(PUBLIC_URI, "IQ/");
            }
            return String.Empty;
        }
        #endregion

        #region Public Beta Data
        public static string GetPublicBetaURLForProduct(ProductCode product)
        {
            if (product == ProductCode.IQ || product == ProductCode.IQ_V2)
            {
                // Uses the same shared "IQ/" segment for both products as the release address
                // does.
                return System.IO.Path.Combine(PUBLIC_BETA_URI, "IQ/");
            }
            return String.Empty;
        }
        #endregion

        #region Private Data
        /// <summary>
        /// Unlike the public getters, this one gives IQ_V2 its own "IQ_V2/" subfolder.
        /// </summary>
        public static string GetPrivateFolderForProduct(string baseFolder, ProductCode product)
        {
            if (product == ProductCode.IQ)
            {
                return (System.IO.Path.Combine(baseFolder, "IQ/"));
            }
            if (product == ProductCode.IQ_V2)
            {
                return (System.IO.Path.Combine(baseFolder, "IQ_V2/"));
            }
            return String.Empty;
        }
        #endregion

        #region Private Beta Data
        /// <summary>
        /// Splits private beta addresses by product in the same way as GetPrivateFolderForProduct.
        /// </summary>
        public static string GetPrivateBetaURLForProduct(ProductCode product)
        {
            if (product == ProductCode.IQ)
            {
                return System.IO.Path.Combine(PRIVATE_BETA_URI, "IQ/");
            }
            if (product == ProductCode.IQ_V2)
            {
                return System.IO.Path.Combine(PRIVATE_BETA_URI, "IQ_V2/");
            }
            return String.Empty;
        }
        #endregion
    }
}
