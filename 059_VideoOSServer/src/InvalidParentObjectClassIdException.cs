using System;
using System.Runtime.Serialization;
using VideoOS.Management.Common;
using VideoOS.Utilities.Database;

namespace VideoOS.Server
{
    /// <summary>
    /// The exception thrown when the class of a parent object is not valid for the object.
    /// </summary>
    [Serializable]
    public class InvalidParentObjectClassIdException : SecuritySubsystemException
    {
        /// <summary>
        /// Gets the default error code for this exception.
        /// </summary>
        protected override int ErrorCodeDefault => 60019;

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidParentObjectClassIdException"/> class.
        /// </summary>
        [SqlError(60019)]
        public InvalidParentObjectClassIdException(DatabaseException ex, DatabaseError databaseError) : this(databaseError.FormatMessage(), ex)
        {
            // Guards the error record, which supplies the error number and both object identifiers
            // read below.
            if (databaseError == null)
            {
                throw new ArgumentNullException(nameof(databaseError));
            }

            // Stores the number the procedure actually reported instead of the default 60019.
            ErrorCode = databaseError.Number;
            // Parameters are keyed by position, and index 0 must be the child object.
            // Dictionary-style Add rejects a repeated key, so each index may be added only once.
            MessageParameters.Add(0, new MessageParameter(0, "IDObject", databaseError.ExtractString("IDObject")));
            // Index 1 holds the parent object. Changing the order would change which value fills
            // each slot of the formatted message.
            MessageParameters.Add(1, new MessageParameter(1, "IDParentObject", databaseError.ExtractString("IDParentObject")));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidParentObjectClassIdException"/> class.
        /// </summary>
        public InvalidParentObjectClassIdException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidParentObjectClassIdException"/> class.
        /// </summary>
        public InvalidParentObjectClassIdException(string message) : base(message)
        {
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidParentObjectClassIdException"/> class.
        /// </summary>
        public InvalidParentObjectClassIdException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidParentObjectClassIdException"/> class.
        /// </summary>
        protected InvalidParentObjectClassIdException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
