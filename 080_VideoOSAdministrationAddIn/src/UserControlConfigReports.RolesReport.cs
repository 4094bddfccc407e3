/*
 * Builds sections of a configuration report: matrix views, time profiles, notification profiles,
 * user-defined events and roles, plus the info and UI-element tables for a client profile. Each
 * section builder gets ReportTaskData from the task state and copies its cultures onto the worker
 * thread. It then sorts the items, appends them to the shared ConfigurationReport and reports
 * progress after each item. It returns early when CheckAbortAndSetResult reports an abort, and
 * otherwise ends at 100 and marks the task Succeeded. For profiles, RefreshTreeData must run
 * before RenderTable, because it sets the check states that RenderTable then reads back as Yes/No
 * rows.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;

using VideoOS.Common.Controls;
using VideoOS.Common.Controls.Reporting;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Security;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient;
using VideoOS.Management.VmoClient.Proxy;

using VideoOS.Administration.AddIn.ConfigReports;
using VideoOS.Administration.AddIn.PlatformAddIn;
using VideoOS.Administration.Controls;

using ClientProfile = VideoOS.Management.VmoClient.ClientProfile;
using MatrixView = VideoOS.Common.Integration.Configuration.MatrixView;
using NotificationProfile = VideoOS.Common.Integration.Configuration.NotificationProfile;
using ConfigurationManager = VideoOS.Common.Integration.Configuration.ConfigurationManager;
using EventType = VideoOS.Common.Integration.Configuration.EventType;

using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;

using System.Globalization;

using VideoOS.Administration.Client;
using VideoOS.Platform.Util;


namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// User configurable info panel.
    /// </summary>
    public partial class UserControlConfigReports : FrameworkUserControl
    {
        /// <summary>
        /// Writes the available-elements heading and resets the tree to this profile's state. It
        /// then renders the table from the first root node, so the tree must have at least one root
        /// node.
        /// </summary>
        private static void CreateProfileTabEntry(ConfigurationReport report, ManagementClientProfile managementClientProfile, UIElementsTree uiElementsTree)
        {
            report.AddHeading1(ConfigReportResources.UIProfileAvailableElements);
            // Must come before RenderTable, which only reads the CheckedState values this call
            // sets.
            RefreshTreeData(uiElementsTree, managementClientProfile);
            KeyValueTable uiAvailableTable = new KeyValueTable();
            uiAvailableTable.SetColumnWidths(new int[] { 2, 3 });
            RenderTable(uiElementsTree.Nodes[0], uiAvailableTable);
            report.AddTable(uiAvailableTable);
        }

        /// <summary>
        /// The priority is supplied by the caller rather than read from the profile, and it is
        /// formatted with the current number format.
        /// </summary>
        private static void CreateInfoTabEntry(ConfigurationReport report, ManagementClientProfile managementClientProfile, int priority)
        {
            report.AddHeading1(ConfigReportResources.Info);
            KeyValueTable table = new KeyValueTable();
            table.SetColumnWidths(new int[] { 2, 3 });

            table.AddRow(ConfigReportResources.NameProperty, UIProfileTree.GetProfileName(managementClientProfile));
            table.AddRow(ConfigReportResources.PriorityProperty, priority.ToString(System.Globalization.NumberFormatInfo.CurrentInfo));
            table.AddRow(ConfigReportResources.DefaultProperty, managementClientProfile.IsDefaultProfile ? ConfigReportResources.Yes : ConfigReportResources.No);
            table.AddRow(ConfigReportResources.DescriptionProperty, managementClientProfile.Description);
            report.AddTable(table);

            // The roles heading and bullet list are written only when at least one role is
            // attached, so a profile with no roles gets no empty heading.
            if (managementClientProfile.AttachedRoles.Count > 0)
            {
                // Trailing colons are trimmed from the resource text before the short application
                // name is substituted into it, so the heading does not end with a colon.
                report.AddHeading2(string.Format(CultureInfo.CurrentCulture, ConfigReportResources.UIProfilesRoles.TrimEnd(':'), OemResources.Instance.Manager.ApplicationNameShort));
                BulletCollection bullets = new BulletCollection();
                foreach (Role role in managementClientProfile.AttachedRoles)
                {
                    bullets.Add(new Bullet(role.Name));
                }
                report.AddBulletCollection(bullets);
            }
        }

        /// <summary>
        /// Walks the tree depth-first, writing a node's row before its children's rows. Nodes that
        /// are not check boxes produce no row, but their children are still visited. Only Checked
        /// gives Yes; Unchecked and Indeterminate both give No.
        /// </summary>
        private static void RenderTable(UltraTreeNode node, KeyValueTable uiAvailableTable)
        {
            // Only include leaf nodes in report
            if (node.Override.NodeStyle == NodeStyle.CheckBox)
            {
                uiAvailableTable.AddRow(node.Text, node.CheckedState == CheckState.Checked ? ConfigReportResources.Yes : ConfigReportResources.No);
            }
            foreach (UltraTreeNode child in node.Nodes)
            {
                RenderTable(child, uiAvailableTable);
            }
        }

        /// <summary>
        /// First checks every check-box node, then unchecks each node named by a key in the
        /// profile's settings XML. For example, settings holding two keys leave exactly those two
        /// elements shown as No and all others as Yes.
        /// </summary>
        private static void RefreshTreeData(UIElementsTree uiElementsTree, ManagementClientProfile managementClientProfile)
        {
            // EndUpdate sits in finally so the tree is not left in update mode if parsing the
            // settings XML or unchecking a node throws.
            try
            {
                // Disable check box update events
                uiElementsTree.BeginUpdate();
                uiElementsTree.SelectAll();

                // Make all nodes CheckBox's
                InitializeUIElements(uiElementsTree.Nodes[0]);

                // Every setting present in the XML is treated as a disabled element. A node whose
                // key never appears stays checked from the initialization step.
                Collection<ClientProfileSetting> settings = ClientProfileSettings.GetFromXml(managementClientProfile.SettingsXml);
                foreach (ClientProfileSetting cps in settings)
                {
                    uiElementsTree.UncheckNode(cps.Key);
                }
            }
            finally
            {
                // Unlock check box update events.
                uiElementsTree.EndUpdate();
            }
            // Runs after EndUpdate, once the check states are final.
            uiElementsTree.Update();
        }
        /// <summary>
        /// Recursively sets every check-box node at any depth to Checked, giving the all-available
        /// baseline that the settings then narrow down.
        /// </summary>
        private static void InitializeUIElements(UltraTreeNode ultraTreeNode)
        {
            if (ultraTreeNode.Override.NodeStyle == NodeStyle.CheckBox)
            {
                ultraTreeNode.CheckedState = CheckState.Checked;
            }
            foreach (UltraTreeNode child in ultraTreeNode.Nodes)
            {
                InitializeUIElements(child);
            }
        }

        /// <summary>
        /// Lists every matrix view as its own section in one key/value table, in alphanumeric order
        /// of DisplaySortKey.
        /// </summary>
        private static void AddMatrixReport(VideoOS.Common.Integration.Threading.TaskState taskState, VideoOS.Common.Integration.Threading.ReportProgress reportProgress, VideoOS.Common.Integration.Threading.AbortRequested abortRequested)
		{
			// TaskData must be a ReportTaskData; any other type makes this cast throw.
			ReportTaskData reportData =	(ReportTaskData)taskState.TaskData;

			// Set UI Culture and Culture accordingly so current language is used in report
			System.Threading.Thread.CurrentThread.CurrentUICulture = reportData.UICulture;
			// The report runs on a task thread, so resource lookups and number formatting below
			// follow these cultures rather than that thread's defaults.
			System.Threading.Thread.CurrentThread.CurrentCulture = reportData.Culture;

			ConfigurationReport report = reportData.Report;

            // The dictionary values are copied into a list so they can be sorted.
            List<MatrixView> matrixViews = new List<MatrixView>();
			foreach (MatrixView matrixView in StaticApp.App.ServerConfigurationManager.ConfigurationManager.MatrixViews.Values)
			{
				matrixViews.Add(matrixView);
			}
			matrixViews.Sort(delegate(MatrixView x, MatrixView y) { return VideoOS.Utilities.Sorting.AlphanumericComparatorFast.CompareStrings(x.DisplaySortKey, y.DisplaySortKey); });

			// Each view adds an equal share of 100. Math.Max keeps the divisor at least 1 when
			// there are no views. With 3 views the step is 33.33, and the rounded reports are 33,
			// 67 and 100.
			double overallProgress = 0,
			dataProgress = 100.0 / Math.Max(matrixViews.Count, 1);

			report.AddSection(string.Format(CultureInfo.CurrentCulture, ConfigReportResources.MatrixReportSection, OemResources.Instance.Manager.MatrixApplicationName));

            if(matrixViews.Count > 0)
            {
                // One table holds every view, each under a section named after the view.
                KeyValueSectionsTable matrix = new KeyValueSectionsTable();

                foreach (MatrixView matrixView in matrixViews)
                {
                    matrix.AddSection(matrixView.Name);
                    matrix.AddRow(ConfigReportResources.DescriptionProperty, matrixView.Description);
                    matrix.AddRow(ConfigReportResources.MatrixAddress, matrixView.Address);
                    matrix.AddRow(ConfigReportResources.MatrixPort, matrixView.Port.ToString(System.Globalization.NumberFormatInfo.CurrentInfo));

                    overallProgress += dataProgress;
                    reportProgress(taskState.TaskID, Convert.ToInt32(overallProgress, CultureInfo.CurrentCulture));
                    // An abort returns before the table is added to the report and before the
                    // final update and Succeeded status are set.
                    if (CheckAbortAndSetResult(taskState, abortRequested))
                        return;
                }
                report.AddTable(matrix);
            }
            else
            {
                // With no views, the section holds only this text naming the matrix application.
                report.AddText(String.Format(CultureInfo.CurrentCulture, ConfigReportResources.MatrixNotDefined, OemResources.Instance.Manager.MatrixApplicationName));
            }

			// Final update. In any case we are done. But if errors have occurred during process then error is presented to user.
			reportProgress(taskState.TaskID, 100);
			taskState.ResultStatus = VideoOS.Common.Integration.Threading.TaskResultStatus.Succeeded;
		}

		/// <summary>
		/// Writes calendar profiles and sun-clock profiles as two subsections, each sorted
		/// alphanumerically by name.
		/// </summary>
		private static void AddTimeProfileReport(VideoOS.Common.Integration.Threading.TaskState taskState, VideoOS.Common.Integration.Threading.ReportProgress reportProgress, VideoOS.Common.Integration.Threading.AbortRequested abortRequested)
		{
			ReportTaskData reportData = (ReportTaskData)taskState.TaskData;

			// Set UI Culture and Culture accordingly so current language is used in report
			System.Threading.Thread.CurrentThread.CurrentUICulture = reportData.UICulture;
			System.Threading.Thread.CurrentThread.CurrentCulture = reportData.Culture;

			ConfigurationReport report = reportData.Report;

            List<CalendarTimeProfile> calendarProfiles = new List<CalendarTimeProfile>();
            List<SunClockTimeProfile> sunClockProfiles = new List<SunClockTimeProfile>();

            // Deleted profiles are skipped. A profile that is neither a calendar nor a sun-clock
            // profile is ignored.
            foreach (TimeProfile tp in StaticApp.App.VmoClient.ManagementServer.TimeProfiles)
            {
                if (tp.IsDeleted) continue;
                CalendarTimeProfile calendarProfile = tp as CalendarTimeProfile;
                SunClockTimeProfile sunClockProfile = tp as SunClockTimeProfile;
                if (calendarProfile != null)
                    calendarProfiles.Add(calendarProfile);
                else if (sunClockProfile != null)
                    sunClockProfiles.Add(sunClockProfile);
            }

            calendarProfiles.Sort(delegate(CalendarTimeProfile x, CalendarTimeProfile y) { return VideoOS.Utilities.Sorting.AlphanumericComparatorFast.CompareStrings(x.Name, y.Name); });
            sunClockProfiles.Sort(delegate(SunClockTimeProfile x, SunClockTimeProfile y) { return VideoOS.Utilities.Sorting.AlphanumericComparatorFast.CompareStrings(x.Name, y.Name); });

            // One step size covers both lists, so progress runs through calendar profiles and then
            // on through sun-clock profiles. With 2 of each, every profile adds 25.
            double overallProgress = 0,
            dataProgress = 100.0 / Math.Max(calendarProfiles.Count + sunClockProfiles.Count, 1);

            report.AddSection(ConfigReportResources.TimeProfileReportSection);
            report.AddSubsection(ConfigReportResources.TimeProfileCalendarProfiles, true);

            if(calendarProfiles.Count > 0)
            {
                foreach (CalendarTimeProfile calendarProfile in calendarProfiles)
                {
                    // Each calendar profile is written straight into the report, while sun-clock
                    // profiles are gathered into one table.
                    UserControlTimeProfileInfo.AddCalendarProfileToReport(calendarProfile, report);

                    overallProgress += dataProgress;
                    reportProgress(taskState.TaskID, Convert.ToInt32(overallProgress));
                    if (CheckAbortAndSetResult(taskState, abortRequested))
                        return;
                }
            }
            else
            {
                report.AddText(ConfigReportResources.TimeProfileCalendarProfilesNotDefined);
            }

            // The sun-clock table is created even when it ends up unused; it is added to the
            // report only after the loop, when at least one sun-clock profile exists.
            KeyValueSectionsTable sunTable = new KeyValueSectionsTable();
            report.AddSubsection(ConfigReportResources.TimeProfileSunclockProfiles, true);

            if(sunClockProfiles.Count > 0)
            {
                foreach (SunClockTimeProfile sunClockProfile in sunClockProfiles)
                {
                    UserControlSunClockTimeProfileInfo.AddSunClockProfileToTable(sunClockProfile, sunTable);

                    overallProgress += dataProgress;
                    reportProgress(taskState.TaskID, Convert.ToInt32(overallProgress, CultureInfo.CurrentCulture));
                    // Aborting here drops the partly filled sun-clock table, but the calendar
                    // entries already written stay in the report.
                    if (CheckAbortAndSetResult(taskState, abortRequested))
                        return;
                }
                report.AddTable(sunTable);
            }
            else
            {
                report.AddText(ConfigReportResources.TimeProfileSunclockProfilesNotDefined);
            }

			// Final update. In any case we are done. But if errors have occurred during process then error is presented to user.
			reportProgress(taskState.TaskID, 100);
			taskState.ResultStatus = VideoOS.Common.Integration.Threading.TaskResultStatus.Succeeded;
		}

        /// <summary>
        /// Writes a heading plus an info table and a settings table for each notification profile,
        /// sorted by DisplaySortKey.
        /// </summary>
        private static void AddNotificationReport(VideoOS.Common.Integration.Threading.TaskState taskState, VideoOS.Common.Integration.Threading.ReportProgress reportProgress, VideoOS.Common.Integration.Threading.AbortRequested abortRequested)
        {
			ReportTaskData reportData =	(ReportTaskData)taskState.TaskData;

			// Set UI Culture and Culture accordingly so current language is used in report
			System.Threading.Thread.CurrentThread.CurrentUICulture = reportData.UICulture;
			System.Threading.Thread.CurrentThread.CurrentCulture = reportData.Culture;

			ConfigurationReport report = reportData.Report;

            // Kept in a local because GetNotificationSettings needs the same configuration manager
            // to fill the settings table.
            ConfigurationManager cfgMgr = StaticApp.App.ServerConfigurationManager.ConfigurationManager;

            List<NotificationProfile> notificationProfiles = new List<NotificationProfile>();
			foreach (NotificationProfile notificationProfile in cfgMgr.NotificationProfiles.Values)
			{
                notificationProfiles.Add(notificationProfile);
			}
            notificationProfiles.Sort(delegate(NotificationProfile x, NotificationProfile y) { return VideoOS.Utilities.Sorting.AlphanumericComparatorFast.CompareStrings(x.DisplaySortKey, y.DisplaySortKey); });

			double overallProgress = 0,
			dataProgress = 100.0 / Math.Max(notificationProfiles.Count, 1);

            report.AddSection(ConfigReportResources.NotificationProfileReport);
		
            if(notificationProfiles.Count > 0)
            {
                foreach (NotificationProfile notificationProfile in notificationProfiles)
                {
                    report.AddHeading1(notificationProfile.Name);

                    KeyValueTable notificationInfo = new KeyValueTable();
                    notificationInfo.SuppressTableStyle = true; // When using a KeyValueTable as a subtable, this flag needs set to true
                    notificationInfo.SetColumnWidths(new int[] { 2, 5 });

                    KeyValueSectionsTable notificationSettings = new KeyValueSectionsTable();
                    // The settings table has three columns, unlike the two-column info table.
                    notificationSettings.SetColumnWidths(new int[] { 2, 2, 3 });

                    // Both helpers only fill the tables passed in. The tables are added to the
                    // report afterwards, info first and then settings.
                    UserControlNotificationInfo.GetNotificationInfo(notificationProfile, notificationInfo);
                    UserControlNotificationInfo.GetNotificationSettings(notificationProfile, cfgMgr, notificationSettings);

                    report.AddTable(notificationInfo);
                    report.AddTable(notificationSettings);

                    overallProgress += dataProgress;
                    reportProgress(taskState.TaskID, Convert.ToInt32(overallProgress, CultureInfo.CurrentCulture));
                    if (CheckAbortAndSetResult(taskState, abortRequested))
                        return;
                }
            }
            else
            {
                report.AddText(ConfigReportResources.NotificationProfilesNotDefined);
            }

			// Final update. In any case we are done. But if errors have occurred during process then error is presented to user.
			reportProgress(taskState.TaskID, 100);
			taskState.ResultStatus = VideoOS.Common.Integration.Threading.TaskResultStatus.Succeeded;
        }

        /// <summary>
        /// Lists user-defined events as one bullet list, sorted by DisplaySortKey.
        /// </summary>
        private static void AddCustomEventReport(VideoOS.Common.Integration.Threading.TaskState taskState, VideoOS.Common.Integration.Threading.ReportProgress reportProgress, VideoOS.Common.Integration.Threading.AbortRequested abortRequested)
        {
			ReportTaskData reportData =	(ReportTaskData)taskState.TaskData;

			// Set UI Culture and Culture accordingly so current language is used in report
			System.Threading.Thread.CurrentThread.CurrentUICulture = reportData.UICulture;
			System.Threading.Thread.CurrentThread.CurrentCulture = reportData.Culture;

			ConfigurationReport report = reportData.Report;

            List<EventType> eventTypes = new List<EventType>();
            foreach (EventType eventType in StaticApp.App.ServerConfigurationManager.ConfigurationManager.EventTypes.Values)
            {
                // Keeps only event types that are not built in and whose generator type and
                // subtype strings equal the user-defined enum names. Any other event type is left
                // out.
                if (!eventType.BuiltIn && eventType.GeneratorType == EventGeneratorType.UserDefinedEvent.ToString() && eventType.GeneratorSubtype == EventGeneratorSubtype.UserDefined.ToString())
                    eventTypes.Add(eventType);
            }
            eventTypes.Sort(delegate(EventType x, EventType y) { return VideoOS.Utilities.Sorting.AlphanumericComparatorFast.CompareStrings(x.DisplaySortKey, y.DisplaySortKey); });

			double overallProgress = 0,
                dataProgress = 100.0 / Math.Max(eventTypes.Count, 1);

			report.AddSection(ConfigReportResources.UserDefinedEvents);
            BulletCollection events = new BulletCollection();
			// Bullets are collected first and added after the loop, so an abort here adds none of
			// them to the report.
			foreach (EventType eventType in eventTypes)
			{
                events.Add(new Bullet(eventType.Name));

				overallProgress += dataProgress;
				reportProgress(taskState.TaskID, Convert.ToInt32(overallProgress, CultureInfo.CurrentCulture));
				if (CheckAbortAndSetResult(taskState, abortRequested))
					return;
			}
            // The bullet count equals the number of filtered event types, so this branch picks
            // between the list and the no-events text.
            if (events.Count > 0)
            {
                report.AddBulletCollection(events);
            }
            else
            {
                report.AddText(ConfigReportResources.UserDefniedEventsNotDefined);
            }

			// Final update. In any case we are done. But if errors have occurred during process then error is presented to user.
			reportProgress(taskState.TaskID, 100);
			taskState.ResultStatus = VideoOS.Common.Integration.Threading.TaskResultStatus.Succeeded;
        }

		/// <summary>
		/// Generates a report with state on server.
		/// </summary>
		/// <param name="taskState">variables for task state</param>
		/// <param name="reportProgress">Action to update progress status</param>
		/// <param name="abortRequested">Abort requested by user.</param>
		[SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "cannot dispose here as it is used at later point in time")]
		private static void AddRolesReport(VideoOS.Common.Integration.Threading.TaskState taskState, VideoOS.Common.Integration.Threading.ReportProgress reportProgress, VideoOS.Common.Integration.Threading.AbortRequested abortRequested)
		{
			ReportTaskData reportData =	(ReportTaskData)taskState.TaskData;

			// Set UI Culture and Culture accordingly so current language is used in report
			System.Threading.Thread.CurrentThread.CurrentUICulture = reportData.UICulture;
			System.Threading.Thread.CurrentThread.CurrentCulture = reportData.Culture;

			ConfigurationReport report = reportData.Report;

			// Local overall progress - number of role subsections + stuff done on server-general + stuff done per role 
			int numberOfRoles = 0;
			// progressDone counts roles fully written. numSubGroupsDone, reset for each role,
			// counts the steps finished within the current role.
			int progressDone = 0;
            // This must equal the number of subsection steps per role in the loop below. There are
            // 15 steps, from AddRoleInfoSubsectionToReport to AddDrarivelSubsectionToReport. If a step
            // is added or removed without changing this number, the per-role progress no longer
            // adds up to one full role.
            int numberOfRoleAndGeneratSubSections = 15;
			int numSubGroupsDone = 0;
			// Built from the role count and the per-role step count. Progress is then computed
			// from the pair of roles done and steps done within the current role.
			ProgressCalculator progressCalc;

			// The first abort check comes before any server refresh, so a cancel at this point
			// does no server work.
			if (CheckAbortAndSetResult(taskState, abortRequested))
				return;

			reportProgress(taskState.TaskID, 0);

			// Reloads the roles from the server so the count and the loop below see current data.
			StaticApp.App.VmoClient.ManagementServer.SecuritySection.Roles.Refresh(true);

			// To get correct Time profiles to the devices in every Role.
			StaticApp.App.VmoClient.ManagementServer.TimeProfiles.Refresh(true);

			// Read after the refresh so the calculator's role count matches the collection being
			// iterated.
			numberOfRoles = StaticApp.App.VmoClient.ManagementServer.SecuritySection.Roles.Count;
			progressCalc = new ProgressCalculator(new int[]{numberOfRoles, numberOfRoleAndGeneratSubSections});

			progressDone = 0;

			// With no roles, nothing is added to the report, not even the section heading, and the
			// method goes straight to the final update.
			if (StaticApp.App.VmoClient.ManagementServer.SecuritySection.Roles.Count > 0)
			{
				report.AddSection(ConfigReportResources.RolesReport);
				foreach (Role role in StaticApp.App.VmoClient.ManagementServer.SecuritySection.Roles)
				{
					// Security namespaces for this role and the DRARIVEL resources are fetched
					// here, before the deleted check. The device, PTZ, speech, remote-recording,
					// smart wall, user-defined event, view group and matrix steps share this
					// array.
					SecurityNamespaceInfo[] resources = new VideoOS.Administration.WpfControls.SecurityCache(StaticApp.App.VmoClient.ServerConnection.GetClientProxy<SecurityProxy>(), role.Id.ToString(), DRARIVELAdminRights.GetDrarivelResources()).GetNamespaces();

					numSubGroupsDone = 0;

					// To avoid if device(s) connected to this role is removed during prog execution
					if (!role.IsDeleted)
					{
						//The IDisposable cannot be disposed here as it is used at later point in time.
						//Warning is asked not to be shown as re-designing the class is not possible at this late stage. 
						ClientRetentionOptionRoleRelationCollection mediaDbCollection = new ClientRetentionOptionRoleRelationCollection(StaticApp.App.VmoClient.ManagementServer);
						// Acquired per role and handed to the device, PTZ, speech,
						// remote-recording and matrix steps. The finally block releases it whether
						// the steps finish, abort or throw.
						VideoOS.Common.Integration.Security.SecurityManager _securityManager = StaticApp.App.ServerManager.GetSecurityManagerByRole(role.Id);
						try
						{
							// Every subsection below is nested under this per-role heading.
							report.AddSubsection(role.Name);
							AddRoleInfoSubsectionToReport(role, report, mediaDbCollection, _securityManager);
							// The pre-increment makes the first report after one step count 1 step
							// done, and the last report after the fifteenth step count 15.
							reportProgress(taskState.TaskID, progressCalc.CalculatePercentProgress(new []{progressDone, ++numSubGroupsDone}));
							// Returning here still runs the finally block, so the security manager
							// is released on abort too.
							if (CheckAbortAndSetResult(taskState, abortRequested)) return;

							AddUsersAndGroupsSubsectionToReport(role, report);
							reportProgress(taskState.TaskID, progressCalc.CalculatePercentProgress(new []{progressDone, ++numSubGroupsDone}));
							if (CheckAbortAndSetResult(taskState, abortRequested)) return;

							AddExternalIdpSubsectionToReport(role, report);
							reportProgress(taskState.TaskID, progressCalc.CalculatePercentProgress(new []{progressDone, ++numSubGroupsDone}));
							if (CheckAbortAndSetResult(taskState, abortRequested)) return;

							AddOverallSecuritySubsectionToReport(role, report);
							reportProgress(taskState.TaskID, progressCalc.CalculatePercentProgress(new []{progressDone, ++numSubGroupsDone}));
							if (CheckAbortAndSetResult(taskState, abortRequested)) return;

							AddDeviceSubsectionToReport(role, resources, _securityManager, report);
							reportProgress(taskState.TaskID, progressCalc.CalculatePercentProgress(new []{progressDone, ++numSubGroupsDone}));
							if (CheckAbortAndSetResult(taskState, abortRequested)) return;

							AddPtzSubsectionToReport(role, resources, _securityManager, report);
							reportProgress(taskState.TaskID, progressCalc.CalculatePercentProgress(new []{progressDone, ++numSubGroupsDone}));
							if (CheckAbortAndSetResult(taskState, abortRequested)) return;

							AddSpeechSubsectionToReport(role, resources, _securityManager, report);
							reportProgress(taskState.TaskID, progressCalc.CalculatePercentProgress(new []{progressDone, ++numSubGroupsDone}));
							if (CheckAbortAndSetResult(taskState, abortRequested)) return;

							AddRemoteRecordingsSubsectionToReport(role, resources, _securityManager, report);
							reportProgress(taskState.TaskID, progressCalc.CalculatePercentProgress(new []{progressDone, ++numSubGroupsDone}));
							if (CheckAbortAndSetResult(taskState, abortRequested)) return;

							// Takes the report first, unlike the neighbouring helpers, and gets no
							// security manager.
							AddSmartWallToRolesReport(report, role, resources);
							reportProgress(taskState.TaskID, progressCalc.CalculatePercentProgress(new []{progressDone, ++numSubGroupsDone}));
							if (CheckAbortAndSetResult(taskState, abortRequested)) return;

							AddUserDefiedEventsSubsectionToReport(role, resources, report);
							reportProgress(taskState.TaskID, progressCalc.CalculatePercentProgress(new []{progressDone, ++numSubGroupsDone}));
							if (CheckAbortAndSetResult(taskState, abortRequested)) return;

							AddViewGroupSubsectionToReport(role, resources, report);
							reportProgress(taskState.TaskID, progressCalc.CalculatePercentProgress(new []{progressDone, ++numSubGroupsDone}));
							if (CheckAbortAndSetResult(taskState, abortRequested)) return;

							AddServersSubsectionToReport(role, report);
							reportProgress(taskState.TaskID, progressCalc.CalculatePercentProgress(new []{progressDone, ++numSubGroupsDone}));
							if (CheckAbortAndSetResult(taskState, abortRequested)) return;

							AddMatrixSubsectionToReport(role, resources, _securityManager, report);
							reportProgress(taskState.TaskID, progressCalc.CalculatePercentProgress(new []{progressDone, ++numSubGroupsDone}));
							if (CheckAbortAndSetResult(taskState, abortRequested)) return;

							AddAlarmsSubsectionToReport(role, report);
							reportProgress(taskState.TaskID, progressCalc.CalculatePercentProgress(new []{progressDone, ++numSubGroupsDone}));
							if (CheckAbortAndSetResult(taskState, abortRequested)) return;

							AddDrarivelSubsectionToReport(role, report);
							reportProgress(taskState.TaskID, progressCalc.CalculatePercentProgress(new []{progressDone, ++numSubGroupsDone}));
							if (CheckAbortAndSetResult(taskState, abortRequested)) return;

							// Counted only after all steps for a non-deleted role complete.
							// Deleted roles never advance it.
							progressDone++;
						}
						catch (Exception)
						{
							throw;
						}
						finally
						{
							// Pairs with the GetSecurityManagerByRole call for this role.
							StaticApp.App.ServerManager.ReleaseSecurityManager(_securityManager);
						}
					}
				}

			}
			// Final update. In any case we are done. But if errors have occurred during process then error is presented to user.
			reportProgress(taskState.TaskID, 100);
			// Reached after every role is done or when there are no roles; abort paths return
			// earlier and never set Succeeded here.
			taskState.ResultStatus = VideoOS.Common.Integration.Threading.TaskResultStatus.Succeeded;
		}

		/// <summary>
		/// Adds plugin role entries for every plugin definition except the event server plugin.
		/// Roles of type CROSS_PRODUCT are skipped, as is the case where
		/// EnvironmentManager.Instance is null.
		/// </summary>
		private static void AddDrarivelSubsectionToReport(Role role,
			ConfigurationReport report)
		{
			if (role.RoleType != RoleType.CROSS_PRODUCT && VideoOS.Platform.EnvironmentManager.Instance != null)
            {
                foreach (VideoOS.Platform.PluginDefinition pluginDefinition in VideoOS.Platform.EnvironmentManager.Instance.AllPluginDefinitions)
                {
                    // The event server plugin is left out here because AddAlarmsSubsectionToReport
                    // writes its entries, which keeps them from appearing twice.
                    if (pluginDefinition.Id == PlatformPluginLoad.EventServerId)
                    {
                        continue;
                    }
                    PlatformConfigReport.AddPluginRoles(report, pluginDefinition, role.Id);
                }
			}
		}

        /// <summary>
        /// Writes role entries for the event server plugin only, and only for non-CROSS_PRODUCT
        /// roles when that plugin definition is found.
        /// </summary>
        private static void AddAlarmsSubsectionToReport(Role role, ConfigurationReport report)
        {
            if (role.RoleType != RoleType.CROSS_PRODUCT)
            {
                VideoOS.Platform.PluginDefinition alarmPlugin = PluginManager.GetPluginDefinition(PlatformPluginLoad.EventServerId);
                if (alarmPlugin != null)
                {
                    PlatformConfigReport.AddPluginRoles(report, alarmPlugin, role.Id);
                }
            }
        }
	}
}
