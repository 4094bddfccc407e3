namespace VideoOS.Installer.Interfaces
{
    using System;

    /// <summary>
    /// Represents an InstallationAdapter related error.
    /// </summary>
    public class InstallationAdapterException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InstallationAdapterException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public InstallationAdapterException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InstallationAdapterException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="ex">The exception.</param>
        public InstallationAdapterException(string message, Exception ex) : base(message, ex)
        {
        }
    }
}
