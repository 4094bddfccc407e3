using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace VideoOS.Management.Common
{
    /// <summary>
    /// <see cref="Exception"/> thrown in for Gemini Server Errors.
    /// </summary>
    [Serializable]
    public class GeminiServerException : Exception
    {
        /// <summary>
        /// Determines if the exception was thrown by a remote process.
        /// This is a simple test comparing the type of the InnerException to typeof(FaultException&lt;ExceptionDetail&gt;).
        /// </summary>
        public bool IsRemoteException
        {
            get
            {
                // Any other inner exception, or none at all, counts as local.
                return InnerException is FaultException<ExceptionDetail>;
            }
        }

        /// <summary>
        /// Gets the RemoteExceptionCode if available, otherwise null.
        /// </summary>
        public string RemoteExceptionCode
        {
            get
            {
                // Returns null when there is no inner fault, or when the fault has no code or code
                // name.
                if (InnerException is FaultException<ExceptionDetail> fedEx && fedEx.Code != null && fedEx.Code.Name != null)
                    return fedEx.Code.Name;

                return null;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GeminiServerException"/> class.
        /// </summary>
        public GeminiServerException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GeminiServerException"/> class with a specified error message.
        /// </summary>
        /// <param name="message">Message that describes the error.</param>
        public GeminiServerException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GeminiServerException"/> class with a specified error message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">Message that describes the error.</param>
        /// <param name="innerException">Exception that caused this exception.</param>
        public GeminiServerException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GeminiServerException"/> class with serialized data.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="StreamingContext"/> that contains contextual information about the source or destination.</param>
        protected GeminiServerException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
