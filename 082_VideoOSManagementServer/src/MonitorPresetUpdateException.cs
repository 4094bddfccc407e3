using System;
using System.Runtime.Serialization;
using VideoOS.Management.Server.Properties;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// This exception is thrown if updating a monitor preset fails
    /// </summary>
    [Serializable]
    public class MonitorPresetUpdateException : AdministrationSubsystemException
    {
        /// <summary>
        /// This value is both the exception's default error code and the SQL error number that maps
        /// database failures to this type through the SqlError attribute.
        /// </summary>
        public const int SqlErrorCode = 60220;
        /// <summary>
        /// The integer unique error code assigned to this exception.
        /// This code can be used to determine the cause of the exception
        /// or to look it up in the Management Server Administrator's Manual
        /// </summary>
        protected override int ErrorCodeDefault => SqlErrorCode;

        #region Constructors

        /// <summary>
        /// Construct a MonitorPresetUpdateException
        /// </summary>
        public MonitorPresetUpdateException() : this(VmoResources.VMO60220)
        {
        }

        /// <summary>
        /// Construct a MonitorPresetUpdateException
        /// </summary>
        public MonitorPresetUpdateException(string message) : base(message)
        {
        }

        /// <summary>
        /// Construct a MonitorPresetUpdateException
        /// </summary>
        public MonitorPresetUpdateException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Construct a MonitorPresetUpdateException
        /// </summary>
        protected MonitorPresetUpdateException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Construct a MonitorPresetUpdateException
        /// </summary>
        [SqlError(SqlErrorCode)]
        public MonitorPresetUpdateException(DatabaseException ex, DatabaseError databaseError)
        {
        }

        #endregion
    }
}
