using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Globalization;
using System.Data.SqlClient;

namespace VideoOS.Management.Common
{
    internal static class SqlErrorExtensions
    {
        public static string ExtractString(this SqlError sqlError, string key)
        {
            // This builds a marker such as "%ISSUE=" and returns the text up to the next '%'. For
            // "%ISSUE=disk%ERROR=5%", key "ISSUE" gives "disk".
            string startCondition = '%' + key + '=';
            // The search uses the current culture and ignores case, so "issue" also matches
            // "%ISSUE=".
            int start = sqlError.Message.IndexOf(startCondition, System.StringComparison.CurrentCultureIgnoreCase);
            if (start == -1)
                return string.Empty;
            // The search starts at start+1, past the leading '%', so it finds the terminator. A
            // value with no closing '%' runs to the end of the message.
            int end = sqlError.Message.IndexOf("%", start + 1, System.StringComparison.CurrentCultureIgnoreCase);
            if (end == -1)
                end = sqlError.Message.Length;
            return sqlError.Message.Substring(start + startCondition.Length, end - (start + startCondition.Length));
        }
    }
    /// <summary>
    /// Base class for service exceptions that carry an error code and message parameters.
    /// </summary>
    [System.Serializable()]
    public abstract class VmoServiceException : VmoServerException
    {
        internal const int InvalidErrorCode = -1;

        /// <summary>
        /// Zero means "not set": ErrorCode then reports ErrorCodeDefault, so zero cannot be used as
        /// a real code.
        /// </summary>
        private int _errorCode = 0;
        private int _eventId = 0;

        private EventLogEntryType _logLevel;
        private Dictionary<int, MessageParameter> _messageParameters = new Dictionary<int, MessageParameter>();

        /// <summary>
        /// Gets the default error code for this type of exception. Derived classes must override this to specify the exact error code as specified in the LocaleBundle.
        /// </summary>
        protected abstract int ErrorCodeDefault { get; }

        #region Construction

        #region Public Constructors / Destructor

        public VmoServiceException()
        {
        }

        public VmoServiceException(string message)
            : base(message)
        {

        }

        public VmoServiceException(int errorCode)
        {
            _errorCode = errorCode;
        }

        public VmoServiceException(string message, int errorCode)
            : base(message)
        {
            _errorCode = errorCode;
        }

        public VmoServiceException(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }

        public VmoServiceException(string message, int errorCode, System.Exception innerException)
            : base(message, innerException)
        {
            _errorCode = errorCode;
        }
        #endregion
        #endregion

        #region Protected Serializaion Constructor
        /// <summary>
        /// The special constructor is used to deserialize values.
        /// Required for exception serializing between .NET remoting boundaries.
        /// </summary>
        protected VmoServiceException(
           SerializationInfo info,
           StreamingContext context)
            : base(info, context)
        {
            _errorCode = info.GetInt32("VmoErrorCode");
            _eventId = info.GetInt32("VmoEventId");
            _logLevel = (EventLogEntryType)info.GetValue("VmoLogLevel", typeof(EventLogEntryType));
            _messageParameters = (Dictionary<int, MessageParameter>)info.GetValue("VmoMessageParameters", typeof(Dictionary<int, MessageParameter>));
        }
        #endregion

        /// <summary>
        /// Gets the serialized data for this exception instance.
        /// </summary>
        /// <param name="info">Information for serialization object.</param>
        /// <param name="context">Serialization context.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Base Exception data is serialized along with the error code, event id, log level and
            // message parameters.
            base.GetObjectData(info, context);
            info.AddValue("VmoErrorCode", _errorCode);
            info.AddValue("VmoEventId", _eventId);
            info.AddValue("VmoLogLevel", _logLevel, typeof(EventLogEntryType));
            info.AddValue("VmoMessageParameters", _messageParameters, typeof(Dictionary<int, MessageParameter>));
        }

        #region Public methods


        /// <summary>
        /// Gets the VMO error ID string for this exception instance.
        /// </summary>
        public string GetVMOErrorId()
        {
            // For example, code 1234 gives "VMO1234", and the default -1 gives "VMO-1".
            return "VMO" + ErrorCode.ToString(CultureInfo.InvariantCulture);
        }

        public int ErrorCode
        {
            get
            {
                if (_errorCode == 0)
                {
                    return ErrorCodeDefault;
                }

                return _errorCode;
            }

            set
            {
                _errorCode = value;
            }
        }

        /// <summary>
        /// Used to extract from a SQl-exception the information of what event has been triggered.
        /// The contributions should be %ISSUE=[ISSUE]%ERROR=[ERROR]%LOCATION=[LOCATION] so it can also contain more information, but this information would be logged to the event log.  
        /// Cannot contain any % characters.
        /// </summary>
        /// <param name="sqlError"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        protected static string ExtractString(SqlError sqlError, string key)
        {
            return sqlError.ExtractString(key);
        }


        public int EventId
        {
            get
            {
                return _eventId;
            }

            set
            {
                _eventId = value;
            }
        }

        public EventLogEntryType LogLevel
        {
            get { return _logLevel; }
            set { _logLevel = value; }
        }

        public Dictionary<int, MessageParameter> MessageParameters
        {
            get { return _messageParameters; }
            private set { _messageParameters = value; }
        }
        
        #endregion
    }
}
