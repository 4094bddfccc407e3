using System;
using System.Runtime.Serialization;
using VideoOS.Management.Common;
using VideoOS.Utilities.Database;

namespace VideoOS.Server
{
    /// <summary>
    /// The exception thrown when registering an object whose class does not exist.
    /// </summary>
    [Serializable]
    public class RegisterObjectNoClassException : SecuritySubsystemException
    {
        /// <summary>
        /// Gets the default error code for this exception.
        /// </summary>
        protected override int ErrorCodeDefault => 60017;

        /// <summary>
        /// Initializes a new instance of the <see cref="RegisterObjectNoClassException"/> class.
        /// </summary>
        [SqlError(60017)]
        public RegisterObjectNoClassException(DatabaseException ex, DatabaseError databaseError) : this(databaseError.FormatMessage(), ex)
        {
            // Guards the error record, which supplies the error number and the class identifier
            // read below.
            if (databaseError == null)
            {
                throw new ArgumentNullException(nameof(databaseError));
            }

            // Stores the number the procedure actually reported instead of the default 60017. Only
            // 60017 is routed to this constructor.
            ErrorCode = databaseError.Number;
            // Index 0 carries the class identifier that could not be found. The name "IDClass"
            // must match the field in the procedure's error text.
            MessageParameters.Add(0, new MessageParameter(0, "IDClass", databaseError.ExtractString("IDClass")));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RegisterObjectNoClassException"/> class.
        /// </summary>
        public RegisterObjectNoClassException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RegisterObjectNoClassException"/> class.
        /// </summary>
        public RegisterObjectNoClassException(string message) : base(message)
        {
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="RegisterObjectNoClassException"/> class.
        /// </summary>
        public RegisterObjectNoClassException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RegisterObjectNoClassException"/> class.
        /// </summary>
        protected RegisterObjectNoClassException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
