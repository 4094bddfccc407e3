using System;
using System.Runtime.Serialization;

namespace VideoOS.Platform.Search.Exceptions
{
    /// <summary>
    /// Represents errors that occur during the usage of an attribute value.
    /// </summary>
    [Serializable]
    public class InvalidAttributeValueSearchException : SearchException
    {
        /// <summary>
        /// Gets or sets AttributeName.
        /// </summary>
        public string AttributeName { get; set; } = "Unknown";

        /// <summary>
        /// Gets or sets AttributeValue.
        /// </summary>
        public string AttributeValue { get; set; } = "Unknown";

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidAttributeValueSearchException"/> class.
        /// </summary>
        public InvalidAttributeValueSearchException()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidAttributeValueSearchException"/> class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public InvalidAttributeValueSearchException(string message) : base(message)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidAttributeValueSearchException"/> class.
        /// </summary>
        /// <param name="attributeName">The name of the search attribute.</param>
        /// <param name="attributeValue">The attribute value.</param>
        public InvalidAttributeValueSearchException(string attributeName, string attributeValue)
        {
            // These constructors overwrite the "Unknown" defaults with the supplied arguments,
            // even when those arguments are null. The message is left at the base exception's
            // default.
            this.AttributeName = attributeName;
            this.AttributeValue = attributeValue;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidAttributeValueSearchException"/> class with a specified error message.
        /// </summary>
        /// <param name="attributeName">The name of the search attribute.</param>
        /// <param name="attributeValue">The attribute value.</param>
        /// <param name="message">The message that describes the error.</param>
        public InvalidAttributeValueSearchException(string attributeName, string attributeValue, string message) : base(message)
        {
            this.AttributeName = attributeName;
            this.AttributeValue = attributeValue;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidAttributeValueSearchException"/> class with a specified error message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="innerException">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        public InvalidAttributeValueSearchException(string message, Exception innerException) : base(message, innerException)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidAttributeValueSearchException"/> class with a specified error message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="attributeName">The name of the search attribute.</param>
        /// <param name="attributeValue">The attribute value.</param>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="innerException">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        public InvalidAttributeValueSearchException(string attributeName, string attributeValue, string message, Exception innerException) : base(message, innerException)
        {
            this.AttributeName = attributeName;
            this.AttributeValue = attributeValue;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidAttributeValueSearchException"/> class with a specified error message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="info">The SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The StreamingContext that contains contextual information about the source or destination.</param>
        protected InvalidAttributeValueSearchException(SerializationInfo info, StreamingContext context) : base(info, context)
        { }

        /// <summary>
        /// When overridden in a derived class, sets the SerializationInfo with information about the exception.
        /// </summary>
        /// <param name="info">The SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The StreamingContext that contains contextual information about the source or destination.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Only the base state is serialized. AttributeName and AttributeValue are not written
            // to info, and the protected deserializing constructor does not read them, so after a
            // round trip both hold their "Unknown" defaults. The null check on info throws
            // ArgumentNullException before base serialization is attempted.
            if (info == null)
            {
                throw new ArgumentNullException(nameof(info));
            }

            base.GetObjectData(info, context);
        }
    }
}
