using System;
using System.Runtime.Serialization;

namespace VideoOS.Administration.Client
{
    /// <summary>
    /// Exception thrown in case of a communication error while calling a methhod
    /// </summary>
    [Serializable]
    public class ServerCommunicationException: Exception
    {
        /// <summary>
        /// Set only by the constructor; nothing else in the class writes it.
        /// </summary>
        private string _methodName;

        /// <summary>
        /// Method name
        /// </summary>
        public string MethodName
        {
            get { return _methodName; }
        }

        /// <summary>
        /// Creates an new instance of ServerCommunicationException
        /// </summary>
        /// <param name="methodName"></param>
        /// <param name="message"></param>
        /// <param name="innerException"></param>
        public ServerCommunicationException(string methodName, string message, Exception innerException)
            : base(message, innerException)
        {
            // Keeps the failing method's name apart from the message so handlers can tell which
            // server call failed without parsing text; the value is stored as passed, null
            // included.
            _methodName = methodName;
        }
    }

    /// <summary>
    /// Exception thrown in case of failure to get server configuration
    /// </summary>
    [Serializable]
    public class GetServerConfigurationException : Exception
    {
        /// <summary></summary>
        public GetServerConfigurationException()
        {
        }
        /// <summary></summary>
        public GetServerConfigurationException(string message)
            : base(message)
        {
        }
        /// <summary></summary>
        public GetServerConfigurationException(string message, Exception inner)
            : base(message, inner)
        {
        }
        /// <summary></summary>
        protected GetServerConfigurationException(SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }
    /// <summary>
    /// Exception thrown in case of failure to read response from server
    /// </summary>
    [Serializable]
    public class ResponseReaderException : Exception
    {
        /// <summary></summary>
        public ResponseReaderException()
        {
        }
        /// <summary></summary>
        public ResponseReaderException(string message)
            : base(message)
        {
        }
        /// <summary></summary>
        public ResponseReaderException(string message, Exception inner)
            : base(message, inner)
        {
        }
        /// <summary></summary>
        protected ResponseReaderException(SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }
}
