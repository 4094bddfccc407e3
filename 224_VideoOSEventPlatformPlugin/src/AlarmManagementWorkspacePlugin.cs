using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;

using VideoOS.Event.PlatformPlugin.Client.AlarmView;
using VideoOS.Event.PlatformPlugin.Client.Notify;
using VideoOS.Event.PlatformPlugin.Resources.Strings;

using VideoOS.Platform;
using VideoOS.Platform.Client;


namespace VideoOS.Event.PlatformPlugin
{
	public class AlarmManagementWorkspacePlugin : WorkSpacePlugin
	{
		//
		// Constant ID for this workspace plugin
		internal static Guid AlarmManagementWorkSpaceId = new Guid("5A77E227-1A5E-4D7B-B345-46A7BB993037");

		/// <summary>
		/// Return the ID of this workspace
		/// </summary>
		public override Guid Id
		{
			get { return AlarmManagementWorkSpaceId; }
		}

		/// <summary>
		/// Return the name of this workspace.
		/// </summary>
		public override string Name
		{
			get { return StringResources.WorkspaceTitle; }
		}

        /// <summary>
        /// Setup mode is supported
        /// </summary>
        public override bool IsSetupStateSupported
        {
            get { return true; }
        }


        private AlarmNotifyManager _alarmNotifyManager;

		/// <summary>
		/// Main Ctor.
		/// </summary>
        internal AlarmManagementWorkspacePlugin(AlarmNotifyManager alarmNotifyManager)
        {
			_alarmNotifyManager = alarmNotifyManager;
		}

		/// <summary>
		/// Initialization (called after login)
		/// </summary>
		public override void Init()
		{
            // load workspace settings
            LoadProperties(true);

			// Layout uses a 1000x1000 coordinate space: two 500x500 squares on top and one
			// full-width item below.
			List<Rectangle> layout = new List<Rectangle>();

			// First item, top left
			layout.Add(new Rectangle(0, 0, 500, 500));
			// Second item, top right
			layout.Add(new Rectangle(500, 0, 500, 500));
			// Third item, bottom wide
			layout.Add(new Rectangle(0, 500, 1000, 500));

			// Define layout with items according to specifications
			ViewAndLayoutItem.Layout = layout.ToArray();

            // set name in any case
			ViewAndLayoutItem.Name = Name;

            // Map is special - updates the alarmlist selection automatically
            string mapConfigurationString = GetProperty("MapConfiguration");
			// With no saved map configuration a default map is inserted that follows the alarm
			// list selection.
			if (string.IsNullOrWhiteSpace(mapConfigurationString))
			{
				// Top left is Map item
				var d = new Dictionary<string, string>();
				d.Add("alarmAutoChange", "true");

				ViewAndLayoutItem.InsertBuiltinViewItem(0, VideoOS.Platform.Client.ViewAndLayoutItem.MapBuiltinId, d);
			}
			else
				ViewAndLayoutItem.InsertViewItem(0, mapConfigurationString);

            // define (or fetch) view for preview
            string prevConfigurationString = GetProperty("PreviewConfiguration");
			if (string.IsNullOrWhiteSpace(prevConfigurationString))
				ViewAndLayoutItem.InsertViewItemPlugin(1, new VideoOS.Event.PlatformPlugin.Client.AlarmPreView.AlarmPreViewItemPlugin(), new Dictionary<string, string>());
			else
				ViewAndLayoutItem.InsertViewItem(1, prevConfigurationString);

            // define (or fetch) view for the alarm list.
            string alarmConfigurationString = GetProperty("AlamViewConfiguration");
            if (string.IsNullOrWhiteSpace(alarmConfigurationString))
            {
                var dict = new Dictionary<string, string>();
                dict.Add("EventMode", "false");
                ViewAndLayoutItem.InsertViewItemPlugin(2, new VideoOS.Event.PlatformPlugin.Client.AlarmViewItemPlugin(), dict);
            }
            else
                ViewAndLayoutItem.InsertViewItem(2, alarmConfigurationString);

			// Register Notify and get notified for statistics updates
			_alarmNotifyManager.RegisterNotifyer(this);
		    _alarmNotifyManager.StatisticsReceivedEvent += _alarmNotifyManager_StatisticsReceivedEvent;
		}

        public override void ViewItemConfigurationModified(int index)
        {
            base.ViewItemConfigurationModified(index);
            // Each known item type stores its own configuration so Init can restore it; other view
            // items are not persisted.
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

		#region Properties
			// keep track of multiple servers and the statistics
		private Dictionary<ServerId, int> _statisticsDictionary = new Dictionary<ServerId, int>();

		void _alarmNotifyManager_StatisticsReceivedEvent(object sender, VideoOS.Event.PlatformPlugin.Client.AlarmView.StatisticsReceivedArgs args)
		{
			if (args.Statistic != null)
			{
				foreach (VideoOS.Platform.Proxy.Alarm.Statistic stats in args.Statistic)
				{
					// from NewAlarm statistic and NewAlarm
					if (stats.Type.Equals(VideoOS.Platform.Proxy.Alarm.StatisticType.AlarmStateCounter) &&
						stats.Number.Equals((int)VideoOS.Platform.Proxy.Alarm.AlarmState.New))
					{
						// Only the last value per server is kept, so totals are not double-counted
						// when a server reports again.
						_statisticsDictionary[args.Server] = stats.Value;
						break;
					}
				}
			}

			// get notification to reporter - tooltip over workspace tab
			int reportNo = 0;
			// The total sums the latest new-alarm counts across all servers that have reported.
			foreach (int no in _statisticsDictionary.Values)
				reportNo += no;

			string tooltip = string.Format(CultureInfo.CurrentUICulture, StringResources.WorkspaceToolTip, reportNo);
		    Notification = new WorkSpaceNotification(WorkSpaceNotification.SEVERITY_HIGH, reportNo, tooltip);
		}

		#endregion

		#region overrides
		/// <summary>
		/// Callback that specify that this workspace can be closed.
		/// </summary>
		public override void Close()
		{
		    // Unhooking mirrors Init so a closed workspace no longer receives statistics.
		    _alarmNotifyManager.StatisticsReceivedEvent -= _alarmNotifyManager_StatisticsReceivedEvent;
			_alarmNotifyManager.UnRegisterNotifyer(this);
		}
        #endregion
	}
}
