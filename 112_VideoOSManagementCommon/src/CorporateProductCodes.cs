namespace VideoOS.Management.Common
{
    /// <summary>
    /// Maps product SKUs to numeric product codes.
    /// </summary>
    public static class CorporateProductCodes
    {
        /// <summary>
        /// Gets the corporate product code given a corporate SKU.
        /// </summary>
        /// <param name="productSku">The corporate product SKU.</param>
        /// <returns>Returns a corporate product code or 0 if it is not a valid product SKU.</returns>
        public static int GetProductCode(string productSku)
        {
            if (productSku == null) { throw new System.ArgumentNullException("productSku"); }
            // Comparison ignores case, so "xpco" and "XPCO" both map to 600. Surrounding
            // whitespace is not trimmed and causes a miss.
            if (productSku.Equals("XPLL", System.StringComparison.OrdinalIgnoreCase))
            {
                return 421;
            }
            if (productSku.Equals("XPLA", System.StringComparison.OrdinalIgnoreCase))
            {
                return 422;
            }
            if (productSku.Equals("XPESPLUS", System.StringComparison.OrdinalIgnoreCase))
            {
                return 440;
            }
            if (productSku.Equals("XPEXPLUS", System.StringComparison.OrdinalIgnoreCase))
            {
                return 460;
            }
            if (productSku.Equals("XPPPLUS", System.StringComparison.OrdinalIgnoreCase))
            {
                return 480;
            }
            if (productSku.Equals("XPET", System.StringComparison.OrdinalIgnoreCase))
            {
                return 500;
            }
            if (productSku.Equals("XPCO", System.StringComparison.OrdinalIgnoreCase))
            {
                return 600;
            }
            // An unknown SKU returns 0 rather than throwing; callers must treat 0 as not found.
            return 0;
        }
    }
}
