using System;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using System.Windows.Forms;

using VideoOS.Common.Controls.Properties;
using VideoOS.UI.Common.Forms;
using VideoOS.Vms.Utilities.Oem;

namespace VideoOS.Common.Controls
{
    /// <summary>
    /// Generic progress dialog for any tasks. An task dialog is constructed with 2 progress bars.
    /// The lower is a task progress bar - and has a logo behind the progressbar. The logo indicates 
    /// that the higher progress bard indicates something more than just the subtask. This smaller progress bar 
    /// just indicate the progress of a subtask in multi subtask process like the RestoreSetting plugin. The smaller
    /// proressbar also have a title (like 1 of 5 tasks) above the progress bar and a text with the current status.
    /// The main progress bar only has a progress bar and a text with the current task.
    /// 
    /// To use this dialog you inherit from it and implement a backgound process. The progress bars is only updated 
    /// by event calls to this dialogs events.
    /// 
    /// Remembver that background processing eg. in the events therefore needs to be synchronized, 
    /// to another thread.
    /// 
    /// In many cases it is possible to do the progress dialog styles for a lot of dialogs and just inherit from 
    /// this class and send the task begin, progress and end events.
    /// </summary>
    public class ProgressDialog : Form
    {
        /// <summary>
        /// This flag is touched only on the UI thread. It is set by OnCompleted and by a permission
        /// fault, and read by the button handler.
        /// </summary>
        private bool finished;
        /// <summary>
        /// These flags are volatile because they are written on the UI thread and may be read by
        /// the background job on another thread.
        /// </summary>
        private volatile bool _aborting;
        private volatile bool _startAbort;
        private volatile bool _unauthorizedAccess;
        private System.ComponentModel.IContainer components;
        private LogoHorizontalResizable logoHorizontalResizable1;
        private ProgressBar procSubtask;
        private ProgressBar procTotal;
        private Label lblSubtask;
        private Label lblTotal;
        private Button cmdCancel;

        /// <summary>
        /// Protected class used in event raise.
        /// </summary>
        protected class ProgressEventArgs : EventArgs
        {
            /// <summary>
            /// Constructor for ProgressEventArgs
            /// </summary>
            /// <param name="progressValue">Value between 0..100 for subtask (first task)</param>
            /// <param name="progressTotalValue">Value between 0..100 for Total bar (lower)</param>
            /// <param name="subtaskStatusMessage">Text to show above subtask bar</param>
            /// <param name="cancelEnabled">Set to true to enable Cancel button</param>
            public ProgressEventArgs(int progressValue, int progressTotalValue, string subtaskStatusMessage, bool cancelEnabled)
            {
                ProgressSubtaskValue = progressValue;
                ProgressTotalValue = progressTotalValue;
                SubtaskStatusMessage = subtaskStatusMessage;
                CancelEnabled = cancelEnabled;
            }

            /// <summary>
            /// Value between 0..100 for subtask (first task bar)
            /// </summary>
            public int ProgressSubtaskValue { get; private set; }

            /// <summary>
            /// Value between 0..100 for Total bar (lower bar)
            /// </summary>
            public int ProgressTotalValue { get; private set; }

            /// <summary>
            /// Text to show above subtask bar
            /// </summary>
            public string SubtaskStatusMessage { get; private set; }

            /// <summary>
            /// Set to true to enable Cancel button
            /// </summary>
            public bool CancelEnabled { get; private set; }
        }

        /// <summary>
        /// Protected class used in event raise.
        /// </summary>
        protected class SubtaskCompletedEventArgs : EventArgs
        {
            /// <summary>
            /// Constructor for SubtaskCompletedEventArgs
            /// </summary>
            /// <param name="progressTotalValue">Value between 0..100 for Total bar (lower)</param>
            public SubtaskCompletedEventArgs(int progressTotalValue)
            {
                ProgressTotalValue = progressTotalValue;
            }

            /// <summary>
            /// Value between 0..100 for Total bar (lower)
            /// </summary>
            public int ProgressTotalValue { get; private set; }

        }

        /// <summary>
        /// Protected class used in event raise.
        /// </summary>
        protected class CompletedEventArgs : EventArgs
        {
            /// <summary>
            /// Constructor for CompletedEventArgs
            /// </summary>
            /// <param name="subtaskStatusMessage">Text in the status text placed at the top (subtask section)</param>
            /// <param name="totalStatusMessage">Text in the status label placed at the top (total section)</param>
            public CompletedEventArgs(string subtaskStatusMessage, string totalStatusMessage)
            {
                SubtaskStatusMessage = subtaskStatusMessage;
                TotalStatusMessage = totalStatusMessage;
            }

            /// <summary>
            /// Text in the status label placed at the top (subtask section)
            /// </summary>
            public string SubtaskStatusMessage { get; private set; }

            /// <summary>
            /// Text in the status label placed at the top (total section)
            /// </summary>
            public string TotalStatusMessage { get; private set; }
        }

