using System;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration.Exceptions
{
    /// <summary>
    /// This exception is thrown when an extra configuration row is found in the management server database.
    /// </summary>
    [Serializable()]
    public class DatabaseConfigExtraRowsException : AdministrationSubsystemException
    {
		/// <summary>
		/// Chains to the message constructor with an empty message.
		/// </summary>
		public DatabaseConfigExtraRowsException() : this(string.Empty) {}

		public DatabaseConfigExtraRowsException(string message): base (message) {}


        public DatabaseConfigExtraRowsException(string message, Exception inner) : base(message, inner) { }

        /// <summary>
        /// Serialization constructor; keep it so the [Serializable] type can be rebuilt from a
        /// stream.
        /// </summary>
        protected DatabaseConfigExtraRowsException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
