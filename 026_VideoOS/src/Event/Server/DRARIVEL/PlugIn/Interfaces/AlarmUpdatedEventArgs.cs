/*
 * Wraps an AlarmUpdateData so it can travel through the AlarmUpdated event.
 */
using System;

namespace VideoOS.Event.Server.DRARIVEL.PlugIn.Interfaces
{
	class AlarmUpdatedEventArgs : EventArgs
	{
		public AlarmUpdateData Data { get; private set; }

		public AlarmUpdatedEventArgs(AlarmUpdateData data)
		{
			Data = data;
		}
	}
}
