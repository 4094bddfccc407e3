using System;
using System.Runtime.Serialization;
using VideoOS.Management.Common;
using VideoOS.Utilities.Database;

namespace VideoOS.Server
{
    /// <summary>
    /// The exception thrown when a security object does not exist.
    /// </summary>
    [Serializable]
    public class SecurityObjectDoesNotExistException : SecuritySubsystemException
    {
        /// <summary>
        /// Gets the default error code for this exception.
        /// </summary>
        protected override int ErrorCodeDefault => 60012;

        /// <summary>
        /// Initializes a new instance of the <see cref="SecurityObjectDoesNotExistException"/> class.
        /// </summary>
        [SqlError(60012)]
        public SecurityObjectDoesNotExistException(DatabaseException ex, DatabaseError databaseError) : this(databaseError.FormatMessage(), ex)
        {
            // Guards the error record, which supplies the error number and the object identifier
            // read below.
            if (databaseError == null)
            {
                throw new ArgumentNullException(nameof(databaseError));
            }

            // Stores the number the procedure actually reported instead of the default 60012. Only
            // 60012 is routed to this constructor.
            ErrorCode = databaseError.Number;
            // Index 0 carries the missing object's identifier. The name "IDObject" must match the
            // field in the procedure's error text.
            MessageParameters.Add(0, new MessageParameter(0, "IDObject", databaseError.ExtractString("IDObject")));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SecurityObjectDoesNotExistException"/> class.
        /// </summary>
        public SecurityObjectDoesNotExistException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SecurityObjectDoesNotExistException"/> class.
        /// </summary>
        public SecurityObjectDoesNotExistException(string message) : base(message)
        {
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="SecurityObjectDoesNotExistException"/> class.
        /// </summary>
        public SecurityObjectDoesNotExistException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SecurityObjectDoesNotExistException"/> class.
        /// </summary>
        protected SecurityObjectDoesNotExistException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
