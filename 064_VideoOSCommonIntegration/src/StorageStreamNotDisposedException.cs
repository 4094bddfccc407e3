using System;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration
{
	/// <summary>
	/// Exception for indicating that an un-disposed storage stream exist for a storage.
	/// </summary>
	[Serializable]
	public class StorageStreamNotDisposedException : Exception
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="StorageStreamNotDisposedException"/> class.
		/// </summary>
		public StorageStreamNotDisposedException()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StorageStreamNotDisposedException"/> class.
		/// </summary>
		/// <param name="message">The exception message.</param>
		public StorageStreamNotDisposedException(string message) : base(message)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StorageStreamNotDisposedException"/> class.
		/// </summary>
		/// <param name="message">The exception message.</param>
		/// <param name="innerException">An inner exception.</param>
		public StorageStreamNotDisposedException(string message, Exception innerException) : base(message, innerException)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StorageStreamNotDisposedException"/> class.
		/// </summary>
		/// <param name="info">Serialization info.</param>
		/// <param name="context">Serialization context.</param>
		protected StorageStreamNotDisposedException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
