using System.Diagnostics.CodeAnalysis;
using System.Security;
using VsGeneric = VideoOS.SCH.Clients.Generic;
using VideoOS.SCH.Clients.SmartClient;

namespace VideoOS.Event.Server.DRARIVEL.SmartWallSupport.ServiceChannelWallClient
{
    /// <summary>
    /// Class viewing and setting standard communication API settings.
    /// </summary>
    public class CommunicationSettings
    {
        /// <summary>
        /// Each property passes straight through to the generic client's settings; nothing is
        /// stored here.
        /// </summary>
        VsGeneric.GenericClient _genClient;
        internal CommunicationSettings(VsGeneric.GenericClient genClient)
        {
            _genClient = genClient;
        }

        /// <summary>
        /// Get/Set user name.
        /// </summary>
        public string ConnectAsUserName
        {
            get
            {
                return _genClient.CommSettings.ConnectAsUserName;
            }
            set
            {
                _genClient.CommSettings.ConnectAsUserName = value;
            }
        }

        /// <summary>
        /// Get/Set password of connect as user.
        /// </summary>
        public SecureString ConnectAsPassword
        {
            get
            {
                // The SecureString is passed by reference as it stands; disposing it elsewhere
                // affects the generic client.
                return _genClient.CommSettings.ConnectAsPassword;
            }
            set
            {
                _genClient.CommSettings.ConnectAsPassword = value;
            }
        }

        /// <summary>
        /// Get/Set service channel server URL base (typically a Recording Server).
        /// Format is typically "http://SERVERNAME:80/" or with custom port
        /// "http://SERVERNAME:CUSTOMPORT/".
        /// Set to null to connect to any Smart Client profile in the system using the
        /// login dialog operator was logged in with.
        /// </summary>
        public string ServiceChannelBaseUrl
        {
            get
            {
                return _genClient.CommSettings.ServiceChannelBaseUrl;
            }
            set
            {
                _genClient.CommSettings.ServiceChannelBaseUrl = value;
            }
        }

        /// <summary>
        /// Get/Set timeout in seconds for each SOAP message.
        /// </summary>
        public int TimeoutInSeconds
        {
            get
            {
                return _genClient.CommSettings.TimeoutInSeconds;
            }
            set
            {
                // The value is passed on without a range check; any limit is enforced by the
                // generic client.
                _genClient.CommSettings.TimeoutInSeconds = value;
            }
        }

        /// <summary>
        /// Get/Set max allowed clock skew between clients and servers in minutes.
        /// </summary>
        public int MaxClockSkewInMinutes
        {
            get
            {
                return _genClient.CommSettings.MaxClockSkewInMinutes;
            }
            set
            {
                // Clock skew is given in minutes, unlike the other time settings in this API,
                // which are in seconds or milliseconds.
                _genClient.CommSettings.MaxClockSkewInMinutes = value;
            }
        }
    }
}
