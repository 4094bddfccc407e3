/*
 * Builds a Smart Client workspace with three view items (an alarm-related view, a preview and an
 * alarm list) and keeps a per-server count of new alarms. Init builds the layout, restores the
 * preview and alarm list from saved properties when they exist, and subscribes to the notify
 * manager's statistics and toast events, which Close must undo. ViewItemConfigurationModified
 * saves edited view item configurations so the next Init can restore them. The statistics handler
 * updates the count map and the workspace notification, and the toast handler reads the same map
 * under the same lock.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings;
using VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmPreView;
using VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmRelatedContainer;
using VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView;
using VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView.Common;
using VideoOS.EventServer.AlarmPlugin.SmartClient.Client.Notify;
using VideoOS.EventServer.Communication.AlarmSecurity;
using VideoOS.Platform;
using VideoOS.Platform.Client;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmManagementWorkspace
{
    /// <summary>
    /// Definition class for the AlarmManagementWorkspacePlugin
    /// </summary>
    public class AlarmManagementWorkspacePlugin : WorkSpacePlugin
    {
        private readonly AlarmNotifyManager _alarmNotifyManager;
        private readonly AlarmSecurityClientManager _alarmSecurityClientManager;
        private readonly AlarmCommands _alarmCommands;
        private readonly AlarmRelatedItemPlugin _alarmRelatedItemPlugin;

        /// <summary>
        /// Returned by Id; being internal and static, it can be read inside the assembly without an
        /// instance.
        /// </summary>
        internal static Guid AlarmManagementWorkSpaceId = new Guid("5A77E227-1A5E-4D7B-B345-46A7BB993037");

        /// <summary>
        /// Last known new-alarm count per server, written by the statistics handler and summed by
        /// both handlers; a server keeps its last value until a later state statistic replaces it.
        /// </summary>
        private readonly Dictionary<ServerId, int> _statisticsDictionary = new Dictionary<ServerId, int>();
        private readonly object _statisticsDictionaryLock = new object();

        /// <summary>
        /// Set up guid and name. Other properties are handled by the WorkSpacePlugin base class.
        /// </summary>
        internal AlarmManagementWorkspacePlugin(
            AlarmNotifyManager alarmNotifyManager,
            AlarmSecurityClientManager alarmSecurityClientManager)
        {
            _alarmNotifyManager = alarmNotifyManager;
            _alarmSecurityClientManager = alarmSecurityClientManager;

            // Create AlarmRelatedItem
            _alarmRelatedItemPlugin = new AlarmRelatedItemPlugin();

            // Create AlarmCommnads
            _alarmCommands = new AlarmCommands(alarmNotifyManager);
        }

        /// <summary>
        /// Returns the id of this WorkSpacePlugin
        /// </summary>
        public override Guid Id => AlarmManagementWorkSpaceId;

        /// <summary>
        /// Returns the name of this WorkSpacePlugin
        /// </summary>
        public override string Name => StringResources.WorkspaceTitle;


        /// <summary>
        /// Returns true if this WorkSpacePlugin is live
        /// </summary>
        public override bool Live => false;

        /// <summary>
        /// Returns true if this WorkSpacePlugin show timeline
        /// </summary>
        public override bool ShowTimeline => false;

        /// <summary>
        /// Returns true if this WorkSpacePlugin supports setup state
        /// </summary>
        public override bool IsSetupStateSupported => true;

        /// <summary>
        /// Called when this WorkSpacePlugin is selected (made active).
        /// </summary>
        public override void Init()
        {
            // Loads the saved properties before the layout is built, so the GetProperty calls
            // below see stored configurations.
            LoadProperties(true);

            // Set up a simple 3-split configuration: Alarm Relation, Preview, Alarm List
            var layouts = new List<Rectangle>
            {
                new Rectangle(0, 0, 500, 500),
                new Rectangle(500, 0, 500, 500),
                new Rectangle(0, 500, 1000, 500)
            };

            // The rectangles span a 1000 by 1000 area: two 500 by 500 squares side by side on top
            // and a full-width 1000 by 500 strip below. Each rectangle's index is the slot index
            // used by the Insert calls.
            ViewAndLayoutItem.Layout = layouts.ToArray();
            ((Item)ViewAndLayoutItem).Name = Name;
            // Slot 0 gets the related item plugin created in the constructor, with an empty
            // configuration.
            ViewAndLayoutItem.InsertViewItemPlugin(0, _alarmRelatedItemPlugin, new Dictionary<string, string>());

            var previewConfiguration = GetProperty("PreviewConfiguration");
            // An empty or whitespace-only string means nothing was saved, so a new preview plugin
            // is inserted; otherwise the saved string recreates the view item as last configured.
            if (string.IsNullOrWhiteSpace(previewConfiguration))
            {
                ViewAndLayoutItem.InsertViewItemPlugin(1, new AlarmPreviewItemPlugin(), new Dictionary<string, string>());
            }
            else
            {
                ViewAndLayoutItem.InsertViewItem(1, previewConfiguration);
            }

            // This key must match the one written in ViewItemConfigurationModified character for
            // character, or the saved list configuration is never found.
            var alarmViewConfiguration = GetProperty("AlamViewConfiguration");
            if (string.IsNullOrWhiteSpace(alarmViewConfiguration))
            {
                // A new alarm list starts with EventMode set to false.
                var configuration = new Dictionary<string, string> { { "EventMode", "false" } };
                ViewAndLayoutItem.InsertViewItemPlugin(2, new AlarmViewItemPlugin(_alarmSecurityClientManager, _alarmNotifyManager), configuration);
            }
            else
            {
                ViewAndLayoutItem.InsertViewItem(2, alarmViewConfiguration);
            }

            // Each subscription here has a matching removal in Close; calling Init again without
            // Close would attach the handlers twice.
            _alarmNotifyManager.RegisterNotifier(this);
            _alarmNotifyManager.StatisticsReceivedEvent += AlarmNotifyManager_StatisticsReceivedEvent;
            _alarmNotifyManager.ToastAlarmReceivedEvent += AlarmNotifyManager_ToastAlarmsReceived;
        }

        /// <summary>
        /// Callback for changes of ViewItems in this WorkSpacePlugin
        /// </summary>
        public override void ViewItemConfigurationModified(int index)
        {
            base.ViewItemConfigurationModified(index);
            // Each branch compares the changed item's id with one known kind and stores its
            // configuration string under that kind's key, saving at once; items of any other kind
            // are not stored.
            if (ViewAndLayoutItem.ViewItemId(index) == ViewAndLayoutItem.MapBuiltinId)
            {
                SetProperty("MapConfiguration", ViewAndLayoutItem.ViewItemConfigurationString(index));
                SaveProperties(true);
            }

            if (ViewAndLayoutItem.ViewItemId(index) == AlarmPluginDefinition.AlarmPreviewItemPluginId)
            {
                SetProperty("PreviewConfiguration", ViewAndLayoutItem.ViewItemConfigurationString(index));
                SaveProperties(true);
            }

            if (ViewAndLayoutItem.ViewItemId(index) == AlarmPluginDefinition.AlarmViewItemPluginId)
            {
                SetProperty("AlamViewConfiguration", ViewAndLayoutItem.ViewItemConfigurationString(index));
                SaveProperties(true);
            }
        }

        /// <summary>
        /// Callback when receiving Statistics
        /// </summary>
        private void AlarmNotifyManager_StatisticsReceivedEvent(object sender, StatisticsReceivedArgs args)
        {
            // A message without statistics leaves the counts and the notification unchanged.
            if (args.Statistic == null) return;

            var total = 0;
            string message;
            lock (_statisticsDictionaryLock)
            {
                foreach (var statistic in args.Statistic)
                {
                    // Only the state statistic with Number 1 (new alarms) is kept. A server that sends
                    // none keeps its earlier count.
                    if (statistic.Type.Equals(VideoOS.Platform.Proxy.Alarm.StatisticType.State) && statistic.Number.Equals(1))
                    {
                        // The break keeps only the first matching entry. Example: with server A
                        // stored at 5, a message from server B carrying a new-alarm value of 3
                        // stores B=3, and the total becomes 8.
                        _statisticsDictionary[args.Server] = statistic.Value;
                        break;
                    }
                }

                total += _statisticsDictionary.Sum(x => x.Value);
                // The tooltip text is built inside the lock from the same total that the
                // notification shows as its count.
                message = string.Format(System.Globalization.CultureInfo.CurrentUICulture, StringResources.WorkspaceToolTip, total);
            }

            Notification = new WorkSpaceNotification(WorkSpaceNotification.SEVERITY_HIGH, total, message);
        }

        /// <summary>
        /// Callback when receiving Toast Alarm
        /// </summary>
        private void AlarmNotifyManager_ToastAlarmsReceived(object sender, ToastAlarmReceivedEventArgs e)
        {
            var count = e.Count;
            lock (_statisticsDictionaryLock)
            {
                // The sending server's stored value is left out, and the event's own count is used
                // in its place. Example: e.Count 2, 5 stored for another server and 4 for the
                // sender gives 2+5=7, and 6 is passed on.
                count += _statisticsDictionary.Where(x => x.Key.Id != e.ServerItem.FQID.ServerId.Id).Sum(x => x.Value);
            }

            _alarmCommands.DisplayToast(e.ToastAlarm, e.ToastAlarm.Name, count - 1);
        }

        /// <summary>
        /// Called when this WorkSpacePlugin is closed (made non-active).
        /// </summary>
        public override void Close()
        {
            // Closes the commands object first, then detaches the handlers attached in Init and
            // unregisters from the notify manager.
            _alarmCommands.Close();

            _alarmNotifyManager.StatisticsReceivedEvent -= AlarmNotifyManager_StatisticsReceivedEvent;
            _alarmNotifyManager.ToastAlarmReceivedEvent -= AlarmNotifyManager_ToastAlarmsReceived;

            _alarmNotifyManager.UnRegisterNotifier(this);
        }
    }
}
