/*
 * Event arguments that pair one fetched change set with the session data it was fetched under. The
 * alarm subclass fixes the types to alarms and AlarmFilter. EventFetchUpdateData builds an event
 * change set from deleted ids and inserted events.
 */
using System;
using VideoOS.Platform;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    public class LineUpdateArgs<TItem, I> : EventArgs where TItem : ObservableItem
    {
        FetchUpdateData<TItem> _updateData;
        FetchSessionData<I> _session;

        public LineUpdateArgs(FetchUpdateData<TItem> updateData, FetchSessionData<I> session)
        {
            _updateData = updateData;
            _session = session;
        }
        public FetchUpdateData<TItem> UpdateData
        { get { return _updateData; } }

        public FetchSessionData<I> Session
        { get { return _session; } }
    }

	/// <summary>
	/// Class to define data about the Alarm list to update
	/// </summary>
	public class AlarmLineUpdatedArgs : LineUpdateArgs<ObservableAlarm, VideoOS.Platform.Proxy.Alarm.AlarmFilter>
	{
		public AlarmLineUpdatedArgs(AlarmFetchUpdateData updateData, AlarmFetchSessionData session)
			: base(updateData, session)
		{
		}
	}
	

	/// <summary>
	/// Class to define data about the Event list to update
	/// </summary>
	public class EventFetchUpdateData : FetchUpdateData<ObservableEvent>
	{
		/// <summary>
		/// Only the deleted ids and inserted events are set, so Updated stays null for event change
		/// sets.
		/// </summary>
		public EventFetchUpdateData(Guid[] deleted, System.Collections.Generic.List<ObservableEvent> inserted, ServerId serverId)
			: base(serverId)
		{
			_deleted = deleted;
			_inserted = inserted;
		}
	}
}
