using System;
using System.Runtime.Serialization;
using VideoOS.Management.Common;
using VideoOS.Utilities.Database;

namespace VideoOS.Server
{
    /// <summary>
    /// The exception thrown when registering a security object fails.
    /// </summary>
    [Serializable]
    public class RegisterSecurityObjectException : SecuritySubsystemException
    {
        /// <summary>
        /// Gets the default error code for this exception.
        /// </summary>
        protected override int ErrorCodeDefault => 65000;

        /// <summary>
        /// Initializes a new instance of the <see cref="RegisterSecurityObjectException"/> class.
        /// </summary>
        [SqlError(65000)]
        public RegisterSecurityObjectException(DatabaseException ex, DatabaseError databaseError) : this(databaseError.FormatMessage(), ex)
        {
            // Guards the error record, which supplies the message and error number for this
            // exception.
            if (databaseError == null)
            {
                throw new ArgumentNullException(nameof(databaseError));
            }

            // Stores the number the procedure actually reported instead of the default 65000. No
            // message parameters are extracted for this error.
            ErrorCode = databaseError.Number;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RegisterSecurityObjectException"/> class.
        /// </summary>
        public RegisterSecurityObjectException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RegisterSecurityObjectException"/> class.
        /// </summary>
        public RegisterSecurityObjectException(string message) : base(message)
        {
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="RegisterSecurityObjectException"/> class.
        /// </summary>
        public RegisterSecurityObjectException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RegisterSecurityObjectException"/> class.
        /// </summary>
        protected RegisterSecurityObjectException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
