using System;
using System.Security.Permissions;

namespace VideoOS.Common.CommandApi
{
    /// <summary>
    /// The base class for all exceptions encountered when executing commands using the Command API.
    /// </summary>
    [Serializable]
    public abstract class CommandAPIException:ApplicationException
    {
        /// <summary>
        /// Creates a new instance of CommandAPIException.
        /// </summary>
        public CommandAPIException() : base()
        {
        }
        /// <summary>
        /// Creates a new instance of CommandAPIException.
        /// </summary>
        public CommandAPIException(string message) : base(message)
        {
        }
        /// <summary>
        /// Creates a new instance of CommandAPIException.
        /// </summary>
        public CommandAPIException(string message, Exception inner) : base(message, inner)
        {
        }
    }
    /// <summary>
    /// Thrown when an internal exception occurs in the Command API that cannot be handled gracefully.
    /// </summary>
    [Serializable]
    public class CommandAPIInternalException:CommandAPIException
    {
        /// <summary>
        /// Creates a new instance of CommandAPIInternalException.
        /// </summary>
        public CommandAPIInternalException() : base()
        {
        }
        /// <summary>
        /// Creates a new instance of CommandAPIInternalException.
        /// </summary>
        public CommandAPIInternalException(string message) : base(message)
        {
        }
        /// <summary>
        /// Creates a new instance of CommandAPIInternalException.
        /// </summary>
        public CommandAPIInternalException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
