using System;
using System.Runtime.Serialization;

namespace VideoOS.Common
{
    /// <summary>
    /// General exception, based on a SOAP-fault.
    /// </summary>
    [Serializable]
    public class ServerServiceException : ServerException
    {
        /// <summary>
        /// Used for detecting cause for service-faults reported from the server
        /// </summary>
        public enum FaultCode
        {
            /// <summary>
            /// There was a problem with the server, and it cannot process the request.
            /// </summary>
            Server = 0,

            /// <summary>
            /// The message is incorrectly formed or contains incorrect information.
            /// </summary>
            Client = 1,

            /// <summary>
            /// An invalid namespace for the SOAP Envelope element was encountered.
            /// </summary>
            VersionMismatch = 2,

            /// <summary>
            /// A SOAP header targeted at the .NET Framework client application
            /// was not understood.
            /// </summary>
            MustUnderstand = 3,
        }

        /// <summary>
        /// Zero unless a constructor taking an error code set it; the message-only constructors
        /// leave it at zero.
        /// </summary>
        int _errorCode;
        /// <summary>
        /// Restored by the serialization constructor, so after deserialization this keeps the
        /// serialized code.
        /// </summary>
        public int ErrorCode { get { return _errorCode; } set { _errorCode = value; } }

        public ServerServiceException()
        {
        }

        /// <summary>
        /// Gives no message, so the message comes from the base type's parameterless constructor.
        /// </summary>
        public ServerServiceException(int errorCode)
        {
            _errorCode = errorCode;
        }

        public ServerServiceException(string message) : base(message)
        {
        }

        public ServerServiceException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Carries both a text for the user and a numeric code for callers that branch on the
        /// cause.
        /// </summary>
        public ServerServiceException(string message, int errorCode) : base(message)
        {
            _errorCode = errorCode;
        }

        /// <summary>
        /// Keeps the underlying failure as the inner exception alongside the code.
        /// </summary>
        public ServerServiceException(string message, int errorCode, Exception innerException) : base(message, innerException)
        {
            _errorCode = errorCode;
        }

        /// <summary>
        /// For Serializable
        /// </summary>
        protected ServerServiceException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            foreach (SerializationEntry entry in info)
            {
                if (entry.Name == "ErrorCode")
                {
                    _errorCode = Convert.ToInt32(entry.Value);
                }
            }
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("ErrorCode", _errorCode);
        }
    }
}
