using System;

using VideoOS.Utilities.Database;

using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// This exception indicates that the task can not be edited since it could not be found.
    /// </summary>
    [Serializable]
    public class TaskUpdateTaskNotFoundException : AdministrationSubsystemException
    {
        /// <summary>
        /// This is the database error code for this exception.
        /// </summary>
        public const int SqlErrorCode = 60129;

        /// <summary>
        /// Gets a number that represents the default error code associated with the <see cref="T:VideoOS.Management.Server.AdministrationSubsystemException"/>.
        /// </summary>
        protected override int ErrorCodeDefault => SqlErrorCode;

        /// <summary>
        /// Initialize a new instance of the <see cref="TaskUpdateTaskNotFoundException"/> class.
        /// </summary>
        public TaskUpdateTaskNotFoundException(): base(VmoResources.VMO60129)
        {
        }

        /// <summary>
        /// Initialize a new instance of the <see cref="TaskUpdateTaskNotFoundException"/> class based on a <see cref="DatabaseException"/>.
        /// </summary>
        /// <param name="ex">The DatabaseException.</param>
        /// <param name="databaseError">The DatabaseError.</param>
        [SqlError(SqlErrorCode)]
        public TaskUpdateTaskNotFoundException(DatabaseException ex, DatabaseError databaseError):this()
        {
        }
    }
}
