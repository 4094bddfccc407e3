/*
 * Builds the system monitor thresholds, rules and recorders sections of a configuration report,
 * each as a task method that runs on a worker thread. Each task method casts the task data to
 * ReportTaskData, applies its cultures to the current thread, appends sections, tables and text to
 * the shared ConfigurationReport, reports progress from 0 to 100 and then sets the result to
 * Succeeded. The rule and recorder methods call CheckAbortAndSetResult between steps and return
 * early when it reports true. Data comes from StaticApp.App, through either its server
 * configuration manager or its VmoClient management server, and the private static helpers turn
 * that data into rows and headings.
 */
using VideoOS.Common.Integration;
using VideoOS.Administration.Client;
using VideoOS.Common.Controls.Reporting;
using VideoOS.Common.Integration.Threading;
using System.Threading;
using VideoOS.Common.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Common.Integration.Configuration;
using System.Globalization;
using VideoOS.LogViewer;
using VideoOS.Utilities.Sorting;
using VideoOS.Management.VmoClient;
using VideoOS.Administration.AddIn.ConfigReports;
using VideoOS.Administration.AddIn.Properties;
using Device = VideoOS.Common.Integration.Configuration.Device;
using Rule = VideoOS.Common.Integration.Configuration.Rule;

namespace VideoOS.Administration.AddIn
{
	public partial class UserControlConfigReports : FrameworkUserControl
	{
		#region System monitor thresholds report

		/// <summary>
		/// Add system monitor report
		/// </summary>
		/// <param name="taskState">The current task state</param>
		/// <param name="reportProgress">Delegate which is called when progress has changed</param>
		/// <param name="abortRequested">Delegate which is called to check if abort is requested</param>
		private void AddSystemMonitorThresholdReport(TaskState taskState, ReportProgress reportProgress, AbortRequested abortRequested)
		{
			ReportTaskData reportData = (ReportTaskData)taskState.TaskData;
			// Setting both cultures on the worker thread makes resource strings and
			// culture-dependent number formatting follow the cultures carried in the task data,
			// not the thread's defaults.
			Thread.CurrentThread.CurrentUICulture = reportData.UICulture;
			Thread.CurrentThread.CurrentCulture = reportData.Culture;

			ConfigurationReport report = reportData.Report;

			report.AddSection(ConfigReportResources.SystemMonitorThresholdsReportSectionText);
			// Name / Type / Critical / Warning / Time window
			StandardTable table = new StandardTable();
			// There are five widths, one for each of the five headers set next, so the two calls
			// have to stay in step.
			table.SetColumnWidths(3, 2, 2, 2, 2);
			table.SetHeaders(ConfigReportResources.NameHeader, ConfigReportResources.SystemMonitorThresholdType, ConfigReportResources.SystemMonitorThresholdsCriticalthreshold, ConfigReportResources.SystemMonitorWarningThreshold, ConfigReportResources.SystemMonitorTimeWindowThreshold);

			reportProgress.Invoke(taskState.TaskID, 0);

			// The helper reports progress after each threshold configuration, so the call at 0 and
			// the final call at 100 surround its steps.
			AddThresholdsToTable(table, reportProgress, taskState);

			// If no configuration qualified, the section gets a "not defined" text instead of an
			// empty table.
			if (table.RowCount > 0)
			{
				report.AddTable(table);
			}
			else
			{
				report.AddText(ConfigReportResources.SystemMonitorThresholdsRulesNotDefined);
			}

			reportProgress.Invoke(taskState.TaskID, 100);
			taskState.ResultStatus = TaskResultStatus.Succeeded;
		}

