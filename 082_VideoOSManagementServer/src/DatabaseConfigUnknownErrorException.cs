using System;
using System.Runtime.Serialization;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    /// <summary>
    ///     This exception indicates that there was an error executing a stored procedure.
    /// </summary>
    [Serializable]
    public class DatabaseConfigUnknownErrorException : AdministrationSubsystemException
    {
        /// <summary>
        /// SQL error code for this exception
        /// </summary>
        public const int SqlErrorCode = 60000;

        /// <summary>
        /// Reinit the base-class actual value to new code based on SQL procedure return code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // The same constant is given to the SqlError attribute below, so the error code and
            // the mapped SQL error stay the same number.
            get { return SqlErrorCode; }
        }

        /// <summary>
        /// Constructor 1. Based on resource string (in constructor 2).
        /// </summary>
        public DatabaseConfigUnknownErrorException() : base(Properties.VmoResources.VMO60000)
        {
        }

        /// <summary>
        /// Constructor 2.
        /// </summary>
        /// <param name="message">Exception message</param>
        public DatabaseConfigUnknownErrorException(string message) : base(message)
        {
        }

        /// <summary>
        /// Constructor 3.
        /// </summary>
        /// <param name="message">Exception message</param>
        /// <param name="inner">Underlying exception</param>
        public DatabaseConfigUnknownErrorException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Deserialization ctr
        /// </summary>
        /// <param name="info">Serialization info with data needed</param>
        /// <param name="context">Describes the source and destination of a given serialized stream</param>
        protected DatabaseConfigUnknownErrorException(SerializationInfo info, StreamingContext context) : base(info, context)
        { }

        /// <summary>
        /// Constructor for the exception due to an unknown database error.
        /// </summary>
        /// <param name="ex">Underlying exception</param>
        /// <param name="databaseError">Error in the database.</param>
        [SqlError(DatabaseConfigUnknownErrorException.SqlErrorCode)]
        public DatabaseConfigUnknownErrorException(DatabaseException ex, DatabaseError databaseError)
            : base(FormatErrorMessage(databaseError))
        {
        }

        /// <summary>
        /// The inner Format call builds the whole text. The outer call inserts it through a single
        /// placeholder, so braces in a server, procedure or message value are kept as they are.
        /// </summary>
        private static string FormatErrorMessage(DatabaseError databaseError)
        {
            return String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}",
                                 string.Format("{0}: {1}, server: {2}, procedure: {3}, line number:{4},",
                                               Properties.VmoResources.VMO60000,
                                               System.Environment.NewLine, databaseError.Server,
                                               databaseError.Procedure, databaseError.LineNumber) + System.Environment.NewLine + " message: " + databaseError.Message);
        }
    }
}
