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
    /// A call through a driver proxy failed.
    /// </summary>
    [Serializable]
    public class DriverProxyException : Exception
    {
        public DriverProxyException()
        {
        }

        public DriverProxyException(string message) : base(message)
        {
        }

        public DriverProxyException(string message, Exception inner) : base(message, inner)
        {
        }

        public DriverProxyException(string message, int errorCode) : base(message)
        {
            ErrorCode = errorCode;
        }

        protected DriverProxyException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            ErrorCode = info.GetInt32(nameof(ErrorCode));
        }

        /// <summary>
        /// The driver's own error code (1001: log-on refused).
        /// </summary>
        public int ErrorCode { get; }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(nameof(ErrorCode), ErrorCode);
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

    /// <summary>
    /// A driver could not set the settings XML of its hardware or a device.
    /// </summary>
    [Serializable]
    public class DriverSetXmlException : Exception
    {
        public DriverSetXmlException()
        {
        }

        public DriverSetXmlException(string message) : base(message)
        {
        }

        public DriverSetXmlException(string message, Exception inner) : base(message, inner)
        {
        }

        protected DriverSetXmlException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
