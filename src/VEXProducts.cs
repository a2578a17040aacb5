/*
 * Maps a numeric product ID and hardware version to a ProductCode, and lists the supported codes.
 */
namespace elriLix
{
    public enum ProductCode { IQ, IQ_V2, Unkown }

    public static class VEXProducts
    {
        private const int PRODUCT_ID_IQ = 1;

        /// <summary>
        /// Only product ID 1 is recognised. Hardware version 1 gives IQ and 2 gives IQ_V2; any
        /// other version, or any other product ID, gives Unkown.
        /// </summary>
        public static ProductCode GetProdCode(int productID, int hardwareVersion)
        {
            if (productID == PRODUCT_ID_IQ)
            {
                if (hardwareVersion == 1)
                {
                    return ProductCode.IQ;
                }
                else if (hardwareVersion == 2)
                {
                    return ProductCode.IQ_V2;
                }
                else
                {
                    return ProductCode.Unkown;
                }
            }
            return ProductCode.Unkown;

        }

        /// <summary>
        /// Casts the enum to its integer value and passes it to the int overload.
        /// </summary>
        public static ProductCode GetProdCode(VEXIQCDCLibWrapper.VEX_ProductIDs productID, int hardwareVersion)
        {
            return GetProdCode((int)productID, hardwareVersion);
        }

        public static ProductCode[] VEXProductList = new ProductCode[] { ProductCode.IQ, ProductCode.IQ_V2 };
    }
}
