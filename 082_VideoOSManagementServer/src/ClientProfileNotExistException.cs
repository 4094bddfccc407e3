using System;
using System.Runtime.Serialization;
using VideoOS.Utilities.Database;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;
using VideoOS.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// A ClientProfileNotExistException.
    /// </summary>
    [Serializable]
    internal class ClientProfileNotExistException : AdministrationSubsystemException
    {
        /// <summary>
        /// The SQL error code.
        /// </summary>
        public const int SqlErrorCode = 60705;

        /// <summary>
        /// Gets  ErrorCodeDefault
        /// </summary>
        protected override int ErrorCodeDefault => SqlErrorCode;

        /// <summary>
        /// Initializes a new instance of the <see cref="ClientProfileNotExistException"/> class.
        /// </summary>
        public ClientProfileNotExistException()
            : base(VmoResources.VMO60705)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ClientProfileNotExistException"/> class.
        /// </summary>
        /// <param name="ex">The database exception.</param>
        /// <param name="databaseError">A DatabaseException object.</param>
        [SqlError(SqlErrorCode)]
        public ClientProfileNotExistException(DatabaseException ex, DatabaseError databaseError)
            : this()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ClientProfileNotExistException"/> class for the <see cref="Serializable"/> attribute.
        /// </summary>
        /// <param name="info">The serialization information.</param>
        /// <param name="context">The streaming context.</param>
        protected ClientProfileNotExistException(SerializationInfo info, StreamingContext context)
          : base(info, context)
        {
        }
    }
}
