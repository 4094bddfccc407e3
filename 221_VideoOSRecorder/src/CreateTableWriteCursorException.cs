using System;
using System.Runtime.Serialization;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Represents errors that occur when creating a new table write cursor. 
    /// </summary>
    [Serializable]
    public class CreateTableWriteCursorException : MediaDbException
    {
         /// <summary>
        /// Initializes a new instance of the <see cref="CreateTableWriteCursorException"/> class.
        /// </summary>
        public CreateTableWriteCursorException() 
        { 
       }

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateTableWriteCursorException"/> class.
        /// </summary>
        /// <param name="message">
        /// The error message that explains the reason for the exception. 
        /// </param>
        public CreateTableWriteCursorException(string message) 
          : base(message) 
       { 
       }

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateTableWriteCursorException"/> class.
        /// </summary>
        /// <param name="message">
        /// The error message that explains the reason for the exception. 
        /// </param>
        /// <param name="inner">
        /// The exception that is the cause of the current exception. If the innerException parameter is not a null reference (Nothing in Visual Basic), the current
        /// exception is raised in a catch block that handles the inner exception.
        /// </param>
        public CreateTableWriteCursorException(string message, Exception inner) 
          : base(message, inner) 
       { 
       }

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateTableWriteCursorException"/> class.
        /// </summary>
        /// <param name="info">The SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The StreamingContext that contains contextual information about the source
        /// or destination.</param>
        protected CreateTableWriteCursorException(SerializationInfo info,
            StreamingContext context)
            : base(info, context) 
        { 
        }
    }
}
