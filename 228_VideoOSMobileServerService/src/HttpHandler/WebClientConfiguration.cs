/*
 * Holds the web client configuration that HttpConfigurationHandler fills on each request and
 * serializes. JSON member names come from the JsonElement attributes, so renaming a property does
 * not change the wire format.
 */
using System.Collections.Generic;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Portable.Utilities.Json;

namespace VideoOS.Mobile.Server.Service.HttpHandler
{
    class WebClientConfiguration 
    {
        /// <summary>
        /// Web socket support is stored as a bool and set through SetWebSocketSupported. The string
        /// WebSocketSupported property converts to and from that bool via BoolConvertionTo and
        /// BoolConvertion, and JsonIgnore keeps it out of the JSON.
        /// </summary>
        bool _webSocketSupported = false;
        public void SetWebSocketSupported(bool supported)
        {
            _webSocketSupported = supported;
        }
        [JsonIgnore]
        public string WebSocketSupported
        {
            get
            {
                return _webSocketSupported.BoolConvertionTo();
            }
            set
            {
                _webSocketSupported = value.BoolConvertion();
            }
        }

        /// <summary>
        /// Serialized as Brand, not Branding.
        /// </summary>
        [JsonElement("Brand")]
        public WebClientBranding Branding { get; set; }

        [JsonElement("Version")]
        public string Version { get; set; }

        [JsonElement("Footages")]
        public bool Footages { get; set; }

        [JsonElement("CommunicationChanel")]
        public string CommunicationChanel { get; set; }

        [JsonElement("VideoChanel")]
        public string VideoChanel { get; set; }

        [JsonElement("AudioChannel")]
        public string AudioChannel { get; set; }

        [JsonElement("CollectUsageData")]
        public bool CollectUsageData { get; set; }

        [JsonElement("BasicUserManagementEnabled")]
        public bool BasicUserManagementEnabled { get; set; }

        [JsonElement("ChangePasswordRelativePath")]
        public string ChangePasswordRelativePath { get; set; }

        [JsonElement("ExternalUsersEnabled")]
        public bool ExternalUsersEnabled { get; set; }

        [JsonElement("IdpRelativePath")]
        public string IdpRelativePath { get; set; }

        [JsonElement("RestApiEnabled")]
        public bool RestApiEnabled { get; set; }

        /// <summary>
        /// Keys are alias-prefixed endpoint paths, and each value says whether that endpoint
        /// requires authentication. The map is left null when RestApiEnabled is false.
        /// </summary>
        [JsonElement("RestApiEndpoints")]
        public Dictionary<string, bool> RestApiEndpoints { get; set; }
    }
}
