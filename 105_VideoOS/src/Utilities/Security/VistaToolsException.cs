using System;

namespace VideoOS.Utilities.Security
{
    /// <summary>
    /// Provides an error for the <see cref="Computer"/> or <see cref="SecureFolder"/> type.
    /// </summary>
    public class VistaToolsException : ApplicationException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VistaToolsException"/> class.
        /// </summary>
        public VistaToolsException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VistaToolsException"/> class.
        /// </summary>
        /// <param name="message"> The message.</param>
        public VistaToolsException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VistaToolsException"/> class.
        /// </summary>
        /// <param name="message"> The message.</param>
        /// <param name="inner"> The inner exception.</param>
        public VistaToolsException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
