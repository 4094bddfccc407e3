namespace VideoOS.Common
{
    /// <summary>
    /// Define meta properties of the build
    /// </summary>    
    internal static class ProductInfo
    {
        /// <summary>
        /// Product name
        /// </summary>    
        public const string Product = "VideoOS";
        /// <summary>
        /// ProductLine GUID
        /// </summary>    
        public const string ProductLine = "83A8680E-30B1-46d7-8FD2-CB3D0BF7DB9E";
        /// <summary>
        /// Placeholder, not used
        /// </summary>
        public const string SubProduct = "";
    }
}
