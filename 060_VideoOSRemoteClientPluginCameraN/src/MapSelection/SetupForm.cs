/*
 * A modal Windows Forms dialog that hosts the WPF CombinedSelection map and camera selector inside
 * an ElementHost. SetDialogInformation passes the client context to the selector and subscribes to
 * its OK and Cancel events, which set DialogResult and so close the dialog. On closing, the form
 * turns the title-bar close into Cancel, removes the subscriptions and shuts the selector down.
 */
using System.ComponentModel;
using System.Windows.Forms;
using VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommunication;

namespace VideoOS.RemoteClient.Plugin.CameraNavigation.MapSelection
{
	public class SetupForm : System.Windows.Forms.Form
	{
        #region Private members

		private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Integration.ElementHost elementHost1;
        private CombinedSelection combinedSelection1;

        #endregion Private members

        #region Internal properties

        /// <summary>
        /// The setter only replaces the field. The ElementHost keeps showing the control set in
        /// InitializeComponent, and event wiring is done only by SetDialogInformation.
        /// </summary>
        internal CombinedSelection MapCameraSelector { get { return combinedSelection1; } set { combinedSelection1 = value; } }

        #endregion Internal properties

        #region Public methods

        /// <summary>
        /// Constructor
        /// </summary>
		public SetupForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            // Set after InitializeComponent so that the localized title replaces the designer's
            // placeholder text.
            this.Text = Resources.Strings.MapCameraSelection_Title;
        }

        /// <summary>
        /// Call this before the dialog is shown, because the OK and Cancel handlers are only
        /// attached here. Each call adds another pair of subscriptions.
        /// </summary>
        internal void SetDialogInformation(VideoOS.RemoteClient.Application.Controllers.ControllerManager.IControllerManager controllerManager, bool showMapsFromOtherServers, CommunicationController commController)
        {
            if (combinedSelection1 != null)
            {
                combinedSelection1.SetDialogInformation(controllerManager, showMapsFromOtherServers, commController);

                combinedSelection1.OkButtonClickedEvent += new CombinedSelection.OkButtonClickedHandler(setupDialog_OkButtonClickedEvent);
                combinedSelection1.CancelButtonClickedEvent += new CombinedSelection.CancelButtonClickedHandler(setupDialog_CancelButtonClickedEvent);
            }
        }

        #endregion Public methods

        #region Event handlers

        void setupDialog_OkButtonClickedEvent()
        {
            // Setting DialogResult on a form shown with ShowDialog closes it, and FormClosing then
            // runs.
            DialogResult = DialogResult.OK;
        }

        void setupDialog_CancelButtonClickedEvent()
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Runs for every close, including one started by the OK or Cancel handlers. In that case
        /// CloseReason is not UserClosing, so the result they set is kept.
        /// </summary>
        private void SetupForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            // If the user hits the 'x' in the corner - turn it into "Cancel" in order
            // to return control back to the caller.
            if (e.CloseReason == CloseReason.UserClosing)
                DialogResult = DialogResult.Cancel;

            if (combinedSelection1 != null)
            {
                combinedSelection1.OkButtonClickedEvent -= new CombinedSelection.OkButtonClickedHandler(setupDialog_OkButtonClickedEvent);
                combinedSelection1.CancelButtonClickedEvent -= new CombinedSelection.CancelButtonClickedHandler(setupDialog_CancelButtonClickedEvent);
                // The selector is shut down after the handlers are removed, so any events it
                // raises while stopping no longer touch this form.
                combinedSelection1.Shutdown();
            }
        }

        private void SetupForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Opens online help in the client's selected language, and marking the event handled
            // stops it from being passed further up.
            VideoOS.UI.Common.Forms.OnlineHelp.ShowHelp(864, this, Application.Common.LanguageControl.SelectedLanguage.Name);
            hlpevent.Handled = true;
        }

        #endregion Event handlers

        #region Member cleanup

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
            if (disposing && components != null)
                components.Dispose();
            if (disposing && elementHost1 != null)
            {
                // The hosted WPF child is detached before the host is disposed, and the field is
                // nulled so a repeated Dispose call skips this block.
                elementHost1.Child = null;
                elementHost1.Dispose();
                elementHost1 = null;
            }
			base.Dispose( disposing );
		}

		#endregion Member cleanup

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SetupForm));
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            this.combinedSelection1 = new VideoOS.RemoteClient.Plugin.CameraNavigation.MapSelection.CombinedSelection();
            this.SuspendLayout();
            // 
            // elementHost1
            // 
            this.elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementHost1.Location = new System.Drawing.Point(0, 0);
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Size = new System.Drawing.Size(558, 335);
            this.elementHost1.TabIndex = 0;
            this.elementHost1.Text = "elementHost1";
            this.elementHost1.Child = this.combinedSelection1;
            // 
            // SetupForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(558, 335);
            this.Controls.Add(this.elementHost1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(300, 348);
            this.Name = "SetupForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "SetupForm";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SetupForm_FormClosing);
            this.HelpRequested += new HelpEventHandler(this.SetupForm_HelpRequested);
            this.ResumeLayout(false);
		}

		#endregion Windows Form Designer generated code
	}
}
