using System;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration.Exceptions
{
    /// <summary>
    /// This exception is thrown when a configuration row cannot be loaded from the management server database.
    /// </summary>
    [Serializable()]
    public class DatabaseConfigMissingRowException: AdministrationSubsystemException
    {
        /// <summary>
        /// Constructor.
        /// </summary>
		public DatabaseConfigMissingRowException() : this(string.Empty) { }

		/// <summary>
		/// The parameterless constructor chains here with an empty message, so both build the same
		/// way.
		/// </summary>
		public DatabaseConfigMissingRowException(string message): base (message) {}

        public DatabaseConfigMissingRowException(string message, Exception inner) : base(message, inner) { }

        /// <summary>
        /// Serialization constructor; required for the [Serializable] type to be deserialized.
        /// </summary>
        protected DatabaseConfigMissingRowException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
