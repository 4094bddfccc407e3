using System;

namespace VideoOS.Installer.MSI
{
    /// <summary>
    /// Raised when a package needs a restart, so the caller can stop the sequence and report the
    /// restart.
    /// </summary>
    public class MSIRunException : Exception
    {
        /// <summary>
        /// Set only by the two-argument constructor; it is null otherwise.
        /// </summary>
        public string MSIType { get; set; }

        /// <summary>
        /// Initializes a new MSIRunException instance.
        /// </summary>
        /// <param name="message">The message.</param>
        public MSIRunException(string message) : base(message)
            {}

        public MSIRunException(string message, string type) : base(message)
        {
            MSIType = type;
        }
    }
}
