using System;
using System.Runtime.Serialization;

namespace VideoOS.Shared
{
	/// <summary>
	/// ServerApiException is thrown if calling methods in the configuration framework that do not succeed.
	/// Use the Message property to get information about the problem.
	/// </summary>
    [Serializable]
    public class ServerApiException : Exception
    {
        /// <summary>
        /// Needed so the exception can be deserialized, for example across a remoting boundary.
        /// </summary>
        protected ServerApiException(SerializationInfo info, StreamingContext context) : base(info, context) { }
        public ServerApiException() { }
		public ServerApiException(string message) : base(message) { }
		public ServerApiException(string message, Exception inner) : base(message, inner) { }
	}
}
