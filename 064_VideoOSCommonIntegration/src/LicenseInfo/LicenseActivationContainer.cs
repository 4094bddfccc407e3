using System;
using Newtonsoft.Json;

namespace VideoOS.Common.Integration.LicenseInfo
{
    /// <summary>
    /// The request container
    /// </summary>
    public sealed class LicenseActivationContainer
    {
        /// <summary>
        /// Leaves both properties null; the JSON serializer fills them.
        /// </summary>
        public LicenseActivationContainer()
        {
            // Used for Json deserialize
        }

        public LicenseActivationContainer(string licenseRequestFile)
        {
            // Empty input is rejected like null.
            if (string.IsNullOrEmpty(licenseRequestFile))
            {
                throw new ArgumentNullException(nameof(licenseRequestFile));
            }

            this.LicenseRequestFile = licenseRequestFile;
            // Origin is always set to "Vms" when built from a request file.
            this.Origin = "Vms";
        }

        /// <summary>
        /// The base64-encoded request to be activated
        /// </summary>
        [JsonProperty("licenserequestfile")]
        public string LicenseRequestFile { get; set; }

        /// <summary>
        /// The origin of the request
        /// </summary>
        [JsonProperty("origin")]
        public string Origin { get; set; }
    }
}
