/*
 * An exception that carries an ErrorCode and the name of the failed method, and builds its message
 * from them plus the inner exception's type and text. The two constructors that take an ErrorCode
 * share CreateExceptionMessage. The remaining constructors follow the standard exception pattern
 * and leave ErrorCode and Method at their defaults.
 */
namespace VideoOS.LPR.Common.WCF.Client
{
    using System;
    using System.Globalization;
    using System.Runtime.Serialization;
    using VideoOS.LPR.Common.WCF.DataContracts;

    [Serializable]
    public class ServiceFaultException : Exception
    {
        public ErrorCode ErrorCode { get; private set; }
        public string Method { get; private set; }

        public ServiceFaultException(ErrorCode errorCode, string method, Exception innerException) : base(CreateExceptionMessage(errorCode, null, method, innerException), innerException)
        {
            ErrorCode = errorCode;
            Method = method;
        }

        public ServiceFaultException(ErrorCode errorCode, string errorMessage, string method, Exception innerException) : base(CreateExceptionMessage(errorCode, errorMessage, method, innerException), innerException)
        {
            ErrorCode = errorCode;
            Method = method;
        }

        /// <summary>
        /// For example, EventServerCommunicationError with method GetStatus, no message and an
        /// inner TimeoutException with message "t" gives "EventServerCommunicationError calling
        /// GetStatus. TimeoutException: t". A null inner exception leaves the tail empty.
        /// </summary>
        private static string CreateExceptionMessage(ErrorCode errorCode, string errorMessage, string method, Exception innerException)
        {
            string innerExceptionMessage = innerException != null ? String.Format(CultureInfo.InvariantCulture, "{0}: {1}", innerException.GetType().Name, innerException.Message) : String.Empty;
            if (!String.IsNullOrEmpty(errorMessage))
            {
                return String.Format(CultureInfo.InvariantCulture, "{0} calling {1}: {2} {3}", errorCode, method, errorMessage, innerExceptionMessage);
            }
            else
            {
                return String.Format(CultureInfo.InvariantCulture, "{0} calling {1}. {2}", errorCode, method, innerExceptionMessage);
            }
        }
        public ServiceFaultException()
        {
        }

        public ServiceFaultException(string message) : base(message)
        {
        }

        public ServiceFaultException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected ServiceFaultException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {
        }
        /// <summary>
        /// Adds nothing to the serialized data, so ErrorCode and Method are not written and hold
        /// their defaults after deserialization through the protected constructor.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
