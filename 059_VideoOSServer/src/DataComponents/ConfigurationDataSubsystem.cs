using System;
using System.Runtime.Serialization;

namespace VideoOS.Server.DataComponents
{
	/// <summary>
	/// Represents errors that occur during configuration data subsystem execution.
	/// </summary>
	[Serializable]
	public class ConfigurationDataSubsystemException : Exception
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the ConfigurationDataSubsystemException class.
		/// </summary>
		public ConfigurationDataSubsystemException()
		{ }

		/// <summary>
		/// Initializes a new instance of the ConfigurationDataSubsystemException class with a specified error message.
		/// </summary>
		/// <param name="message">The error message that explains the reason for the exception.</param>
		public ConfigurationDataSubsystemException(string message) : base(message)
		{ }

		/// <summary>
		/// Initializes a new instance of the ConfigurationDataSubsystemException class with a specified error message and a reference to the inner exception that is the cause of this exception.
		/// </summary>
		/// <param name="message">The error message that explains the reason for the exception.</param>
		/// <param name="inner">The exception that is the cause of the current exception. If the innerexcept0ion parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
		public ConfigurationDataSubsystemException(string message, Exception inner) : base(message, inner)
		{ }

		/// <summary>
		/// Initializes a new instance of the ConfigurationDataSubsystemException class with serialized data.
		/// </summary>
		/// <param name="info">The SerializationInfo that holds the serialized object data about the exception being thrown.</param>
		/// <param name="context">The StreamingContext that contains contextual information about the source or destination.</param>
		protected ConfigurationDataSubsystemException(SerializationInfo info, StreamingContext context) : base(info, context)
		{ }

		#endregion
	}

	/// <summary>
	/// Represents exception that occur during communication with database.
	/// </summary>
	[Serializable]
	public class DatabaseCommunicationException : Exception
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the DatabaseCommunicationException class.
		/// </summary>
		public DatabaseCommunicationException()
		{ }

		/// <summary>
		/// Initializes a new instance of the DatabaseCommunicationException class with a specified error message.
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		public DatabaseCommunicationException(string message) : base(message)
		{ }

		/// <summary>
		/// Initializes a new instance of the DatabaseCommunicationException class with a specified error message and reference to inner exception.
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		/// <param name="inner">The exception that is the cause of the current exception.</param>
		public DatabaseCommunicationException(string message, Exception inner) : base(message, inner)
		{ }

		/// <summary>
		/// Initializes a new instance of the DatabaseCommunicationException class with serialized data.
		/// </summary>
		/// <param name="info">The SerializationInfo that holds the serialized object data about the exception being thrown.</param>
		/// <param name="context">The StreamingContext that contains contextual information about the source or destination.</param>
		protected DatabaseCommunicationException(SerializationInfo info, StreamingContext context) : base(info, context)
		{ }

		#endregion
	}
}
