using System;
using System.Runtime.Serialization;

namespace VideoOS.Installer.Common.Utilities
{
    /// <summary>
    /// Exception to handle firewall activities.
    /// </summary>
    [Serializable]
    public class FirewallException : Exception
    {
        /// <summary>
        /// Initializes a new instance of FirewallException.
        /// </summary>
        public FirewallException()
        {
        }

        /// <summary>
        /// Initializes a new instance of FirewallException.
        /// </summary>
        /// <param name="message">Message for exception.</param>
        public FirewallException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of FirewallException.
        /// </summary>
        /// <param name="message">Message for exception.</param>
        /// <param name="innerException">Inner exception.</param>
        public FirewallException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of FirewallException.
        /// </summary>
        /// <param name="info"><see cref="T:System.Runtime.Serialization.SerializationInfo"></see> that holds the serialized object data about the exception being thrown</param>
        /// <param name="context"><see cref="T:System.Runtime.Serialization.StreamingContext"></see> that contains contextual information about the source or destination.</param>
        /// <exception cref="T:System.ArgumentNullException">
        ///                     The <paramref name="info"></paramref> parameter is null.
        /// </exception>
        /// <exception cref="T:System.Runtime.Serialization.SerializationException">
        ///                     The class name is null or <see cref="P:System.Exception.HResult"></see> is zero (0).
        /// </exception>
        protected FirewallException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
