using System;
using System.Runtime.Serialization;

namespace VideoOS.Administration.AddIn.LicensingAddIn
{
    /// <summary>
    /// Exception used for when external OEM resources are invalid
    /// </summary>
    [Serializable]
    public class InvalidOemResourceException : Exception
    {       
        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidOemResourceException"/> class.
        /// </summary>
        public InvalidOemResourceException()
        {                        
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidOemResourceException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public InvalidOemResourceException(string message) : base(message)
        {                        
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidOemResourceException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public InvalidOemResourceException(string message, Exception innerException) : base(message, innerException)
        {              
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidOemResourceException" /> class.
        /// </summary>
        /// <param name="serializationInfo">The <see cref="SerializationInfo" />.</param>
        /// <param name="streamingContext">The <see cref="StreamingContext" />.</param>
        protected InvalidOemResourceException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {                              
        }              
    }
}
