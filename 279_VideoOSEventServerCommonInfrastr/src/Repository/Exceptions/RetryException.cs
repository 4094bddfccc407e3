/*
 * Exception that carries a RetryType, read back through RType; its message stays the default.
 */
using System;

namespace VideoOS.EventServer.Common.Infrastructure.Repository.Exceptions
{
	public class RetryException : Exception
	{
		public RetryException(RetryType type)
		{
			RType = type;
		}

		public RetryType RType { get; }
	}
}
