using System;
using System.Runtime.Serialization;

namespace VideoOS.Shared
{
	/// <summary>
	/// An exception class to use for security exceptions.
	/// </summary>
	[Serializable()]
	public class SecurityException : System.Exception
	{
		/// <summary>
		/// Constructor for empty failure result
		/// </summary>
		public SecurityException()
		{
		}

		/// <summary>
		/// Constructor for failure result containing message
		/// </summary>
		public SecurityException(string message) : base(message)
		{
		}

		/// <summary>
		/// Constructor for serialization
		/// </summary>
		protected SecurityException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
