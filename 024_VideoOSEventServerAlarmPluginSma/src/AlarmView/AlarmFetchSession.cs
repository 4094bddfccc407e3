using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.EventServer.Communication.AlarmClient;
using VP = VideoOS.Platform;
using VPP = VideoOS.Platform.Proxy;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    /// <summary>
    /// Interface class for fetching updates from a server
    /// The only use of this class in the AlarmServerController
    /// </summary>
    public class AlarmFetchSession : FetchSession<ObservableAlarm, Platform.Proxy.Alarm.AlarmFilter>
    {
        #region Private memebers
        /// <summary>
        /// Holds Guid.Empty until Init succeeds; GetUpdates and Close use it either way.
        /// </summary>
        private Guid _serverSessionId = Guid.Empty;
        private EventTypeManager _eventTypeManager;

        /// <summary>
        /// Zone filtering support was added in 26R1 (26.1). Older servers reject
        /// Target.ZoneName in the filter.
        /// </summary>
        internal static readonly Version ZoneSupportVersion = new Version(26, 1);
        #endregion

        /// <summary>
        /// serverVersion decides in Init whether zone conditions are stripped from the filter.
        /// </summary>
        public AlarmFetchSession(AlarmFetchSessionData data, AlarmCommandClientManager alarmCommandClientManager, Platform.Item serverItem, EventTypeManager eventTypeManager, Version serverVersion) : base(data, alarmCommandClientManager, serverItem, serverVersion)
        {
            _eventTypeManager = eventTypeManager;
        }

        /// <summary>
        /// Interface routine for the fetchsession object to be initialized against the backend
        /// </summary>
        /// <returns></returns>
        public override bool Init()
        {
            // Any exception while starting the session, including from zone stripping, is turned
            // into a false return.
            AlarmClient alarmCommandClient = _alarmCommandClientManager.GetAlarmCommandClient(_serverItem.FQID.ServerId);

            try
            {
                VideoOS.Platform.Proxy.Alarm.AlarmFilter filter = Data.Filter;

                // Zone conditions are stripped only when the server version is below 26.1; the
                // shared session filter is left unchanged.
                if (_serverVersion < ZoneSupportVersion)
                {
                    filter = RemoveZonesFromFilter(filter);
                }

                // The returned session ID ties later GetSessionAlarmLines and StopAlarmLineSession
                // calls to this session.
                _serverSessionId = alarmCommandClient.StartAlarmLineSession(filter);
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Removes Zone-related conditions and order-by entries from the filter.
        /// Used when the server version does not support zone filtering (pre-26R1).
        /// </summary>
        /// <param name="filter">The original filter</param>
        /// <returns>A copy of the filter with all Zone conditions and order-by entries removed</returns>
        private static VP.Proxy.Alarm.AlarmFilter RemoveZonesFromFilter(VP.Proxy.Alarm.AlarmFilter filter)
        {
            // A new filter is built so the shared filter in Data is not changed; ExtensionData is
            // the same reference as the source's.
            VP.Proxy.Alarm.AlarmFilter copy = new VP.Proxy.Alarm.AlarmFilter();

            // A null Conditions or Orders array stays null rather than becoming empty.
            copy.Conditions = filter.Conditions?.Where(c => c.Target != VP.Proxy.Alarm.Target.ZoneName).ToArray();
            copy.Orders = filter.Orders?.Where(o => o.Target != VP.Proxy.Alarm.Target.ZoneName).ToArray();
            copy.ExtensionData = filter.ExtensionData;

            return copy;
        }

        /// <summary>
        /// Interface for getting updates, called when the backend has notified ready
        /// On return the fetchsession shall have discarded all alarm lines that have been downloaded to the cache
        /// The caller must not modify the returned collecction
        /// </summary>
        /// <param name="maxCount"></param>
        /// <returns>The alarm lines fetched from the backend</returns>
        public override FetchUpdateData<ObservableAlarm> GetUpdates(int maxCount)
        {
            AlarmClient alarmCommandClient = _alarmCommandClientManager.GetAlarmCommandClient(_serverItem.FQID.ServerId);

            // No catch here, so transport errors reach the caller, unlike Init and Close.
            Platform.Proxy.Alarm.AlarmUpdateData updateData = alarmCommandClient.GetSessionAlarmLines(maxCount, _serverSessionId);


            List<ObservableAlarm> insertedAlarmData = new List<ObservableAlarm>();
            List<ObservableAlarm> updatedAlarmData = new List<ObservableAlarm>();
            foreach (VPP.Alarm.AlarmLine alarmLine in updateData.Inserted)
            {
                insertedAlarmData.Add(new ObservableAlarm(alarmLine, _eventTypeManager, _serverItem, _serverVersion));
            }
            foreach (VPP.Alarm.AlarmLine alarmLine in updateData.Updated)
            {
                updatedAlarmData.Add(new ObservableAlarm(alarmLine, _eventTypeManager, _serverItem, _serverVersion));
            }

            // Deleted IDs come straight from the server; inserted and updated lines are wrapped
            // with this server's context.
            return new AlarmFetchUpdateData(updateData.Deleted, insertedAlarmData, updatedAlarmData, _serverItem.FQID.ServerId);
        }

        /// <summary>
        /// Close the fetch session by an update call to the backend
        /// </summary>
        public override void Close()
        {
            AlarmClient alarmCommandClient = _alarmCommandClientManager.GetAlarmCommandClient(_serverItem.FQID.ServerId);

            // Errors on stop are swallowed so closing never throws, even if Init failed and the ID
            // is still empty.
            try
            {
                alarmCommandClient.StopAlarmLineSession(_serverSessionId);
            }
            catch
            {
                // ignored
            }
        }
    }
}
