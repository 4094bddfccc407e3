/*
 * Specializes the UI library's LineUpdateArgs for ObservableAlarm lines filtered by AlarmFilter,
 * handing the update data and fetch session straight to the base constructor and adding nothing
 * else.
 */
using VideoOS.Platform;
using VideoOS.Platform.Proxy.Alarm;
using VideoOS.UI.Common.WPF;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    public class AlarmLineUpdatedArgs : LineUpdateArgs<ObservableAlarm, AlarmFilter>
    {
        public AlarmLineUpdatedArgs(AlarmFetchUpdateData updateData, AlarmFetchSessionData session)
            : base(updateData, session)
        {
        }
    }
}
