using System;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration.Configuration
{
	/// <summary>
	/// Class to be thrown when a configuration does not exist, or a new configuration
	/// violates the requirements that the model imposes, e.g. deleting a configuration
	/// object that is in use.
	/// </summary>
	[Serializable]
	public class InvalidConfigurationException : Exception
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public InvalidConfigurationException() : base()
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="message">Message for the exception</param>
		public InvalidConfigurationException(string message)	: base(message)
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="message">Message for the exception</param>
		/// <param name="inner">Inner exception</param>
		public InvalidConfigurationException(string message, Exception inner) : base(message, inner)
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		protected InvalidConfigurationException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) 
			: base (info, context)
		{
		}
	}
}
