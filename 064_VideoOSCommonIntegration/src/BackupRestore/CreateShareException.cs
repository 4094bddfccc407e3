using System;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration.BackupRestore
{
	// Base creation excpetion
	#region CreateShareException

	/// <summary>
	/// Base class exception for creation of a Folder share.
	/// </summary>
	[Serializable]
	public class CreateShareException : Exception
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="BackupRestore.CreateShareException"/> class.
		/// </summary>
		public CreateShareException()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BackupRestore.CreateShareException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		public CreateShareException(string message): base(message)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BackupRestore.CreateShareException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <param name="inner">The inner exception.</param>
		public CreateShareException(string message, Exception inner): base(message, inner)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BackupRestore.CreateShareException"/> class.
		/// </summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Serialization context.</param>
		protected CreateShareException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
	#endregion CreateShareException

	// Specialized classes
	#region CreateShareAccessDeniedException

	/// <summary>
	/// Exception class for creation of a Folder share. Unable to create the shared folder due to an AccessDenied situation.
	/// </summary>
	[Serializable]
	public class CreateShareAccessDeniedException : CreateShareException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="BackupRestore.CreateShareAccessDeniedException"/> class.
		/// </summary>
		public CreateShareAccessDeniedException()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BackupRestore.CreateShareAccessDeniedException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		public CreateShareAccessDeniedException(string message): base(message)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BackupRestore.CreateShareAccessDeniedException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <param name="inner">The inner exception.</param>
		public CreateShareAccessDeniedException(string message, Exception inner): base(message, inner)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BackupRestore.CreateShareAccessDeniedException"/> class.
		/// </summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Serialization context.</param>
		protected CreateShareAccessDeniedException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
	#endregion CreateShareAccessDeniedException

	#region CreateShareInvalidNameException

	/// <summary>
	/// Exception class for creation of a Folder share. Unable to create the shared folder due to an InvalidName situation.
	/// </summary>
	[Serializable]
	public class CreateShareInvalidNameException : CreateShareException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="BackupRestore.CreateShareInvalidNameException"/> class.
		/// </summary>
		public CreateShareInvalidNameException()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BackupRestore.CreateShareInvalidNameException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		public CreateShareInvalidNameException(string message): base(message)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BackupRestore.CreateShareInvalidNameException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <param name="inner">The inner exception.</param>
		public CreateShareInvalidNameException(string message, Exception inner): base(message, inner)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BackupRestore.CreateShareInvalidNameException"/> class.
		/// </summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Serialization context.</param>
		protected CreateShareInvalidNameException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
	#endregion CreateShareInvalidNameException

	#region CreateShareUnknownErrorException

	/// <summary>
	/// Exception class for creation of a Folder share. Unable to create the shared folder due to an unknown error.
	/// </summary>
	[Serializable]
	public class CreateShareUnknownErrorException : CreateShareException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="BackupRestore.CreateShareUnknownErrorException"/> class.
		/// </summary>
		public CreateShareUnknownErrorException()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BackupRestore.CreateShareUnknownErrorException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		public CreateShareUnknownErrorException(string message): base(message)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BackupRestore.CreateShareUnknownErrorException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <param name="inner">The inner exception.</param>
		public CreateShareUnknownErrorException(string message, Exception inner): base(message, inner)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BackupRestore.CreateShareUnknownErrorException"/> class.
		/// </summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Serialization context.</param>
		protected CreateShareUnknownErrorException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
	#endregion CreateShareUnknownErrorException

	#region CreateShareDuplicateShareException

	/// <summary>
	/// Exception class for creation of a Folder share. Unable to create the shared folder due to a DuplicateShare situation.
	/// </summary>
	[Serializable]
	public class CreateShareDuplicateShareException : CreateShareException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="BackupRestore.CreateShareDuplicateShareException"/> class.
		/// </summary>
		public CreateShareDuplicateShareException()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BackupRestore.CreateShareDuplicateShareException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		public CreateShareDuplicateShareException(string message): base(message)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BackupRestore.CreateShareDuplicateShareException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <param name="inner">The inner exception.</param>
		public CreateShareDuplicateShareException(string message, Exception inner): base(message, inner)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BackupRestore.CreateShareDuplicateShareException"/> class.
		/// </summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Serialization context.</param>
		protected CreateShareDuplicateShareException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
	#endregion CreateShareDuplicateShareException

	#region CreateShareUnknownDirectoryException

	/// <summary>
	/// Exception class for creation of a Folder share. Unable to create the shared folder due to an UnknownDirectory (folder) situation.
	/// </summary>
	[Serializable]
	public class CreateShareUnknownDirectoryException : CreateShareException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="BackupRestore.CreateShareUnknownDirectoryException"/> class.
		/// </summary>
		public CreateShareUnknownDirectoryException()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BackupRestore.CreateShareUnknownDirectoryException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		public CreateShareUnknownDirectoryException(string message): base(message)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BackupRestore.CreateShareUnknownDirectoryException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <param name="inner">The inner exception.</param>
		public CreateShareUnknownDirectoryException(string message, Exception inner): base(message, inner)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BackupRestore.CreateShareUnknownDirectoryException"/> class.
		/// </summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Serialization context.</param>
		protected CreateShareUnknownDirectoryException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
	#endregion CreateShareUnknownDirectoryException
}
