using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;

using VideoOS.UI.Common.Forms;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.RemoteClient.Application.Messaging;
using VideoOS.RemoteClient.Application.Events;
using VideoOS.RemoteClient.Application.Interfaces;
using VideoOS.RemoteClient.Application.Data;



/// <summary>
/// This namespace contain the plugin implemention required to create a dockableform based plugin for the Remote Client.
/// </summary>
namespace VideoOS.RemoteClient.Plugin.Matrix
{
    /// <summary>
    /// Special tempalte-based dialog that is presented for the end-user when connecting to a remote Matrix reciever site.
    /// </summary>
    public class ConnectionSettingsForm : RemoteClientDialogFormBase
    {
        /// <summary>
        /// Creates an instance of the class.
        /// </summary>
        public ConnectionSettingsForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Gets or Sets the IP-port number
        /// </summary>
        public int Port
        {
            get { return _port; }
            set { _port = value; }
        }
        /// <summary>
        /// Gets or Sets the password to be used when connecting to the Matrix reciever
        /// </summary>
        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }


        /// <summary>
        /// Load copies the current values into the text boxes, so callers set Port and Password
        /// before showing the dialog.
        /// </summary>
        private void ConnectionSettingsForm_Load(object sender, System.EventArgs e)
        {
            _portTextBox.Text = Convert.ToString(_port);
            _passwordTextBox.Text = _password;
        }

		private void _okButton_Click(object sender, System.EventArgs e)
		{
			int minPort = 1;
			int maxPort = 65535;
			// -1 lies outside 1..65535, so text that fails to parse reaches the range check and
			// shows the error.
			int p = -1;
			try
			{
				// Non-numeric, empty or beyond-Int32 text throws here and leaves p at -1.
				p = Convert.ToInt32(_portTextBox.Text);
			}
			catch (Exception exc)
			{
			}
			// On a bad port the dialog stays open and neither stored value changes.
			if (p < minPort || p > maxPort)
			{
				Utils.ShowMessageAsError(RemoteClient.Plugin.Matrix.resources.Strings.InvalidInputMessageBoxTitle, string.Format(RemoteClient.Plugin.Matrix.resources.Strings.InvalidPortMessageBoxText, minPort, maxPort));
				return;
			}
			// Port and password are stored only after the port passes, so Cancel or invalid input
			// keeps the previous values.
			_port = p;



			_password = _passwordTextBox.Text;

			// The caller of ShowDialog reads OK from this; the Cancel button returns Cancel
			// through its own DialogResult.
			DialogResult = DialogResult.OK;
			Close();
		}

        /// <summary>
        /// Open the online help-page provided on this form.
        /// </summary>
        /// <param name="sender">The form calling the online help</param>
        /// <param name="hlpevent">Specifies some extra data about the call.</param>
        private void ConnectionSettingsForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            OnlineHelp.ShowHelp(715, this, RemoteClient.Application.Common.LanguageControl.SelectedLanguage.Name);
            // Marking it handled keeps the help request from going on to the parent control.
            hlpevent.Handled = true;
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof (ConnectionSettingsForm));
            this._passwordTextBox = new TextBox();
            this.label5 = new Label();
            this.label4 = new Label();
            this._portTextBox = new TextBox();
            this._okButton = new Button();
            this._cancelButton = new Button();
            this.SuspendLayout();
            // 
            // _passwordTextBox
            // 
            resources.ApplyResources(this._passwordTextBox, "_passwordTextBox");
            this._passwordTextBox.Name = "_passwordTextBox";
            // 
            // label5
            // 
            this.label5.BackColor = Color.Transparent;
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label4
            // 
            this.label4.BackColor = Color.Transparent;
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // _portTextBox
            // 
            resources.ApplyResources(this._portTextBox, "_portTextBox");
            this._portTextBox.Name = "_portTextBox";
            // 
            // _okButton
            // 
            resources.ApplyResources(this._okButton, "_okButton");
            this._okButton.Font = Control.DefaultFont;
            this._okButton.Name = "_okButton";
            this._okButton.UseVisualStyleBackColor = true;
            this._okButton.Click += new EventHandler(this._okButton_Click);
            // 
            // _cancelButton
            // 
            this._cancelButton.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(this._cancelButton, "_cancelButton");
            this._cancelButton.Font = Control.DefaultFont;
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.UseVisualStyleBackColor = true;
            // 
            // ConnectionSettingsForm
            // 
            this.AcceptButton = this._okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this._cancelButton;
            this.Controls.Add(this._cancelButton);
            this.Controls.Add(this._okButton);
            this.Controls.Add(this._passwordTextBox);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this._portTextBox);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConnectionSettingsForm";
            this.ShowInTaskbar = false;
            this.HelpRequested += new HelpEventHandler(this.ConnectionSettingsForm_HelpRequested);
            this.Load += new EventHandler(this.ConnectionSettingsForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.ComponentModel.IContainer components;
        private TextBox _passwordTextBox;
        private Label label5;
        private Label label4;
        private TextBox _portTextBox;
        private Button _okButton;
        private Button _cancelButton;

        /// <summary>
        /// Shown and returned until a caller sets Port.
        /// </summary>
        private int _port = 12345;
        private string _password = "";

    }
}
