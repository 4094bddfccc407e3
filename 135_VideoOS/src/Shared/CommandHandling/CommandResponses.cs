using System;

namespace VideoOS.Shared.CommandHandling
{
	/// <summary>
	/// A response to a synchronous call containing the outcome of the operation
	/// </summary>
	[Serializable()]
	public class BoolResponse : Response
	{
		private bool _isSuccess;
		///<summary>Creates a response with a success of failure.</summary>
		///<param name="isSuccess">true/false depending on outcome</param>
		public BoolResponse(bool isSuccess)
		{
			// The outcome is fixed when the response is created and cannot change later.
			_isSuccess = isSuccess;
		}
		///<summary>True if success or false otherwise</summary>
		public bool IsSuccess
		{
			get { return _isSuccess; }
		}
	}

	/// <summary>
	/// A response to a command request indicating an error occurred.
	/// </summary>
	[Serializable()]
	public class ErrorResponse : Response
	{
		private string _message;

		///<summary>Creates a response with a string of information.</summary>
		///<param name="message">The message intended to explain the error condition.</param>
		public ErrorResponse(string message)
		{
			_message = message;
		}
		///<summary>error message associated with this response</summary>
		public string Message
		{
			get { return _message; }
		}

	}

	/// <summary>
	/// A response to a command request indicating that an exception occurred.
	/// </summary>
	[Serializable()]
	public class ExceptionResponse : Response
	{
		private System.Exception _exception;

		///<summary>Creates a response with an error condition.</summary>
		///<param name="e">An exception that should have been thrown by the command handler.</param>
		public ExceptionResponse(System.Exception e)
		{
			// The exception travels inside the serialized response, so it must be serializable
			// itself for the response to cross a remoting boundary.
			_exception = e;
		}

		///<summary>Returns the error condition of this response.</summary>
		public System.Exception Exception
		{
			get { return _exception; }
		}

	}

	/// <summary>
	/// A response to a command request indicating that a timeout occurred.
	/// </summary>
	[Serializable()]
	public class TimeoutResponse : Response
	{
		///<summary>Creates a response with a timeout indication.</summary>
		public TimeoutResponse()
		{
		}
	}

}
