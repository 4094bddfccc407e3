using System;
using System.Globalization;
using System.Runtime.Serialization;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// A ClientProfileRenameException record name derived error.
    /// </summary>
    [Serializable]
    internal class ClientProfileRenameException : AdministrationSubsystemException
    {
        /// <summary>
        /// The SQL error code.
        /// </summary>
        public const int SqlErrorCode = 60703;

        /// <summary>
        /// Gets  ErrorCodeDefault
        /// </summary>
        protected override int ErrorCodeDefault => SqlErrorCode;

        /// <summary>
        /// Initializes a new instance of the <see cref="ClientProfileRenameException"/> class.
        /// </summary>
        /// <param name="name">
        /// The exception message.
        /// </param>
        public ClientProfileRenameException(string name)
            : base(FormatMessage(name))
        {
            // The name is also stored as parameter 0 so clients can build a localised message
            // themselves.
            this.MessageParameters.Add(0, new Common.MessageParameter(0, "Name", name));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ClientProfileRenameException"/> class.
        /// </summary>
        /// <param name="ex">The database exception.</param>
        /// <param name="databaseError">A DatabaseException object.</param>
        [SqlError(SqlErrorCode)]
        public ClientProfileRenameException(DatabaseException ex, DatabaseError databaseError)
            : this(databaseError.ExtractString("name"))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ClientProfileRenameException"/> class for the <see cref="System.Serializable"/> attribute.
        /// </summary>
        /// <param name="info">The serialization information.</param>
        /// <param name="context">The streaming context.</param>
        protected ClientProfileRenameException(SerializationInfo info, StreamingContext context)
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
            return string.Format(CultureInfo.InvariantCulture, Properties.VmoResources.VMO60703, name);
        }
    }
}
