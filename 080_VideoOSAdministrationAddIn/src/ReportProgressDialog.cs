using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using VideoOS.Administration.AddIn.ConfigReports;
using VideoOS.Administration.Client;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Threading;
using VideoOS.Management.VmoClient;
using VideoOS.Platform;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// This dialog shows the progress while the configuration reports are generated and saved.
    /// </summary>
    public class ReportProgressDialog : Form
    {
        /// <summary>
        /// Fixed at Init. _taskList shrinks as tasks succeed, but the displayed total stays the
        /// original count.
        /// </summary>
        private int _numberOfReports;
        /// <summary>
        /// Non-null only from the first task start until FormClosed. It marks that the shared
        /// VmoClient has been replaced and must be restored.
        /// </summary>
        private VmoClient _originalVmoClient;
        private AsyncTaskManager _taskManager;
        private IList<TaskListItem> _taskList;
        private IContainer components;
        private System.Windows.Forms.Label lblGeneratingReport;
        private System.Windows.Forms.ProgressBar pbrReportProgress;
        private System.Windows.Forms.Button btnCancel;

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportProgressDialog"/> class.
        /// </summary>
        public ReportProgressDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initialize variables.
        /// </summary>
        /// <param name="taskList">Contains a list of tasks that should be run after each other.</param>
        public void Init(IList<TaskListItem> taskList)
        {
            if (taskList == null) throw new ArgumentNullException("taskList");

            // Init must run before the dialog is shown, because Shown and the closing handlers use
            // _taskManager and _taskList without null checks.
            _taskManager = new AsyncTaskManager();
            _taskManager.TaskProgress += TaskManager_TaskProgress;
            _taskManager.TaskEnded += TaskManager_TaskEnded;
            _taskList = taskList;
            _numberOfReports = _taskList.Count;
        }

        /// <summary>
        /// Update the dialog with progress - both current task that is running and the progress of it.
        /// </summary>
        /// <param name="currentReportNo">Report index in a sequence of reports</param>
        /// <param name="currentReportProgress">Report progress (0-100)</param>
        /// <param name="numberOfReports">Total number of reports to process</param>
        private void UpdateProgress(int currentReportNo, int currentReportProgress, int numberOfReports)
        {
            // A TaskID at or above the task count switches the dialog into its saving display.
            // Lower IDs go into the status text with the count minus one, e.g. ID 2 of 4 tasks
            // formats as 2 and 3.
            if (currentReportNo < numberOfReports)
            {
                lblGeneratingReport.Text = string.Format(System.Globalization.CultureInfo.InvariantCulture,
                    ConfigReportResources.GenerateReportStatus, currentReportNo, numberOfReports - 1);
                // The value must lie within the bar's Minimum to Maximum range, or ProgressBar
                // throws ArgumentOutOfRangeException.
                pbrReportProgress.Value = currentReportProgress;
            }
            else
            {
                lblGeneratingReport.Text = ConfigReportResources.SavingReport;
                // Nothing here switches the style back, so once saving or cancelling starts the
                // bar stays indeterminate.
                pbrReportProgress.Style = ProgressBarStyle.Marquee;
                pbrReportProgress.MarqueeAnimationSpeed = 35;
            }

            // Forces an immediate repaint instead of waiting for the next paint message.
            pbrReportProgress.Refresh();
        }

        /// <summary>
        /// Update the dialog with the supplied text.
        /// </summary>
        /// <param name="rawText">The text that should be shown on the dialog</param>
        private void UpdateProgress(string rawText)
        {
            lblGeneratingReport.Text = rawText;
        }

        /// <summary>
        /// This method is called when the dialog is shown - start to generate the report.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ReportProgressDialog_Shown(object sender, EventArgs e)
        {
            // Only do this if tasklist holds reports to create.
            if (_taskList.Count == 0)
            {
                // With nothing to run the dialog closes at once. No client was swapped, so
                // FormClosed returns early.
                DialogResult = DialogResult.OK;
            }
            else
            {
                TaskListItem taskItem = _taskList[0];
                // TaskID must be a numeric string; Convert.ToInt32 throws FormatException
                // otherwise, and a null ID gives 0.
                UpdateProgress(Convert.ToInt32(taskItem.State.TaskID, System.Globalization.CultureInfo.CurrentCulture), 0, _numberOfReports);

                // We overrun the VMS client manager's configuration server manager...
                StaticApp.App.ServerConfigurationManager.CreateNewTemporaryConfigurationManager();
                // ...but we need to restore the VmoClient afterwards
                _originalVmoClient = StaticApp.App.VmoClient;
                // The original client must be captured before it is replaced; the new one reuses
                // its server connection.
                StaticApp.App.VmoClient = new VmoClient(_originalVmoClient.ServerConnection);

                // Refresh the environment manager
                ((XPCOEnvironmentManager)EnvironmentManager.Instance).UserLoggedOff();
                ((XPCOEnvironmentManager)EnvironmentManager.Instance).UserLoggedOnCheck();

                // Start the task
                _taskManager.BeginTask(taskItem.Worker, taskItem.State);
            }
        }

        /// <summary>
        /// Cancel the action - this will cause the task manager to stop work immediately.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // This only requests cancellation; the dialog is closed from TaskManager_TaskEnded
            // once a task ends as Cancelled. The button's DialogResult.Cancel also asks the form
            // to close, which FormClosing refuses while tasks are active.
            _taskManager.AbortRequested = true;
            btnCancel.Enabled = false; // Disable cancel button, no use cancelling again.
            pbrReportProgress.Style = ProgressBarStyle.Marquee;
            pbrReportProgress.MarqueeAnimationSpeed = 35;
            UpdateProgress(ConfigReportResources.GenerateReportCancel);
        }

        /// <summary>
        /// Called when a task reports progress - updates the dialog unless a cancellation has been requested.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TaskManager_TaskProgress(object sender, TaskProgressEventArgs e)
        {
            // Checked before Invoke because Invoke fails on a form without a handle. A set
            // DialogResult means the form is closing, and once cancel is requested progress is no
            // longer shown.
            if (_taskManager.AbortRequested || !IsHandleCreated || IsDisposed || DialogResult != DialogResult.None)
            {
                return;
            }

            // Invoke if required since the progress is raised from a nonGUi thread.
            if (InvokeRequired)
            {
                // Invoke blocks the worker until the UI thread has run the handler, which
                // re-checks the guards above.
                Invoke(new EventHandler<TaskProgressEventArgs>(TaskManager_TaskProgress), sender, e);
                return;
            }

            UpdateProgress(Convert.ToInt32(e.TaskID, System.Globalization.CultureInfo.CurrentCulture), e.Progress,
                _numberOfReports);
        }

        /// <summary>
        /// Find a task list item.
        /// </summary>
        /// <param name="taskID">Task id of the task to find</param>
        /// <returns>The task list item if found, otherwise returns null.</returns>
        private TaskListItem FindTaskListItem(string taskID)
        {
            foreach (TaskListItem item in _taskList)
            {
                // Task IDs match case-insensitively.
                if (string.Compare(taskID, item.State.TaskID, StringComparison.OrdinalIgnoreCase) == 0)
                    return item;
            }
            return null;
        }

        /// <summary>
        /// Called when a task has ended - updates the dialog with the new info.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TaskManager_TaskEnded(object sender, TaskEndedEventArgs e)
        {
            // Unlike progress, ended events are still handled after a cancel request, so a
            // Cancelled result can still close the dialog.
            if (!IsHandleCreated || IsDisposed || DialogResult != DialogResult.None)
            {
                return;
            }
            if (InvokeRequired)
            {
                Invoke(new EventHandler<TaskEndedEventArgs>(TaskManager_TaskEnded), sender, e);
                return;
            }

            if (e == null || e.State.ResultStatus == TaskResultStatus.Undefined)
            {
                throw new ArgumentException("Invalid TaskEndedEventArgs argument in the TaskManager_TaskEnded event.");
            }
            // Get the task that ended
            TaskListItem item = FindTaskListItem(e.State.TaskID);
            if (item == null) throw new InvalidOperationException("Task ended but task item was not found in task list.");

            // If the task resulted in an exception - report that on the screen
            if (item.State.ResultStatus == TaskResultStatus.Failed)
            {
                // The message is shown only when this check returns true, but the dialog aborts in
                // either case.
                if (StaticApp.App.ShowExceptionCheck4Rethrow(e.State.TaskException))
                {
                    // Stays empty when the failed task is not a save and carries no
                    // ReportTaskData.
                    string dialogText = string.Empty;
                    var reportTaskData = e.State.TaskData as ReportTaskData;

                    // Show an error dialog that a task has been aborted
                    if (e.State.Key == "Save")
                    {
                        dialogText = ConfigReportResources.SaveFileError;
                    }
                    else if (reportTaskData != null)
                    {
                        dialogText = string.Format(System.Globalization.CultureInfo.CurrentCulture,
                            ConfigReportResources.GenerateReportError, reportTaskData.Name);
                    }
                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName,
                        dialogText, e.State.TaskException, this);
                }

                // Abort closes the dialog; FormClosing then sets AbortRequested for any tasks
                // still running.
                DialogResult = DialogResult.Abort;
            }

            // If the cancelled state is reported, then someone has determined that a cancellation is needed
            if (item.State.ResultStatus == TaskResultStatus.Aborted)
            {
                // Close down the system

                // Wait for all task to stop
                _taskManager.WaitForZeroActiveTasks(-1);

                // Waiting first lets the close go through, since FormClosing keeps the dialog open
                // while any task is active.
                DialogResult = DialogResult.Cancel;
            }

            // If it is success, report that on the screen
            if (item.State.ResultStatus == TaskResultStatus.Succeeded)
            {
                // Remove the section
                _taskList.Remove(item);
                // Update screen from old task item
                if (_taskList.Count != 0)
                {
                    // Succeeded tasks are removed, so the next one to run is always at the head of
                    // the list.
                    TaskListItem newItem = _taskList[0];

                    // Update progress
                    UpdateProgress(Convert.ToInt32(newItem.State.TaskID, System.Globalization.CultureInfo.CurrentCulture), 0, _numberOfReports);

                    // Setup next task
                    // We overran the manager's server configuration manager - create a new configuration manager again.
                    StaticApp.App.ServerConfigurationManager.CreateNewTemporaryConfigurationManager();
                    // Each task gets a fresh temporary configuration manager and client.
                    // _originalVmoClient is left untouched, so the first client is the one
                    // restored.
                    StaticApp.App.VmoClient = new VmoClient(_originalVmoClient.ServerConnection);

                    // Start next task
                    _taskManager.BeginTask(newItem.Worker, newItem.State);
                }
                else // Tasklist is empty
                {
                    // End the dialog if the tasklist is empty (it doesn't matter if some button has been clicked)
                    if (_taskManager.NumberOfActiveTasks == 0)
                    {
                        // If tasks are still active, the dialog stays open here.
                        DialogResult = System.Windows.Forms.DialogResult.OK;
                    }
                }                
            }
        }

        /// <summary>
        /// The dialog is forced to close down during saving the report - this gives a dialog showing what is going on.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ReportProgressDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // This will close down all running tasks in the generation of the report
            _taskManager.AbortRequested = true;

            // If it is a userclosing event, disable the cancel button and update the text - give feedback to the user
            if (e.CloseReason == CloseReason.UserClosing)
            {
                // Disable cancel button
                btnCancel.Enabled = false;
                // Update text on dialog
                UpdateProgress(ConfigReportResources.GenerateReportCancel);
            }

            // Don't allow closing while there are still active tasks running that has been cancelled...
            if (_taskManager.NumberOfActiveTasks > 0)
            {
                // Keep the dialog open until all cancelled tasks have stopped.
                if (e.CloseReason == CloseReason.None || e.CloseReason == CloseReason.UserClosing)
                {
                    // Only these close reasons are held back. Other reasons, such as a Windows
                    // shutdown, close the dialog with tasks still running.
                    e.Cancel = true;
                }
            }

        }

        /// <summary>
        /// After closing all tasks and closing down the dialog - release the temporary configuration manager.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ReportProgressDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Nothing was replaced if no task was started
            if (_originalVmoClient == null)
            {
                return;
            }

            // Release the configuration server manager (necessary for the report generator)
            StaticApp.App.ServerConfigurationManager.RestoreOriginalConfigurationManager();
            StaticApp.App.VmoClient = _originalVmoClient;
            // Cleared so a later FormClosed cannot restore a second time.
            _originalVmoClient = null;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ReportProgressDialog));
            lblGeneratingReport = new System.Windows.Forms.Label();
            pbrReportProgress = new System.Windows.Forms.ProgressBar();
            btnCancel = new System.Windows.Forms.Button();
            SuspendLayout();
            // 
            // lblGeneratingReport
            // 
            resources.ApplyResources(lblGeneratingReport, "lblGeneratingReport");
            lblGeneratingReport.Name = "lblGeneratingReport";
            // 
            // pbrReportProgress
            // 
            resources.ApplyResources(pbrReportProgress, "pbrReportProgress");
            pbrReportProgress.Name = "pbrReportProgress";
            // 
            // btnCancel
            // 
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Name = "btnCancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += btnCancel_Click;
            // 
            // ReportProgressDialog
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            Controls.Add(btnCancel);
            Controls.Add(pbrReportProgress);
            Controls.Add(lblGeneratingReport);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ReportProgressDialog";
            ShowIcon = false;
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Hide;
            FormClosing += ReportProgressDialog_FormClosing;
            FormClosed += ReportProgressDialog_FormClosed;
            Shown += ReportProgressDialog_Shown;
            ResumeLayout(false);
            PerformLayout();
        }
    }    
}
