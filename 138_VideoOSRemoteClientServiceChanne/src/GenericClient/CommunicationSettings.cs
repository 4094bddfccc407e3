using Microsoft.Extensions.Logging;
using System;
using System.Security;
using VideoOS.SCH.Base;

namespace VideoOS.RemoteClient.ServiceChannel.GenericClient
{
    /// <summary>
    /// Holds connection settings; instances are only created inside this assembly because the
    /// constructor is internal.
    /// </summary>
    public class CommunicationSettings
    {
        /// <summary>
        /// Registration type for Mobile Server Service Channel as defined by ServiceRegistry.
        /// </summary>
        public static Guid ServiceChannelRegistrationType
        {
          // A new Guid is built on every read, so callers compare by value rather than by
          // reference.
          get { return new Guid("517AFD85-CDEE-4d50-A9EA-991C0801DA21"); }  // Mobile Server to VMS Server
        }

        #region Private statics
        /// <summary>
        /// Count of communication security modes available to cycle through.
        /// </summary>
        private const int NoofCommSecurityModes = 2; 
        #endregion

        #region Private properties
        private int NoofCommSecurityModeShifts { get; set; }
        #endregion

        #region private fields
        private int _maxClockSkewInMinutes;
        private string _serviceChannelBaseUrl;
        #endregion

        #region Constructors
        internal CommunicationSettings()
        {
            // Defaults: no security mode shifts yet, a 50 second operation timeout and a clock
            // skew of 1440 minutes, which is 24 hours.
            NoofCommSecurityModeShifts = 0;
            TimeoutInSeconds = 50; 
            // Assigned through the property so the non-negative check also applies to the default.
            MaxClockSkewInMinutes = 1440;
            WriteToTextLog = null;
        }       
        #endregion

        #region Public properties
        /// <summary>
        /// The base url of the Surveillance network or the broadcast address of the Surveillance network hosting the Serverices.
        /// </summary>
        public string ServiceChannelBaseUrl
        {
            get
            {
                return _serviceChannelBaseUrl;
            }
            set
            {
                _serviceChannelBaseUrl = value;
            }
        }

        /// <summary>
        /// The maximum interval the web service client clock can vary from the service host.
        /// </summary>
        public int MaxClockSkewInMinutes
        {
            get
            {
                return _maxClockSkewInMinutes;
            }
            set
            {
                //  The MaxClowSkew property must be a positive 32 bit integer.
                if ( value < 0)
                    throw new ServiceChannelException("MaxClockSkew property must be a positive 32 bit integer.");
                _maxClockSkewInMinutes = value;
            }
        }

        /// <summary>
        /// User name of the user on whose behalf web service calls are being proxied.
        /// </summary>
        public string ConnectAsUserName { get; set; }

        /// <summary>
        /// Password of the user on whose behalf web service calls are being proxied.
        /// </summary>
        public SecureString ConnectAsPassword { get; set; }

        /// <summary>
        /// Timeout specified in seconds for which the communication channel would wait for the service to complete the operation.
        /// </summary>
        public int TimeoutInSeconds { get; set; }
        #endregion

        /// <summary>
        /// Callback for forwarding log lines into the client's own log file together with a
        /// severity level.
        /// </summary>
        public delegate void WriteToTextLogDelegate(string additionalInfo, LogLevel logLevel);

        /// <summary>
        /// Clients can implement this delegate to write log messages in the client log file.
        /// </summary>
        public WriteToTextLogDelegate WriteToTextLog;

        /// <summary>
        /// Closes the communication channel and cleans up resources before releasing this object.
        /// </summary>
        public void Close()
        {
            // Dropping the delegate releases the client's logger so this object no longer keeps it
            // reachable.
            WriteToTextLog = null;
        }
    }
}
