/*
 * Exception for hardware move failures, with the standard constructor set, including the protected
 * one that the Serializable attribute needs for deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Administration.WpfControls.Wizards.MoveHardware
{
	[Serializable]
	public class MoveHardwareException : Exception
	{
		public MoveHardwareException()
			: base()
		{
		}

		public MoveHardwareException(string message)
			: base(message)
		{
		}

		public MoveHardwareException(string message, Exception inner)
			: base(message, inner)
		{
		}

		protected MoveHardwareException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			
		}
	}
}
