namespace VideoOS.Configuration
{
    internal abstract class ProductInfo
    {
        public const string Company = "";
        public const string Product = "VideoOS";
        public const string Copyright = "Copyright © Contoso Vision A/S. All rights reserved";
        public const string Trademark = "";
        public const string Major = "21";
        public const string Minor = "1";
        public const string Build = "2503";
        public const string BuildDate = "4/27/2023 9:29:52 AM";
        public const string Revision = "2";
        /// <summary>
        /// Kept by hand equal to Major.Minor.Build.Revision; nothing here derives it from them.
        /// </summary>
        public const string ProductVersion = "21.1.2503.2";
    }
}
