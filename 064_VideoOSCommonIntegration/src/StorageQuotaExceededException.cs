using System;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration
{
	/// <summary>
	/// Exception for indicating that a write would take a storage beyond its quota.
	/// </summary>
	[Serializable]
	public class StorageQuotaExceededException : Exception
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="StorageQuotaExceededException"/> class.
		/// </summary>
		public StorageQuotaExceededException()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StorageQuotaExceededException"/> class.
		/// </summary>
		/// <param name="message">The exception message.</param>
		public StorageQuotaExceededException(string message) : base(message)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StorageQuotaExceededException"/> class.
		/// </summary>
		/// <param name="message">The exception message.</param>
		/// <param name="innerException">An inner exception.</param>
		public StorageQuotaExceededException(string message, Exception innerException) : base(message, innerException)
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="StorageQuotaExceededException"/> class.
		/// </summary>
		/// <param name="info">Serialization info.</param>
		/// <param name="context">Serialization context.</param>
		protected StorageQuotaExceededException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
