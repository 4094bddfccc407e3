/*
 * Dialog that edits the daysToKeepOther and daysToKeepClosed counts of a GeneralSettings object
 * through two text boxes filled from it. OK writes them back only after both parse as non-negative
 * integers. Cancel, Esc or the form's cancel button close the dialog without touching the
 * settings, and help requests are passed to the shared GUI data.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using VideoOS.Central.Shared.Command;
using VideoOS.Central.ClientControl.Shared;
using VideoOS.Central.ClientControl.Util;
using VideoOS.Central.Shared;
using VideoOS.Central.ClientControl.ExceptionDialog;

namespace VideoOS.Central.ClientControl.Dialogs.Management
{
    /// <summary>
	/// Summary description for AlarmSettingsForm. Called from ManagementForm
	/// </summary> 
	public class AlarmSettingsForm : Form
	{
		private GroupBox groupBox2;
		public TextBox  textBoxAlarmClosed;
		public TextBox textBoxAlarmDays;
		private Label label1;
		private Label label4;
		private Button buttonCancel;
		private Button buttonOK;
		/// <summary>
		/// The settings object whose two day counts fillSettings writes; the caller reads the
		/// result through this field.
		/// </summary>
		public GeneralSettings generalSettings;
        SharedGUIdata sharedGUIdata;
        private Label label3;
        private Label label2;
        private Container components = null;    // Required designer variable.

		public AlarmSettingsForm(GeneralSettings gs, SharedGUIdata sharedGUIdata)
		{
			InitializeComponent();
            this.sharedGUIdata = sharedGUIdata;
			this.Tag = new ControlTag(33);
			generalSettings = gs;
			textBoxAlarmDays.Text = gs.daysToKeepOther.ToString();
			textBoxAlarmClosed.Text = gs.daysToKeepClosed.ToString();
		}

        /// <summary>
        /// Escape 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void keyPress(object sender, KeyPressEventArgs e)
        {
            // Esc closes the dialog as Cancel when the key reaches the form's KeyPress handler.
            if (e.KeyChar == (char)27) // Esc
            {                               			
                DialogResult = DialogResult.Cancel;
                Close();				
                return;
            }
        }

		private void cancelClick(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void OKClick(object sender, EventArgs e)
		{
			// Invalid input keeps the dialog open after the error message.
			if (!fillSettings())
				return;

			DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// Validates the entered day counts and stores them in the settings
		/// </summary>
		/// <returns></returns>
		private bool fillSettings()
		{
			// Both boxes must hold integers that Convert.ToInt32 accepts, and neither may be
			// negative; zero is allowed. Example: "30" and "-1" fails and nothing is stored, since
			// the settings are written only after both values pass.
			int no = 0;
			int no2 = 0;
			bool err = false;
			try 
			{
				no = Convert.ToInt32(textBoxAlarmDays.Text);
				no2 = Convert.ToInt32(textBoxAlarmClosed.Text);
			}
			catch 	
			{
				err = true;
			}

			if (no < 0 || no2 < 0)
				err = true;
			if (err)
			{
                ExceptionDialog.Utils.ShowMessageAsError(Resources.Strings.ERROR,
                    Resources.Strings.InvalidInteger,this);
				return false;
			}
			generalSettings.daysToKeepOther = no;
			generalSettings.daysToKeepClosed = no2;
			return true;
		}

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

		#region Component Designer generated code 
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlarmSettingsForm));
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.textBoxAlarmClosed = new System.Windows.Forms.TextBox();
			this.textBoxAlarmDays = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.label3);
			this.groupBox2.Controls.Add(this.label2);
			this.groupBox2.Controls.Add(this.textBoxAlarmClosed);
			this.groupBox2.Controls.Add(this.textBoxAlarmDays);
			this.groupBox2.Controls.Add(this.label1);
			this.groupBox2.Controls.Add(this.label4);
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// textBoxAlarmClosed
			// 
			resources.ApplyResources(this.textBoxAlarmClosed, "textBoxAlarmClosed");
			this.textBoxAlarmClosed.Name = "textBoxAlarmClosed";
			// 
			// textBoxAlarmDays
			// 
			resources.ApplyResources(this.textBoxAlarmDays, "textBoxAlarmDays");
			this.textBoxAlarmDays.Name = "textBoxAlarmDays";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Click += new System.EventHandler(this.cancelClick);
			// 
			// buttonOK
			// 
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Click += new System.EventHandler(this.OKClick);
			// 
			// AlarmSettingsForm
			// 
			this.AcceptButton = this.buttonOK;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.groupBox2);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "AlarmSettingsForm";
			this.ShowIcon = false;
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.keyPress);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.onHelp);
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
        /// <summary>
        /// called when help has been requested.
        /// </summary>
        private void onHelp(object sender, HelpEventArgs hlpevent)
        {
            sharedGUIdata.HelpRequested(this);
            // Marks the request handled so it is not passed on further.
            hlpevent.Handled = true;
        }
    }
}
