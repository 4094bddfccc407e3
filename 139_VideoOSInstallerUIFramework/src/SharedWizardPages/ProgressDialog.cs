/*
 * Shows a two-bar progress window for a long task run elsewhere, with a Cancel button that becomes
 * Close once the work is done. Subclasses drive it by calling the protected OnProgress,
 * OnSubtaskCompleted, OnFailed and OnCompleted handlers from any thread, and each handler moves
 * itself onto the UI thread before touching controls. Canceling asks for confirmation and raises
 * the protected Abort event, and every outcome sets DialogResult, which ends a modal display of
 * the dialog.
 */
using System;
using System.Windows.Forms;
using VideoOS.Installer.Common;
using VideoOS.Installer.UI.Framework.Properties;

namespace VideoOS.Installer.UI.Framework.SharedWizardPages
{
    public partial class ProgressDialog : Form
    {
        /// <summary>
        /// Becomes true only in OnCompleted; it switches the button from confirmed cancel to plain
        /// close and sets the IsRunning flag sent with Abort.
        /// </summary>
        public bool Finished { get; private set; }

        public ProgressDialog()
        {
            InitializeComponent();
            LoadResources();
        }

        private void LoadResources()
        {
            // Replaces the total label text set in InitializeComponent with the localized text;
            // the subtask label keeps its initial text until the first progress report.
            this.labelProgressTotal.Text = Resources.ProgressDialog_LabelTotal;
        }

        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            // After completion the button acts as Close: there is no confirmation, Abort is raised
            // with IsRunning false, and the result is OK.
            if (Finished)
            {
                RequestAbort();
                DialogResult = DialogResult.OK;
                return;
            }

            // While the task runs, nothing happens unless the user confirms; answering No leaves
            // the task running and the dialog open.
            if (MessageHelper.ShowInstallerMessageBox(Resources.ProgressDialog_CancelDialogTitle, Resources.ProgressDialog_CancelConfirmation, InstallerMessageBoxIcon.Question, InstallerMessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                RequestAbort();
                DialogResult = DialogResult.Cancel;
            }
        }

        private void RequestAbort()
        {
            try
            {
                // Raised with a null sender; IsRunning tells subscribers whether the task still
                // has to stop or the dialog is only closing.
                Abort?.Invoke(null, new AbortingEventArgs(!this.Finished));
            }
            catch (Exception ex)
            {
                // A subscriber's exception is shown as an error and sets the result to No, and the
                // click handler's own DialogResult assignment then replaces No.
                this.OnFailed(null, new FailedEventArgs(ex, ex.Message));
            }
        }

        protected void OnProgress(object sender, ProgressEventArgs e)
        {
            if (this.InvokeRequired)
            {
                // Invoke blocks the calling worker thread until the UI thread has applied the
                // update, so reports are applied in the order they are sent.
                this.Invoke(new EventHandler<ProgressEventArgs>(OnProgress), new object[] { sender, e });
            }
            else
            {
                if (e != null)
                {
                    // ProgressBar values must lie between Minimum and Maximum, 0 and 100 here, or
                    // the setter throws ArgumentOutOfRangeException on the UI thread, which Invoke
                    // passes back to the caller.
                    this.progressBarSubtask.Value = e.ProgressSubtaskValue;
                    this.progressBarSubtask.Refresh();
                    this.progressBarTotal.Value = e.ProgressTotalValue;
                    this.progressBarTotal.Refresh();
                    this.labelProgressSubtask.Text = e.SubtaskStatusMessage;
                    // Cancel availability follows each report, so a report can disable the button
                    // for one step and the next report can enable it again.
                    this.buttonCancel.Enabled = e.CancelEnabled;
                }
            }
        }

