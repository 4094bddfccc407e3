/*
 * Thrown by OemResources when a requested resource item is absent or is not a string;
 * serializable, with the usual exception constructors.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.LogServer.Exceptions
{
	[Serializable]
	public class MissingOemResourceException : Exception
	{
		public MissingOemResourceException() {}
		public MissingOemResourceException(string message) : base(message) {}
		public MissingOemResourceException(string message, Exception innerException) : base(message, innerException) {}

		protected MissingOemResourceException(SerializationInfo info, StreamingContext context) : base(info, context) {}
	}
}
