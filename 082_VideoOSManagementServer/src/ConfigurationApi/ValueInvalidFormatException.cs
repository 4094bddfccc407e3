using System;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// Thrown when a value has an invalid format
    /// </summary>
    public class ValueInvalidFormatException : Exception
    {
        /// <summary>
        /// -1 means no position is known; the parameterless constructor leaves it at that value.
        /// </summary>
        private int _position = -1;

        /// <summary>
        /// Create a new exception without a position
        /// </summary>
        public ValueInvalidFormatException()
        {
        }

        /// <summary>
        /// Create a new exception
        /// </summary>
        /// <param name="message">The error key</param>
        /// <param name="position">The position in the value where the error was found</param>
        public ValueInvalidFormatException(string message, int position) : base(message)
        {
            // Position is a zero-based index into the checked string, the same counter the rule
            // parser uses.
            _position = position;
        }

        /// <summary>
        /// The position in the value where the error was found (-1 if unknown)
        /// </summary>
        public int Position
        {
            get { return _position; }
        }
    }
}
