using System;
using Newtonsoft.Json;

namespace VideoOS.Common.Integration.LicenseInfo
{
    /// <summary>
    /// The request container
    /// </summary>
    public sealed class LicenseRequestContainer
    {
        public LicenseRequestContainer()
        {
            // Used for Json deserialize
        }

        public LicenseRequestContainer(string licenseRequest)
        {
            if (string.IsNullOrEmpty(licenseRequest))
            {
                throw new ArgumentNullException(nameof(licenseRequest));
            }

            // The request text is UTF-8 encoded and then base64 encoded before sending. For
            // example, "ab" becomes "YWI=".
            this.LicenseRequest = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(licenseRequest));
        }

        public LicenseRequestContainer(string licenseRequest, string integrationData)
            :this(licenseRequest)
        {
            // IntegrationData may be null; it is stored as given.
            this.IntegrationData = integrationData;
        }

        /// <summary>
        /// The base64-encoded request that is to be sent to the license service
        /// </summary>
        [JsonProperty("licenseRequest")]
        public string LicenseRequest { get; set; }

        /// <summary>
        /// Optional data that is sent by the integration
        /// </summary>
        [JsonProperty("integrationData")]
        public string IntegrationData { get; set; }
    }
}
