using System;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.Serialization;
using VideoOS.Management.Common;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Base class for GeminiService exceptions.
    /// 
    /// The class extends the standard exception with attributes for error code and localisation.
    /// </summary>
    [Serializable]
    public abstract class GeminiServiceException : GeminiServerException
    {
        /// <summary>
        /// This is -1, not 0. Zero means "not set" in ErrorCode, and -1 is an explicit value.
        /// </summary>
        internal const int InvalidErrorCode = -1;

        internal IGeminiRequestContext RequestContext { get; set; }

        private int _errorCode = 0;

        /// <summary>
        /// override in derived classes to return actual error code e.g (from SQL errors)
        /// </summary>
        protected abstract int ErrorCodeDefault { get; }

        /// <summary>
        /// Error code. If not explicitly set, returns the default error code of the class.
        /// </summary>
        /// <value>The error code.</value>
        public int ErrorCode
        {
            get
            {
                // Setting the code to 0 falls back to the class default, so 0 can never be stored
                // as an explicit code.
                if (_errorCode == 0)
                {
                    return ErrorCodeDefault;
                }

                return _errorCode;
            }
            set { _errorCode = value; }
        }

        private int _eventId;
        public int EventId
        {
            get { return _eventId; }
            set { _eventId = value; }
        }

        private EventLogEntryType _logLevel;
        public EventLogEntryType LogLevel
        {
            get { return _logLevel; }
            set { _logLevel = value; }
        }

        /// <summary>
        /// Keyed by int. The meaning of the key is set by callers.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, MessageParameter> _messageParameters = new System.Collections.Generic.Dictionary<int, Common.MessageParameter>();

        public System.Collections.Generic.Dictionary<int, Common.MessageParameter> MessageParameters
        {
            get { return _messageParameters; }
            private set { _messageParameters = value; }
        }

        /// <summary>
        /// Consructor.
        /// </summary>
        public GeminiServiceException()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="message">Error message.</param>
        public GeminiServiceException(string message) : base(message)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="errorCode">The error code.</param>
        public GeminiServiceException(int errorCode)
        {
            _errorCode = errorCode;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message">Error message.</param>
        /// <param name="errorCode">The error code.</param>
        public GeminiServiceException(string message, int errorCode)
            : base(message)
        {
            _errorCode = errorCode;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="message">Error message.</param>
        /// <param name="innerException">Wrapped exception.</param>
        public GeminiServiceException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message">Error message.</param>
        /// <param name="errorCode">The error code.</param>
        /// <param name="innerException">Wrapped exception.</param>
        public GeminiServiceException(string message, int errorCode, Exception innerException)
            : base(message, innerException)
        {
            _errorCode = errorCode;
        }

        /// <summary>
        /// Deserialization ctr
        /// </summary>
        /// <param name="info">Serialization info with data needed</param>
        /// <param name="context">Describes the source and destination of a given serialized stream</param>
        protected GeminiServiceException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            _errorCode = info.GetInt32("GeminiErrorCode");
            _eventId = info.GetInt32("GeminiEventId");
            _logLevel = (EventLogEntryType)info.GetValue("GeminiLogLevel", typeof(EventLogEntryType));
            _messageParameters = (System.Collections.Generic.Dictionary<int, Common.MessageParameter>)info.GetValue("GeminiMessageParameters", typeof(System.Collections.Generic.Dictionary<int, Common.MessageParameter>));
        }

        /// <summary>
        /// Populates the serialization data.
        /// </summary>
        /// <param name="info">Serialization info with data needed</param>
        /// <param name="context">Describes the source and destination of a given serialized stream</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // ErrorCode, EventId, LogLevel and MessageParameters are written along with the base
            // Exception data.
            base.GetObjectData(info, context);
            info.AddValue("GeminiErrorCode", _errorCode);
            info.AddValue("GeminiEventId", _eventId);
            info.AddValue("GeminiLogLevel", _logLevel, typeof(EventLogEntryType));
            info.AddValue("GeminiMessageParameters", _messageParameters, typeof(System.Collections.Generic.Dictionary<int, Common.MessageParameter>));
        }

        /// <returns>The Vmo ErrorId e.g. "VMO18005".</returns>
        public string GetVMOErrorId()
        {
            // Example: an ErrorCode of 61004 gives "VMO61004".
            return "VMO" + ErrorCode.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Extracts a string from the error message in a DatabaseError.
        /// </summary>
        /// <param name="databaseError">The database error containing the message.</param>
        /// <param name="key">The key.</param>
        /// <returns>The extracted string.</returns>
        protected static string ExtractString(DatabaseError databaseError, string key)
        {
            if (databaseError == null)
            {
                throw new ArgumentNullException("databaseError");
            }

            // Looks for a value written as %key=value%. For example, with key "id", the message "x
            // %ID=42% y" gives "42", because the search ignores case.
            string searchKey = "%" + key + "=";
            var index = databaseError.Message.IndexOf(searchKey, StringComparison.CurrentCultureIgnoreCase);
            if (index == -1)
            {
                return string.Empty;
            }

            // The closing % is searched from index + 1, so it lies after the leading %. A message
            // with a missing key or no closing % returns an empty string.
            int lastIndex = databaseError.Message.IndexOf("%", index + 1, StringComparison.CurrentCultureIgnoreCase);
            if (lastIndex == -1)
            {
                return string.Empty;
            }

            return databaseError.Message.Substring(index + searchKey.Length, lastIndex - (index + searchKey.Length));
        }
    }
}