        /// <summary>
        /// Protected class used in event raise.
        /// </summary>
        protected class FailedEventArgs : EventArgs
        {
            /// <summary>
            /// Constructor for FailedEventArgs
            /// </summary>
            /// <param name="exception">The exception should be raised if the task fails.</param>
            /// <param name="errorMessage">This message should be raised if the task fails. If no message is given the exception is shown in a simple message box.</param>
            public FailedEventArgs(Exception exception, string errorMessage)
            {
                RestoreException = exception;
                ErrorMessage = errorMessage;
            }

            /// <summary>
            /// The exception that has been raised.
            /// </summary>
            public Exception RestoreException { get; private set; }

            /// <summary>
            /// The error message that should be raised instead of the exception message.
            /// </summary>
            public string ErrorMessage { get; private set; }
        }

        /// <summary>
        /// Protected class used in event raise.
        /// </summary>
        protected class AbortingEventArgs : EventArgs
        {
            /// <summary>
            /// Contructor for AbortingEventArgs.
            /// </summary>
            /// <param name="isRunning">The background task is running, and can potentially abort.</param>
            public AbortingEventArgs(bool isRunning)
            {
                IsRunning = isRunning;
            }

            /// <summary>
            /// The background task is running, and can potentially abort.
            /// </summary>
            public bool IsRunning { get; private set; }
        }

        /// <summary>
        /// The event that is called when the users presses Cancel button, and the background process should start in a controlled way.
        /// </summary>
        protected event EventHandler<AbortingEventArgs> Abort;

        /// <summary>
        /// Set this, if background process (in case of a potential exit) has been interrupted with that result.
        /// </summary>
        protected bool Aborting
        {
            get { return _aborting; }
            set { _aborting = value; }
        }

        /// <summary>
        /// Indicates that the user has clicked the Cancel button and is being asked to confirm.
        /// </summary>
        protected bool StartAbort
        {
            get { return _startAbort; }
            set { _startAbort = value; }
        }

        /// <summary>
        /// This is set to true - when using the ProgressDialog and the backup begin fails with a 51000-exception - about insufficient permissions. 
        /// </summary>
        protected bool UnauthorizedAccess
        {
            get { return _unauthorizedAccess; }
            set { _unauthorizedAccess = value; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public ProgressDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Set the Text of the Progress dialog.
        /// </summary>
        protected string Caption
        {
            get { return Text; }
            set { Text = value; }
        }


        /// <summary>
        /// Progress event used to raise progress events. This can (should) be placed in a background thread - and then the events should be synchronized e.g. using an Invoke.
        /// </summary>
        /// <param name="sender">The progress sender.</param>
        /// <param name="e">The progress arguments.</param>
        protected void OnProgress(object sender, ProgressEventArgs e)
        {
            if (InvokeRequired)
            {
                // Invoke is synchronous: the background thread waits until the UI thread has
                // applied the update. The handler then re-enters itself on the UI thread, where
                // InvokeRequired is false. The other On* methods follow the same pattern.
                Invoke(new EventHandler<ProgressEventArgs>(OnProgress), new[] { sender, e });
                return;
            }

            if (e != null)
            {
                // Both values must lie within the bars' Minimum..Maximum, which is 0..100 as the
                // argument classes state. Otherwise the ProgressBar setter throws
                // ArgumentOutOfRangeException, and Invoke passes that back to the calling thread.
                procSubtask.Value = e.ProgressSubtaskValue;
                // Refresh repaints at once, so the bar moves even while the UI thread is busy
                // handling a stream of updates.
                procSubtask.Refresh();

                procTotal.Value = e.ProgressTotalValue;
                procTotal.Refresh();

                lblSubtask.Text = e.SubtaskStatusMessage;

                // Every progress event sets the button state, so a step that must not be
                // interrupted can keep Cancel disabled until its next event.
                cmdCancel.Enabled = e.CancelEnabled;
            }
        }


        /// <summary>
        /// Subtask completed event is used to raise subtask completion. This will end the subtask progress bar at 100%, and then move on to show the estimated progress in the total progress bar.
        /// (The ProgressEvent Args for the subtask progress bar will never reach beyond 100%).
        /// This event happens in a background thread - and will need an Invoke.
        /// </summary>
        /// <param name="sender">The progress sender.</param>
        /// <param name="e">The sendtask completed arguments.</param>
        protected void OnSubtaskCompleted(object sender, SubtaskCompletedEventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new EventHandler<SubtaskCompletedEventArgs>(OnSubtaskCompleted), new[] { sender, e });
                return;
            }

            if (e != null)
            {
                // The subtask bar is pinned at 100 here; the next OnProgress sets it again for the
                // following step.
                procSubtask.Value = 100;
                procTotal.Value = e.ProgressTotalValue;
                Refresh();
            }
        }

        /// <summary>
        /// Failed event used to show errors - while in backgournd thread.
        /// This show a message with the exception, unless an other error message has been presented.
        /// </summary>
        /// <param name="sender">The task that failed.</param>
        /// <param name="e">The failed task arguments.</param>
        protected void OnFailed(object sender, FailedEventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new EventHandler<FailedEventArgs>(OnFailed), new[] { sender, e });
                return;
            }