		/// <summary>
		/// Fills table with performance state rule configurations
		/// </summary>
		/// <param name="table">Table to add rules to</param>
		/// <param name="reportProgress">Method to use for sending progress</param>
		/// <param name="taskState">Current task state</param>
		private static void AddThresholdsToTable(StandardTable table, ReportProgress reportProgress, TaskState taskState)
		{
			// Variable to hold current progress
			double progress = 0;
			// The rule sources are queried once here and then filtered for each configuration by
			// ParentId, instead of being queried inside the loop.
			PerformanceStateRuleConfigurationCollection prc = StaticApp.App.VmoClient.ManagementServer.PerformanceStateRuleConfigurations;
			RuleSource[] ruleSources = StaticApp.App.VmoClient.ManagementServer.QueryAllRuleSources();
			// Progress increments
			double progressIncrement = 100d / Math.Max(prc.Count, 1); // (Avoid divide by zero if rulesets are empty)
			WpfControls.IPerformanceStateRuleConfigurationHelper helper = new WpfControls.PerformanceStateRuleConfigurationHelper();
			var thresholdToTextConverter = new WpfControls.ThresholdUnitTypeToTextConverter();
			var unitConverter = new WpfControls.CalculationBufferUnitConverter();

			foreach (PerformanceStateRuleConfiguration monitor in prc)
			{
				if (WpfControls.SystemThresholdCommon.IsPerformanceStateRuleConfigurations(monitor.RuleType))
				{
					// Skip everything but the main configurations.
					WpfControls.UnitType unitType = helper.LookupUnitType(monitor);
					// First a row for the configuration itself, then one row for each configurable
					// rule source that belongs to it; the instance rows reuse the parent's unit
					// type and calculation buffer unit type.
					table.AddRow(monitor.Name,
						GetMonitorRuleTypeName(monitor.RuleType),
						ConvertedThresholdValue(monitor.CriticalThreshold, unitType, thresholdToTextConverter),
						ConvertedThresholdValue(monitor.WarningThreshold, unitType, thresholdToTextConverter),
						ConvertedTimeWindow(monitor.TimeWindow, monitor.CriticalThreshold, monitor.WarningThreshold, helper.LookupCalculationBufferUnitType(monitor.RuleType), unitConverter));
					// ParentId is compared case-insensitively with the string form of the
					// configuration Id, so a difference in the case of the identifier text does
					// not drop a match.
					foreach (RuleSource ruleSource in ruleSources.Where(r => string.Compare(r.ParentId, monitor.Id.ToString(), StringComparison.OrdinalIgnoreCase) == 0))
					{
						if (!ruleSource.Configurable)
						{
							continue;
						}
						// When the rule source has no name, the device name taken from its counter
						// path is used. If both are null or empty, the source produces no row.
						string ruleinstanceName = ruleSource.Name ?? GetDeviceName(ruleSource.CounterPath);
						if (!string.IsNullOrEmpty(ruleinstanceName))
						{
							// The name is formatted with the invariant culture as "rule type name
							// - instance name".
							table.AddRow(string.Format(CultureInfo.InvariantCulture, "{0} - {1}", helper.LookupRuleTypeName(monitor.RuleType), ruleinstanceName),
								GetMonitorRuleTypeName(monitor.RuleType),
								ConvertedThresholdValue(ruleSource.CriticalThreshold, unitType, thresholdToTextConverter),
								ConvertedThresholdValue(ruleSource.WarningThreshold, unitType, thresholdToTextConverter),
								ConvertedTimeWindow(ruleSource.TimeWindow, ruleSource.CriticalThreshold, ruleSource.WarningThreshold, helper.LookupCalculationBufferUnitType(monitor.RuleType), unitConverter));
						}
					}
				}

				// Progress advances for every configuration, including the ones skipped by the
				// type check, so the total still ends near 100.
				progress += progressIncrement;
				// Convert.ToInt32 rounds the double to the nearest integer; with 3 configurations
				// the steps give 33, 67 and 100.
				reportProgress.Invoke(taskState.TaskID, Convert.ToInt32(progress, CultureInfo.CurrentCulture));
			}
		}

		private static string ConvertedTimeWindow(int timeWindow, double criticalThreshold, double warningThreshold, WpfControls.UnitType type, WpfControls.CalculationBufferUnitConverter unitConverter)
		{
			// The time window shows as disabled only when both thresholds are -1 within a
			// tolerance of 0.001. Otherwise the number is joined to the converter's unit text, for
			// example 5 followed by a space and the unit.
			if (Math.Abs(criticalThreshold - (-1)) < 0.001 && Math.Abs(warningThreshold - (-1)) < 0.001) // Value is marked as "disabled"
			{
				return ConfigReportResources.SystemMonitorThresholdDisabled;
			}
			return timeWindow.ToString(CultureInfo.CurrentCulture) + " " + unitConverter.Convert(type, typeof(WpfControls.UnitType), null, CultureInfo.InvariantCulture);
		}

