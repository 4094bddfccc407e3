using System;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration
{
	/// <summary>
	/// The exception that is thrown when the SNMP service has not started.
	/// </summary>
	[Serializable]
	public class SnmpServiceNotStartedException : Exception
	{
		/// <summary>
		///	Initializes a new instance of the <see cref="SnmpServiceNotStartedException"/> class.
		/// </summary> 
		public SnmpServiceNotStartedException()
		{
		}

		/// <summary>
		///	Initializes a new instance of the <see cref="SnmpServiceNotStartedException"/> class
		/// with a specified error message.
		/// </summary>
		/// <param name="message">The message that describes the error</param>
		public SnmpServiceNotStartedException(string message) : base(message)
		{
		}

		/// <summary>
		///	Initializes a new instance of the <see cref="SnmpServiceNotStartedException"/> class
		/// with the specified exception message and inner exception.
		/// </summary>
		/// <param name="message">The message that describes the error</param>
		/// <param name="inner">The exception that is the cause of the current exception</param>
		public SnmpServiceNotStartedException(string message, Exception inner) : base(message, inner)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SnmpServiceNotStartedException"/> class
		/// with serialized data.
		/// </summary>
		/// <param name="info">Holds the serialized object data about the exception being thrown.</param>
		/// <param name="context">Contains contextual information about the source or destination.</param>
		protected SnmpServiceNotStartedException(SerializationInfo info, StreamingContext context) : base(info,context)
		{
			
		}
	}
}
