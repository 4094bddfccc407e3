using System.Collections.ObjectModel;

namespace VideoOS.SoftwareManager.Core.Utils
{
    public static class OEMUtils
    {
        /// <summary>
        /// A read only list of supported valid names for local packages
        /// ordered by precedence
        /// </summary>
        public static ReadOnlyCollection<string> LocalPackageValids
        {
            // A new collection on each call; order is precedence, first name highest.
            get { return new ReadOnlyCollection<string>(new[] { "MeltaLio", "VideoOS", "Video Device Pack" }); }
        }

        /// <summary>
        /// The name should be modified to the supplier of the SM solution
        /// </summary>
        public static readonly string CompanyName = "Calbevia";
        public static readonly string ProductName = "Calbevia Software Manager";
        /// <summary>
        /// Namespace expected in package.xml files; changing it breaks existing packages.
        /// </summary>
        public static readonly string PackageXmlNamespace = "urn:calbevia-systems";

    }
}
