using System;
using System.Runtime.Serialization;

namespace VideoOS.Recorder.ObjectModel
{
    /// <summary>
    /// Represents errors that occur during pipe2 processing.
    /// </summary>
    [Serializable]
    public class Pipeline2NotRunningException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Pipeline2NotRunningException"/> class.
        /// </summary>
        public Pipeline2NotRunningException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Pipeline2NotRunningException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public Pipeline2NotRunningException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Pipeline2NotRunningException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="inner">The exception that is the cause of the current exception, or a null reference if
        /// no inner exception is specified.</param>
        public Pipeline2NotRunningException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Pipeline2NotRunningException"/> class
        /// with serialized data.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/> object that contains information about the thrown exception.</param>
        /// <param name="context">The <see cref="StreamingContext"/> that contains contextual information about the source or destination.</param>
        protected Pipeline2NotRunningException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
