using System.Security;
using VideoOS.RemoteClient.ServiceChannel.GenericClient;

namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// Settings concerning initial communication establishment.
    /// 
    /// Any setting change in this class after Connect() has been called on
    /// the client that it is associated with, will have no effect.
    /// </summary>
    public class CommunicationSettings : ICommunicationSettings
    {
        /// <summary>
        /// Each setting is read from and written to the generic client directly, so this object
        /// holds no copy and a value set here is what the client sees when it connects.
        /// </summary>
        private IGenericClient _genClient;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="genClient"></param>
        internal CommunicationSettings(IGenericClient genClient)
        {
            _genClient = genClient;
        }

        /// <summary>
        /// UserName to connect with.
        /// </summary>
        public string ConnectAsUserName
        {
            get { return _genClient.ConnectAsUserName; }
            set { _genClient.ConnectAsUserName = value; }
        }

        /// <summary>
        /// Password to connect with.
        /// </summary>
        public SecureString ConnectAsPassword
        {
            get { return _genClient.ConnectAsPassword; }
            // The SecureString is handed over as is, so disposing it from outside also affects the
            // client's stored password.
            set { _genClient.ConnectAsPassword = value; }
        }

        /// <summary>
        /// Optional base url for registration point to establish
        /// communication with.
        /// </summary>
        public string ServiceRegistrationBaseUrl
        {
            get { return _genClient.ServiceRegistrationBaseUrl; }
            set { _genClient.ServiceRegistrationBaseUrl = value; }
        }

        /// <summary>
        /// Is the Service Registration is enabled such that this client will use that particular service for logging in.
        /// </summary>
        public bool ServiceRegistrationEnabled
        {
            get { return _genClient.ServiceRegistrationEnabled; } 
            set { _genClient.ServiceRegistrationEnabled = value; }
        }

        /// <summary>
        /// Optional close url to establish communication with.
        /// This settings is typically used only if Service Registration
        /// has not been used/has been disabled.
        /// </summary>
        public string ServiceChannelBaseUrl
        {
            get { return _genClient.ServiceChannelBaseUrl; }
            set { _genClient.ServiceChannelBaseUrl = value; }
        }

        /// <summary>
        /// Number of second to wait for response from server.
        /// </summary>
        public int TimeoutInSeconds
        {
            get { return _genClient.TimeoutInSeconds; }
            // Passed through unchanged; no range check is done here, so zero or negative values go
            // to the client as given.
            set { _genClient.TimeoutInSeconds = value; }    
        }

        /// <summary>
        /// Max number of minutes that server time and client time must be 
        /// within for communication to be established.
        /// </summary>
        public int MaxClockSkewInMinutes {
            get {
                return _genClient.MaxClockSkewInMinutes;
            }
            set {
                // Also passed through without validation; the unit is minutes, so 5 lets client
                // and server clocks differ by up to five minutes.
                _genClient.MaxClockSkewInMinutes = value;
            }
        }
    }
}
