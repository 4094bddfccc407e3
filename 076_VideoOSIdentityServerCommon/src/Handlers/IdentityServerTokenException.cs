using System;

namespace VideoOS.IdentityServer.Common.Handlers
{
    /// <summary>
    /// Exception type for token related failures.
    /// </summary>
    public class IdentityServerTokenException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IdentityServerTokenException"/> class.
        /// </summary>
        public IdentityServerTokenException()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IdentityServerTokenException"/> class.
        /// </summary>
        /// <param name="message">The message to include in the Exception.</param>
        public IdentityServerTokenException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IdentityServerTokenException"/> class.
        /// </summary>
        /// <param name="message">The message to include in the Exception.</param>
        /// <param name="inner">The inner Exception.</param>
        public IdentityServerTokenException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
