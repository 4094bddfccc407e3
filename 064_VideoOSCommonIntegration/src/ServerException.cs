using System;
using System.Web.Services.Protocols;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Object representing an exception caused by a problem with the server.
    /// </summary>
    [Serializable]
    public class ServerException : Exception
    {
        /// <summary>
        /// Initializes an instance of ServerException
        /// </summary>
        public ServerException() { }
        /// <summary>
        /// Initializes an instance of ServerException
        /// </summary>
        /// <param name="message">Message describing the exception</param>
        public ServerException(string message)
            : base(message)
        {
        }
        /// <summary>
        /// Initializes an instance of ServerException
        /// </summary>
        /// <param name="message">Message describing the exception</param>
        /// <param name="innerException">Inner most exception that raised this exception</param>
        public ServerException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        #region ISerializable implementation

        /// <summary>
        /// Initializes an instance of a ServerException.
        /// This constructor is required for the serialization of exceptions.
        /// </summary>
        /// <param name="info">Object holding serialization/deserialization information</param>
        /// <param name="context">Object holding serialization/deserialization context information</param>
        protected ServerException(SerializationInfo info, StreamingContext context) : base(info, context) {}

        #endregion

        #region Remote exception properties

        /// <summary>
        /// Gets a value indicating whether the inner exception is a remote exception.
        /// </summary>
        public bool IsRemoteException
        {
            // Both properties only inspect InnerException, so a SOAP fault counts as remote only
            // when it is wrapped as the inner exception, not when this exception is itself a
            // fault.
            get
            {
                return InnerException is SoapException;
            }
        }

        /// <summary>
        /// Gets the remote exception code.
        /// </summary>
        public string RemoteExceptionCode
        {
            get
            {
                // Each link in the SubCode chain is checked for null so that a fault without a
                // subcode returns null rather than throwing; only the first-level subcode name is
                // read.
                SoapException ex = InnerException as SoapException;
                if (ex != null && ex.SubCode != null && ex.SubCode.Code != null && ex.SubCode.Code.Name != null)
                {
                    return ex.SubCode.Code.Name;
                }
                return null;
            }
        }

        #endregion
    }
}
