using System;
using System.Runtime.Serialization;
using VideoOS.Management.Common;
using VideoOS.Utilities.Database;

namespace VideoOS.Server
{
    /// <summary>
    /// The exception thrown when a security action does not exist.
    /// </summary>
    [Serializable]
    public class SecurityActionDoesNotExistException : SecuritySubsystemException
    {
        /// <summary>
        /// Gets the default error code for this exception.
        /// </summary>
        protected override int ErrorCodeDefault => 60013;

        /// <summary>
        /// Initializes a new instance of the <see cref="SecurityActionDoesNotExistException"/> class.
        /// </summary>
        [SqlError(60013)]
        public SecurityActionDoesNotExistException(DatabaseException ex, DatabaseError databaseError) : this(databaseError.FormatMessage(), ex)
        {
            // Guards the error record, which supplies the error number and the action identifier
            // read below.
            if (databaseError == null)
            {
                throw new ArgumentNullException(nameof(databaseError));
            }

            // Stores the number the procedure actually reported instead of the default 60013. Only
            // 60013 is routed to this constructor.
            ErrorCode = databaseError.Number;
            // Index 0 carries the unknown action's identifier. The name "IDAction" must match the
            // field in the procedure's error text.
            MessageParameters.Add(0, new MessageParameter(0, "IDAction", databaseError.ExtractString("IDAction")));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SecurityActionDoesNotExistException"/> class.
        /// </summary>
        public SecurityActionDoesNotExistException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SecurityActionDoesNotExistException"/> class.
        /// </summary>
        public SecurityActionDoesNotExistException(string message) : base(message)
        {
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="SecurityActionDoesNotExistException"/> class.
        /// </summary>
        public SecurityActionDoesNotExistException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SecurityActionDoesNotExistException"/> class.
        /// </summary>
        protected SecurityActionDoesNotExistException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
