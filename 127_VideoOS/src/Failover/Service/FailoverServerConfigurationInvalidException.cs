namespace VideoOS.Failover.Service
{
    using System;
    using System.Globalization;
    using System.Runtime.Serialization;

    /// <summary>
    /// An exception thrown when the failover server configuration (file) is invalid
    /// </summary>
    [Serializable]
    public class FailoverServerConfigurationInvalidException : Exception
    {
        /// <summary>
        /// constructor
        /// </summary>
        public FailoverServerConfigurationInvalidException()
        {
        }

        /// <summary>
        /// Create an exception with message string (and no inner exception)
        /// </summary>
        /// <param name="message">The exception message</param>
        public FailoverServerConfigurationInvalidException(string message)
            : base(string.Format(CultureInfo.InvariantCulture,"Failover server configuration is invalid.\r\n\r\nDetails:\r\n{0}", message))
        {
        }

        /// <summary>
        /// Create an exception with message string and use an inner exception
        /// </summary>
        /// <param name="message">The exception message</param>
        /// <param name="inner">The inner exception</param>
        public FailoverServerConfigurationInvalidException(string message, Exception inner)
            : base(string.Format(CultureInfo.InvariantCulture,"Failover server configuration is invalid.\r\n\r\nDetails:\r\n{0}", message), inner)
        {
        }

        /// <inheritdoc />
        protected FailoverServerConfigurationInvalidException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
