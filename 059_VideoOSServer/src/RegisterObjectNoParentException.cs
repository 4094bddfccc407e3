using System;
using System.Runtime.Serialization;
using VideoOS.Management.Common;
using VideoOS.Utilities.Database;

namespace VideoOS.Server
{
    /// <summary>
    /// The exception thrown when registering an object whose parent does not exist.
    /// </summary>
    [Serializable]
    public class RegisterObjectNoParentException : SecuritySubsystemException
    {
        /// <summary>
        /// Gets the default error code for this exception.
        /// </summary>
        protected override int ErrorCodeDefault => 60018;

        /// <summary>
        /// Initializes a new instance of the <see cref="RegisterObjectNoParentException"/> class.
        /// </summary>
        [SqlError(60018)]
        public RegisterObjectNoParentException(DatabaseException ex, DatabaseError databaseError) : this(databaseError.FormatMessage(), ex)
        {
            // Guards the error record, which supplies the error number and the parent identifier
            // read below.
            if (databaseError == null)
            {
                throw new ArgumentNullException(nameof(databaseError));
            }

            // Stores the number the procedure actually reported instead of the default 60018. Only
            // 60018 is routed to this constructor.
            ErrorCode = databaseError.Number;
            // Index 0 carries the missing parent's identifier. The name "IDParentObject" must
            // match the field in the procedure's error text.
            MessageParameters.Add(0, new MessageParameter(0, "IDParentObject", databaseError.ExtractString("IDParentObject")));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RegisterObjectNoParentException"/> class.
        /// </summary>
        public RegisterObjectNoParentException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RegisterObjectNoParentException"/> class.
        /// </summary>
        public RegisterObjectNoParentException(string message) : base(message)
        {
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="RegisterObjectNoParentException"/> class.
        /// </summary>
        public RegisterObjectNoParentException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RegisterObjectNoParentException"/> class.
        /// </summary>
        protected RegisterObjectNoParentException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
