using System;

namespace VideoOS.Vms.BackupRestore
{
	/// <summary>
	/// DeleteShare exception class
	/// </summary>
	[Serializable]
	public class DeleteShareException : Exception
	{
		/// <summary>
		/// Constructor method
		/// </summary>
		public DeleteShareException()
		{
		}

		/// <summary>
		/// Constructor method
		/// </summary>
		/// <param name="message">Error message</param>
		public DeleteShareException(String message)
			: base(message)
		{
		}

		/// <summary>
		/// Constructor method
		/// </summary>
		/// <param name="message">Error message</param>
		/// <param name="inner">Inner Exception</param>
		public DeleteShareException(String message, Exception inner)
			: base(message, inner)
		{
		}

		/// <summary>
		/// Constructor method
		/// </summary>
		/// <param name="info">Serialization Info</param>
		/// <param name="context">Streaming Context</param>
		protected DeleteShareException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{ }
	}

	/// <summary>
	/// DeleteShareAccessDenied exception class
	/// </summary>
	[Serializable]
	public class DeleteShareAccessDeniedException : DeleteShareException
	{
		/// <summary>
		/// Constructor method
		/// </summary>
		public DeleteShareAccessDeniedException()
		{
		}

		/// <summary>
		/// Constructor method
		/// </summary>
		/// <param name="message">Error message</param>
		public DeleteShareAccessDeniedException(String message)
			: base(message)
		{
		}

		/// <summary>
		/// Constructor method
		/// </summary>
		/// <param name="message">Error message</param>
		/// <param name="inner">Inner Exception</param>
		public DeleteShareAccessDeniedException(String message, Exception inner)
			: base(message, inner)
		{
		}

		/// <summary>
		/// Constructor method
		/// </summary>
		/// <param name="info">Serialization Info</param>
		/// <param name="context">Streaming Context</param>
		protected DeleteShareAccessDeniedException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{ }
	}

	/// <summary>
	/// DeleteShareFolder exception class
	/// </summary>
	[Serializable]
	public class DeleteShareFolderException : Exception
	{
		/// <summary>
		/// Constructor method
		/// </summary>
		public DeleteShareFolderException()
		{
		}

		/// <summary>
		/// Constructor method
		/// </summary>
		/// <param name="message">Error message</param>
		public DeleteShareFolderException(String message)
			: base(message)
		{
		}

		/// <summary>
		/// Constructor method
		/// </summary>
		/// <param name="message">Error message</param>
		/// <param name="inner">Inner Exception</param>
		public DeleteShareFolderException(String message, Exception inner)
			: base(message, inner)
		{
		}

		/// <summary>
		/// Constructor method
		/// </summary>
		/// <param name="info">Serialization Info</param>
		/// <param name="context">Streaming Context</param>
		protected DeleteShareFolderException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{ }
	}
}