		private static string ConvertedThresholdValue(double threshold, WpfControls.UnitType type, WpfControls.ThresholdUnitTypeToTextConverter unitConverter)
		{
			// A threshold of exactly -1 is the disabled marker and shows the disabled text instead
			// of a value.
			if (threshold == -1)
			{
				return ConfigReportResources.SystemMonitorThresholdDisabled; // Value is marked as "disabled"
			}
			var scaleresult = WpfControls.ThresholdValueConverter.ConvertValues(threshold, type, 3);
			string s = unitConverter.Convert(scaleresult.UnitType, typeof(WpfControls.UnitType), null, CultureInfo.InvariantCulture) as string;
			// The scaled value is formatted with N2 in the invariant culture, so 1234.5 becomes
			// "1,234.50", followed by a space and the unit text for the scaled unit type.
			return scaleresult.Scale.ToString("N2", CultureInfo.InvariantCulture) + " " + s;
		}

		private static string GetDeviceName(string counterPath)
		{
			// The method returns null when the path holds no bracketed id, when no device matches,
			// or when the lookup throws ConfigurationItemNotFoundException.
			string id = ExtractDeviceIdFromPath(counterPath);
			if (string.IsNullOrEmpty(id))
			{
				return null;
			}
			try
			{
				var dev = StaticApp.App.ServerConfigurationManager.ConfigurationManager.FindDeviceByDeviceId(new Guid(id));
				if (dev != null)
				{
					return dev.Name;
				}
			}
			catch (ConfigurationItemNotFoundException)
			{
				return null;
			}
			return null;
		}

		private static string ExtractDeviceIdFromPath(string path)
		{
			// Takes the text between the last '[' and the last ']'; for example "x[a]y[123]" gives
			// "123". If either bracket is missing, the result is an empty string.
			int start = path.LastIndexOf('[');
			int stop = path.LastIndexOf(']');

			if (start != -1 && stop != -1)
			{
				return path.Substring(start + 1, stop - start - 1);
			}

			return string.Empty;
		}

		/// <summary>
		/// get the name of a MonitorRuleConfiguration type
		/// </summary>
		/// <param name="type">rule type</param>
		/// <returns>name of the type</returns>
		private static string GetMonitorRuleTypeName(int type)
		{
			// Maps rule type codes to one of the server, camera or disk labels; any code not
			// listed gives an empty string, so that cell is left blank.
			switch (type)
			{
				case 1:
					return ConfigReportResources.SystemMonitorThresholdsServer;
				case 2:
					return ConfigReportResources.SystemMonitorThresholdsServer;
				case 3:
					return ConfigReportResources.SystemMonitorThresholdsCamera;
				case 4:
					return ConfigReportResources.SystemMonitorThresholdsCamera;
				case 5:
					return ConfigReportResources.SystemMonitorThresholdsCamera;
				case 6:
					return ConfigReportResources.SystemMonitorThresholdsDisk;
				case 7:
					return ConfigReportResources.SystemMonitorThresholdsDisk;
				case 8:
					return ConfigReportResources.SystemMonitorThresholdsServer;
				case 15:
					return ConfigReportResources.SystemMonitorThresholdsServer;
				case 16:
					return ConfigReportResources.SystemMonitorThresholdsServer;
				case 17:
					return ConfigReportResources.SystemMonitorThresholdsServer;
				default:
					return string.Empty;
			}
		}
		#endregion

		#region Rule report

		private void AddRuleReport(TaskState taskState, ReportProgress reportProgress, AbortRequested abortRequested)
		{
			ReportTaskData reportData = (ReportTaskData)taskState.TaskData;
			Thread.CurrentThread.CurrentUICulture = reportData.UICulture;
			Thread.CurrentThread.CurrentCulture = reportData.Culture;

			ConfigurationReport report = reportData.Report;

			List<Rule> rules = new List<Rule>();
			// Only rules that are enabled and for which RuleVisible returns true are reported.
			foreach (Rule rule in StaticApp.App.ServerConfigurationManager.ConfigurationManager.Rules.Values)
			{
				if (rule.Enabled && StaticApp.App.RuleVisible(rule.ID))
					rules.Add(rule);
			}
			// Rules are ordered by DisplaySortKey using AlphanumericComparatorFast, and the same
			// ordering is used for recorders and hardware below.
			rules.Sort(
				(Rule x, Rule y) =>
				{
					return AlphanumericComparatorFast.CompareStrings(x.DisplaySortKey, y.DisplaySortKey);
				}
			);
			double progress = 0;

			double progressIncrement = 100d / Math.Max(rules.Count, 1);

			report.AddSection(ConfigReportResources.RuleReportSectionText);
			reportProgress.Invoke(taskState.TaskID, 0);

			if (rules.Count() > 0)
			{
				foreach (Rule r in rules)
				{
					// Abort is checked before and after each rule. Returning here skips the final
					// progress report at 100 and the Succeeded status.
					if (CheckAbortAndSetResult(taskState, abortRequested))
						return;

					// Each rule gets its own two-column label/value table with name, an optional
					// description and the definition.
					StandardTable table = new StandardTable();
					table.SetColumnWidths(1, 3);

					// The rule's XML definition is turned into readable text for the definition
					// row.
					string ruleText = RuleController.GetRuleAsText(r.DefinitionAsXml);
					table.AddRow(ConfigReportResources.NameHeader, r.Name);
					if (!string.IsNullOrEmpty(r.Description))
					{
						table.AddRow(ConfigReportResources.DescriptionHeader, r.Description);
					}
					table.AddRow(ConfigReportResources.RuleTableDefinitionColHeader, ruleText);
					report.AddTable(table);

					progress += progressIncrement;
					reportProgress.Invoke(taskState.TaskID, Convert.ToInt32(progress, CultureInfo.CurrentCulture));
					if (CheckAbortAndSetResult(taskState, abortRequested))
						return;
				}
			}
			else
			{
				report.AddText(ConfigReportResources.RulesNotDefined);
			}

			reportProgress.Invoke(taskState.TaskID, 100);
			taskState.ResultStatus = TaskResultStatus.Succeeded;
		}