        protected void OnSubtaskCompleted(object sender, SubtaskCompletedEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new EventHandler<SubtaskCompletedEventArgs>(OnSubtaskCompleted), new object[] { sender, e });
            }
            else
            {
                if (e != null)
                {
                    // Fills the subtask bar but leaves its label unchanged until the next
                    // OnProgress.
                    this.progressBarSubtask.Value = 100;
                    this.progressBarTotal.Value = e.ProgressTotalValue;
                    this.Refresh();
                }
            }
        }

        protected void OnFailed(object sender, FailedEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new EventHandler<FailedEventArgs>(OnFailed), new object[] { sender, e });
            }
            else
            {
                // A null argument shows the box with no message text, and the dialog result is set
                // either way.
                MessageHelper.ShowInstallerMessageBox(Resources.ProgressDialog_ErrorNote, e?.ErrorMessage, InstallerMessageBoxIcon.Error, InstallerMessageBoxButtons.OK);
                // No marks failure, as distinct from OK on completion and Cancel on a confirmed
                // user abort.
                DialogResult = DialogResult.No;
            }
        }

        protected void OnCompleted(object sender, CompletedEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new EventHandler<CompletedEventArgs>(OnCompleted), new object[] { sender, e });
            }
            else
            {
                if (e != null)
                {
                    this.progressBarSubtask.Value = 100;
                    this.progressBarTotal.Value = 100;
                    this.buttonCancel.Enabled = true;
                    this.buttonCancel.Text = Resources.btnClose;
                    this.labelProgressTotal.Text = e.TotalStatusMessage;
                    this.labelProgressSubtask.Text = e.SubtaskStatusMessage;
                    // From here on the button closes instead of canceling, and it is enabled again
                    // even if a progress report had disabled it.
                    this.Finished = true;
                    this.Refresh();
                    this.buttonCancel.Focus();
                    // Setting the result ends a modal display of the dialog once this handler
                    // returns.
                    DialogResult = DialogResult.OK;
                }
            }
        }

        /// <summary>
        /// Protected, so only this class and its subclasses can subscribe; RequestAbort raises it
        /// on the UI thread.
        /// </summary>
        protected event EventHandler<AbortingEventArgs> Abort;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        protected class ProgressEventArgs : EventArgs
        {
            public bool CancelEnabled { get; private set; }
            public int ProgressSubtaskValue { get; private set; }
            public int ProgressTotalValue { get; private set; }
            public string SubtaskStatusMessage { get; private set; }

            public ProgressEventArgs(int progressValue, int progressTotalValue, string subtaskStatusMessage, bool cancelEnabled)
            {
                this.ProgressSubtaskValue = progressValue;
                this.ProgressTotalValue = progressTotalValue;
                this.SubtaskStatusMessage = subtaskStatusMessage;
                this.CancelEnabled = cancelEnabled;
            }
        }

        protected class SubtaskCompletedEventArgs : EventArgs
        {
            public int ProgressTotalValue { get; private set; }

            public SubtaskCompletedEventArgs(int progressTotalValue)
            {
                this.ProgressTotalValue = progressTotalValue;
            }
        }

        protected class CompletedEventArgs : EventArgs
        {
            public string SubtaskStatusMessage { get; private set; }
            public string TotalStatusMessage { get; private set; }

            public CompletedEventArgs(string subtaskStatusMessage, string totalStatusMessage)
            {
                this.SubtaskStatusMessage = subtaskStatusMessage;
                this.TotalStatusMessage = totalStatusMessage;
            }
        }

        protected class FailedEventArgs : EventArgs
        {
            /// <summary>
            /// Kept unchanged; OnFailed displays only ErrorMessage.
            /// </summary>
            public Exception RestoreException { get; private set; }
            public string ErrorMessage { get; private set; }

            public FailedEventArgs(Exception exception, string errorMessage)
            {
                this.RestoreException = exception;
                this.ErrorMessage = errorMessage;
            }
        }

        protected class AbortingEventArgs : EventArgs
        {
            /// <summary>
            /// True when cancel was pressed before OnCompleted, false when the button closed a
            /// finished dialog.
            /// </summary>
            public bool IsRunning { get; private set; }

            public AbortingEventArgs(bool isRunning)
            {
                this.IsRunning = isRunning;
            }
        }
    }
}
