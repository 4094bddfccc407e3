using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Extensions.Logging;
using Infragistics.Win.UltraWinTree;
using VideoOS.Administration.Client;
using VideoOS.Common;
using VideoOS.Common.Controls;
using VideoOS.Common.Controls.Reporting;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Threading;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Administration.AddIn.ConfigReports;
using VideoOS.Administration.AddIn.Properties;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// This class encapsulates a home made report system.  It generates a PDF
    /// containing most content regarding your equipment and setup.  If new
    /// serverside information are available it can be added as a report here.
    /// Most common information like server computer name, localtion and contact
    /// person can be preconfigured, so it will be shown on all reports.
    /// 
    /// Back from caller you are expected to start thread and add
    /// TaskListItem to a list.  The list is traversed and tasks that
    /// reads configuration from recording servers and mobile servers are
    /// performed.
    ///
    /// When all configuration has been read, the big report is saved.
    /// 
    /// </summary>
    public partial class UserControlConfigReports : FrameworkUserControl
    {
        /// <summary>
        /// Select all check boxes.
        /// <param Name="sender">Caller.</param>
        /// <param name="e">Arguments.</param>
        /// </summary>
        ///
        private void btnSelectAll_Click(object sender, System.EventArgs e)
        {
            // Only top-level nodes are touched. Child nodes keep their own check state unless the
            // tree cascades it.
            foreach (UltraTreeNode ultraTreeNode in reportTree.Nodes)
            {
                ultraTreeNode.CheckedState = CheckState.Checked;
            }
        }

        /// <summary>
        /// Clear all check boxes.
        /// <param Name="sender">Caller.</param>
        /// <param name="e">Arguments.</param>
        /// </summary>
        private void btnClearAll_Click(object sender, System.EventArgs e)
        {
            // Same as select all: only top-level nodes are iterated.
            foreach (UltraTreeNode ultraTreeNode in reportTree.Nodes)
            {
                ultraTreeNode.CheckedState = CheckState.Unchecked;
            }
        }

        /// <summary>
        /// Event handler to be called when pressing the Custom Data... button
        /// will show a dialog for editing values inserted before the tables.
        /// Text can be entered in multiple sections.
        /// 
        /// When pressing the OK button, the values are stored in
        /// the user setting files.
        /// </summary>
        /// <param name="sender">Button.</param>
        /// <param name="e">Never used.</param>
        private void btnCustomData_Click(object sender, System.EventArgs e)
        {
            var f = new ConfigReports.FrontPageForm();
            f.Init();
            // Only OK persists the edited sections, so Cancel discards all changes made in the
            // dialog.
            if (f.ShowDialog() == DialogResult.OK)
            {
                f.Save();
            }
        }

        /// <summary>
        /// Opens the report settings dialog. btnExport_Click reads the settings again through
        /// ReportSettingsForm.LoadSettings, so saved changes apply to the next export.
        /// </summary>
        private void btnSettings_Click(object sender, System.EventArgs e)
        {
            var f = new ConfigReports.ReportSettingsForm();
            f.Init();
            if (f.ShowDialog() == DialogResult.OK)
            {
                f.Save();
            }
        }

        /// <summary>
        /// Event handler for Export... button.  Collect all reporting tasks
        /// together in a List<TaskListItem> and send this to progress
        /// dialog.
        /// 
        /// This function will pickup all selected devices, combine these
        /// with the general report parameters and the save file handling.
        /// The resulting task list is then send to ReportProgressDialog.
        ///
        /// The last task is to save the big report to the chosen file and
        /// then show it.
        /// </summary>
        /// <param name="sender">Button.</param>
        /// <param name="e">Never used.</param>
        private void btnExport_Click(object sender, System.EventArgs e)
        {
            // A user who is not an administrator gets no message. The click just does nothing.
            if (!Client.StaticApp.App.IsAdministrator())
                return;

            var taskList = new List<TaskListItem>();
            var reportTasks = 0;

            // The report lives until this using block ends. All tasks, including the save, run
            // while dlg.ShowDialog blocks inside it, so the report is still open when they use it.
            // Cancelling the file dialog returns early and disposes the report without writing
            // anything.
            using (ConfigurationReport report = new ConfigurationReport(ReportSettingsForm.LoadSettings()))
            {
                // This is set before any section task is queued, so every section sees the same
                // choice.
                report.ExcludePersonalData = cbPersonalData.Checked;
                // Footer and table of contents are added here, before any section task runs.
                report.AddDefaultFooter(DateTime.Now.ToString(CultureInfo.CurrentCulture),
                                        OemResources.Instance.App.CompanyName,
                                        ConfigReportResources.ReportFooterPageCount);
                report.AddTableOfContents(ConfigReportResources.TableOfContents,
                                          OemResources.Instance.Manager.ConfigReportTopBanner);

                try{
                foreach (var node in reportTree.Nodes)
                {
                    // A null node is skipped without using a task id.
                    if (node == null)
                        continue;
                    // Only fully checked nodes count. Unchecked and indeterminate nodes are left
                    // out of the report.
                    if (node.CheckedState != CheckState.Checked)
                        continue;
                    // The tag is tested as ReportType, then ItemNode, then plugin definition pair.
                    // A node whose tag matches none of these adds no task and uses no id.
                    var type = node.Tag as ReportType?;
                    if (type.HasValue)
                    {
                        // The id is taken before the task is known to be valid and is given back
                        // below if no task was added.
                        reportTasks++;
                        var taskData = new ReportTaskData(report, CultureInfo.CurrentCulture, CultureInfo.CurrentUICulture, node.Text);

                        // false means the report type has no handler. Decrementing keeps task ids
                        // contiguous. Example: three checked nodes where the second has an
                        // unhandled type give ids "1" and "2", not "1" and "3".
                        if (AddReportToTaskList(taskData, taskList, node.Key, type.Value, reportTasks) == false)
                            reportTasks--;

                        continue;
                    }
                    var itemNode = node.Tag as ItemNode;
                    if (itemNode != null)
                    //If this is an 'DRARIVEL node' then we need to pass it
                    {
                        reportTasks++;
                        var taskData = new DRARIVELNodeReportTaskData(report, CultureInfo.CurrentCulture, CultureInfo.CurrentUICulture, node.Text, itemNode);
                        // The id is copied to a local and formatted with invariant culture, so it
                        // reads the same whatever the user culture is.
                        var currentTaskId = reportTasks;
                        TaskState taskState = new TaskState(currentTaskId.ToString(NumberFormatInfo.InvariantInfo), node.Key, taskData);
                        // DRARIVEL item nodes carry their ItemNode in the task data so that
                        // AddDrarivelItemNodeReport knows which item to report.
                        taskList.Add(new TaskListItem(AddDrarivelItemNodeReport, taskState));
                        continue;
                    }
                    var pluginDefinition = node.Tag as KeyValuePair<String, Collection<PluginDefinition>>?;
                    if (pluginDefinition.HasValue)
                    {
                        reportTasks++;
                        var taskData = new DRARIVELPluginReportTaskData(report, CultureInfo.CurrentCulture, CultureInfo.CurrentUICulture, node.Text, pluginDefinition.Value);
                        var currentTaskId = reportTasks;
                        TaskState taskState = new TaskState(currentTaskId.ToString(NumberFormatInfo.InvariantInfo), node.Key, taskData);
                        // Tasks are added in tree order. The sections appear in the PDF in this
                        // order.
                        taskList.Add(new TaskListItem(AddDrarivelPluginReport, taskState));                        
                    }                  
                }
                }
                catch (GetServerConfigurationException)
                {
                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName,
                                             RuleResources.GetConfigurationError, this);
                }

                using (SaveFileDialog saveFileDialog = new SaveFileDialog())
                {
                    saveFileDialog.DefaultExt = "pdf";
                    saveFileDialog.FileName = ConfigReportResources.DefaultReportFileName;
                    // Personal is the user's Documents folder.
                    saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal).ToString();
                    saveFileDialog.Title = ConfigReportResources.ReportFileDialogTitle;
                    saveFileDialog.ShowHelp = false;
                    saveFileDialog.Filter = PdfFileFilterString;
                    saveFileDialog.FilterIndex = 0;

                    if (saveFileDialog.ShowDialog() != DialogResult.OK)
                        return;

                    var saveTaskData = new SaveReportTaskData(report, CultureInfo.CurrentCulture, CultureInfo.CurrentUICulture, saveFileDialog.FileName);
                    // The save task gets the id after the last section task. Example: four queued
                    // sections give the save task id "5".
                    var currentTaskId = reportTasks;
                    currentTaskId++;
                    TaskState taskState = new TaskState(currentTaskId.ToString(NumberFormatInfo.InvariantInfo), "Save", saveTaskData);
                    // The save task is added last, so it runs after every section has been added
                    // to the report.
                    taskList.Add(new TaskListItem(SaveReport, taskState));

                    using (var dlg = new ReportProgressDialog())
                    {
                        dlg.Init(taskList);
                        dlg.ShowDialog();
                    }
                }
            }
        }

        private static string PdfFileFilterString
        {
            // Builds a filter string in the "description|pattern" form that SaveFileDialog
            // expects.
            get { return ConfigReportResources.PdfFilesFilter + " (*.pdf)|*.pdf"; }
        }

        /// <summary>
        /// Adds the handler that matches reportType, with currentTaskId as its invariant-culture
        /// task id. Returns false and adds nothing when the type has no case here. The caller
        /// relies on that to reuse the id.
        /// </summary>
        private bool AddReportToTaskList(ReportTaskData taskData, List<TaskListItem> taskList, string key, ReportType reportType, int currentTaskId) {
            switch (reportType) {
                case ReportType.FrontPage:
                    taskList.Add(new TaskListItem(AddFrontPageReport, new TaskState(currentTaskId.ToString(NumberFormatInfo.InvariantInfo), key, taskData)));
                    break;
                case ReportType.License:
                    taskList.Add(new TaskListItem(AddLicenseReport, new TaskState(currentTaskId.ToString(NumberFormatInfo.InvariantInfo), key, taskData)));
                    break;
                case ReportType.Sites:
                    taskList.Add(new TaskListItem(AddFederatedSiteHierarchyReport, new TaskState(currentTaskId.ToString(NumberFormatInfo.InvariantInfo), key, taskData)));
                    break;
                case ReportType.AxisOneClick:
                    taskList.Add(new TaskListItem(AddAxisOneClickReport, new TaskState(currentTaskId.ToString(NumberFormatInfo.InvariantInfo), key, taskData)));
                    break;
                case ReportType.Recorders:
                    taskList.Add(new TaskListItem(AddRecorderReport, new TaskState(currentTaskId.ToString(NumberFormatInfo.InvariantInfo), key, taskData)));
                    break;
                case ReportType.Hardware:
                    taskList.Add(new TaskListItem(AddHardwareReport, new TaskState(currentTaskId.ToString(NumberFormatInfo.InvariantInfo), key, taskData)));
                    break;
                case ReportType.Devices:
                    taskList.Add(new TaskListItem(AddDeviceReport, new TaskState(currentTaskId.ToString(NumberFormatInfo.InvariantInfo), key, taskData)));
                    break;
                case ReportType.Failover:
                    taskList.Add(new TaskListItem(AddFailoverReport, new TaskState(currentTaskId.ToString(NumberFormatInfo.InvariantInfo), key, taskData)));
                    break;
                case ReportType.CamGrp:
                    taskList.Add(new TaskListItem(AddCameraGroupsReport, new TaskState(currentTaskId.ToString(NumberFormatInfo.InvariantInfo), key, taskData)));
                    break;
                case ReportType.MicGrp:
                    taskList.Add(new TaskListItem(AddMicrophoneGroupsReport, new TaskState(currentTaskId.ToString(NumberFormatInfo.InvariantInfo), key, taskData)));
                    break;
                case ReportType.SpkGrp:
                    taskList.Add(new TaskListItem(AddSpeakerGroupsReport, new TaskState(currentTaskId.ToString(NumberFormatInfo.InvariantInfo), key, taskData)));
                    break;
                case ReportType.MetaGrp:
                    taskList.Add(new TaskListItem(AddMetadataGroupsReport, new TaskState(currentTaskId.ToString(NumberFormatInfo.InvariantInfo), key, taskData)));
                    break;
                case ReportType.InpGrp:
                    taskList.Add(new TaskListItem(AddInputGroupsReport, new TaskState(currentTaskId.ToString(NumberFormatInfo.InvariantInfo), key, taskData)));
                    break;
                case ReportType.OutGrp:
                    taskList.Add(new TaskListItem(AddOutputGroupsReport, new TaskState(currentTaskId.ToString(NumberFormatInfo.InvariantInfo), key, taskData)));
                    break;
                case ReportType.SmartWall:
                    taskList.Add(new TaskListItem(AddSmartWallReport, new TaskState(currentTaskId.ToString(NumberFormatInfo.InvariantInfo), key, taskData)));
                    break;
                case ReportType.ViewGrp:
                    taskList.Add(new TaskListItem(AddViewGroupReport, new TaskState(currentTaskId.ToString(NumberFormatInfo.InvariantInfo), key, taskData)));
                    break;
                case ReportType.SCProfiles:
                    taskList.Add(new TaskListItem(AddSmartClientProfilesReport, new TaskState(currentTaskId.ToString(NumberFormatInfo.InvariantInfo), key, taskData)));
                    break;
                case ReportType.MCProfiles:
                    taskList.Add(new TaskListItem(AddManagementClientProfilesReport, new TaskState(currentTaskId.ToString(NumberFormatInfo.InvariantInfo), key, taskData)));
                    break;
                case ReportType.Matrix:
                    taskList.Add(new TaskListItem(AddMatrixReport, new TaskState(currentTaskId.ToString(NumberFormatInfo.InvariantInfo), key, taskData)));
                    break;
                case ReportType.Rules:
                    taskList.Add(new TaskListItem(AddRuleReport, new TaskState(currentTaskId.ToString(NumberFormatInfo.InvariantInfo), key, taskData)));
                    break;
                case ReportType.SystemMonitor:
                    taskList.Add(new TaskListItem(AddSystemMonitorReport, new TaskState(currentTaskId.ToString(NumberFormatInfo.InvariantInfo), key, taskData)));
                    break;
                case ReportType.SystemMonitorThresholds:
                    taskList.Add(new TaskListItem(AddSystemMonitorThresholdReport, new TaskState(currentTaskId.ToString(NumberFormatInfo.InvariantInfo), key, taskData)));
                    break;
                case ReportType.TimeProfiles:
                    taskList.Add(new TaskListItem(AddTimeProfileReport, new TaskState(currentTaskId.ToString(NumberFormatInfo.InvariantInfo), key, taskData)));
                    break;
                case ReportType.Notifications:
                    taskList.Add(new TaskListItem(AddNotificationReport, new TaskState(currentTaskId.ToString(NumberFormatInfo.InvariantInfo), key, taskData)));
                    break;
                case ReportType.CustomEvents:
                    taskList.Add(new TaskListItem(AddCustomEventReport, new TaskState(currentTaskId.ToString(NumberFormatInfo.InvariantInfo), key, taskData)));
                    break;
                case ReportType.Roles:
                    taskList.Add(new TaskListItem(AddRolesReport, new TaskState(currentTaskId.ToString(NumberFormatInfo.InvariantInfo), key, taskData)));
                    break;
                case ReportType.BasicUser:
                    taskList.Add(new TaskListItem(AddBasicUserReport, new TaskState(currentTaskId.ToString(NumberFormatInfo.InvariantInfo), key, taskData)));
                    break;
                case ReportType.BasicInfo:
                    taskList.Add(new TaskListItem(AddBasicInfoReport, new TaskState(currentTaskId.ToString(NumberFormatInfo.InvariantInfo), key, taskData)));
                    break;
                case ReportType.Options:
                    taskList.Add(new TaskListItem(AddOptionsReport, new TaskState(currentTaskId.ToString(NumberFormatInfo.InvariantInfo), key, taskData)));
                    break;
                case ReportType.RegSevices:
                    taskList.Add(new TaskListItem(AddRegisteredServicesReport, new TaskState(currentTaskId.ToString(NumberFormatInfo.InvariantInfo), key, taskData)));
                    break;
                default:
                    return false;
            };
            return true;
        }
        

        /// <summary>
        /// Save the Adobe PDF report to file and let GUI thread open the file in
        ///  required manner.
        /// </summary>
        /// <param name="taskState">Task state info with ConfigurationReport as tag data.</param>
        /// <param name="reportProgress">Callback for reporting progress.</param>
        /// <param name="abortRequested">Callback for abort.</param>
        private static void SaveReport(TaskState taskState, ReportProgress reportProgress, AbortRequested abortRequested)
        {
            // This runs on a worker thread, not the UI thread.
            var taskData = (SaveReportTaskData)taskState.TaskData;
            var report = taskData.Report;
            var fileName = taskData.FileName;

            // The worker thread takes the cultures captured when Export was pressed, so dates and
            // resource texts in the saved file match the user's UI.
            Thread.CurrentThread.CurrentUICulture = taskData.UICulture;
            Thread.CurrentThread.CurrentCulture = taskData.Culture;

            // 100 is reported before saving, so the progress bar is full while the file is being
            // written.
            reportProgress(taskState.TaskID, 100);
            
            // Save to Adobe PDF file.
            report.Save(fileName);

            // The audit entry is sent after the file is written and before the abort check. An
            // abort here still leaves both the saved file and the audit entry.
            DoAuditLog();            

            // An abort at this point only stops the file from being opened. The task result is
            // then Abort, not Success.
            if (CheckAbortAndSetResult(taskState, abortRequested))
                return;

            // We are not in OUI thread.  System.Diagnostics.Process.Start()
            // requires calling from OUI thread in order to present the
            // Adobe PDF file in required manner.
            if (_syncContext != null)
                _syncContext.Send(new SendOrPostCallback(ShowReportUsingUIThread), fileName);
            
            taskState.ResultStatus = TaskResultStatus.Succeeded;
        }

        /// <summary>
        /// Adobe PDF report should be presented by calling Process.Start() in
        /// required manner.  Used by Synchronization context in order to bring
        /// Process.Start() to be called from OUI thread.
        /// </summary>
        /// <param name="o">File name.</param>
        static void ShowReportUsingUIThread(object o)
        {
            // The state object is always the file name passed by SaveReport.
            var fileName = (string)o;
            App.Logger.LogInformation("Call Process.Start(...) to show report: {0}", fileName);
            try
            {
                // Passing the file to explorer.exe opens it with whatever program Windows
                // associates with .pdf.
                Process.Start("explorer.exe", fileName);
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                App.Logger.LogError("Call Process.Start(...) failed: {0}", ex.ToString());
            }
            catch (System.Exception ex)
            {
                // Any other exception is logged and rethrown on the UI thread.
                App.Logger.LogError("Call Process.Start(...) failed: {0}", ex.ToString());
                throw;
            }
            App.Logger.LogInformation("Process.Start(...) returned from showing report");
        }

        /// <summary>
        /// Write the configuration report export to the audit log.
        /// </summary>
        private static void DoAuditLog()
        {
            // Builds and sends one audit entry for the export.
            AuditLogCommand auditLog = new AuditLogCommand(LogEntryAuditFactory.AuditConfigReportExported("", "", ""));
            Client.StaticApp.App.ServerCommandResponse.SendCommand(auditLog);
        }

        /// <summary>
        /// Check if abort is requested and then create an Abort result.
        /// </summary>
        /// <param name="taskState">Only used to set abort result.</param>
        /// <param name="abortRequested">Callback for abort of any current task.</param>
        /// <returns>
        /// true if abort was requested.
        /// false if abort was not requested.
        /// </returns>
        private static bool CheckAbortAndSetResult(TaskState taskState, AbortRequested abortRequested)
        {
            // abortRequested is checked exactly once per call. An abort that arrives later is not
            // seen by the caller.
            if (abortRequested())
            {
                taskState.ResultStatus = TaskResultStatus.Aborted;
                return true;
            }
            return false;
        }

        /// <summary>
        /// This is actually an in thread function collecting configuration task as
        /// all others.  See ConfigurationReport.AddFrontPage(...) for more
        /// information about the content of the front page.
        /// </summary>
        /// <param name="taskState">Data and result info for in thread tasks.</param>
        /// <param name="reportProgress">Callback for reporting progress.</param>
        /// <param name="abortRequested">Callback for abort.</param>
        private static void AddFrontPageReport(TaskState taskState, ReportProgress reportProgress, AbortRequested abortRequested)
        {
            // This runs on a worker thread, like the other section tasks, so it sets the captured
            // cultures first.
            var taskData = (ReportTaskData)taskState.TaskData;
            Thread.CurrentThread.CurrentUICulture = taskData.UICulture;
            Thread.CurrentThread.CurrentCulture = taskData.Culture;
            var report = taskData.Report;

            // The system is doing something, so we should not be to eager with
            // this progress report
            reportProgress(taskState.TaskID, 99);
            // Title and banner come first, so the custom sections follow them on the front page.
            report.AddFrontPage(ConfigReportResources.FrontPageTitle,
                                OemResources.Instance.Manager.ConfigReportTopBanner);

            // The front page settings are read when the task runs, not when Export is pressed.
            // Each section adds a heading and its text, in saved order.
            var settings = FrontPageForm.LoadSettings();
            foreach (var section in settings.Sections)
            {
                report.AddHeading1(section.Title);
                report.AddText(section.Text);
            }
            // The date is formatted with the captured UI culture, matching the resource text it is
            // placed in.
            string printDate = String.Format(taskData.UICulture, ConfigReportResources.FontPageDate, DateTime.Now);
            // The signature area goes after all custom sections. settings.Image is passed along
            // with the two signature captions.
            report.AddSignatureFooter(printDate,
                                      ConfigReportResources.FontPageSignatureIntegrator,
                                      ConfigReportResources.FontPageSignatureCustomer,
                                      settings.Image);

            // Content already added to the report stays there on abort. Only the result is marked
            // Abort.
            if (CheckAbortAndSetResult(taskState, abortRequested))
                return;

            // OK we are done with this sub task
            reportProgress(taskState.TaskID, 100);
            taskState.ResultStatus = TaskResultStatus.Succeeded;
        }
    }
}
