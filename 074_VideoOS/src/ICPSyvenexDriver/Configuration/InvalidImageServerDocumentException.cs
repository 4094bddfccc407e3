using System;
using System.Runtime.Serialization;

namespace VideoOS.ICPSyvenexDriver.Configuration
{
    /// <summary>
    /// InvalidImageServerDocumentException.
    /// </summary>
    /// <seealso cref="System.Exception" />
    [Serializable]
    public class InvalidImageServerDocumentException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidImageServerDocumentException" /> class.
        /// </summary>
        public InvalidImageServerDocumentException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidImageServerDocumentException" /> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public InvalidImageServerDocumentException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidImageServerDocumentException" /> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="inner">The inner.</param>
        public InvalidImageServerDocumentException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidImageServerDocumentException" /> class.
        /// </summary>
        /// <param name="info">The SerializationInfo that holds the serialized object data about the
        /// exception being thrown.</param>
        /// <param name="context">The StreamingContext that contains contextual information about
        /// the source or destination.</param>
        protected InvalidImageServerDocumentException(SerializationInfo info, StreamingContext context) 
            : base(info, context)
        {
        }
    }
}
