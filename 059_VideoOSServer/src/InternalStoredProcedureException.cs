using System;
using System.Runtime.Serialization;
using VideoOS.Management.Common;
using VideoOS.Utilities.Database;

namespace VideoOS.Server
{
    /// <summary>
    /// The exception thrown when a security stored procedure fails internally.
    /// </summary>
    [Serializable]
    public class InternalStoredProcedureException : SecuritySubsystemException
    {
        /// <summary>
        /// Gets the default error code for this exception.
        /// </summary>
        protected override int ErrorCodeDefault => 60008;

        /// <summary>
        /// Initializes a new instance of the <see cref="InternalStoredProcedureException"/> class.
        /// </summary>
        [SqlError(60008)]
        public InternalStoredProcedureException(DatabaseException ex, DatabaseError databaseError) : this(databaseError.FormatMessage(), ex)
        {
            // Guards the error record, which supplies both the message and the parameters read
            // below.
            if (databaseError == null)
            {
                throw new ArgumentNullException(nameof(databaseError));
            }

            // Stores the number the procedure actually reported instead of the default 60008. The
            // SqlError mapping only routes 60008 here, so in practice the two match.
            ErrorCode = databaseError.Number;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InternalStoredProcedureException"/> class.
        /// </summary>
        public InternalStoredProcedureException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InternalStoredProcedureException"/> class.
        /// </summary>
        public InternalStoredProcedureException(string message) : base(message)
        {
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="InternalStoredProcedureException"/> class.
        /// </summary>
        public InternalStoredProcedureException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InternalStoredProcedureException"/> class.
        /// </summary>
        protected InternalStoredProcedureException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
