using System;

namespace VideoOS.RemoteClient.Data.EventArgs
{
	/// <summary>
	/// Event for notification of an error in the data layer
	/// </summary>
	public class ErrorOccuredEventArgs : System.EventArgs
	{
		/// <summary>
		/// The exception that has occurred
		/// </summary>
		public Exception Exception { get; private set; }

		/// <summary>
		/// Creates a new instance of the <see cref="VideoOS.RemoteClient.Data.EventArgs.ErrorOccuredEventArgs"/> class
		/// </summary>
		/// <param name="exception">The exception that has occurred</param>
		/// <param name="serverId">The server Id</param>
		/// <exception cref="System.ArgumentNullException">If the exception is null</exception>
		public ErrorOccuredEventArgs(Exception exception, Guid serverId)
		{
			// The exception is the only required value; a null one fails before any property is
			// set.
			if (exception == null)
			{
				throw new ArgumentNullException("exception");
			}

			Exception = exception;

			ServerId = serverId;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="exception">Exception that occurred</param>
		/// <param name="serverId">The server Id</param>
		/// <param name="requestName">The request name</param>
		public ErrorOccuredEventArgs(Exception exception, Guid serverId, string requestName)
			: this(exception, serverId)
		{
			// Null and empty names are both rejected, so RequestName is either unset (shorter
			// constructor) or non-empty.
			if (string.IsNullOrEmpty(requestName))
			{
				// This runs after the base constructor, so an invalid name is reported only once
				// the exception check has passed.
				throw new ArgumentOutOfRangeException("requestName");
			}

			RequestName = requestName;
		}

		/// <summary>
		/// Server
		/// </summary>
		public Guid ServerId { get; private set; }

		/// <summary>
		/// Name of the message that was transmitted when the error occurred.
		/// </summary>
		public string RequestName { get; private set; }
	}
}
