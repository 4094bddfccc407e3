using System;

namespace VideoOS.Vms.BackupRestore
{
    /// <summary>
    /// CreateShare exception class
    /// </summary>
    [Serializable]
    public class CreateShareException : Exception
    {
        /// <summary>
        /// Constructor method
        /// </summary>
        public CreateShareException()
        {
        }

        /// <summary>
        /// Constructor method
        /// </summary>
        /// <param name="message">Error message</param>
        public CreateShareException(String message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor method
        /// </summary>
        /// <param name="message">Error message</param>
        /// <param name="inner">Inner Exception</param>
        public CreateShareException(String message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor method
        /// </summary>
        /// <param name="info">Serialization Info</param>
        /// <param name="context">Streaming Context</param>
        protected CreateShareException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        { }
    }

	/// <summary>
	/// CreateShareAccessDenied exception class
	/// </summary>
	[Serializable]
	public class CreateShareAccessDeniedException : CreateShareException
	{
		/// <summary>
		/// Constructor method
		/// </summary>
		public CreateShareAccessDeniedException()
		{
		}

		/// <summary>
		/// Constructor method
		/// </summary>
		/// <param name="message">Error message</param>
		public CreateShareAccessDeniedException(String message)
			: base(message)
		{
		}

		/// <summary>
		/// Constructor method
		/// </summary>
		/// <param name="message">Error message</param>
		/// <param name="inner">Inner Exception</param>
		public CreateShareAccessDeniedException(String message, Exception inner)
			: base(message, inner)
		{
		}

		/// <summary>
		/// Constructor method
		/// </summary>
		/// <param name="info">Serialization Info</param>
		/// <param name="context">Streaming Context</param>
		protected CreateShareAccessDeniedException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{ }
	}

	/// <summary>
	/// CreateShareInvalidName exception class
	/// </summary>
	[Serializable]
	public class CreateShareInvalidNameException : CreateShareException
	{
		/// <summary>
		/// Constructor method
		/// </summary>
		public CreateShareInvalidNameException()
		{
		}

		/// <summary>
		/// Constructor method
		/// </summary>
		/// <param name="message">Error message</param>
		public CreateShareInvalidNameException(String message)
			: base(message)
		{
		}

		/// <summary>
		/// Constructor method
		/// </summary>
		/// <param name="message">Error message</param>
		/// <param name="inner">Inner Exception</param>
		public CreateShareInvalidNameException(String message, Exception inner)
			: base(message, inner)
		{
		}

		/// <summary>
		/// Constructor method
		/// </summary>
		/// <param name="info">Serialization Info</param>
		/// <param name="context">Streaming Context</param>
		protected CreateShareInvalidNameException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{ }
	}

	/// <summary>
	/// CreateShareUnknownError exception class
	/// </summary>
	[Serializable]
	public class CreateShareUnknownErrorException : CreateShareException
	{
		/// <summary>
		/// Constructor method
		/// </summary>
		public CreateShareUnknownErrorException()
		{
		}

		/// <summary>
		/// Constructor method
		/// </summary>
		/// <param name="message">Error message</param>
		public CreateShareUnknownErrorException(String message)
			: base(message)
		{
		}

		/// <summary>
		/// Constructor method
		/// </summary>
		/// <param name="message">Error message</param>
		/// <param name="inner">Inner Exception</param>
		public CreateShareUnknownErrorException(String message, Exception inner)
			: base(message, inner)
		{
		}

		/// <summary>
		/// Constructor method
		/// </summary>
		/// <param name="info">Serialization Info</param>
		/// <param name="context">Streaming Context</param>
		protected CreateShareUnknownErrorException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{ }
	}

	/// <summary>
	/// CreateShareDuplicateShare exception class
	/// </summary>
	[Serializable]
	public class CreateShareDuplicateShareException : CreateShareException
	{
		/// <summary>
		/// Constructor method
		/// </summary>
		public CreateShareDuplicateShareException()
		{
		}

		/// <summary>
		/// Constructor method
		/// </summary>
		/// <param name="message">Error message</param>
		public CreateShareDuplicateShareException(String message)
			: base(message)
		{
		}

		/// <summary>
		/// Constructor method
		/// </summary>
		/// <param name="message">Error message</param>
		/// <param name="inner">Inner Exception</param>
		public CreateShareDuplicateShareException(String message, Exception inner)
			: base(message, inner)
		{
		}

		/// <summary>
		/// Constructor method
		/// </summary>
		/// <param name="info">Serialization Info</param>
		/// <param name="context">Streaming Context</param>
		protected CreateShareDuplicateShareException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{ }
	}

	/// <summary>
	/// CreateShareUnknownDirectory exception class
	/// </summary>
	[Serializable]
	public class CreateShareUnknownDirectoryException : CreateShareException
	{
		/// <summary>
		/// Constructor method
		/// </summary>
		public CreateShareUnknownDirectoryException()
		{
		}

		/// <summary>
		/// Constructor method
		/// </summary>
		/// <param name="message">Error message</param>
		public CreateShareUnknownDirectoryException(String message)
			: base(message)
		{
		}

		/// <summary>
		/// Constructor method
		/// </summary>
		/// <param name="message">Error message</param>
		/// <param name="inner">Inner Exception</param>
		public CreateShareUnknownDirectoryException(String message, Exception inner)
			: base(message, inner)
		{
		}

		/// <summary>
		/// Constructor method
		/// </summary>
		/// <param name="info">Serialization Info</param>
		/// <param name="context">Streaming Context</param>
		protected CreateShareUnknownDirectoryException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{ }
	}
}