		#endregion

		#region Recorder report

		private static void AddRecorderReport(TaskState taskState, ReportProgress reportProgress, AbortRequested abortRequested)
		{
			ReportTaskData reportData = (ReportTaskData)taskState.TaskData;
			Thread.CurrentThread.CurrentUICulture = reportData.UICulture;
			Thread.CurrentThread.CurrentCulture = reportData.Culture;

			ConfigurationReport report = reportData.Report;

			// Abort is checked before any configuration data is read.
			if (CheckAbortAndSetResult(taskState, abortRequested))
				return;

			reportProgress.Invoke(taskState.TaskID, 0);

			List<Recorder> recorders = new List<Recorder>();
			foreach (Recorder recorder in StaticApp.App.ServerConfigurationManager.ConfigurationManager.Recorders.Values)
			{
				if (recorder.Enabled)
					recorders.Add(recorder);
			}
			recorders.Sort(
				(Recorder x, Recorder y) =>
				{
					return AlphanumericComparatorFast.CompareStrings(x.DisplaySortKey, y.DisplaySortKey);
				}
			);

			// Progress is pos * 100 / count in integer arithmetic; with 3 recorders it reports 33,
			// 66 and then 100. The division runs only inside the loop, where count is at least 1.
			int count = recorders.Count;
			int pos = 0;

			report.AddSection(ConfigReportResources.RecorderReportSectionText);

			if (recorders.Count > 0)
			{
				foreach (Recorder recorder in recorders)
				{
					pos++;
					// The hardware is copied into a list so it can be sorted before it is listed.
					List<IPHardware> hardwares = new List<IPHardware>();
					foreach (IPHardware hw in recorder.Hardware)
						hardwares.Add(hw);
					hardwares.Sort(
						(IPHardware x, IPHardware y) =>
						{
							return AlphanumericComparatorFast.CompareStrings(x.DisplaySortKey, y.DisplaySortKey);
						}
					);

					// For each recorder the order is: info, hardware, storage, failover, multicast
					// and network, with abort checks in between.
					report.AddSubsection(recorder.Name);

					AddRecorderSubSection(report, recorder);
					if (CheckAbortAndSetResult(taskState, abortRequested))
						return;
					AddHardwareInformationSection(report, hardwares);
					AddStorageInformationSection(report, recorder);
					if (CheckAbortAndSetResult(taskState, abortRequested))
						return;
					AddFailoverInformationSection(report, recorder);
					if (CheckAbortAndSetResult(taskState, abortRequested))
						return;
					AddMultiCastInformationSection(report, recorder);
					if (CheckAbortAndSetResult(taskState, abortRequested))
						return;
					// The network section takes only the public access flag, host name and port
					// from the recorder's service configuration.
					AddNetworkInformationSection(report, recorder.ServiceConfiguration.PublicAccessEnabled, recorder.ServiceConfiguration.PublicWebserverHostName, recorder.ServiceConfiguration.PublicWebserverPort);

					reportProgress.Invoke(taskState.TaskID, pos * 100 / count);
				}
			}
			else
			{
				report.AddText(ConfigReportResources.RecordersNotDefnied);
			}

			reportProgress.Invoke(taskState.TaskID, 100);
			taskState.ResultStatus = TaskResultStatus.Succeeded;
		}

