using System;
using System.Runtime.Serialization;

namespace VideoOS.Platform.DriverFramework.Exceptions
{
    /// <summary>
    /// Base class for all exceptions in the driver framework
    /// </summary>
    [Serializable]
    public class DRARIVELDriverException : Exception
    {
        /// <summary/>
        public DRARIVELDriverException()
            : base()
        {
        }

        /// <summary/>
        public DRARIVELDriverException(string message)
            : base(message)
        {
        }

        /// <summary/>
        public DRARIVELDriverException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary/>
        protected DRARIVELDriverException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Authentication failed during a network operation
    /// </summary>
    [Serializable]
    public class AuthenticationException : DRARIVELDriverException
    {
        /// <summary/>
        public AuthenticationException()
            : base()
        {
        }

        /// <summary/>
        public AuthenticationException(string message)
            : base(message)
        {
        }

        /// <summary/>
        public AuthenticationException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary/>
        protected AuthenticationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Connection to the device was lost during an operation.
    /// </summary>
    [Serializable]
    public class ConnectionLostException : DRARIVELDriverException
    {
        /// <summary/>
        public ConnectionLostException()
            : base()
        {
        }

        /// <summary/>
        public ConnectionLostException(string message)
            : base(message)
        {
        }

        /// <summary/>
        public ConnectionLostException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary/>
        protected ConnectionLostException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
