/*
 * Provides the alarms-and-events page of the options dialog and its entries in the configuration
 * report. GenerateUserControl starts background loads of alarm settings, event groups, event types
 * and retentions, and hands the unfinished tasks to a view model behind the hosted view.
 * SaveChanges writes changed event retentions first, then shows a retention warning the user may
 * decline, then writes the changed alarm settings. GetConfigurationReportSections starts its own
 * loads into fields and names three sections. GetConfigurationReportProperties later reads those
 * fields by section id, so the sections call must come first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using VideoOS.EventServer.Alarms.RestApi.Client;
using VideoOS.EventServer.AlarmPlugin.Admin.Resources;
using VideoOS.EventServer.AlarmPlugin.Admin.Util;
using VideoOS.EventServer.AlarmPlugin.Shared.Resources;
using VideoOS.EventServer.Communication.Configuration;
using VideoOS.Platform;
using VideoOS.Platform.Admin;

namespace VideoOS.EventServer.AlarmPlugin.Admin.Admin.Options
{
	internal class AlarmsAndEventsOptionsDialogPlugin : ToolsOptionsDialogPlugin
	{
		readonly IConfigurationManager _configurationManager;
		private readonly ServerId _serverId;
		AlarmsAndEventsOptionsDialogControl _alarmsAndEventsOptionsDialogControl;
		private AlarmsAndEventsViewModel _alarmsAndEventsViewModel;
		/// <summary>
		/// A changed retention period above these day counts triggers the warning in
		/// ValidateAlarmRetentionTimes; a value equal to the limit does not.
		/// </summary>
		private const int GdprWarningAllOtherAlarmsRetentionTimeDays = 30;
		private const int GdprWarningClosedAlarmsRetentionTimeDays = 7;
		/// <summary>
		/// These ids are new for each instance, so report section ids only match within the same
		/// plugin object.
		/// </summary>
		private readonly Guid AlarmSettingsId = Guid.NewGuid();
		private readonly Guid LogSettingsId = Guid.NewGuid();
		private readonly Guid EventRetentionSettingsId = Guid.NewGuid();
		private Task<AlarmSettings> _alarmSettingsTask;
		private Task<List<EventTypeGroup>> _eventGroupsTask;
		private Task<List<EventType>> _eventTypesTask;
		private Task<EventRetentions> _eventRetentionsTask;

		public AlarmsAndEventsOptionsDialogPlugin(IConfigurationManager configurationManager, ServerId serverId)
		{
			if (configurationManager == null)
				throw new ArgumentNullException(nameof(configurationManager));

			_configurationManager = configurationManager;
			_serverId = serverId;
		}

		public override System.Guid Id => AlarmPluginDefinition.AlarmsAndEventsOptionsDialogPluginId;

		public override string Name => Strings.AlarmsAndEventsOptionsDialogPluginName;

		public override ToolsOptionsDialogUserControl GenerateUserControl()
		{
			// The UI culture is read on the calling thread because the Task.Run threads may carry
			// a different one.
			var culture = Thread.CurrentThread.CurrentUICulture;
			// The asynchronous call is blocked on inside a pool thread. The view model receives
			// all five tasks unfinished, and the control is returned without waiting for them.
			var alarmSettingsTask = Task.Run(() => _configurationManager.GetAlarmSettingsAsync().ConfigureAwait(false).GetAwaiter().GetResult());
			var eventGroupsTask = Task.Run(() => _configurationManager.GetEventTypeGroups(culture, true));
			var eventTypesTask = Task.Run(() => _configurationManager.GetEventTypes(culture));
			var eventRetentionsTask = Task.Run(() => _configurationManager.GetEventRetentions());
			var eventDefaultRetentionsTask = Task.Run(() => _configurationManager.GetDefaultEventRetentions());
			_alarmsAndEventsViewModel = new AlarmsAndEventsViewModel(alarmSettingsTask, eventGroupsTask, eventTypesTask, eventRetentionsTask, eventDefaultRetentionsTask);

			_alarmsAndEventsOptionsDialogControl = new AlarmsAndEventsOptionsDialogControl(_alarmsAndEventsViewModel);

			return _alarmsAndEventsOptionsDialogControl;
		}

		public override void Init() { }

		public override void Close()
		{
			_alarmsAndEventsOptionsDialogControl?.Close();
			_alarmsAndEventsViewModel?.Dispose();
		}

		/// <summary>
		/// Returns true without asking unless a changed period exceeds its limit. For example,
		/// closed alarms changed to 10 days (over 7) or other alarms changed to 31 days (over 30)
		/// show the warning, and only Yes lets the save continue.
		/// </summary>
		private bool ValidateAlarmRetentionTimes()
		{
			var generalChanges = _alarmsAndEventsViewModel.HasAlarmRetentionChanges();
			if (!generalChanges)
				return true;

			var allOtherChanges = _alarmsAndEventsViewModel.HasAllOtherAlarmsRetentionChanges() &&
			                      _alarmsAndEventsViewModel.DaysToKeepAllOtherAlarms >
			                      GdprWarningAllOtherAlarmsRetentionTimeDays;
			var closedChanges = _alarmsAndEventsViewModel.HasClosedAlarmsRetentionChanges() &&
			                    _alarmsAndEventsViewModel.DaysToKeepClosedAlarms > GdprWarningClosedAlarmsRetentionTimeDays;

			if (!allOtherChanges && !closedChanges)
				return true;

			var caption = OemResources.ManagerApplicationName;
			var result = MessageBox.Show(string.Format(CultureInfo.CurrentCulture, Strings.GDPRRetentionTimeWarning, OemResources.ProductNameWithoutCompany, OemResources.PrivacyGuideUrl), caption, System.Windows.Forms.MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

			return result == System.Windows.Forms.DialogResult.Yes;
		}

		/// <summary>
		/// True is returned when there are no changes, when edit rights are missing (after the
		/// not-allowed dialog is shown), and after both writes succeed. False is returned when a
		/// write fails or the warning is declined.
		/// </summary>
		public override bool SaveChanges()
		{
			if (_alarmsAndEventsViewModel == null || !_alarmsAndEventsViewModel.HasChanges())
				return true;

			if (!HasAdminEditRights())
			{
				VideoOS.Platform.Util.SecurityAccess.DifferentiatedAdministrationRights.ShowNotAllowedDialog();
				return true;
			}

			// Event retentions are written before the alarm settings, so a later decline or
			// failure leaves them already saved.
			if (_alarmsAndEventsViewModel.HasEventRetentionChanges())
			{
				var retentions = _alarmsAndEventsViewModel.GetEventRetentions();
				var retentionResult = _configurationManager.SetEventRetentions(retentions);
				if (!retentionResult)
					return false;
			}

			if (_alarmsAndEventsViewModel.HasGeneralChanges())
			{
				// Verify that user understands the consequences of the retention time.
				if (!ValidateAlarmRetentionTimes())
					return false;

				var generalSettings = _alarmsAndEventsViewModel.ExportSettings();

				// The patch runs on a pool thread and its result is waited for here, so this call
				// blocks until the server answers.
				var generalResult = Task.Run(() =>
					_configurationManager.PatchAlarmSettingsAsync(new PatchAlarmSettingsBody
					{
						ClosedAlarmsRetentionPeriodDays = generalSettings.DaysToKeepClosed,
						OtherAlarmsRetentionPeriodDays = generalSettings.DaysToKeepOther,
						TraceEnabled = generalSettings.Trace
					}).ConfigureAwait(false).GetAwaiter().GetResult()).GetAwaiter().GetResult();

				if (!generalResult)
					return false;
			}

			return true;
		}


		/// <summary>
		/// Sets the task fields that GetConfigurationReportProperties reads; calling that method
		/// first would dereference null tasks. Default retentions are not loaded here.
		/// </summary>
		public override Dictionary<Guid, string> GetConfigurationReportSections()
		{
			var culture = CultureInfo.CurrentUICulture;
			_alarmSettingsTask = Task.Run(() => _configurationManager.GetAlarmSettingsAsync().ConfigureAwait(false).GetAwaiter().GetResult());
			_eventGroupsTask = Task.Run(() => _configurationManager.GetEventTypeGroups(culture, true));
			_eventTypesTask = Task.Run(() => _configurationManager.GetEventTypes(culture));
			_eventRetentionsTask = Task.Run(() => _configurationManager.GetEventRetentions());

			return new Dictionary<Guid, string>
			{
				[AlarmSettingsId] = Strings.AlarmSettings,
				[LogSettingsId] = Strings.LogSettings,
				[EventRetentionSettingsId] = Strings.EventRetention
			};
		}

		/// <summary>
		/// Blocks on the loaded tasks for the requested section. Returns null when nothing was
		/// added, as with an unknown id or null results.
		/// </summary>
		public override Dictionary<string, string> GetConfigurationReportProperties(Guid sectionId)
		{
			var data = new Dictionary<string, string>();
			if (sectionId.Equals(AlarmSettingsId))
			{
				var alarmSettings = _alarmSettingsTask.Result;
				if (alarmSettings != null)
				{
					data.Add(Strings.KeepClosedAlarmsFor, string.Format(CultureInfo.CurrentUICulture, Strings.ReportDays, alarmSettings.ClosedAlarmsRetentionPeriodDays));
					data.Add(Strings.KeepAllOtherAlarmsFor, string.Format(CultureInfo.CurrentUICulture, Strings.ReportDays, alarmSettings.OtherAlarmsRetentionPeriodDays));
				}
			}
			else if (sectionId.Equals(LogSettingsId))
			{
				var alarmSettings = _alarmSettingsTask.Result;
				if (alarmSettings != null)
				{
					data.Add(Strings.EnableVerboseLogging, alarmSettings.TraceEnabled ? Strings.Yes : Strings.No);
				}
			}
			else if (sectionId.Equals(EventRetentionSettingsId))
			{
				var groups = _eventGroupsTask.Result;
				var events = _eventTypesTask.Result;
				var eventRetentions = _eventRetentionsTask.Result;
				if (groups != null && events != null && eventRetentions != null)
				{
					// Group and event type retentions are looked up by id. Read-only event types
					// are left out, so for them only their groups' lines appear.
					Dictionary<Guid, int> groupRetentions = eventRetentions.EventGroupRetentions?.ToDictionary(g => g.Id, g => g.RetentionDays)
						?? new Dictionary<Guid, int>();

					var eventTypeRetentions = eventRetentions.EventTypeRetentions?.Where(etr => !etr.IsReadOnly).ToDictionary(g => g.Id, g => g.RetentionDays)
						?? new Dictionary<Guid, int>();

					var eventsPerGroup = events.GroupBy(e => e.GroupID).ToDictionary(g => g.Key, g => g.ToList());


					var key = Strings.DefaultEventRetention;
					var retention = eventRetentions.DefaultRetention;
					var value = string.Format(CultureInfo.CurrentUICulture, Strings.ReportDays, retention);
					data.Add(key, value);

					// The output lists the default retention first. Then comes each group with its
					// own value or the default, followed by that group's events that have a
					// non-read-only retention, indented by three spaces.
					foreach (var group in groups.PredefinedSortOrder())
					{
						if (!groupRetentions.TryGetValue(group.ID, out retention))
						{
							retention = eventRetentions.DefaultRetention;
						}

						// Group and event names may repeat, and Dictionary.Add would throw on a
						// duplicate key, so names are made unique first.
						key = CreateUniqueName(data.Keys, group.Name);
						value = string.Format(CultureInfo.CurrentUICulture, Strings.ReportDays, retention);
						data.Add(key, value);

						if (!eventsPerGroup.TryGetValue(group.ID, out var eventsInGroup))
							continue;

						foreach (var eventType in eventsInGroup
									.Where(e => eventTypeRetentions.ContainsKey(e.ID))
									.NaturalSortOrder())
						{
							retention = eventTypeRetentions[eventType.ID];

							key = CreateUniqueName(data.Keys, "   " + eventType.Message);
							value = string.Format(CultureInfo.CurrentUICulture, Strings.ReportDays, retention);
							data.Add(key, value);
						}
					}
				}
			}

			if (data.Count == 0)
			{
				return null;
			}

			return data;
		}

		/// <summary>
		/// Appends "~n" to the unchanged name until the result is unused. With "A" and "A~1"
		/// already present, the result is "A~2", not "A~1~2".
		/// </summary>
		private static string CreateUniqueName(System.Collections.Generic.ICollection<string> keys, string name)
		{
			var index = 1;
			var variation = name;
			while (keys.Contains(name))
			{
				name = string.Format(CultureInfo.InvariantCulture, "{0}~{1}", variation, index++);
			}
			return name;
		}

		/// <summary>
		/// A null server id, or one of another server type, skips the check and allows editing.
		/// Otherwise a missing privileged item or a denied edit returns false.
		/// </summary>
		private bool HasAdminEditRights()
		{
			// Only enforce differentiated administration rights for the accepted server type.
			if (_serverId?.ServerType != "XPCO")
				return true;

			// Get the privileged item.
			var item = VideoOS.Platform.Util.PluginManager.GetItemNode(AlarmPluginDefinition.AlarmDefKind);
			if (item == null)
				return false;

			if (!VideoOS.Platform.Util.SecurityAccess.DifferentiatedAdministrationRights.IsEditAllowed(item))
				return false;

			return true;
		}
	}
}
