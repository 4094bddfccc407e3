using System;
using System.Runtime.Serialization;

namespace VideoOS.Recorder.EdgeStorage
{
	/// <summary>
	/// Exception called when a batch job fails.
	/// </summary>
	[Serializable]
	public class EdgeStorageJobException : Exception
	{
		/// <summary>
		/// Constructs an instance of the EdgeStorageJobException class.
		/// </summary>
		public EdgeStorageJobException()
		{
		}

		/// <summary>
		/// Constructs an instance of the EdgeStorageJobException class with a specified error message.
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		public EdgeStorageJobException(string message)
			: base(message)
		{
		}

		/// <summary>
		/// Constructs an instance of the EdgeStorageJobException class with a specified error message and the exception that triggered the operation.
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		/// <param name="inner">The exception that triggered the operation.</param>
		public EdgeStorageJobException(string message, Exception inner)
			: base(message, inner)
		{
		}

		/// <summary>
		/// Constructs an instance of the EdgeStorageJobException class with serialized data.
		/// </summary>
		/// <param name="info">Holds the serialized data about the object.</param>
		/// <param name="context">Provides information about the source or destination.</param>
		protected EdgeStorageJobException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
