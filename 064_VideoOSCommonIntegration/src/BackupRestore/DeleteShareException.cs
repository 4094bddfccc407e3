using System;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration.BackupRestore
{
	#region DeleteShareException

	/// <summary>
	/// Exception class for deletion of a Folder share.
	/// </summary>
	[Serializable]
	public class DeleteShareException : Exception
	{
		#region Implementation of the Exception

		/// <summary>
		/// Initializes a new instance of the <see cref="BackupRestore.DeleteShareException"/> class.
		/// </summary>
		public DeleteShareException()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BackupRestore.DeleteShareException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		public DeleteShareException(string message): base(message)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BackupRestore.DeleteShareException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <param name="inner">The inner exception.</param>
		public DeleteShareException(string message, Exception inner): base(message, inner)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BackupRestore.DeleteShareException"/> class.
		/// </summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Serialization context.</param>
		protected DeleteShareException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		#endregion
	}

	#endregion DeleteShareException

	#region DeleteShareAccessDeniedException

	/// <summary>
	/// Exception class for deletion of a Folder share. Unable to remove a shared folder due to access denied.
	/// </summary>
	[Serializable]
	public class DeleteShareAccessDeniedException : DeleteShareException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="BackupRestore.DeleteShareAccessDeniedException"/> class.
		/// </summary>
		public DeleteShareAccessDeniedException()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BackupRestore.DeleteShareAccessDeniedException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		public DeleteShareAccessDeniedException(string message): base(message)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BackupRestore.DeleteShareAccessDeniedException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <param name="inner">The inner exception.</param>
		public DeleteShareAccessDeniedException(string message, Exception inner): base(message, inner)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BackupRestore.DeleteShareAccessDeniedException"/> class.
		/// </summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Serialization context.</param>
		protected DeleteShareAccessDeniedException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
	#endregion DeleteShareAccessDeniedException

	#region DeleteShareFolderException

	/// <summary>
	/// Exception class for deletion of a Folder. Usually caused by an AccessDenied exception (read only attribute is set).
	/// </summary>
	[Serializable]
	public class DeleteShareFolderException : Exception
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="BackupRestore.DeleteShareFolderException"/> class.
		/// </summary>
		public DeleteShareFolderException()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BackupRestore.DeleteShareFolderException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		public DeleteShareFolderException(string message): base(message)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BackupRestore.DeleteShareFolderException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <param name="inner">The inner exception.</param>
		public DeleteShareFolderException(string message, Exception inner): base(message, inner)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BackupRestore.DeleteShareFolderException"/> class.
		/// </summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Serialization context.</param>
		protected DeleteShareFolderException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
	#endregion DeleteShareFolderException
}
