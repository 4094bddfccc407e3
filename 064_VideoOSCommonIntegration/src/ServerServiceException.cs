using System;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Serves as a base to all other exception used by the server.
    /// </summary>
    [Serializable]
    public class ServerServiceException : ServerException
    {
        /// <summary>
        /// Zero means no code was given: the constructors that take no errorCode leave it unset.
        /// </summary>
        private int _errorCode;

        /// <summary>
        /// Gets or sets the error code associated with this exception.
        /// </summary>
        public int ErrorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ServerServiceException()
        {
        }

        /// <summary>
        /// Initializes an instance of ServiceException
        /// </summary>
        /// <param name="errorCode"></param>
        public ServerServiceException(int errorCode)
        {
            _errorCode = errorCode;
        }

        /// <summary>
        /// Initializes an instance of ServiceException
        /// </summary>
        /// <param name="message"></param>
        public ServerServiceException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes an instance of ServiceException
        /// </summary>
        /// <param name="message"></param>
        /// <param name="innerException"></param>
        public ServerServiceException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes an instance of ServiceException
        /// </summary>
        /// <param name="message"></param>
        /// <param name="errorCode"></param>
        public ServerServiceException(string message, int errorCode)
            : base(message)
        {
            _errorCode = errorCode;
        }

        /// <summary>
        /// Initializes an instance of ServiceException
        /// </summary>
        /// <param name="message"></param>
        /// <param name="errorCode"></param>
        /// <param name="innerException"></param>
        public ServerServiceException(string message, int errorCode, Exception innerException)
            : base(message, innerException)
        {
            _errorCode = errorCode;
        }

        #region ISerializable implementation

        /// <summary>
        /// Initializes an instance of a ServerServiceException.
        /// This constructor is required for the serialization of exceptions.
        /// </summary>
        /// <param name="info">Object holding serialization/deserialization information</param>
        /// <param name="context">Object holding serialization/deserialization context information</param>
        protected ServerServiceException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // The key must match the one written in GetObjectData. Reading it throws if the data
            // was written without that key.
            _errorCode = info.GetInt32("_errorCode");
        }

        /// <summary>
        /// Gets the object data.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The error code is added before the base data is written, and the deserializing
            // constructor reads it back under the same "_errorCode" name. Renaming the field or
            // the key breaks round-trips of data that is already stored.
            if (info == null) throw new ArgumentNullException("info");
            info.AddValue("_errorCode", _errorCode);
            base.GetObjectData(info, context);
        }

        #endregion
        
        /// <summary>
        /// Enumeration defining the type of fault experienced.
        /// </summary>
        public enum FaultCode { 
            /// <summary>
            /// The exception is a result of a server problem.
            /// </summary>
            Server, 
            /// <summary>
            /// The exception is a result of a client problem.
            /// </summary>
            Client, 
            /// <summary> 
            /// The exception is a result of a version mismatch between the client and the server.
            /// </summary>
            VersionMismatch, 
            /// <summary>
            /// The exception is a result of an unreadable header.
            /// </summary>
            MustUnderstand 
        }
    }
}
