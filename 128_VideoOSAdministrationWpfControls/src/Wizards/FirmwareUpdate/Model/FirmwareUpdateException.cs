using System;
using System.Runtime.Serialization;

namespace VideoOS.Administration.WpfControls.Wizards.FirmwareUpdate.Model
{
	/// <summary>
	/// A failure of the wizard's operation handler (080's handlers wrap the error they met); the wizard's pages catch it.
	/// </summary>
	[Serializable]
	public class FirmwareUpdateException : Exception
	{
		public FirmwareUpdateException()
			: base()
		{
		}

		public FirmwareUpdateException(string message)
			: base(message)
		{
		}

		public FirmwareUpdateException(string message, Exception inner)
			: base(message, inner)
		{
		}

		protected FirmwareUpdateException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
