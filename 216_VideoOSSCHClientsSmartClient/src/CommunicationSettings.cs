using System;
using VideoOS.SCH.Clients.Generic;
using VideoOS.SCH.Clients.Generic.Old;
using VideoOS.Utilities.Security;

namespace VideoOS.SCH.Clients.SmartClient
{
    /// <summary>
    /// Class for exposing handling of communication settings of a service channel logon.
    /// Settings must be set before communication is established.
    /// The settings exposed are a subset of what is in the <c>GenericClient</c>.
    /// </summary>
    /// <remarks>
    /// <para>
    /// During the logon process, the base class API uses the default communication settings
    /// which are different then the <c>GenericClient</c> settings.
    /// So it is important to set these using this <c>SmartClient</c> API.
    /// </para>
    /// </remarks>
    /// <seealso cref="GenericClient" />
    public class CommunicationSettings
    {
        /// <summary>
        /// This class holds no settings of its own; every property reads and writes the generic
        /// client's CommSettings straight through.
        /// </summary>
        GenericClientOld _genClient;

        internal CommunicationSettings(GenericClientOld genClient)
        {
            _genClient = genClient;
        }

        /// <summary>
        /// Used for passing an operations user token, which may have special permission and/or 
        /// content identification.
        /// </summary>
        /// <seealso cref="CommSettings.IdentityToken" />
        public string IdentityToken
        {
            // Values are read live, so they reflect any change made directly on the generic
            // client.
            get
            {
                return _genClient.CommSettings.IdentityToken;
            }

            set
            {
                // The value is written straight to CommSettings, and the class comment says it
                // must be set before the connection is made.
                _genClient.CommSettings.IdentityToken = value;
            }
        }

        /// <summary>
        /// Used to specify a different user name then the Windows user login name when 
        /// creating a connection.  This allows different permissions then the logged in Windows user.
        /// If the <c>SecurityMode</c> supports Windows login and no user name is specified then
        /// the presently logged in Windows user will be passed to the service.
        /// </summary>
        /// <seealso cref="CommSettings.ConnectAsUserName" />
        public string ConnectAsUserName
        {
            get
            {
                return _genClient.CommSettings.ConnectAsUserName;
            }

            set
            {
                // Leaving this unset under a Windows-capable SecurityMode means the logged-in
                // Windows user is sent.
                _genClient.CommSettings.ConnectAsUserName = value;
            }
        }

        /// <summary>
        /// When <c>SecurityMode</c> is set to a mode supporting username and password authentication, this value should be set.
        /// </summary>
        /// <seealso cref="CommSettings.ConnectAsPassword" />
        public string ConnectAsPassword
        {
            get
            {
                return _genClient.CommSettings.ConnectAsPassword?.DecryptSecureString();
            }

            set
            {
                // This is passed through as it is; the value is only used when SecurityMode uses
                // username and password authentication.
                _genClient.CommSettings.ConnectAsPassword = value?.EncryptString();
            }
        }

        /// <summary>
        /// Used to specify how to use SOAP security impersonation.  Also specifies how identification is passed.
        /// </summary>
        /// <seealso cref="CommSettings.SecurityMode" />
        /// <seealso cref="CommSecurityMode" />
        public CommSecurityMode SecurityMode
        {
            get
            {
                return _genClient.CommSettings.SecurityMode;
            }

            set
            {
                // The mode decides which of the identity settings above are used.
                _genClient.CommSettings.SecurityMode = value;
            }
        }

        /// <summary>
        /// Used to specify a different Service Registration URL then what is specified in the client and server config files.
        /// </summary>
        /// <seealso cref="CommSettings.ServiceRegistrationBaseUrl" />
        public string ServiceRegistrationBaseUrl
        {
            get
            {
                return _genClient.CommSettings.ServiceRegistrationBaseUrl;
            }

            set
            {
                // This overrides the registration URL from the config files for this client only.
                _genClient.CommSettings.ServiceRegistrationBaseUrl = value;
            }
        }

        /// <summary>
        /// Used to enabled/disable service registration.  This section is used for troubleshooting service communication problems and not expected
        /// to be used under normal circumstances (when enabled the base client will automatically handle service registration).
        /// </summary>
        /// <seealso cref="CommSettings.ServiceRegistrationEnabled" />
        public bool ServiceRegistrationEnabled
        {
            get
            {
                return _genClient.CommSettings.ServiceRegistrationEnabled;
            }

            set
            {
                // Turning this off is for troubleshooting; when it is on, the base client handles
                // registration by itself.
                _genClient.CommSettings.ServiceRegistrationEnabled = value;
            }
        }

        /// <summary>
        /// Used to specify a different Service Channel URL then what is specified in the client and server config files.
        /// </summary>
        /// <seealso cref="CommSettings.ServiceChannelBaseUrl" />
        public string ServiceChannelBaseUrl
        {
            get
            {
                return _genClient.CommSettings.ServiceChannelBaseUrl;
            }

            set
            {
                // This overrides the service channel URL from the config files.
                _genClient.CommSettings.ServiceChannelBaseUrl = value;
            }
        }

        /// <summary>
        /// Used to set the timeout period (in seconds) when the <c>TimeoutException</c> will be thrown and the connection attempt aborted.
        /// Set to zero to disable any timeout (thereby making it an infinite period of time).
        /// </summary>
        /// <seealso cref="CommSettings.TimeoutInSeconds" />
        public int TimeoutInSeconds
        {
            get
            {
                return _genClient.CommSettings.TimeoutInSeconds;
            }

            set
            {
                // Zero turns the timeout off; this value also sets the message life time used in
                // the clock skew window.
                _genClient.CommSettings.TimeoutInSeconds = value;
            }
        }

        /// <summary>
        /// Since different networked computers may have clocks that are not PERFECTLY in sync,
        /// this property lets the user specify how much of an error in synchronization of clocks can 
        /// exist before an exception is thrown.
        /// The maximum amount of time skew in minutes is calculated as the time difference between the client and server is subtracted 
        /// and or added to the message life time.  (which is defined as the <c>TimeoutInSeconds</c>.
        /// For example, if the maximum clock skew is 5 minutes and the message life time is 1 minute,
        /// messages created on a client will be valid for up to 6 minutes on a different machine that might have an inaccurate system 
        /// clock setting.  Normally this is 5 minutes.
        /// </summary>
        /// <seealso cref="CommSettings.MaxClockSkewInMinutes" />
        public int MaxClockSkewInMinutes
        {
            // The window is the skew plus the life time, for example a skew of 5 minutes and a
            // 60-second timeout gives messages 6 minutes of validity.
            get
            {
                return _genClient.CommSettings.MaxClockSkewInMinutes;
            }

            set
            {
                _genClient.CommSettings.MaxClockSkewInMinutes = value;
            }
        }

        /// <summary>
        /// Used to specify whether to call a remote physical service address or connect to a logical service channel internal name (i.e. its a lookup).
        /// </summary>
        /// <seealso cref="CommSettings.UseServiceChannelLogicalAddress" />
        public bool UseServiceChannelLogicalAddress
        {
            get
            {
                return _genClient.CommSettings.UseServiceChannelLogicalAddress;
            }

            set
            {
                // If true, the address is looked up by its logical name instead of being called as
                // a physical URL.
                _genClient.CommSettings.UseServiceChannelLogicalAddress = value;
            }
        }
    }
}
