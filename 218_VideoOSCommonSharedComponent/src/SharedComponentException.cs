using System;

namespace VideoOS.Common.SharedComponent
{
    /// <summary>
    /// Exception thrown in SharedComponent
    /// </summary>
    [Serializable]
    public class SharedComponentException : Exception
    {
        /// <summary>Constructor for the exception</summary>
        /// <param name="message">Exception string</param>
        public SharedComponentException(string message)
            : base(message)
        {
        }

        /// <summary>Constructor for the exception</summary>
        /// <param name="message">Exception string</param>
        /// <param name="innerException">Inner Exception</param>
        public SharedComponentException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
