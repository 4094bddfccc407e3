using System;
using System.Runtime.Serialization;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    /// <summary>
    ///     This exception indicates that there was an error executing a stored procedure.
    /// </summary>
    [Serializable]
    public class InternalServerErrorException : AdministrationSubsystemException
    {
        /// <summary>
        /// SQL error code for this exception
        /// </summary>
        public const int SqlErrorCode = 65002;

        /// <summary>
        /// Reinit the base-class actual value to new code based on SQL procedure return code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // This is also the code in the SqlError attribute below.
            get { return SqlErrorCode; }
        }

        /// <summary>
        /// Constructor 1. Based on resource string (in constructor 2).
        /// </summary>
        public InternalServerErrorException() : base(Properties.VmoResources.VMO65002)
        {
        }

        /// <summary>
        /// Constructor 2.
        /// </summary>
        /// <param name="message">Exception message</param>
        public InternalServerErrorException(string message) : base(message)
        {
        }

        /// <summary>
        /// Constructor 3.
        /// </summary>
        /// <param name="message">Exception message</param>
        /// <param name="inner">Underlying exception</param>
        public InternalServerErrorException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Deserialization ctr
        /// </summary>
        /// <param name="info">Serialization info with data needed</param>
        /// <param name="context">Describes the source and destination of a given serialized stream</param>
        protected InternalServerErrorException(SerializationInfo info, StreamingContext context) : base(info, context)
        { }

        /// <summary>
        /// Constructor for the exception due to an internal database error.
        /// </summary>
        /// <param name="ex">Underlying exception</param>
        /// <param name="databaseError">Error in the database.</param>
        [SqlError(SqlErrorCode)]
        public InternalServerErrorException(DatabaseException ex, DatabaseError databaseError) : this()
        {
        }
    }
}
