using System;
using System.Runtime.Serialization;
using VideoOS.Utilities.Database;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// A ClientProfileUpdateException record update derived error.
    /// </summary>
    [Serializable]
    internal class ClientProfileUpdateException : AdministrationSubsystemException
    {
        /// <summary>
        /// The SQL error code.
        /// </summary>
        public const int SqlErrorCode = 60702;

        /// <summary>
        /// Gets  ErrorCodeDefault
        /// </summary>
        protected override int ErrorCodeDefault => SqlErrorCode;

        /// <summary>
        /// Initializes a new instance of the <see cref="ClientProfileUpdateException"/> class.
        /// </summary>
        public ClientProfileUpdateException()
            : base(VmoResources.VMO60702)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ClientProfileUpdateException"/> class.
        /// </summary>
        /// <param name="ex">The database exception.</param>
        /// <param name="databaseError">A DatabaseException object.</param>
        [SqlError(SqlErrorCode)]
        public ClientProfileUpdateException(DatabaseException ex, DatabaseError databaseError)
            : this()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ClientProfileUpdateException"/> class for the <see cref="System.Serializable"/> attribute.
        /// </summary>
        /// <param name="info">The serialization information.</param>
        /// <param name="context">The streaming context.</param>
        protected ClientProfileUpdateException(SerializationInfo info, StreamingContext context)
          : base(info, context)
        {
        }
    }
}
