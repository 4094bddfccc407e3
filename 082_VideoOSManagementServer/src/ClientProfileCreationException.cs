namespace VideoOS.Management.Server
{
    using System;
    using System.Globalization;
    using System.Runtime.Serialization;

    using VideoOS.Utilities.Database;

    /// <summary>
    /// A ClientProfileCreationException record creation derived error.
    /// </summary>
    [Serializable]
    internal class ClientProfileCreationException : AdministrationSubsystemException
    {
        /// <summary>
        /// The SQL error code.
        /// </summary>
        public const int SqlErrorCode = 60701;

        /// <summary>
        /// Gets  ErrorCodeDefault
        /// </summary>
        protected override int ErrorCodeDefault => SqlErrorCode;

        /// <summary>
        /// Initializes a new instance of the <see cref="ClientProfileCreationException"/> class.
        /// </summary>
        public ClientProfileCreationException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ClientProfileCreationException"/> class.
        /// </summary>
        /// <param name="name">
        /// The exception message.
        /// </param>
        public ClientProfileCreationException(string name)
            : base(FormatMessage(name))
        {
            // The name is also stored as parameter 0 so clients can build a localised message
            // themselves.
            this.MessageParameters.Add(0, new Common.MessageParameter(0, "Name", name));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ClientProfileCreationException"/> class.
        /// </summary>
        /// <param name="ex">The database exception.</param>
        /// <param name="databaseError">A DatabaseException object.</param>
        [SqlError(ClientProfileCreationException.SqlErrorCode)]
        public ClientProfileCreationException(DatabaseException ex, DatabaseError databaseError)
            : this(databaseError.ExtractString("name"))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ClientProfileCreationException"/> class.
        /// </summary>
        /// <param name="message">The exception message.</param>
        /// <param name="inner">The inner exception.</param>
        public ClientProfileCreationException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ClientProfileCreationException"/> class for the <see cref="Serializable"/> attribute.
        /// </summary>
        /// <param name="info">The serialization information.</param>
        /// <param name="context">The streaming context.</param>
        protected ClientProfileCreationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Formats the message.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>A string message.</returns>
        private static string FormatMessage(string name)
        {
            // Invariant culture keeps the server message independent of the server's regional
            // settings.
            return string.Format(CultureInfo.InvariantCulture, Properties.VmoResources.VMO60701, name);
        }
    }
}
