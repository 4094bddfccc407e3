/*
 * Exception type carrying only a message and an optional inner exception. It is marked
 * serializable and has the standard serialization constructor, so runtime formatters can serialize
 * it.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.EventServer.Common.Infrastructure.Repository.Exceptions
{
	[Serializable]
	public class ReinitializeException : Exception
	{
		public ReinitializeException()
		{
		}

		public ReinitializeException(string message) : base(message)
		{
		}

		public ReinitializeException(string message, Exception innerException) : base(message, innerException)
		{
		}

		protected ReinitializeException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
