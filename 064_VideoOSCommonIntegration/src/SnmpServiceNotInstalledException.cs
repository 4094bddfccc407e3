using System;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration
{
	/// <summary>
	/// The exception that is thrown when the SNMP service is not installed.
	/// </summary>
	[Serializable]
	public class SnmpServiceNotInstalledException : Exception
	{
		/// <summary>
		///	Initializes a new instance of the <see cref="SnmpServiceNotInstalledException"/> class.
		/// </summary> 
		public SnmpServiceNotInstalledException()
		{
		}

		/// <summary>
		///	Initializes a new instance of the <see cref="SnmpServiceNotInstalledException"/> class
		/// with a specified error message.
		/// </summary>
		/// <param name="message">The message that describes the error</param>
		public SnmpServiceNotInstalledException(string message) : base(message)
		{
		}

		/// <summary>
		///	Initializes a new instance of the <see cref="SnmpServiceNotInstalledException"/> class
		/// with the specified exception message and inner exception.
		/// </summary>
		/// <param name="message">The message that describes the error</param>
		/// <param name="inner">The exception that is the cause of the current exception</param>
		public SnmpServiceNotInstalledException(string message, Exception inner) : base(message, inner)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SnmpServiceNotInstalledException"/> class
		/// with serialized data.
		/// </summary>
		/// <param name="info">Holds the serialized object data about the exception being thrown.</param>
		/// <param name="context">Contains contextual information about the source or destination.</param>
		protected SnmpServiceNotInstalledException(SerializationInfo info, StreamingContext context) : base(info,context)
		{
			
		}
	}
}
