using System;
using System.Globalization;
using System.Runtime.Serialization;
using VideoOS.Management.Common;
using VideoOS.Management.Client.Properties;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// The exception that is thrown when a Management Server operation is not valid.
    /// </summary>
    [Serializable]
    public class VmoException : VmoServerException
    {
        public VmoException()
        {
        }

        public VmoException(string message)
            : base(message)
        {
        }

        public VmoException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected VmoException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Thrown when the object model meets a state that its own code should never produce.
    /// </summary>
    [Serializable]
    public class InternalVmoException : VmoException
    {
        public InternalVmoException()
        {
        }

        public InternalVmoException(string message)
            : base(message)
        {
        }

        public InternalVmoException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected InternalVmoException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Thrown when an operation is called in a state of the object that does not allow it.
    /// </summary>
    [Serializable]
    public class InvalidVmoOperationException : VmoException
    {
        public InvalidVmoOperationException()
        {
        }

        public InvalidVmoOperationException(string message)
            : base(message)
        {
        }

        public InvalidVmoOperationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected InvalidVmoOperationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Thrown when an operation on an object or a collection fails; the message names the
    /// operation, what it ran on and the cause, which is kept as the inner exception.
    /// </summary>
    [Serializable]
    public class FailedVmoOperationException : VmoException
    {
        public FailedVmoOperationException()
        {
        }

        public FailedVmoOperationException(string message)
            : base(message)
        {
        }

        public FailedVmoOperationException(string operation, Exception innerException)
            : base(string.Format(CultureInfo.CurrentCulture, Resources.FailedVmoOperationExceptionText, operation, innerException.Message), innerException)
        {
        }

        public FailedVmoOperationException(string operation, VmoObject vmoObject, Exception innerException)
            : base(string.Format(CultureInfo.CurrentCulture, Resources.FailedVmoOperationExceptionTextDefault, operation, vmoObject.GetType().Name, vmoObject.Key, innerException.Message), innerException)
        {
        }

        public FailedVmoOperationException(string operation, GenericCollectionBase collection, Exception innerException)
            : base(string.Format(CultureInfo.CurrentCulture, Resources.FailedVmoOperationExceptionTextCollection, operation, collection.GetType().Name, innerException.Message), innerException)
        {
        }

        protected FailedVmoOperationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Thrown when the management server cannot be reached; the message names the server and port.
    /// </summary>
    [Serializable]
    public class ConnectionFailureException : VmoException
    {
        public ConnectionFailureException()
        {
        }

        public ConnectionFailureException(string server)
            : base(string.Format(CultureInfo.CurrentCulture, Resources.ConnectionFailureException, server))
        {
        }

        public ConnectionFailureException(string server, Exception innerException)
            : base(string.Format(CultureInfo.CurrentCulture, Resources.ConnectionFailureException, server), innerException)
        {
        }

        protected ConnectionFailureException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Thrown when an operation does not finish within the time the connection allows.
    /// </summary>
    [Serializable]
    public class VmoTimeoutException : VmoException
    {
        public VmoTimeoutException()
        {
        }

        public VmoTimeoutException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected VmoTimeoutException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// The server's fault for a custom property that does not exist.
    /// </summary>
    [Serializable]
    public class CustomPropertyNotFoundException : VmoException
    {
        public CustomPropertyNotFoundException()
        {
        }

        public CustomPropertyNotFoundException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected CustomPropertyNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// The server's fault for a server group that does not exist.
    /// </summary>
    [Serializable]
    public class ServerGroupNotFoundException : VmoException
    {
        public ServerGroupNotFoundException()
        {
        }

        public ServerGroupNotFoundException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected ServerGroupNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Thrown when a site's server address cannot be resolved; the message is the host name.
    /// </summary>
    [Serializable]
    public class InvalidServerAddressException : VmoException
    {
        public InvalidServerAddressException()
        {
        }

        public InvalidServerAddressException(string hostName)
            : base(hostName)
        {
        }

        protected InvalidServerAddressException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Thrown when the server at a site's address is not the site's server; the message is the id
    /// that the server reported.
    /// </summary>
    [Serializable]
    public class InvalidServerIdException : VmoException
    {
        public InvalidServerIdException()
        {
        }

        public InvalidServerIdException(string serverId)
            : base(serverId)
        {
        }

        protected InvalidServerIdException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
