using System;

namespace VideoOS.RemoteClient.ServiceChannel.GenericClient
{
    /// <summary>
    /// Thrown when selection operation does not find any valid service URLs based on specified selection criteria.
    /// </summary>
    public class NoValidRegisteredServiceUrlsFoundException : VideoOS.SCH.Base.ServiceChannelException
    {
        /// <summary>
        /// Instantiates an instance of <see cref="NoValidRegisteredServiceUrlsFoundException">NoValidRegisteredServiceUrlsFoundException</see> object.
        /// </summary>
        public NoValidRegisteredServiceUrlsFoundException() : base() { }

        /// <summary>
        /// Instantiates an instance of <see cref="NoValidRegisteredServiceUrlsFoundException">NoValidRegisteredServiceUrlsFoundException</see> object.
        /// </summary>
        /// <param name="message">Error message.</param>
        public NoValidRegisteredServiceUrlsFoundException(string message) : base(message) { }

        /// <summary>
        /// Instantiates an instance of <see cref="NoValidRegisteredServiceUrlsFoundException">NoValidRegisteredServiceUrlsFoundException</see> object.
        /// </summary>
        /// <param name="errorCode">Error code relevant to the exception and its context.</param>
        public NoValidRegisteredServiceUrlsFoundException(int errorCode) : base(errorCode) { }

        /// <summary>
        /// Instantiates an instance of <see cref="NoValidRegisteredServiceUrlsFoundException">NoValidRegisteredServiceUrlsFoundException</see> object.
        /// </summary>
        /// <param name="errorCode">Error code relevant to the exception and its context.</param>        
        /// <param name="message">Error message.</param>
        public NoValidRegisteredServiceUrlsFoundException(int errorCode, string message) : base(errorCode, message) { }

        /// <summary>
        /// Instantiates an instance of <see cref="NoValidRegisteredServiceUrlsFoundException">NoValidRegisteredServiceUrlsFoundException</see> object.
        /// </summary>
        /// <param name="errorCode">Error code relevant to the exception and its context.</param>        
        /// <param name="message">Error message.</param>
        /// <param name="innerException">Exception that triggered this exception.</param>
        public NoValidRegisteredServiceUrlsFoundException(int errorCode, string message, Exception innerException) : base(errorCode, message, innerException) { }
    }
}
