namespace VideoOS.Configuration
{
    internal abstract class ProductInfo
    {
        public const string Company = "";
        public const string Product = "VideoOS";
        public const string Copyright = "Copyright © Example Corp. All rights reserved";
        public const string Trademark = "";

        public const string Major = "9";
        public const string Minor = "0";
        public const string Build = "764";
        public const string BuildDate = "2014-09-12T09:10:50+02:00";
        public const string Revision = "2";

        /// <summary>
        /// Each part of this string matches Major, Minor, Build and Revision above; keep them in
        /// step when any one changes.
        /// </summary>
        public const string ProductVersion = "9.0.764.2";
    }
}
