using System;
using System.Runtime.Serialization;

namespace VideoOS.Management.Common
{
    #region Generic IDP exception

    /// <summary>
    /// The exception that is thrown when a SDK related server error occurs.
    /// There must be up to date documentation on all error codes in SDK for each error code introduced
    /// </summary>
    [Serializable]
    public class GenericIdpException : VmoServiceException
    {
        /// <summary>
        /// Gets default error code
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // The base class reads this when a constructor is given no error code, so
            // GenericIdpException instances built without a code carry -1 rather than zero.
            get { return -1; }
        }

        /// <summary>
        /// Initializes a new instance of the GenericIdpException class.
        /// </summary>
        public GenericIdpException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the GenericIdpException class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public GenericIdpException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the GenericIdpException class with a specified error code.
        /// </summary>
        /// <param name="errorCode">The error code (HRESULT) value.</param>
        public GenericIdpException(int errorCode) : base(errorCode)
        {
        }

        /// <summary>
        /// Initializes a new instance of the GenericIdpException class with a specified error message
        /// and error code.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="errorCode">The error code (HRESULT) value.</param>
        public GenericIdpException(string message, int errorCode) : base(message, errorCode)
        {
        }

        /// <summary>
        /// Initializes a new instance of the GenericIdpException class with a specified error message
        /// and the exception that caused it.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">The exception that is the cause of the current exception.</param>
        public GenericIdpException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the GenericIdpException class with serialized data.
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object
        /// data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information
        /// about the source or destination.</param>
        /// <exception cref="System.Runtime.Serialization.SerializationException">
        /// The class name is null or <see cref="Exception.HResult"/> is zero.
        /// </exception>
        /// <exception cref="System.ArgumentNullException">The info parameter is null.</exception>
        protected GenericIdpException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Initializes a new instance of the GenericIdpException class with a specified error message,
        /// error code and the exception that caused it.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="errorCode">The error code (HRESULT) value.</param>
        /// <param name="innerException">The exception that is the cause of the current exception.</param>
        public GenericIdpException(string message, int errorCode, Exception innerException) : base(message, errorCode, innerException)
        {
        }
    }

    #endregion    
}
