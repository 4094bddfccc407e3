/*
 * Hosts a monitor-details user control in a modal dialog and, on OK, validates and saves the
 * control's input and then creates the monitor on the server. Load initializes and activates the
 * control with no video wall and the monitor passed to the constructor, and FormClosing
 * deactivates and deinitializes it on every close, including Cancel. The OK handler sets
 * DialogResult itself: OK on success, None to keep the dialog open after a creation error, and
 * Cancel for other server errors.
 */
using System;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using VideoOS.Administration.Client;
using VideoOS.Administration.Controls;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Summary description for DialogAddMonitor.
    /// </summary>
    public class DialogAddMonitor : HelpForm
    {
        private System.ComponentModel.IContainer components;
        private UltraButton cmdOK;
        private UltraButton cmdCancel;
        private UserControlMonitorInfo userControlMonitorInfo;

        // Public methods and properties
        public VideoOS.Management.VmoClient.Monitor Monitor { get; private set; }

        public DialogAddMonitor()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Use this constructor to show the dialog; the parameterless one leaves Monitor null, and
        /// that null is what Load and the OK handler then pass on.
        /// </summary>
        public DialogAddMonitor(Monitor monitor) : this()
        {
            Monitor = monitor;
        }

        #region Form Events

        private void DialogAddEditMonitor_Load(object sender, EventArgs e)
        {
            userControlMonitorInfo.Init();
            // The cast picks the overload that takes a VideoWall, so the control edits the monitor
            // without a wall.
            userControlMonitorInfo.AcceptControls((VideoWall)null, Monitor);
            userControlMonitorInfo.Activate(string.Empty);
        }

        /// <summary>
        /// Runs on every close path (OK, Cancel button, Escape, window close), so the control is
        /// torn down exactly once per showing.
        /// </summary>
        private void DialogAddEditMonitor_FormClosing(object sender, FormClosingEventArgs e)
        {
            userControlMonitorInfo.Deactivate();
            userControlMonitorInfo.Deinitialize();
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            StaticApp.App.CheckServerGenericReadPermission(this);
            // On a validation failure DialogResult is left as it is; cmdOK has no DialogResult of
            // its own, so the dialog stays open.
            if (!userControlMonitorInfo.ValidateAndSave())
                return;

            try
            {
                using (new WaitCursor())
                {
                    // Create runs only after ValidateAndSave has returned true.
                    Monitor.Create();
                }

                DialogResult = DialogResult.OK;
            }
            catch (MonitorCreationException ex)
            {
                // None keeps the dialog open so the user can correct the input after reading the
                // message.
                DialogResult = DialogResult.None;
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ex.Message, this);
            }
            catch (VmoException ex)
            {
                // Cancel closes the dialog; the exception is rethrown only when
                // ShowExceptionCheck4Rethrow returns true.
                DialogResult = DialogResult.Cancel;
                if (StaticApp.App.ShowExceptionCheck4Rethrow(ex))
                    throw;
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogAddMonitor));
            this.cmdOK = new Infragistics.Win.Misc.UltraButton();
            this.cmdCancel = new Infragistics.Win.Misc.UltraButton();
            this.userControlMonitorInfo = new UserControlMonitorInfo();
            this.SuspendLayout();
            // 
            // cmdOK
            // 
            resources.ApplyResources(this.cmdOK, "cmdOK");
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cmdCancel
            // 
            resources.ApplyResources(this.cmdCancel, "cmdCancel");
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Name = "cmdCancel";
            // 
            // userControlMonitorInfo
            // 
            resources.ApplyResources(this.userControlMonitorInfo, "userControlMonitorInfo");
            this.userControlMonitorInfo.BackColor = System.Drawing.SystemColors.Control;
            this.userControlMonitorInfo.MinimumSize = new System.Drawing.Size(486, 401);
            this.userControlMonitorInfo.Name = "userControlMonitorInfo";
            // 
            // DialogAddMonitor
            // 
            this.AcceptButton = this.cmdOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.cmdCancel;
            this.Controls.Add(this.userControlMonitorInfo);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DialogAddMonitor";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DialogAddEditMonitor_FormClosing);
            this.Load += new System.EventHandler(this.DialogAddEditMonitor_Load);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
