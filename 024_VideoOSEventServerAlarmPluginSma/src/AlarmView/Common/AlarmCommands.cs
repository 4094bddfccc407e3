using System;
using System.Linq;
using VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmManagementWorkspace;
using VideoOS.EventServer.AlarmPlugin.SmartClient.Client.Notify;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Toast;
using Strings = VideoOS.EventServer.AlarmPlugin.SmartClient.resources.Strings;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView.Common
{
    /// <summary>
    /// Shows the toast of a new alarm through the host's toast commands. One toast is shown at a
    /// time: a new one replaces the previous one. Activating it opens the alarm manager with the
    /// alarm selected.
    /// </summary>
    internal class AlarmCommands
    {
        private static readonly TimeSpan ToastDuration = TimeSpan.FromSeconds(10);
        private readonly AlarmNotifyManager _alarmNotifyManager;
        private Guid _toastId = Guid.Empty;

        internal AlarmCommands(AlarmNotifyManager alarmNotifyManager)
        {
            _alarmNotifyManager = alarmNotifyManager;
        }

        /// <summary>
        /// Shows the alarm; otherCount is the number of further new alarms, told in the toast's
        /// count text when above 0.
        /// </summary>
        internal void DisplayToast(ObservableAlarm alarm, string name, int otherCount)
        {
            HideToast();
            var toast = new SmartClientTextToastData(Guid.NewGuid(), ToastDuration)
            {
                Icon = AlarmPluginDefinition.AlarmToastIcon,
                PrimaryText = name,
                SecondaryText = alarm.Source,
                CountText = otherCount > 0 ? string.Format(otherCount == 1 ? Strings.AlarmToastLinkActionText : Strings.AlarmToastLinkActionTextPlural, otherCount) : null,
                Activated = t => ShowAlarm(alarm.ID),
                Dismissed = t => _alarmNotifyManager.ResetLatestHighPriorityAlarm()
            };
            _toastId = toast.Id;
            EnvironmentManager.Instance.PostMessage(new Message(MessageId.SmartClient.ToastShowCommand, toast));
        }

        internal void Close()
        {
            HideToast();
        }

        private void ShowAlarm(Guid alarmId)
        {
            _alarmNotifyManager.ResetLatestHighPriorityAlarm();
            Item workSpace = ClientControl.Instance.GetWorkSpaceItems().FirstOrDefault(w => w.FQID.ObjectId == AlarmManagementWorkspacePlugin.AlarmManagementWorkSpaceId);
            if (workSpace != null)
            {
                EnvironmentManager.Instance.PostMessage(new Message(MessageId.SmartClient.ShowWorkSpaceCommand) { RelatedFQID = workSpace.FQID });
            }
            EnvironmentManager.Instance.PostMessage(new Message(MessageId.SmartClient.SelectAlarmCommand, alarmId));
        }

        private void HideToast()
        {
            if (_toastId != Guid.Empty)
            {
                EnvironmentManager.Instance.PostMessage(new Message(MessageId.SmartClient.ToastHideCommand, _toastId));
                _toastId = Guid.Empty;
            }
        }
    }
}
