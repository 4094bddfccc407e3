using System;
using System.Runtime.Serialization;

namespace VideoOS.Common.SharedTimeProfile
{
    /// <summary>
    /// An exception class to be used for conversion errors.
    /// </summary>
    [Serializable]
    public class TimeProfileConversionException : Exception
    {
        /// <summary>
        /// Error Message
        /// </summary>
        public TimeProfileConversionException()
        {
        }

        /// <summary>
        /// Error Message
        /// </summary>
        public TimeProfileConversionException(string message) : base(message)
        {
        }

        /// <summary>
        /// Error Message
        /// </summary>
        public TimeProfileConversionException(string message, Exception exception) : base(message, exception)
        {
        }

        /// <summary>
        /// Serialization.
        /// </summary>
        protected TimeProfileConversionException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
