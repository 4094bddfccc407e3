/*
 * Signals a bad configuration value and can carry an integer position identifying where it was
 * found, alongside the message.
 */
using System;

namespace VideoOS.Generic.Events
{
    /// <summary>
    /// This exception is thrown when a value of a Configuration ist missing or invalid.
    /// </summary>
    public class ValueInvalidFormatException: Exception
    {
        /// <summary>
        /// Stays -1 when the parameterless constructor is used, meaning no position was given.
        /// </summary>
        int _position = -1;

        /// <summary>
        /// Constructs a ValueInvalidFormatException without message.
        /// </summary>
        public ValueInvalidFormatException() {}

        /// <summary>
        /// Constructs a ValueInvalidFormatException with Message and position.
        /// </summary>
        /// <param name="Message">Message</param>
        /// <param name="position">Position of invalid value</param>
        public ValueInvalidFormatException(String Message, int position) : base (Message) { _position = position; }

        /// <summary>
        /// Position of invalid value
        /// </summary>
        public int Position
        {
            get { return _position; }
        }
    }
}
