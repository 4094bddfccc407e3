using VideoOS.RemoteClient.StartScreen.Properties;

namespace VideoOS.Configuration {
    internal abstract class ProductInfo {

        public const string Company = "Example Vendor Ltd";
        public const string Product = "Common Components";
        public const string Copyright = "Copyright © Example Vendor Ltd. All rights reserved";
        public const string Trademark = "";

        public const string Major = "8";
        public const string Minor = "0";
        public const string Build = "1306";
        public const string BuildDate = "2013-05-13T16:56:45+02:00";
        public const string Revision = "1";

        /// <summary>
        /// Equals Major.Minor.Build.Revision joined by dots (8, 0, 1306, 1), so keep it in step
        /// whenever one of those parts changes.
        /// </summary>
        public const string ProductVersion = "8.0.1306.1";
    }
}
