/*
 * Defines the command that asks for one hardware's definition MAC address to be compared with the
 * MAC read from the device.
 */
using Microsoft.Extensions.Logging;
using System;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Recorder
{
    internal sealed class CheckHardwareDefinitionCommand : CommandBase
    {
        public Guid HardwareId { get; private set; }

		public CheckHardwareDefinitionCommand(Guid hardwareId)
        {
            HardwareId = hardwareId;
        }

		public override string ToString()
		{
			return GetType().Name;
		}
	}
}
