using System;

namespace VideoOS.Toolkit
{
	/// <summary>
	/// An error reported by a toolkit, with the engine's error type. CompleteErrorMessage adds the
	/// messages of the inner exceptions.
	/// </summary>
	public class ToolkitException : Exception
	{
		public ToolkitException(string message) : base(message)
		{
		}

		public ToolkitException(string message, int errorType) : base(message)
		{
			ErrorType = errorType;
		}

		public ToolkitException(string message, Exception innerException) : base(message, innerException)
		{
		}

		public int ErrorType { get; }

		public string CompleteErrorMessage
		{
			get
			{
				string message = Message;
				for (Exception inner = InnerException; inner != null; inner = inner.InnerException)
				{
					message += " " + inner.Message;
				}
				return message;
			}
		}
	}

	/// <summary>
	/// The source could not reach, or lost, the server it reads from.
	/// </summary>
	public class NotConnectedException : ToolkitException
	{
		public NotConnectedException(string message) : base(message)
		{
		}
	}

	/// <summary>
	/// A stream of an export could not be written.
	/// </summary>
	public class StreamException : ToolkitException
	{
		public StreamException(string message, int errorType) : base(message, errorType)
		{
		}
	}

	/// <summary>
	/// The server refused the toolkit; ErrorType 3 means the user may not do what was asked.
	/// </summary>
	public class AuthorizationException : ToolkitException
	{
		public AuthorizationException(string message, int errorType) : base(message, errorType)
		{
		}
	}

	/// <summary>
	/// An argument that a toolkit cannot use.
	/// </summary>
	public class InvalidArgumentException : ToolkitException
	{
		public InvalidArgumentException(string message) : base(message)
		{
		}
	}

	/// <summary>
	/// The engine cannot do what was asked on this machine, such as rendering without a usable graphics device.
	/// </summary>
	public class NotSupportedException : ToolkitException
	{
		public NotSupportedException(string message) : base(message)
		{
		}
	}

	/// <summary>
	/// The signature of exported data could not be verified (the client's player-format export catches it).
	/// </summary>
	public class SigningException : ToolkitException
	{
		public SigningException(string message) : base(message)
		{
		}
	}
}