            if (e != null)
            {
                var fe = e.RestoreException as FaultException;
                if (fe != null)
                {
                    // A fault whose code name is "51000", in any letter case, replaces the error
                    // text with the missing-permissions message. Setting finished makes the next
                    // click close the dialog with OK, without asking and without raising Abort.
                    if (fe.Code != null && String.Equals("51000", fe.Code.Name, StringComparison.OrdinalIgnoreCase))
                    {
                        UnauthorizedAccess = true;
                        finished = true;

                        Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, Resources.MsgBoxAccountMissingPermissions, this);
                        return;
                    }
                }

                // Every other failure goes to the generic error box with the optional custom
                // message. This includes faults with another code and exceptions that are not
                // faults.
                Utils.ShowMessageAsError(Text, e.ErrorMessage, e.RestoreException, this);            
            }
        }

        /// <summary>
        /// Completed event used to raise completion. This will end the subtask progress bar at 100% and the task progress bar at 100%. The status messages will be set to the 
        /// supplied values.
        /// 
        /// This events happens in a background thread - and will need an Invoke.
        /// </summary>
        /// <param name="sender">The task sender.</param>
        /// <param name="e">The task completed arguments.</param>
        protected void OnCompleted(object sender, CompletedEventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new EventHandler<CompletedEventArgs>(OnCompleted), new[] { sender, e });
                return;
            }

            if (e != null)
            {
                procSubtask.Value = 100;
                procTotal.Value = 100;

                // The Cancel button becomes Close. Setting finished makes its next click end the
                // dialog with OK instead of asking to cancel.
                cmdCancel.Enabled = true;
                cmdCancel.Text = Resources.ProgressDialogClose;

                lblTotal.Text = e.TotalStatusMessage;
                lblSubtask.Text = e.SubtaskStatusMessage;
                finished = true;

                Refresh();

                // Focus moves to Close so the keyboard activates it directly.
                cmdCancel.Focus();
            }
        }


        private void cmdCancel_Click(object sender, EventArgs e)
        {
            // After OnCompleted or a permission fault the button acts as Close. The dialog then
            // returns OK, while a confirmed cancel returns Cancel, so callers can tell the two
            // apart.
            if (finished)
            {
                if (!UnauthorizedAccess)
                {
                    // This branch runs only when finished is true, so IsRunning is always false
                    // and the handler is told the job has already ended. The event is raised
                    // only when a derived dialog has subscribed to Abort.
                    Abort?.Invoke(null, new AbortingEventArgs(!finished));
                }

                DialogResult = DialogResult.OK;
                return;
            }

            // StartAbort stays true while the Yes/No box is open, so the background job can see
            // that a cancel is pending. It drops back to false below if the user answers No, but
            // Aborting stays true once the user confirms.
            StartAbort = true;
            if (Utils.ShowMessageYesNoButtons(Resources.ProgressDialogCancelFormTitle, Resources.ProgressDialogCancelFormText,
                MessageBoxIcon.Exclamation, this) == DialogResult.Yes)
            {
                Aborting = true;
                if (!UnauthorizedAccess)
                {
                    // Here finished is false, so IsRunning is true. As in the branch above, Abort
                    // is not raised once a permission fault has been reported.
                    Abort?.Invoke(null, new AbortingEventArgs(!finished));
                }
                DialogResult = DialogResult.Cancel;
                return;
            }
            StartAbort = false;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProgressDialog));
            this.logoHorizontalResizable1 = new VideoOS.Common.Controls.LogoHorizontalResizable();
            this.procSubtask = new System.Windows.Forms.ProgressBar();
            this.procTotal = new System.Windows.Forms.ProgressBar();
            this.lblSubtask = new System.Windows.Forms.Label();
            this.lblTotal = new System.Windows.Forms.Label();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // logoHorizontalResizable1
            // 
            resources.ApplyResources(this.logoHorizontalResizable1, "logoHorizontalResizable1");
            this.logoHorizontalResizable1.Name = "logoHorizontalResizable1";
            // 
            // procSubtask
            // 
            resources.ApplyResources(this.procSubtask, "procSubtask");
            this.procSubtask.Name = "procSubtask";
            // 
            // procTotal
            // 
            resources.ApplyResources(this.procTotal, "procTotal");
            this.procTotal.Name = "procTotal";
            // 
            // lblSubtask
            // 
            resources.ApplyResources(this.lblSubtask, "lblSubtask");
            this.lblSubtask.Name = "lblSubtask";
            // 
            // lblTotal
            // 
            resources.ApplyResources(this.lblTotal, "lblTotal");
            this.lblTotal.Name = "lblTotal";
            // 
            // cmdCancel
            // 
            resources.ApplyResources(this.cmdCancel, "cmdCancel");
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // ProgressDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.lblTotal);
            this.Controls.Add(this.lblSubtask);
            this.Controls.Add(this.procTotal);
            this.Controls.Add(this.procSubtask);
            this.Controls.Add(this.logoHorizontalResizable1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProgressDialog";
            this.ShowIcon = false;
            this.ResumeLayout(false);

        }
    }
}
