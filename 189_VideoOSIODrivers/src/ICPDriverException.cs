/*
 * Defines four serializable exceptions for driver failures. One is a general failed request and
 * one is a stopped connection. The other two carry data: a refused log-on holds an error code, and
 * an unsupported product holds server type, product name, version and error code. The two with
 * extra data write it in GetObjectData under the property names and read it back in the protected
 * serialization constructor, so the keys on both sides must stay the same. All four derive
 * directly from Exception, so catching one type never catches the others.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// A driver of a remote system (or the driver framework process) failed a request.
    /// </summary>
    [Serializable]
    public class ICPDriverException : Exception
    {
        public ICPDriverException()
        {
        }

        public ICPDriverException(string message) : base(message)
        {
        }

        public ICPDriverException(string message, Exception inner) : base(message, inner)
        {
        }

        protected ICPDriverException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    /// The connection to the remote system or driver process stopped.
    /// </summary>
    [Serializable]
    public class ICPDriverStoppedException : Exception
    {
        public ICPDriverStoppedException()
        {
        }

        public ICPDriverStoppedException(string message) : base(message)
        {
        }

        public ICPDriverStoppedException(string message, Exception inner) : base(message, inner)
        {
        }

        protected ICPDriverStoppedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    /// The remote system refused the log-on; the error code goes into the hardware setup error
    /// response.
    /// </summary>
    [Serializable]
    public class ICPLogOnException : Exception
    {
        public ICPLogOnException()
        {
        }

        public ICPLogOnException(string message) : base(message)
        {
        }

        /// <summary>
        /// Only this constructor and deserialization set ErrorCode; the other constructors leave it
        /// at zero.
        /// </summary>
        public ICPLogOnException(string message, int errorCode) : base(message)
        {
            ErrorCode = errorCode;
        }

        protected ICPLogOnException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // GetInt32 throws a SerializationException if no value was stored under this key, so
            // the key must match the one written in GetObjectData.
            ErrorCode = info.GetInt32(nameof(ErrorCode));
        }

        public int ErrorCode { get; }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The base call stores the message, inner exception and stack; the extra value is
            // added after it under its property name.
            base.GetObjectData(info, context);
            info.AddValue(nameof(ErrorCode), ErrorCode);
        }
    }

    /// <summary>
    /// The remote system is of a type or version that the driver does not support.
    /// </summary>
    [Serializable]
    public class ICPUnsupportedProductException : Exception
    {
        /// <summary>
        /// This constructor leaves the three strings null and ErrorCode at zero.
        /// </summary>
        public ICPUnsupportedProductException()
        {
        }

        public ICPUnsupportedProductException(string message, string serverType, string productName, string productVersion, int errorCode) : base(message)
        {
            ServerType = serverType;
            ProductName = productName;
            ProductVersion = productVersion;
            ErrorCode = errorCode;
        }

        protected ICPUnsupportedProductException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // Reads the four values under the same names GetObjectData writes. A renamed property
            // changes its key on both sides at once, because both use nameof.
            ServerType = info.GetString(nameof(ServerType));
            ProductName = info.GetString(nameof(ProductName));
            ProductVersion = info.GetString(nameof(ProductVersion));
            ErrorCode = info.GetInt32(nameof(ErrorCode));
        }

        public string ServerType { get; }

        public string ProductName { get; }

        public string ProductVersion { get; }

        public int ErrorCode { get; }

        /// <summary>
        /// Adds all four properties to the base exception data so the deserializing constructor can
        /// restore them.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(nameof(ServerType), ServerType);
            info.AddValue(nameof(ProductName), ProductName);
            info.AddValue(nameof(ProductVersion), ProductVersion);
            info.AddValue(nameof(ErrorCode), ErrorCode);
        }
    }
}
