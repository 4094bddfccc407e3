using System;

using VideoOS.Utilities.Database;

using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// This exception indicates that the task can not be created since a task already exists with this task type.
    /// </summary>
    [Serializable]
    public class TaskCreationTaskAlreadyExistException : AdministrationSubsystemException
    {
        /// <summary>
        /// This is the database error code for this exception.
        /// </summary>
        public const int SqlErrorCode = 60128;

        /// <summary>
        /// Gets a number that represents the default error code associated with the <see cref="T:VideoOS.Management.Server.AdministrationSubsystemException"/>.
        /// </summary>
        protected override int ErrorCodeDefault => SqlErrorCode;

        /// <summary>
        /// Initialize a new instance of the <see cref="TaskCreationTaskAlreadyExistException"/> class.
        /// </summary>
        public TaskCreationTaskAlreadyExistException(): base(VmoResources.VMO60128)
        {
        }

        /// <summary>
        /// Initialize a new instance of the <see cref="TaskCreationTaskAlreadyExistException"/> class based on a <see cref="DatabaseException"/>.
        /// </summary>
        /// <param name="ex">The DatabaseException.</param>
        /// <param name="databaseError">The DatabaseError.</param>
        [SqlError(SqlErrorCode)]
        public TaskCreationTaskAlreadyExistException(DatabaseException ex, DatabaseError databaseError):this()
        {
        }
    }
}
