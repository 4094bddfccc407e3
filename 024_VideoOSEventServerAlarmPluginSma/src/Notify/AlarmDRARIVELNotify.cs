/*
 * Relays alarms from an AlarmNotifyManager onto the platform message bus. Init registers this
 * notifier and subscribes to the manager's alarm event, and Close undoes both in reverse order.
 * Each received alarm is then posted as a "Server.NewAlarmIndication" message tied to its server.
 */
using VideoOS.EventServer.AlarmPlugin.SmartClient.Client;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.Notify
{
    public class AlarmDRARIVELNotify : IAlarmDRARIVELNotify
    {
        private AlarmNotifyManager _notifyManager = null;

        internal AlarmDRARIVELNotify(AlarmNotifyManager notifyManager)
        {
            _notifyManager = notifyManager;
        }

        public void Init()
        {
            _notifyManager.RegisterNotifier(this);

            _notifyManager.AlarmsReceivedEvent += _notifyManager_AlarmsReceivedEvent;
        }

        public void Close()
        {
            // The handler is detached before unregistering, so the manager can no longer call into
            // this instance once it is unregistered.
            _notifyManager.AlarmsReceivedEvent -= _notifyManager_AlarmsReceivedEvent;

            _notifyManager.UnRegisterNotifier(this);
        }

        void _notifyManager_AlarmsReceivedEvent(object sender, AlarmsReceivedArgs args)
        {
            foreach (var alarm in args.Alarms)
            {
                // The target is rebuilt as a server-kind, system-defined FQID whose ObjectId is
                // the alarm's server id, so the message refers to the server.
                var serverId = new FQID(alarm.ServerId)
                {
                    FolderType = FolderType.SystemDefined,
                    Kind = Kind.Server,
                    ObjectId = alarm.ServerId.Id
                };
                // One message is posted per alarm, carrying its AlarmLine, and an empty Alarms
                // collection posts nothing.
                EnvironmentManager.Instance.PostMessage(new Message("Server.NewAlarmIndication")
                {
                    RelatedFQID = serverId,
                    Data = alarm.AlarmLine
                });
            }
        }
    }
}
