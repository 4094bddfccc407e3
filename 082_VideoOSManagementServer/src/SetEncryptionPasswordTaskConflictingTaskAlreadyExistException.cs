using System;
using System.Runtime.Serialization;

using VideoOS.Utilities.Database;

using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// This exception indicates that the task can not be create/edited since a conflicting task already exist.
    /// </summary>
    [Serializable]
    public class SetEncryptionPasswordTaskConflictingTaskAlreadyExistException : AdministrationSubsystemException
    {
        /// <summary>
        /// This is the database error code for this exception.
        /// </summary>
        public const int SqlErrorCode = 60139;

        /// <summary>
        /// Gets a number that represents the default error code associated with the <see cref="T:VideoOS.Management.Server.AdministrationSubsystemException"/>.
        /// </summary>
        protected override int ErrorCodeDefault => SqlErrorCode;

        /// <summary>
        /// Initialize a new instance of the <see cref="SetEncryptionPasswordTaskConflictingTaskAlreadyExistException"/> class.
        /// </summary>
        public SetEncryptionPasswordTaskConflictingTaskAlreadyExistException(): base(VmoResources.VMO60139)
        {
        }

        /// <summary>
        /// Initialize a new instance of the <see cref="SetEncryptionPasswordTaskConflictingTaskAlreadyExistException"/> class based on a <see cref="DatabaseException"/>.
        /// </summary>
        /// <param name="ex">The DatabaseException.</param>
        /// <param name="databaseError">The DatabaseError.</param>
        [SqlError(SqlErrorCode)]
        public SetEncryptionPasswordTaskConflictingTaskAlreadyExistException(DatabaseException ex, DatabaseError databaseError):this()
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="T:VideoOS.Management.Server.SetEncryptionPasswordTaskConflictingTaskAlreadyExistException"/> class based on a string message.
        /// </summary>
        /// <param name="message">The string message.</param>
		public SetEncryptionPasswordTaskConflictingTaskAlreadyExistException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:VideoOS.Management.Server.SetEncryptionPasswordTaskConflictingTaskAlreadyExistException"/> class based on a string message and an exception.
        /// </summary>
        /// <param name="message">The string message.</param>
        /// <param name="inner">An exception.</param>
		public SetEncryptionPasswordTaskConflictingTaskAlreadyExistException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:VideoOS.Management.Server.SetEncryptionPasswordTaskConflictingTaskAlreadyExistException"/> class based on a <see cref="T:System.Runtime.Serialization.SerializationInfo"/> object and a <see cref="T:System.Runtime.Serialization.StreamingContext"/> object.
        /// </summary>
        /// <param name="info">Holds serialized object data about the exception being thrown.</param>
        /// <param name="context">Contextual information about the source or destination.</param>
		protected SetEncryptionPasswordTaskConflictingTaskAlreadyExistException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
