using System;
using System.Runtime.Serialization;

namespace VideoOS.Administration.WpfControls.Wizards.ChangeHardwarePassword
{
	/// <summary>
	/// A failure of the wizard's operation handler (080's handlers wrap the error they met); the wizard's pages catch it.
	/// </summary>
	[Serializable]
	public class ChangeHardwarePasswordException : Exception
	{
		public ChangeHardwarePasswordException()
			: base()
		{
		}

		public ChangeHardwarePasswordException(string message)
			: base(message)
		{
		}

		public ChangeHardwarePasswordException(string message, Exception inner)
			: base(message, inner)
		{
		}

		protected ChangeHardwarePasswordException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