		private static void AddNetworkInformationSection(ConfigurationReport report, bool publicAccessEnabled, string publicWebserverHostName, int publicWebserverPort)
		{
			report.AddHeading1(ConfigReportResources.Network);

			// When public access is off, only a text line is written under the Network heading.
			if (publicAccessEnabled)
			{
				KeyValueTable table = new KeyValueTable();
				table.SetColumnWidths(2, 3);
				table.AddRow(ConfigReportResources.PublicAddress, publicWebserverHostName);
				// With an empty public host name the port cell is left blank, so a port number is
				// never shown without an address.
				if (String.IsNullOrEmpty(publicWebserverHostName))
					table.AddRow(ConfigReportResources.PublicPort, "");
				else
					table.AddRow(ConfigReportResources.PublicPort, publicWebserverPort.ToString(NumberFormatInfo.CurrentInfo));

				report.AddTable(table);
			}
			else
			{
				report.AddText(ConfigReportResources.PublicAccessNotEnabled);
			}
		}

		private static void AddMultiCastInformationSection(ConfigurationReport report, Recorder recorder)
		{
			// Without the Multicast license nothing is added, not even the heading.
			if (StaticApp.App.FeatureManager.IsFeatureLicensed("Multicast"))
			{
				report.AddHeading1(ConfigReportResources.Multicast);
				Settings multicast = new Settings(recorder.MulticastSettings);
				// The stored MulticastEnabled value is parsed as a boolean to choose between the
				// settings table and the "not enabled" text.
				if (bool.Parse(multicast.Get("MulticastEnabled")))
				{
					KeyValueTable table = new KeyValueTable();
					table.SetColumnWidths(2, 3);
					table.AddRow(ConfigReportResources.IPAddressStart, multicast.Get("ClientIPRangeStart"));
					table.AddRow(ConfigReportResources.IPAddressEnd, multicast.Get("ClientIPRangeEnd"));
					table.AddRow(ConfigReportResources.PortStart, multicast.Get("ClientPortRangeStart"));
					table.AddRow(ConfigReportResources.PortEnd, multicast.Get("ClientPortRangeEnd"));
					// The source address comes from the service configuration, while the other
					// rows come from the multicast settings.
					table.AddRow(ConfigReportResources.SourceIPAddress, recorder.ServiceConfiguration.MulticastServerAddress);
					table.AddRow(ConfigReportResources.MTU, multicast.Get("MTU"));
					table.AddRow(ConfigReportResources.TTL, multicast.Get("TTL"));

					report.AddTable(table);
				}
				else
				{
					report.AddText(ConfigReportResources.MulticastNotEnabled);
				}
			}
		}

		private static void AddRecorderSubSection(ConfigurationReport report, Recorder recorder)
		{
			report.AddHeading1(ConfigReportResources.Info);
			KeyValueTable table = new KeyValueTable();
			table.SetColumnWidths(2, 3);
			table.AddRow(ConfigReportResources.NameProperty, recorder.Name);
			table.AddRow(ConfigReportResources.DescriptionProperty, recorder.Description);
			table.AddRow(ConfigReportResources.RecorderInfoHostName, recorder.MasterService.HostName);
			table.AddRow(ConfigReportResources.RecorderInfoLocalWebAddress, recorder.MasterService.WebServerUri.AbsoluteUri);
			table.AddRow(ConfigReportResources.RecorderInfoWebAddress, recorder.MasterService.WebServerUriConfigurationText);
			string timezoneDisplayName = string.Empty;
			try
			{
				// A null time zone name, an id that is not found, or an invalid time zone all show
				// the unknown time zone text.
				if (recorder.MasterService.TimeZoneName != null)
				{
					// The id is resolved through TimeZoneInfo on the machine running this code to
					// get a readable display name.
					timezoneDisplayName = TimeZoneInfo.FindSystemTimeZoneById(recorder.MasterService.TimeZoneName).DisplayName;
				}
				else
				{
					timezoneDisplayName = Properties.AddInResources.UnknownTimezone;
				}
			}
			catch (TimeZoneNotFoundException)
			{
				timezoneDisplayName = Properties.AddInResources.UnknownTimezone;
			}
			catch (InvalidTimeZoneException)
			{
				timezoneDisplayName = Properties.AddInResources.UnknownTimezone;
			}
			table.AddRow(ConfigReportResources.RecorderInfoTimeZone, timezoneDisplayName);

			report.AddTable(table);
		}

