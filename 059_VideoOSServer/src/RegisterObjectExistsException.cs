using System;
using System.Runtime.Serialization;
using VideoOS.Management.Common;
using VideoOS.Utilities.Database;

namespace VideoOS.Server
{
    /// <summary>
    /// The exception thrown when registering an object that already exists.
    /// </summary>
    [Serializable]
    public class RegisterObjectExistsException : SecuritySubsystemException
    {
        /// <summary>
        /// Gets the default error code for this exception.
        /// </summary>
        protected override int ErrorCodeDefault => 60016;

        /// <summary>
        /// Initializes a new instance of the <see cref="RegisterObjectExistsException"/> class.
        /// </summary>
        [SqlError(60016)]
        public RegisterObjectExistsException(DatabaseException ex, DatabaseError databaseError) : this(databaseError.FormatMessage(), ex)
        {
            // Guards the error record, which supplies the error number and the object identifier
            // read below.
            if (databaseError == null)
            {
                throw new ArgumentNullException(nameof(databaseError));
            }

            // Stores the number the procedure actually reported instead of the default 60016. Only
            // 60016 is routed to this constructor.
            ErrorCode = databaseError.Number;
            // Index 0 carries the identifier of the object that already exists. The name
            // "IDObject" must match the field the procedure puts in its error text.
            MessageParameters.Add(0, new MessageParameter(0, "IDObject", databaseError.ExtractString("IDObject")));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RegisterObjectExistsException"/> class.
        /// </summary>
        public RegisterObjectExistsException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RegisterObjectExistsException"/> class.
        /// </summary>
        public RegisterObjectExistsException(string message) : base(message)
        {
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="RegisterObjectExistsException"/> class.
        /// </summary>
        public RegisterObjectExistsException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RegisterObjectExistsException"/> class.
        /// </summary>
        protected RegisterObjectExistsException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
