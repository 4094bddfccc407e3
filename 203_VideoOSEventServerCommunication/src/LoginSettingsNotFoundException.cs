namespace VideoOS.EventServer.Communication
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using VideoOS.Platform;

    /// <summary>
    /// The exception that is thrown when Login Settings cannot be found in a Management Server and was needed for authentication callback
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA2237:MarkISerializableTypesWithSerializable")]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    [SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "Login")]
    public class LoginSettingsNotFoundException : Exception
    {
        /// <summary>
        /// Server id of management server that Login Settings could not be found
        /// </summary>
        public ServerId ServerId { get; private set; }

        /// <summary>
        /// Initializes a new instance of the LoginSettingsNotFoundException class with the ServerId.
        /// </summary>
        /// <param name="serverId">The server id of management server Login Settings could not be found</param>
        public LoginSettingsNotFoundException(ServerId serverId)
            : base()
        {
            // Only this constructor sets ServerId; the others leave it at its default, so handlers
            // must not rely on it being present.
            this.ServerId = serverId;
        }

        /// <summary>
        /// Initializes a new instance of the LoginSettingsNotFoundException class.
        /// </summary>
        public LoginSettingsNotFoundException()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the LoginSettingsNotFoundException class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public LoginSettingsNotFoundException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the LoginSettingsNotFoundException class with a specified error message and a reference to the inner exception.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">The exception that is the cause of the current exception.
        /// If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        public LoginSettingsNotFoundException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