		private static void AddHardwareInformationSection(ConfigurationReport report, List<IPHardware> hardware)
		{
			report.AddHeading1(ConfigReportResources.HardwareList);
			// An empty hardware list gives a "not defined" text instead of a table.
			if (hardware.Count > 0)
			{
				StandardTable table = new StandardTable();
				table.SetHeaders(ConfigReportResources.NameHeader, ConfigReportResources.Enabled);
				table.SetColumnWidths(1, 1);
				foreach (IPHardware hw in hardware)
				{
					table.AddRow(new string[] { hw.Name, GetBoolString(hw.Enabled) });
				}

				report.AddTable(table);
			}
			else
			{
				report.AddText(ConfigReportResources.HardwareNotDefined);
			}
		}

		private static void AddFailoverInformationSection(ConfigurationReport report, Recorder recorder)
		{
			// Without the RecordingServerFailover license the section is left out entirely.
			if (StaticApp.App.FeatureManager.IsFeatureLicensed("RecordingServerFailover"))
			{
				report.AddHeading1(ConfigReportResources.Failover);
				KeyValueTable table = new KeyValueTable();
				table.SetColumnWidths(1, 1);
				// When a primary failover group is set, the primary and secondary group names are
				// shown. Otherwise the recorder is checked for a hot standby server.
				if (recorder.IdPrimaryFailoverGroup != Guid.Empty)
				{
					table.AddRow(ConfigReportResources.PrimaryFailoverGroup, FindFailoverGroupName(recorder.IdPrimaryFailoverGroup));
					table.AddRow(ConfigReportResources.SecondaryFailoverGroup, FindFailoverGroupName(recorder.IdSecondaryFailoverGroup));
				}
				else
				{
					// The failover server list is refreshed before it is searched; the first
					// server whose HotStandbyRecorderId matches this recorder is used.
					StaticApp.App.VmoClient.ManagementServer.FailoverServers.Refresh(true);
					FailoverServer standby = null;
					foreach (var server in StaticApp.App.VmoClient.ManagementServer.FailoverServers)
					{
						if (server.HotStandbyRecorderId == recorder.ID)
						{
							standby = server;
							break;
						}
					}
					if (standby != null)
					{
						table.AddRow(ConfigReportResources.FailoverHotStandbyServer, standby.Name);
					}
				}
				// A table with no rows means neither a group nor a hot standby was found, so the
				// "not enabled" text is written instead.
				if (table.RowCount > 0)
				{
					table.AddRow(ConfigReportResources.FailoverServiceCommPort, recorder.MasterService.FailoverPort.ToString(NumberFormatInfo.CurrentInfo));

					report.AddTable(table);

					bool addedReport = false;

					StandardTable failoverTable = new StandardTable();
					failoverTable.SetHeaders(ConfigReportResources.FailoverDevice, ConfigReportResources.FailoverDeviceFullSupport, ConfigReportResources.FailoverDeviceLiveOnly, ConfigReportResources.FailoverDeviceDisabled);
					failoverTable.SetColumnWidths(2, 1, 1, 1);
					foreach (IPHardware hw in recorder.Hardware)
					{
						// Each hardware's devices are listed grouped by type: cameras first, then
						// audio inputs, then audio outputs. Devices of other types are left out.
						string[] devicetypes = new[] { "Camera", "AudioInput", "AudioOutput" };
						foreach (string devicetype in devicetypes)
						{
							foreach (Device stream in hw.Devices)
							{
								if (stream.DeviceType == devicetype)
								{
									// full holds DisableOnFailover and fills the last, Disabled
									// column; disabled holds FailoverLiveOnly and fills the
									// LiveOnly column; disabledlivedb is true only when neither
									// flag is set and fills the FullSupport column.
									bool full = stream.DisableOnFailover;
									bool disabled = stream.FailoverLiveOnly;
									bool disabledlivedb = !disabled && !full;
									failoverTable.AddRow(stream.Name, GetBoolString(disabledlivedb), GetBoolString(disabled), GetBoolString(full));
									// addedReport becomes true once any device has either flag
									// set. If every device has full support, the advanced settings
									// heading and table are left out.
									addedReport |= !disabledlivedb;
								}
							}
						}
					}
					if (addedReport)
					{
						report.AddHeading2(ConfigReportResources.RecorderAdvancedFailoverSettings);
						report.AddTable(failoverTable);
					}
				}
				else
				{
					report.AddText(ConfigReportResources.FailoverNotEnabled);
				}
			}
		}
		#endregion
	}
}
