using System;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration
{
	/// <summary>
	/// Exception for indicating that a stream already exists for a storage.
	/// </summary>
	[Serializable]
	public class StorageStreamAlreadyExistsException : Exception
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="StorageStreamAlreadyExistsException"/> class.
		/// </summary>
		public StorageStreamAlreadyExistsException()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StorageStreamAlreadyExistsException"/> class.
		/// </summary>
		/// <param name="message">The exception message.</param>
		public StorageStreamAlreadyExistsException(string message) : base(message)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StorageStreamAlreadyExistsException"/> class.
		/// </summary>
		/// <param name="message">The exception message.</param>
		/// <param name="innerException">An inner exception.</param>
		public StorageStreamAlreadyExistsException(string message, Exception innerException) : base(message, innerException)
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="StorageStreamAlreadyExistsException"/> class.
		/// </summary>
		/// <param name="info">Serialization info.</param>
		/// <param name="context">Serialization context.</param>
		protected StorageStreamAlreadyExistsException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
