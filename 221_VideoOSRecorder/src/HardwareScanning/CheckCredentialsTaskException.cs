/*
 * Exception type for credential-checking failures, with the usual serializable exception
 * constructors.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Recorder.HardwareScanning
{
	[Serializable]
	public class CheckCredentialsTaskException : Exception
	{
		public CheckCredentialsTaskException()
		{
		}

		public CheckCredentialsTaskException(string message)
			: base(message)
		{
		}

		public CheckCredentialsTaskException(string message, Exception inner)
			: base(message, inner)
		{
		}

		/// <summary>
		/// Rebuilds the exception from serialized data via the base class.
		/// </summary>
		protected CheckCredentialsTaskException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
