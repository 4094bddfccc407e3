/*
 * A WinForms dialog that hosts the WPF CreateMapPopup inside an ElementHost that fills the form.
 * SetDialogInformation passes the map details to the popup and subscribes to its OK and Cancel
 * events, which set DialogResult. On closing, the form detaches those handlers and calls the
 * popup's Shutdown. Dispose then releases the host on its own thread and logs any cleanup error
 * instead of throwing it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.LogWriter;
using VideoOS.RemoteClient.Plugin.Map.Communication;
using VideoOS.RemoteClient.Plugin.Map.Resources.EnumDisplayer;
using VideoOS.RemoteClient.Plugin.Map.Resources.Strings;
using VideoOS.RemoteClient.Plugin.Map.WPFObjects;
using VideoOS.UI.Common.Forms;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.Diagnostics.Logging;

namespace VideoOS.RemoteClient.Plugin.Map.Windows
{
    public class SetupForm : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Integration.ElementHost elementHost1;
        private CreateMapPopup createMapPopup1;

        /// <summary>
        /// Gives callers access to the hosted popup, which is created in InitializeComponent.
        /// </summary>
        internal CreateMapPopup MapPopup { get { return createMapPopup1; } }

        public SetupForm()
        {
            InitializeComponent();
            // Replaces the design-time title with the localized one.
            Text = MapResources.MapSetup_Title;
        }

        internal void SetDialogInformation(ControllerManager controllerManager, string mapName, MapChange changeType, CommunicationController commController)
        {
            // The subscriptions made below are removed in SetupForm_FormClosing.
            if (createMapPopup1 != null)
            {
                createMapPopup1.SetDialogInformation(controllerManager, mapName, changeType, commController);
                createMapPopup1.OkButtonClickedEvent += setupDialog_OkButtonClickedEvent;
                createMapPopup1.CancelButtonClickedEvent += setupDialog_CancelButtonClickedEvent;
            }
        }

        private void setupDialog_OkButtonClickedEvent()
        {
            // Setting DialogResult on a form shown with ShowDialog also closes it.
            this.DialogResult = DialogResult.OK;
        }

        private void setupDialog_CancelButtonClickedEvent()
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void SetupForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A close started by the user from the window, such as the title-bar button, counts as
            // Cancel.
            if (e.CloseReason == CloseReason.UserClosing)
                DialogResult = DialogResult.Cancel;
            if (createMapPopup1 != null)
            {
                createMapPopup1.OkButtonClickedEvent -= setupDialog_OkButtonClickedEvent;
                createMapPopup1.CancelButtonClickedEvent -= setupDialog_CancelButtonClickedEvent;
                // Shutdown runs after the handlers are detached, so the popup can no longer set
                // DialogResult on this form.
                createMapPopup1.Shutdown();
            }
        }

        private void SetupForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            VideoOS.UI.Common.Forms.OnlineHelp.ShowHelp(796, this, LanguageControl.SelectedLanguage.Name);
            hlpevent.Handled = true;  // Cause the Help event to not propagate
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
            try
            {
                if (elementHost1 != null)
                {
                    // The ElementHost must be used on the thread that created it; Invoke runs the
                    // cleanup there and waits for it to finish.
                    if (elementHost1.InvokeRequired)
                    {
                        elementHost1.Invoke(new System.Threading.ThreadStart(delegate() { elementHost1.Child = null; elementHost1.Dispose(); elementHost1 = null; }));
                    }
                    else
                    {
                        // The WPF child is detached before the host is disposed.
                        elementHost1.Child = null;
                        elementHost1.Dispose();
                        elementHost1 = null;
                    }
                }

                if (this.Controls != null)
                    this.Controls.Clear();

                if (createMapPopup1 != null)
                    createMapPopup1 = null;

                if (disposing && (this.components != null))
				{
					this.components.Dispose();
				}
				base.Dispose(disposing);
			}
            catch (Exception e)
            {
                // Any exception in these steps, including one from base.Dispose, is logged here
                // and not rethrown, so the steps after the failing one are skipped.
                LogManager.GetLogger(Constants.LogClientLogName).LogError("Map: A control was not cleaned up correctly. This was the error message: " + e.Message);
                if (e.InnerException != null)
                    LogManager.GetLogger(Constants.LogClientLogName).LogError(e.InnerException.Message + e.InnerException.StackTrace);
            }
		}

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            this.createMapPopup1 = new CreateMapPopup();
            this.SuspendLayout();
            // 
            // elementHost1
            // 
            this.elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementHost1.Location = new System.Drawing.Point(0, 0);
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Size = new System.Drawing.Size(292, 314);
            this.elementHost1.TabIndex = 0;
            this.elementHost1.Text = "elementHost1";
            this.elementHost1.Child = this.createMapPopup1;
            // 
            // SetupForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 314);
            this.Controls.Add(this.elementHost1);
            this.MinimumSize = new System.Drawing.Size(300, 348);
            this.Name = "SetupForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "SetupForm";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SetupForm_FormClosing);
            this.HelpRequested += SetupForm_HelpRequested;
            this.ResumeLayout(false);

        }
    }
}
