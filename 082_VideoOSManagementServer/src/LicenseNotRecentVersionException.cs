using System;
using System.Runtime.Serialization;
using VideoOS.Management.Common;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    /// <summary>
    ///     This exception indicates that there was an error executing a stored procedure.
    /// </summary>
    [Serializable]
    public class LicenseNotRecentVersionException : AdministrationSubsystemException
    {
        /// <summary>
        /// SQL error code for this exception
        /// </summary>
        public const int SqlErrorCode = 60252;

        /// <summary>
        /// Reinit the base-class actual value to new code based on SQL procedure return code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // The SQL error constructor uses the database's formatted message and keeps the
            // database exception as the inner exception.
            get { return SqlErrorCode; }
        }

        /// <summary>
        /// Constructor 1. Based on resource string (in constructor 2).
        /// </summary>
        public LicenseNotRecentVersionException() : base(Properties.VmoResources.VMO60252)
        {
        }

        /// <summary>
        /// Constructor 2.
        /// </summary>
        /// <param name="message">Exception message</param>
        public LicenseNotRecentVersionException(string message) : base(message)
        {
        }

        /// <summary>
        /// Constructor 3.
        /// </summary>
        /// <param name="message">Exception message</param>
        /// <param name="inner">Underlying exception</param>
        public LicenseNotRecentVersionException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor for the exception raised by the database.
        /// </summary>
        /// <param name="ex">Underlying exception</param>
        /// <param name="databaseError">Error in the database.</param>
        [SqlError(SqlErrorCode)]
        public LicenseNotRecentVersionException(DatabaseException ex, DatabaseError databaseError)
            : this(databaseError.FormatMessage(), ex)
        {
        }

        /// <summary>
        /// Deserialization ctr
        /// </summary>
        /// <param name="info">Serialization info with data needed</param>
        /// <param name="context">Describes the source and destination of a given serialized stream</param>
        protected LicenseNotRecentVersionException(SerializationInfo info, StreamingContext context) : base(info, context)
        { }
    }
}
