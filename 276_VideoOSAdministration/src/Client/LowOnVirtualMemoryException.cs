/*
 * Defines an exception for running low on virtual memory, with the three standard constructors
 * plus the protected serialization constructor that lets it be rebuilt from serialized data.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Administration.Client
{
    [Serializable]
    public class LowOnVirtualMemoryException : Exception
    {
        public LowOnVirtualMemoryException()
        {
        }

        public LowOnVirtualMemoryException(string message)
            : base(message)
        {
        }

        public LowOnVirtualMemoryException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected LowOnVirtualMemoryException(SerializationInfo info,
                                              StreamingContext context)
            : base(info, context)
        {
        }
    }
}
