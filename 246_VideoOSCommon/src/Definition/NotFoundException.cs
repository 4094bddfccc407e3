using System;

namespace VideoOS.Common.Definition
{
    /// <summary>
    /// This exception is thrown when something is not found in a context.
    /// </summary>
    public sealed class NotFoundException : Exception
    {
        /// <summary>
        /// NotFoundException exception when something in a context are not found.
        /// </summary>
        /// <param name="message">Description of error.</param>
        public NotFoundException(string message)
            : base(message)
        {
        }
    }
}
