namespace VideoOS.Common.Integration
{
	/// <summary>
	/// The exception that is thrown when there is an error in the XML structure.
	/// </summary>
	[System.Serializable]
	public class InvalidPtzXmlException : System.Exception
	{
		/// <summary>
		///	Initializes a new instance of the <see cref="InvalidPtzXmlException"/> class.
		/// </summary> 
		public InvalidPtzXmlException()
		{
		}

		/// <summary>
		///	Initializes a new instance of the <see cref="InvalidPtzXmlException"/> class
		/// with a specified error message.
		/// </summary>
		/// <param name="message">The message that describes the error</param>
		public InvalidPtzXmlException(string message) : base(message)
		{
		}

		/// <summary>
		///	Initializes a new instance of the <see cref="InvalidPtzXmlException"/> class
		/// with the specified exception message and inner exception.
		/// </summary>
		/// <param name="message">The message that describes the error</param>
		/// <param name="inner">The exception that is the cause of the current exception</param>
		public InvalidPtzXmlException(string message, System.Exception inner) : base(message, inner)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="InvalidPtzXmlException"/> class
		/// with serialized data.
		/// </summary>
		/// <param name="info">Holds the serialized object data about the exception being thrown.</param>
		/// <param name="context">Contains contextual information about the source or destination.</param>
		protected InvalidPtzXmlException(
			System.Runtime.Serialization.SerializationInfo info,
			System.Runtime.Serialization.StreamingContext context) :
			base(info, context)
		{
		}
	}
}
