/*
 * Thrown by OemResources when the resource package fails signature validation; serializable, with
 * the usual exception constructors including the serialization one.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.LogServer.Exceptions
{
	[Serializable]
	public class InvalidOemResourceException : Exception
	{
		public InvalidOemResourceException() {}
		public InvalidOemResourceException(string message) : base(message) {}
		public InvalidOemResourceException(string message, Exception innerException) : base(message, innerException) {}

		protected InvalidOemResourceException(SerializationInfo info, StreamingContext context) : base(info, context) {}
	}
}
