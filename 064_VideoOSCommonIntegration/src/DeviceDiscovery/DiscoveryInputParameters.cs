using Newtonsoft.Json;

// Ignore Spelling: cgi, Json, Ver

namespace VideoOS.Common.Integration.DeviceDiscovery
{
    /// <summary>
    /// Represents input parameters to Device Discovery.
    /// </summary>
    /// <remarks>
    /// Starting from MeltaLio VMS - 2022 R1 version,
    /// the server supports HTTPS with any port and HTTP for known ports, and we can not select the default HTTP port anymore.
    /// So, in order to success detect the device via HTTP additionally to the default HTTPS port,
    /// it was necessary to implement the setting the HTTPS port parameter that allow communication with a specific devices.
    /// </remarks>
    public class DiscoveryInputParameters
    {
        #region Static Properties

        /// <summary>
        /// (JSON de-serializer must be able to create an instance from the .ctor.)
        /// </summary>
        public static DiscoveryInputParameters Empty => new DiscoveryInputParameters();

        #endregion Static Properties

        // Properties supported by the caller to influence Discovery behavior
        /// <summary>
        /// Gets/sets the HTTPS port being used to connect to the device(s) that is(are) being discovered.
        /// </summary>
        [JsonProperty("HttpsPort")]
        public uint? HttpsPort { get; set; }

        /// <summary>
        /// Gets/sets whether to detect factory-default devices as well as previously discovered devices.
        /// </summary>
        [JsonProperty("DetectFactoryDefault")]
        public bool? DetectFactoryDefault { get; set; }

        /// <summary>
        /// Gets/sets whether to save the HTTPS setting in cache for faster discovery of the device in the future.
        /// </summary>
        [JsonProperty("CacheHttpsSettings")]
        public bool? CacheHttpsSettings { get; set; }

        /// <summary>
        /// Gets/sets whether the recording server registration should be verified.
        /// </summary>
        [JsonProperty("CheckRecorderRegistration")]
        public bool? CheckRecorderRegistration { get; set; }

        /// <summary>
        /// Gets/sets the version of JSON-formatted parameters. (For example, if version 1 vs. version 2.)
        /// </summary>
        [JsonProperty("Ver")]
        public uint? Version { get; set; }

        #region Methods
        /// <summary>
        /// Serializes this to a JSON-formatted string.
        /// </summary>
        public string ToJson()
        {
            // Null properties are left out, so only the options the caller set reach the device;
            // for example, setting just HttpsPort 443 yields {"HttpsPort":443}.
            return JsonConvert.SerializeObject(this, new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore
            });
        }

        /// <summary>
        /// Create an object instance by de-serializing it from a JSON-formatted string.
        /// </summary>
        public static DiscoveryInputParameters FromJson(string json)
        {
            // Missing properties stay null, which callers must treat as not specified.
            return JsonConvert.DeserializeObject<DiscoveryInputParameters>(json);
        }

        #endregion
    }
}
