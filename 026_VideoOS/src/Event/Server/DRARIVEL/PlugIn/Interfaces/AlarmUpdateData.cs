/*
 * Describes an update to one or more alarms: whether the state changed, the state number, when it
 * happened and the operator name. The single-id constructor wraps its id in a one-element array
 * and delegates to the list constructor, so every instance exposes a sequence.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.Event.Server.DRARIVEL.PlugIn.Interfaces
{
	class AlarmUpdateData
	{
		public IEnumerable<Guid> AlarmIds { get; private set; }

		public bool StateChanged { get; private set; }

		public int State { get; private set; }

		public DateTime Timestamp { get; private set; }

		public string Operator { get; private set; }

		public AlarmUpdateData(Guid alarmId, bool stateChanged, int state, DateTime timestamp, string @operator)
			: this(new[] { alarmId }, stateChanged, state, timestamp, @operator)
		{}

		public AlarmUpdateData(IEnumerable<Guid> alarmIds, bool stateChanged, int state, DateTime timestamp, string @operator)
		{
			AlarmIds = alarmIds;
			StateChanged = stateChanged;
			State = state;
			Timestamp = timestamp;
			Operator = @operator;
		}
	}
}
