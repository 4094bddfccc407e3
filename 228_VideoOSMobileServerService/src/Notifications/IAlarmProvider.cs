/*
 * Exposes an alarm client to code that needs alarm access.
 */
using VideoOS.EventServer.Communication.AlarmClient;

namespace VideoOS.Mobile.Server.Service.Notifications
{
    internal interface IAlarmProvider
    {
        AlarmClient AlarmClient { get; }
    }
}
