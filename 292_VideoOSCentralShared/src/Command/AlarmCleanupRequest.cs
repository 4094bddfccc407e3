/*
 * Serializable cleanup order for alarms: whether to change state or delete all, the target state,
 * and the alarm definition it applies to.
 */
using System;
using VideoOS.Central.Shared.Alarm;


namespace VideoOS.Central.Shared.Command
{
	[Serializable]
	public class AlarmCleanupRequest
	{
		//new more general cleanup request mechanism
		public bool stateChange;
		public bool deleteAll;
		/// <summary>
		/// Uses AlarmInfo's state numbering, which starts at NEW = 1.
		/// </summary>
		public AlarmInfo.stateEnum newState;
		public int alarmDefinitionId;
		public AlarmCleanupRequest(bool StateChange, bool DeleteAll, AlarmInfo.stateEnum NewState, int AlarmDefinitionId)
		{
			stateChange = StateChange;
			deleteAll = DeleteAll;
			newState = NewState;
			alarmDefinitionId = AlarmDefinitionId;
		}
	}
}
