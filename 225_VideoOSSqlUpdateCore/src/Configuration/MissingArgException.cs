/*
 * A plain Exception subtype with message, inner-exception and serialization constructors and no
 * extra state.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.SqlUpdate.Core.Configuration
{
    [Serializable]
    public class MissingArgException : Exception
    {
        public MissingArgException()
        {
        }

        public MissingArgException(string message) : base(message)
        {
        }

        public MissingArgException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Lets the [Serializable] exception be rebuilt from SerializationInfo.
        /// </summary>
        protected MissingArgException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
