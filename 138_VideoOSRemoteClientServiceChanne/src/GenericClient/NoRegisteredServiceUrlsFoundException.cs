using System;

namespace VideoOS.RemoteClient.ServiceChannel.GenericClient
{
    /// <summary>
    /// Thrown when no service URLs are found to be registered wit specified broadcast criteria.
    /// </summary>
    public class NoRegisteredServiceUrlsFoundException : VideoOS.SCH.Base.ServiceChannelException
    {
        /// <summary>
        /// Instantiates an instance of <see cref="NoRegisteredServiceUrlsFoundException">NoRegisteredServiceUrlsFoundException</see> object.
        /// </summary>
        public NoRegisteredServiceUrlsFoundException() : base() { }

        /// <summary>
        /// Instantiates an instance of <see cref="NoRegisteredServiceUrlsFoundException">NoRegisteredServiceUrlsFoundException</see> object.
        /// </summary>
        /// <param name="message">Error message.</param>
        public NoRegisteredServiceUrlsFoundException(string message) : base(message) {}

        /// <summary>
        /// Instantiates an instance of <see cref="NoRegisteredServiceUrlsFoundException">NoRegisteredServiceUrlsFoundException</see> object.
        /// </summary>
        /// <param name="errorCode">Error code relevant to the exception and its context.</param>
        public NoRegisteredServiceUrlsFoundException(int errorCode) : base(errorCode) { }

        /// <summary>
        /// Instantiates an instance of <see cref="NoRegisteredServiceUrlsFoundException">NoRegisteredServiceUrlsFoundException</see> object.
        /// </summary>
        /// <param name="errorCode">Error code relevant to the exception and its context.</param>        
        /// <param name="message">Error message.</param>
        public NoRegisteredServiceUrlsFoundException(int errorCode, string message) : base(errorCode, message) { }

        /// <summary>
        /// Instantiates an instance of <see cref="NoRegisteredServiceUrlsFoundException">NoRegisteredServiceUrlsFoundException</see> object.
        /// </summary>
        /// <param name="errorCode">Error code relevant to the exception and its context.</param>        
        /// <param name="message">Error message.</param>
        /// <param name="innerException">Exception that triggered this exception.</param>
        public NoRegisteredServiceUrlsFoundException(int errorCode, string message, Exception innerException) : base(errorCode, message, innerException) { }
    }
}
