using Newtonsoft.Json;

namespace VideoOS.Common.Integration.LicenseInfo
{
    /// <summary>
    /// Model for licensing request response
    /// </summary>
    public sealed class LicenseResponseContainer
    {
        /// <summary>
        /// Response license file. Empty in case of request failure.
        /// </summary>
        [JsonProperty("licenseFile")]
        public string LicenseFile { get; set; }

        /// <summary>
        /// Request status. E.g Success
        /// </summary>
        [JsonProperty("status")]
        public string Status { get; set; }

        /// <summary>
        /// Order code of the software license
        /// </summary>
        [JsonProperty("softwareLicenseCode")]
        public string SoftwareLicenseCode { get; set; }

        /// <summary>
        /// Error message in case of failure
        /// </summary>
        [JsonProperty("errorMessage", NullValueHandling = NullValueHandling.Ignore)]
        public string ErrorMessage { get; set; }
    }
}
