using System;
using System.Runtime.Serialization;
using VideoOS.Management.Common;
using VideoOS.Utilities.Database;

namespace VideoOS.Server
{
    /// <summary>
    /// The exception thrown when unregistering a security object fails.
    /// </summary>
    [Serializable]
    public class UnregisterSecurityObjectException : SecuritySubsystemException
    {
        /// <summary>
        /// Gets the default error code for this exception.
        /// </summary>
        protected override int ErrorCodeDefault => 65001;

        /// <summary>
        /// Initializes a new instance of the <see cref="UnregisterSecurityObjectException"/> class.
        /// </summary>
        [SqlError(65001)]
        public UnregisterSecurityObjectException(DatabaseException ex, DatabaseError databaseError) : this(databaseError.FormatMessage(), ex)
        {
            // Guards the error record, which supplies the message and error number for this
            // exception.
            if (databaseError == null)
            {
                throw new ArgumentNullException(nameof(databaseError));
            }

            // Stores the number the procedure actually reported instead of the default 65001. No
            // message parameters are extracted for this error.
            ErrorCode = databaseError.Number;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UnregisterSecurityObjectException"/> class.
        /// </summary>
        public UnregisterSecurityObjectException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UnregisterSecurityObjectException"/> class.
        /// </summary>
        public UnregisterSecurityObjectException(string message) : base(message)
        {
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="UnregisterSecurityObjectException"/> class.
        /// </summary>
        public UnregisterSecurityObjectException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UnregisterSecurityObjectException"/> class.
        /// </summary>
        protected UnregisterSecurityObjectException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
