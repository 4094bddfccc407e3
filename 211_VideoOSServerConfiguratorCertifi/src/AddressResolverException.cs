using System;
using System.Runtime.Serialization;

namespace VideoOS.ServerConfigurator.CertificateConfigurator
{
    /// <summary>
    /// Exception for classes implementing <see cref="IAddressResolver"/>
    /// </summary>
    [Serializable()]
    public class AddressResolverException : Exception
    {
        #region Constructors 
        /// <summary>
        /// Initializes a new instance of the <see cref="AddressResolverException"/> class.
        /// </summary>
        public AddressResolverException()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the AddressResolverException class with a specified error message.
        /// </summary>
        /// <param name="message"></param>
        public AddressResolverException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AddressResolverException"/> class.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="innerException"></param>
        public AddressResolverException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AddressResolverException"/> class.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected AddressResolverException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        #endregion
    }
}
