using System.Diagnostics;

namespace VideoOS.Common.Integration.LicenseInfo
{
    /// <summary>
    /// Hold numbert of device channels and license details
    /// </summary>
    [DebuggerDisplay("FeedInformation: {TypeName}")]
    public class FeedLicenseInformation
    {
        /// <summary>
        /// Name of the device channel type
        /// </summary>
        public string TypeName { get; private set; }

        /// <summary>
        /// Number of available license feeds
        /// </summary>
        public int Available { get; set; }

        /// <summary>
        /// Number of used license feeds
        /// </summary>
        public int Used { get; set; }

        /// <summary>
        /// Number of license feeds provied byt temporary licenses
        /// </summary>
        public int Temporary { get; set; }

        /// <summary>
        /// Number fo expired license feeds
        /// </summary>
        public int Expired { get; set; }

        /// <summary>
        /// Number pf missing license feeds
        /// </summary>
        public int Missing { get; set; }

        /// <summary>
        /// Create a FeedLicenseInformation instance
        /// </summary>
        /// <param name="typeName">Device channel type name</param>
        public FeedLicenseInformation(string typeName)
        {
            TypeName = typeName;
        }
    }
}
