using System;
using System.Security;
using VideoOS.SCH.Base;

namespace VideoOS.SCH.Clients.Generic
{
    /// <summary>
    /// This class contains all communication settings for a Class ServiceChannel instance.
    /// To set these values it's necessary to call Method SetCommunicationSettings(CommunicationSettings) for each ServiceChannel instance.
    /// </summary>
    public class CommunicationSettings
    {
        /// <summary>
        /// Gets the service channel registration type, i.e. a unique identifier used when a service is registering services to the system.
        /// </summary>
        public static Guid ServiceChannelRegistrationType
        {
            // A new Guid is built from the same literal on every read, so callers get equal values
            // but never a shared instance; the value must stay unchanged to match what the system
            // expects at registration.
            get { return new Guid("517AFD85-CDEE-4d50-A9EA-991C0801DA21"); }
        }

        /// <summary>
        /// The constructor is internal, so instances come only from this assembly, and every
        /// instance starts with these defaults rather than zeroes.
        /// </summary>
        internal CommunicationSettings()
        {
            // The shift count starts at zero and is kept alongside NoofCommSecurityModes, which
            // fixes the number of modes at two.
            NoofCommSecurityModeShifts = 0;
            // 50 seconds matches the maximum and default stated for TimeoutInSeconds; the setter
            // does not enforce that maximum, so larger values are stored as given.
            TimeoutInSeconds = 50;
            // 1440 minutes is 24 hours, so clocks may differ by up to a day by default.
            MaxClockSkewInMinutes = 1440;
            WriteToTextLog = null;
        }

        /// <summary>
        /// Releases the logging delegate.
        /// </summary>
        public void Close()
        {
            // Clearing the delegate drops the reference to the caller's logging target; after
            // Close any code that checks for null logs nothing until a new delegate is assigned.
            WriteToTextLog = null;
        }

        /// <summary>
        /// This delegate method is called from a Class ServiceChannel instance if logging of messages has been enabled.
        /// As the logging is done synchronized the developer should return as fast as possible from this method.
        /// </summary>
        /// <param name="errorNumber">A possible Error number returned from Event Server (0 if not an error, but just logging for debug purposes)</param>
        /// <param name="additionalInfo">A text description of the message being logged</param>
        /// <param name="logType">The type of logging event..</param>
        public delegate void WriteToTextLogDelegate(int errorNumber, string additionalInfo, LogType logType);

        /// <summary>
        /// The delegate called when messages are logged; null if logging is disabled.
        /// </summary>
        public WriteToTextLogDelegate WriteToTextLog;

        private int _maxClockSkewInMinutes;
        private string _serviceChannelBaseUrl;

        private int NoofCommSecurityModeShifts { get; set; }
        private const int NoofCommSecurityModes = 2;

        /// <summary>
        /// The Base URL to connect to the ServiceChannel e.g. http://Server:80 or https://Server:443.
        /// In case none of the following urls are specified below the header value will be set to the following default value:
        ///     "http://Server:80" or "https://Server:443".
        /// </summary>
        public string ServiceChannelBaseUrl
        {
            get { return _serviceChannelBaseUrl; }
            set
            {
                _serviceChannelBaseUrl = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the maximum allowed clock skew between the server authenticating a user and the client where this
        /// service channel object is used.
        /// This time skew only needs to be adjusted if external time servers cannot be installed on all involved computers.
        /// </summary>
        public int MaxClockSkewInMinutes
        {
            get { return _maxClockSkewInMinutes; }
            set
            {
                // Zero is accepted, so the tolerance range is 0 to int.MaxValue even though the
                // message asks for a positive value.
                if (value < 0)
                    throw new ServiceChannelException("MaxClockSkew property must be a positive 32 bit integer.");
                _maxClockSkewInMinutes = value;
            }
        }
        /// <summary>
        /// The name of the Management Client user, which this Automation Proxy object will use while performing its tasks
        /// </summary>
        public string ConnectAsUserName { get; set; }

        /// <summary>
        /// The password of the Management Client user, which this Automation Proxy object will use while performing its tasks
        /// </summary>
        public SecureString ConnectAsPassword { get; set; }

        /// <summary>
        /// This property is a setting for WEB Service operations. This is the timeout of SOAP Sessions for WEB Service operations in seconds.
        /// Max and default = 50 seconds (WEB Service client default).
        /// </summary>
        public int TimeoutInSeconds { get; set; }
    }
}
