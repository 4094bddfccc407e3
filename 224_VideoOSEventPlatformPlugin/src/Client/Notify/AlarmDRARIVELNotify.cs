/*
 * Forwards alarms from an AlarmNotifyManager as platform messages. Init registers with the manager
 * and subscribes to AlarmsReceivedEvent, and Close undoes both in reverse order.
 */
using VideoOS.Platform.Client;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;
using VideoOS.Event.PlatformPlugin.Client.AlarmView;

namespace VideoOS.Event.PlatformPlugin.Client.Notify
{
    public class AlarmDRARIVELNotify
    {
        private AlarmNotifyManager _notifyManager;

        internal AlarmDRARIVELNotify(AlarmNotifyManager notifyManager)
        {
            _notifyManager = notifyManager;
        }

        public void Init()
        {
            _notifyManager.RegisterNotifyer(this);

            _notifyManager.AlarmsReceivedEvent += _notifyManager_AlarmsReceivedEvent;
        }

        public void Close()
        {
            _notifyManager.AlarmsReceivedEvent -= _notifyManager_AlarmsReceivedEvent;

            _notifyManager.UnRegisterNotifyer(this);
        }

        private void _notifyManager_AlarmsReceivedEvent(object sender, AlarmsReceivedArgs args)
        {
            // For each alarm, posts "Server.NewAlarmIndication" with the alarm line as data. The
            // related FQID is a UserDefined, server-kind FQID whose object id is the alarm's
            // server Guid.
            foreach (ObservableAlarm alarm in args.Alarms)
            {
                FQID fqid = new FQID(alarm.ServerId);
                fqid.FolderType = FolderType.UserDefined;
                fqid.Kind = Kind.Server;
                fqid.ObjectId = alarm.ServerId.Id;

                EnvironmentManager.Instance.PostMessage(new Message("Server.NewAlarmIndication") 
                {
                    RelatedFQID = fqid, 
                    Data = alarm.AlarmLine });
            }
        }
    }
}
