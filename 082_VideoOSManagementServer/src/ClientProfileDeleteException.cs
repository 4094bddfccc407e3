using System;
using System.Runtime.Serialization;
using VideoOS.Utilities.Database;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;
using VideoOS.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// A ClientProfileDeleteException.
    /// </summary>
    [Serializable]
    internal class ClientProfileDeleteException : AdministrationSubsystemException
    {
        /// <summary>
        /// The SQL error code.
        /// </summary>
        public const int SqlErrorCode = 60704;

        /// <summary>
        /// Gets  ErrorCodeDefault
        /// </summary>
        protected override int ErrorCodeDefault => SqlErrorCode;

        /// <summary>
        /// Initializes a new instance of the <see cref="ClientProfileDeleteException"/> class.
        /// </summary>
        public ClientProfileDeleteException()
            : base(VmoResources.VMO60704)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ClientProfileDeleteException"/> class.
        /// </summary>
        /// <param name="ex">The database exception.</param>
        /// <param name="databaseError">A DatabaseException object.</param>
        [SqlError(SqlErrorCode)]
        public ClientProfileDeleteException(DatabaseException ex, DatabaseError databaseError)
            : this()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ClientProfileDeleteException"/> class for the <see cref="Serializable"/> attribute.
        /// </summary>
        /// <param name="info">The serialization information.</param>
        /// <param name="context">The streaming context.</param>
        protected ClientProfileDeleteException(SerializationInfo info, StreamingContext context)
          : base(info, context)
        {
        }
    }
}
