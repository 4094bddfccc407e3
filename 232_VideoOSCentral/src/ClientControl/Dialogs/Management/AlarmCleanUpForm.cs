/*
 * Dialog for cleaning up the alarms of one alarm definition, either by moving them all to a chosen
 * state or by deleting them. The caller sets AlarmName and AlarmId after construction. Setting
 * AlarmId sends a statistics request, and the reply fills the list with one alarm count per state.
 * On OK the chosen action is confirmed, sent to the server as a cleanup request, and the form
 * closes. Server replies may arrive on another thread, so they are moved onto the UI thread before
 * any control is touched.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using VideoOS.Central.ClientControl.Connection;
using VideoOS.Central.ClientControl.Resources;
using VideoOS.Central.ClientControl.Shared;
using VideoOS.Central.Shared.Alarm;
using VideoOS.Central.Shared.Command;
using VideoOS.Central.Shared.Util;
using VideoOS.Common.Utilities;
using VideoOS.Central.ClientControl.ExceptionDialog;

namespace VideoOS.Central.ClientControl.Dialogs.Management
{
	public class AlarmCleanUpForm : Form, IServerResponseHandler
	{
		internal System.Windows.Forms.TextBox textBoxName;
		private System.Windows.Forms.Label labelName;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.ComboBox comboBoxState;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.RadioButton radioButtonDeleteAll;
		private System.Windows.Forms.RadioButton radioButtonChangeState;
		internal System.String alarmName;
		internal System.Int32 alarmDefinitionId;
		private VideoOS.Central.ClientControl.Shared.SharedGUIdata sharedGUIdata;
		private System.Windows.Forms.ListBox listBoxStatistic;
		private System.ComponentModel.IContainer components = null;
        private TextBox textBoxNote;
		/// <summary>
		/// Enum values that run parallel to the combo box entries after the prompt: combo index n
		/// maps to selectableStates[n-1].
		/// </summary>
		private ArrayList selectableStates = new ArrayList();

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
		 
		#region Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManager(typeof (AlarmCleanUpForm));
			this.textBoxName = new TextBox();
			this.labelName = new Label();
			this.groupBox1 = new GroupBox();
			this.buttonCancel = new Button();
			this.buttonOK = new Button();
			this.groupBox2 = new GroupBox();
			this.listBoxStatistic = new ListBox();
			this.groupBox3 = new GroupBox();
			this.comboBoxState = new ComboBox();
			this.label2 = new Label();
			this.radioButtonDeleteAll = new RadioButton();
			this.radioButtonChangeState = new RadioButton();
			this.textBoxNote = new System.Windows.Forms.TextBox();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.SuspendLayout();
			// 
			// textBoxName
			// 
			resources.ApplyResources(this.textBoxName, "textBoxName");
			this.textBoxName.Name = "textBoxName";
			this.textBoxName.ReadOnly = true;
			// 
			// labelName
			// 
			resources.ApplyResources(this.labelName, "labelName");
			this.labelName.Name = "labelName";
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.BackColor = Color.WhiteSmoke;
			this.groupBox1.Controls.Add(this.textBoxName);
			this.groupBox1.Controls.Add(this.labelName);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			// 
			// buttonOK
			// 
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Click += new System.EventHandler(this.onOK);
			// 
			// groupBox2
			// 
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Controls.Add(this.listBoxStatistic);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// listBoxStatistic
			// 
			resources.ApplyResources(this.listBoxStatistic, "listBoxStatistic");
			this.listBoxStatistic.FormattingEnabled = true;
			this.listBoxStatistic.Name = "listBoxStatistic";
			// 
			// groupBox3
			// 
			resources.ApplyResources(this.groupBox3, "groupBox3");
			this.groupBox3.Controls.Add(this.comboBoxState);
			this.groupBox3.Controls.Add(this.label2);
			this.groupBox3.Controls.Add(this.radioButtonDeleteAll);
			this.groupBox3.Controls.Add(this.radioButtonChangeState);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.TabStop = false;
			// 
			// comboBoxState
			// 
			resources.ApplyResources(this.comboBoxState, "comboBoxState");
			this.comboBoxState.FormattingEnabled = true;
			this.comboBoxState.Name = "comboBoxState";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// radioButtonDeleteAll
			// 
			resources.ApplyResources(this.radioButtonDeleteAll, "radioButtonDeleteAll");
			this.radioButtonDeleteAll.Name = "radioButtonDeleteAll";
			this.radioButtonDeleteAll.TabStop = true;
			this.radioButtonDeleteAll.UseVisualStyleBackColor = true;
			// 
			// radioButtonChangeState
			// 
			resources.ApplyResources(this.radioButtonChangeState, "radioButtonChangeState");
			this.radioButtonChangeState.Name = "radioButtonChangeState";
			this.radioButtonChangeState.TabStop = true;
			this.radioButtonChangeState.UseVisualStyleBackColor = true;
			// 
			// textBoxNote
			// 
			resources.ApplyResources(this.textBoxNote, "textBoxNote");
			this.textBoxNote.BackColor = System.Drawing.Color.WhiteSmoke;
			this.textBoxNote.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBoxNote.Name = "textBoxNote";
			this.textBoxNote.ReadOnly = true;
			this.textBoxNote.TabStop = false;
			// 
			// AlarmCleanUpForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = Color.WhiteSmoke;
			this.Controls.Add(this.textBoxNote);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.groupBox1);
			this.HelpButton = true;
			this.Name = "AlarmCleanUpForm";
			this.ShowIcon = false;
			this.HelpRequested += new HelpEventHandler(this.onHelp);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion


		public AlarmCleanUpForm()
		{
			sharedGUIdata = SharedGUIdata.Instance;

			InitializeComponent();

			this.Tag = new VideoOS.Central.ClientControl.Util.ControlTag(73);			

			// Fills the format placeholders in the designer-supplied note text with the server
			// product name.
			textBoxNote.Text = String.Format(textBoxNote.Text,
			                                VideoOS.Central.ClientControl.Shared.EnvContainer.Instance.serverProductName);
            
            string selectstate = this.sharedGUIdata.stringResourceManager.GetString("SELECTSTATES");
			// Index 0 is always the prompt, so SelectedIndex 0 means no state has been chosen, and
			// onOK rejects it.
			comboBoxState.Items.Clear();
			comboBoxState.Items.Add(selectstate);
			comboBoxState.SelectedIndex = 0;
			foreach (AlarmInfo.stateEnum se in Enum.GetValues(typeof (AlarmInfo.stateEnum)))
			{
                
				string stateString = this.sharedGUIdata.GetStateText(se);
                
                // An entry is added only for a state the user may select that is also available.
                // Each such state goes into both lists in the same step, which keeps their indices
                // aligned.
                if (AlarmInfo.canUserSelect(se) && sharedGUIdata.StateAvailable(se))
				{
					comboBoxState.Items.Add(stateString);
					selectableStates.Add(se);
				}
			}
		}

		public string AlarmName
		{
			set
			{
				alarmName = value;
				textBoxName.Text = value;
			}
		}
		/// <summary>
		/// Setting this starts the statistics request, so the list fills only after the server
		/// replies.
		/// </summary>
		public int AlarmId
		{
			set
			{
				alarmDefinitionId = value;
				requestStatistics(value);			
			}
		}
		private void onHelp(Object sender, HelpEventArgs hlpevent)
		{
			sharedGUIdata.HelpRequested(this);
			hlpevent.Handled = true;
		}
		private void onOK(Object sender, EventArgs e)
		{
			if (radioButtonChangeState.Checked)
			{
				// Example: SelectedIndex 3 picks selectableStates[2], the third selectable state.
				// An index of 0 or -1 shows an error and leaves the form open.
				if (comboBoxState.SelectedIndex<=0)
				{
					Utils.ShowMessageAsError(
						Strings.ERROR,
						Strings.PLEASESELECTSTATE,
						this);
					return;
				}
				if(Utils.ShowMessageYesNoButtons(
					Strings.CONFIRM,
					Strings.CONFIRMSTATECHANGE,
					this) == DialogResult.Yes)
				{
					// The first two flags choose change-state or delete-all. The form closes right
					// after sending, without waiting for the server's reply.
					AlarmCleanupRequest cr = new AlarmCleanupRequest(
						true, false, (VideoOS.Central.Shared.Alarm.AlarmInfo.stateEnum)selectableStates[comboBoxState.SelectedIndex-1], alarmDefinitionId);
					CleanupRequest(cr);
					Close();
				}
				else
				{
					Focus();
				}
			}
			else if (radioButtonDeleteAll.Checked)
			{
				if(Utils.ShowMessageYesNoButtons(
					Strings.CONFIRM,
					Strings.CONFIRMALARMDELETE,
					this) == DialogResult.Yes) {
					// Delete-all sets the second flag; the state argument is passed as CLOSED.
					AlarmCleanupRequest cr = new AlarmCleanupRequest(
						false, true, AlarmInfo.stateEnum.CLOSED, alarmDefinitionId);
					CleanupRequest(cr);
					Close();
				}
				else
				{
					Focus();
				}
			}
		}

		private void requestStatistics(long alarmDefId)
		{
			// The request and the expected reply both use code 104, which ResponseReceived matches
			// on.
			ServerData.getInstance().serverCommandThread.ExecuteServerRequest(this, new ServerRequest(104, null, "", alarmDefId, 104));
		}

		private void CleanupRequest(AlarmCleanupRequest acr)
		{
			ServerData.getInstance().serverCommandThread.ExecuteServerRequest(this, new ServerRequest(105, acr, "", 0, 999));
		}
		public void ResponseReceived(ServerRequest serverRequest, ServerResponse response)
		{
			try 
			{
				// Replies can come from the server command thread. BeginInvoke re-enters this
				// method on the UI thread, and the current call returns at once.
				if (this.InvokeRequired) {
					DelegateResponseReceived d = new DelegateResponseReceived(ResponseReceived);
					this.BeginInvoke(d, new object[] {serverRequest, response});
					return;
				} 

				switch (response.response)
				{
					case 104:
						if (response.obj!=null) 
						{
							System.Collections.ArrayList al = (System.Collections.ArrayList) response.obj;
							// The reply object is read as an ArrayList of counts in which element
							// i-1 holds the count for state i, for states 1 through STATEMAX.
							for (int i=1;i<=AlarmInfo.STATEMAX;i++)
							{
								listBoxStatistic.Items.Add(sharedGUIdata.GetStateText((VideoOS.Central.Shared.Alarm.AlarmInfo.stateEnum)i) + "  : " + (int) al[i-1]);
							}
						}
						break;
				}
			}
			catch (Exception ee)
			{
				// Any failure while handling a reply is logged rather than shown to the user.
				ServerData.getInstance().Log("Client::AlarmCleanupForm:" + ee.Message);
			}
		}

	}
}
