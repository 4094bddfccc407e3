using System;
using System.Runtime.Serialization;

namespace VideoOS.Common
{
    /// <summary>
    /// This exception is thrown when a communication error with the server is detected
    /// </summary>
    [Serializable]
    public class ServerSecurityException : ServerServiceException
    {
        /// <summary>
        /// This constructor is used by the serializer internally.
        /// </summary>
        protected ServerSecurityException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public ServerSecurityException() : base()
	    {
	    }
    
        /// <summary>
        /// Create exception with a message.
        /// </summary>
        /// <param name="message">The message of this exception</param>
        public ServerSecurityException(string message) : base(message)
	    {
	    }
    }

    /// <summary>
    /// Exception class thrown by the server service when an error in communication occurs.
    /// </summary>
    [Serializable]
    public class ServerServiceException : ServerException
    {
        /// <summary>
        /// This field specifies the error code of this exception. If specified the error code is from the FaultCode enum.
        /// </summary>
        int _errorCode;

        /// <summary>
        /// Get the errorcode of this exception instance.
        /// </summary>
        public int ErrorCode
        {
            // Defaults to 0 when no constructor sets it, which as a FaultCode reads as Server. The
            // setter lets a caller attach a code after construction.
            get { return _errorCode; }
            set { _errorCode = value; }
        }

        /// <summary>
        /// Specifies the client error code. Client errors are user errors such as wrong password, or 
        /// security access violation.
        /// </summary>
        public enum FaultCode
        {
            /// <summary>
            /// Members take the implicit values 0 to 3 in declaration order, and ErrorCode holds
            /// the plain int, so reordering or inserting members changes what stored codes mean.
            /// </summary>
            Server,
            Client,
            VersionMismatch,
            MustUnderstand
        }

        /// <summary>
        /// This constructor is used by the serializer internally.
        /// </summary>
        protected ServerServiceException(SerializationInfo info, StreamingContext context) : base(info, context)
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

        /// <summary>
        /// Default constructor
        /// </summary>
        public ServerServiceException() : base()
        {
        }
    
        /// <summary>
        /// Create exception with an error code.
        /// </summary>
        /// <param name="errorCode">The error code of this exception</param>
        public ServerServiceException(int errorCode)
        {
            // Any int is kept as given. Nothing checks that it names a defined FaultCode member,
            // so application specific codes pass through.
            _errorCode = errorCode;
        }
    
        /// <summary>
        /// Create exception with a message.
        /// </summary>
        /// <param name="message">The message of this exception</param>
        public ServerServiceException(string message) : base(message)
        {
        }
    
        /// <summary>
        /// Create exception with a message and an inner exception
        /// </summary>
        /// <param name="message">The message of this exception</param>
        /// <param name="innerException">The inner exception of this exception. This is typically the exception that is thrown 
        /// by the called object. Either is it an exception that is part of the .NET framework or it can be an custom
        /// exception thrown by custom code.
        /// </param>
        public ServerServiceException(string message, Exception innerException) : base (message, innerException)
        {
        }
    
        /// <summary>
        /// Create exception with a message and an error code.
        /// </summary>
        /// <param name="message">The message of this exception</param>
        /// <param name="errorCode">The application error code. This is an application specific error code thrown by the recipient object.
        /// </param>
        public ServerServiceException(string message, int errorCode) : base(message)
        {
            // This works like the int-only constructor, but the message also reaches the base
            // class.
            _errorCode = errorCode;
        }
    
        /// <summary>
        /// Create exception with a message, an error code and an inner exception, which is the base of this exception.
        /// </summary>
        /// <param name="message">The message of this exception</param>
        /// <param name="errorCode">The error code of this exception</param>
        /// <param name="innerException">The inner exception of this exception. This is typically the exception that is thrown 
        /// by the called object. Either is it an exception that is part of the .NET framework or it can be an custom
        /// exception thrown by custom code.
        /// </param>
        public ServerServiceException(string message, int errorCode, Exception innerException) : base(message, innerException)
        {
            // The message and inner exception go to the base class; only the code is stored here.
            _errorCode = errorCode;
        }
    }
}
