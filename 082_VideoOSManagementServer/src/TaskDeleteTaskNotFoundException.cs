using System;

using VideoOS.Utilities.Database;

using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// This exception indicates that the task can not be deleted since it could not be found.
    /// </summary>
    [Serializable]
    public class TaskDeleteTaskNotFoundException : AdministrationSubsystemException
    {
        /// <summary>
        /// This is the database error code for this exception.
        /// </summary>
        public const int SqlErrorCode = 60130;

        /// <summary>
        /// Gets a number that represents the default error code associated with the <see cref="T:VideoOS.Management.Server.AdministrationSubsystemException"/>.
        /// </summary>
        protected override int ErrorCodeDefault => SqlErrorCode;

        /// <summary>
        /// Initialize a new instance of the <see cref="TaskDeleteTaskNotFoundException"/> class.
        /// </summary>
        public TaskDeleteTaskNotFoundException(): base(VmoResources.VMO60130)
        {
        }

        /// <summary>
        /// Initialize a new instance of the <see cref="TaskDeleteTaskNotFoundException"/> class based on a <see cref="DatabaseException"/>.
        /// </summary>
        /// <param name="ex">The DatabaseException.</param>
        /// <param name="databaseError">The DatabaseError.</param>
        [SqlError(SqlErrorCode)]
        public TaskDeleteTaskNotFoundException(DatabaseException ex, DatabaseError databaseError):this()
        {
        }
    }
}
