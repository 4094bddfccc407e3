using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

// Ignore Spelling: cgi, Json

namespace VideoOS.Common.Integration.DeviceDiscovery
{
    /// <summary>
    /// Represents output parameters from Device Discovery, including the outcome of the request to discover/configure a device.
    /// (Parameters will be empty in the case of successful discovery using device defaults.)
    /// </summary>
    /// <remarks>
    /// Starting from MeltaLio VMS - 2022 R1 version,
    /// the server supports HTTPS with any port and HTTP for known ports, and we can not select the default HTTP port anymore.
    /// So, in order to success detect the device via HTTP additionally to the default HTTPS port,
    /// it was necessary to implement the setting the HTTPS port parameter that allow communication with a specific devices.
    /// </remarks>
    public class DiscoveryOutputParameters
    {
        /// <summary>
        /// These strings are the wire values of the JSON "Error" property; changing one breaks
        /// readers that expect the old text.
        /// </summary>
        private const string OutParamsErrorNoUser = "NoUser";
        private const string OutParamsErrorNoDefaultPassword = "NoDefaultPassword";
        private const string OutParamsErrorResultTooLong = "ResultTooLong";
        private const string OutParamsErrorGetInfo2NotSupported = "GetInfo2NotSupported";
        private const string OutParamsErrorHttpsPortInParamNotSupported = "HttpsPortInParamNotSupported";

        #region Static Properties

        /// <summary>
        /// (JSON de-serializer must be able to create an instance from the .ctor.)
        /// </summary>
        public static DiscoveryOutputParameters Empty => new DiscoveryOutputParameters();

        #endregion Static Properties

        /// <summary>
        /// Reflect if the HTTPS port is set correctly, true if Yes, false if No
        /// </summary>
        [JsonProperty("HttpsPortSet")]
        public bool? HttpsPortSet { get; set; }

        /// <summary>
        /// Gets/sets the admin user name. Null on failure.
        /// </summary>
        [JsonProperty("AdminUserName")]
        public string AdminUserName { get; set; }

        /// <summary>
        /// Gets then pre-configuration status on success.
        /// </summary>
        [JsonProperty("PreConfigSupported")]
        public bool PreConfigurationSupported { get; set; }

        /// <summary>
        /// Gets firmware upgrade code on success.
        /// </summary>
        [JsonProperty("StatusCode")]
        public string FirmwareUpgradeStatusCode { get; set; }

        /// <summary>
        /// Gets percentage completion of firmware upgrade on success.
        /// </summary>
        [JsonProperty("Completion")]
        public string FirmwareUpgradeStatusProgress { get; set; }

        /// <summary>
        /// Gets new firmware version on success.
        /// </summary>
        [JsonProperty("NewFirmwareVersion")]
        public string NewFirmwareVersion { get; set; }

        /// <summary>
        /// Gets the Recording Server address from driver.
        /// </summary>
        [JsonProperty("RecorderAddress")]
        public string RecorderAddress { get; set; }

        /// <summary>
        /// Nullable, so that absent means not reported rather than false.
        /// </summary>
        [JsonProperty("RecorderRegistered")]
        public bool? RecorderRegistered { get; set; }

        #region Methods

        /// <summary>
        /// Create an object instance by de-serializing it from a JSON-formatted string.
        /// </summary>
        public static DiscoveryOutputParameters FromJson(string json)
        {
            // Returns null for input such as "null"; the error is mapped only when an object comes
            // back.
            var outParams = JsonConvert.DeserializeObject<DiscoveryOutputParameters>(json);

            // Update the error based on the error-text value.
            if (outParams != null)
                outParams.Error = GetError(outParams);

            // Error is filled in only from the "Error" text; a text not in the map gives Unknown,
            // and an empty or missing text gives null.
            return outParams;
        }

        /// <summary>
        /// Serializes this to a JSON-formatted string.
        /// </summary>
        public string ToJson()
        {
            // Update the error text ("Error" JSON property) based on the error value.
            _errorText = GetErrorText(Error);

            // ToJson writes _errorText from Error first, so setting Error is enough; a null Error
            // writes an empty "Error" string.
            return JsonConvert.SerializeObject(this);
        }

        #endregion
        #region Error

        /// <summary>
        /// Gets the error-condition being communicated as an enum.
        /// </summary>
        [JsonIgnore]
        public DiscoveryOutputParametersError? Error { get; set; }

        /// <summary>
        /// Stores a string representation of the error.
        /// </summary>
        [JsonProperty("Error")]
        string _errorText;

        // Dictionary associating an error code with its text representation in the parameters.
        static readonly Dictionary<DiscoveryOutputParametersError, string> ErrorToStringMap = new Dictionary<DiscoveryOutputParametersError, string>
        {
            { DiscoveryOutputParametersError.NoUser, OutParamsErrorNoUser },
            { DiscoveryOutputParametersError.NoDefaultPassword, OutParamsErrorNoDefaultPassword },
            { DiscoveryOutputParametersError.ResultTooLong, OutParamsErrorResultTooLong },
            { DiscoveryOutputParametersError.GetInfo2NotSupported, OutParamsErrorGetInfo2NotSupported },
            { DiscoveryOutputParametersError.HttpsPortInParameterNotSupported, OutParamsErrorHttpsPortInParamNotSupported },
        };

        // Helper to get the error code associated with an output-parameters string.
        static DiscoveryOutputParametersError? GetError(DiscoveryOutputParameters outParameters)
        {
            // Null or empty error text means no error, so Error stays null rather than Unknown.
            if (string.IsNullOrEmpty(outParameters?._errorText))
                return default;

            // Unknown is kept only as a default; TryGetValue overwrites errorCode whether or not
            // it finds the key, so an unmatched text yields the enum's default value.
            DiscoveryOutputParametersError errorCode = DiscoveryOutputParametersError.Unknown;

            // The lookup is upper-cased on both sides, so "nouser" and "NOUSER" both match NoUser.
            StringToErrorMap.TryGetValue(outParameters._errorText.ToUpperInvariant(), out errorCode);

            return errorCode;
        }

        // Helper to get the string associated with an error code.
        static string GetErrorText(DiscoveryOutputParametersError? error)
        {
            if (!error.HasValue)
                return string.Empty;

            string errorString = string.Empty;

            // An error with no entry in the map gives a null text, because TryGetValue overwrites
            // errorString on a miss.
            ErrorToStringMap.TryGetValue(error.Value, out errorString);

            return errorString;
        }

        // Populate the reverse-lookup so we support specifying the error-text in any case.
        static readonly Dictionary<string, DiscoveryOutputParametersError> StringToErrorMap =
            ErrorToStringMap.ToDictionary(i => i.Value.ToUpperInvariant(), i => i.Key);
        #endregion
    }
}
