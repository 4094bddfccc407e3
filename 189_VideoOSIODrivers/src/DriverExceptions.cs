using System;
using System.Runtime.Serialization;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// A driver clashes with one already in the driver list (the same driver id or number).
    /// </summary>
    [Serializable]
    public class BadDriverException : Exception
    {
        public BadDriverException()
        {
        }

        public BadDriverException(string message) : base(message)
        {
        }

        public BadDriverException(string message, Exception inner) : base(message, inner)
        {
        }

        protected BadDriverException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    /// A driver could not give its hardware definition XML.
    /// </summary>
    [Serializable]
    public class DriverGetXmlException : Exception
    {
        public DriverGetXmlException()
        {
        }

        public DriverGetXmlException(string message) : base(message)
        {
        }

        public DriverGetXmlException(string message, Exception inner) : base(message, inner)
        {
        }

        protected DriverGetXmlException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
