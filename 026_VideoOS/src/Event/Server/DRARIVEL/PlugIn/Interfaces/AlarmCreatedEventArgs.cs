/*
 * Carries a new alarm and the base event passed with it to AlarmCreated subscribers; both are set
 * once, at construction.
 */
using System;
using VideoOS.Platform.Data;

namespace VideoOS.Event.Server.DRARIVEL.PlugIn.Interfaces
{
	using Alarm = VideoOS.Platform.Data.Alarm;
	class AlarmCreatedEventArgs : EventArgs
	{
		public Alarm Alarm { get; private set; }

		public BaseEvent BaseEvent { get; private set; }

		public AlarmCreatedEventArgs(Alarm alarm, BaseEvent baseEvent)
		{
			Alarm = alarm;
			BaseEvent = baseEvent;
		}
	}
}
