/*
 * Shows and edits the settings of an alarm matrix view item: orientation, whether the alarm list
 * is shown and how tall it is, the alarm mode, and the close-alarm action. The owner passes the
 * current values in through the constructor or SetViewItemProperties, which fills the controls
 * while their change handlers are detached. Each change the user makes afterwards is pushed
 * straight to the view item manager, either through its SetViewItemProperties method or through
 * one of its properties. A hidden alarm list is sent as a height of 0, and "no close action" is
 * sent as index -1.
 */
using System;
using System.Windows.Forms;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.CustomDevelopment.AlarmMatrix.Common;
using VideoOS.CustomDevelopment.AlarmMatrix.DRARIVELPlugin.Properties;

namespace VideoOS.CustomDevelopment.AlarmMatrix.DRARIVELPlugin.Client
{
   
	public class AlarmMatrixPropertiesUserControl : PropertiesUserControl
	{
		/// <summary>
		/// Receives every edit made in this control. It is set before InitializeComponent and
		/// before any handler is attached, so handlers can rely on it.
		/// </summary>
		private AlarmMatrixViewItemManagerWinForm _viewItemManager;

		private string _className = "AlarmMatrixPropertiesUserControl";

		#region Private fields -- user control components

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label labelOrientation;
		private System.Windows.Forms.ComboBox comboBoxOrientation;
		private System.Windows.Forms.CheckBox checkBoxShowAlarmList;
		private System.Windows.Forms.GroupBox groupBoxAlarmList;
		private System.Windows.Forms.NumericUpDown numericUpDownAlarmListHeight;
		private System.Windows.Forms.Label labelAlarmListHeight;
		private System.Windows.Forms.Label labelMode;
		private System.Windows.Forms.ComboBox comboBoxMode;
		private System.Windows.Forms.Label labelCloseAlarmAction;
		private System.Windows.Forms.ComboBox comboBoxCloseAlarmAction;
		private System.Windows.Forms.Panel panelComboBoxModeBorder;
		private System.Windows.Forms.Panel panelComboBoxCloseAlarmActionBorder;
		private System.Windows.Forms.Panel panel1;

		#endregion

		public AlarmMatrixPropertiesUserControl(
			AlarmMatrixViewItemManagerWinForm viewItemManager,
			AlarmMatrixItemOrientation orientation,
			int alarmListHeight,
			bool toggleAlarms,
			int closeAlarmActionIndex)
		{
			// Stored first, because the SetViewItemProperties call at the end of the constructor
			// attaches the handlers that use this field.
			_viewItemManager = viewItemManager;
			
			InitializeComponent();

			labelOrientation.Text = Resources.Orientation;
			comboBoxOrientation.Items.Add(Resources.LiveOnLeftPlaybackOnRight);
			comboBoxOrientation.Items.Add(Resources.LiveOnTopPlaybackOnBottom);
			comboBoxOrientation.Items.Add(Resources.PlaybackOnLeftLiveOnRight);
			comboBoxOrientation.Items.Add(Resources.PlaybackOnTopLiveOnBottom);
			comboBoxOrientation.Items.Add(Resources.LiveOnly);
			comboBoxOrientation.Items.Add(Resources.PlaybackOnly);


			labelAlarmListHeight.Text = Resources.AlarmListHeight;

			comboBoxMode.Items.Add(Resources.ModeDisplayLatestAlarm);
			comboBoxMode.Items.Add(Resources.ModeSwitchBetweenAlarms);
			labelMode.Text = Resources.Mode;

			labelCloseAlarmAction.Text = Resources.CloseAlarmAction;
			comboBoxCloseAlarmAction.Items.Add(Resources.NoCloseAction);
			// Close actions go after the "no close action" entry, so each list position is the
			// action index plus one.
			for (int i = 0; i < Constants.CloseActions.Length; i++)
			{
				comboBoxCloseAlarmAction.Items.Add(Constants.CloseActions[i]);
			}

			// The blank caption reserves a gap in the frame's top edge, and the checkbox placed at
			// the group box's top is drawn in that gap.
			groupBoxAlarmList.Text = "                               "; // trick to get around not being able to move an inactive checkbox (saw it in a CheckedListBox...)
			checkBoxShowAlarmList.Text = Resources.ShowAlarmList;

			// Show the current KeyValuePair properties of the AlarmMatrix view item
			SetViewItemProperties(orientation, alarmListHeight, toggleAlarms, closeAlarmActionIndex);
		}

		public void SetViewItemProperties(
			AlarmMatrixItemOrientation Orientation,
			int AlarmListHeight,
			bool ToggleAlarms,
			int CloseAlarmActionIndex )
		{
			try
			{
				// Handlers are detached so that setting the controls here does not send the same
				// values back to the manager. On the constructor's first call nothing is attached
				// yet, so these removals do nothing.
				comboBoxOrientation.SelectedIndexChanged -= new EventHandler(comboBoxOrientation_SelectedIndexChanged);
				checkBoxShowAlarmList.CheckedChanged -= new EventHandler(checkBoxShowAlarmList_CheckedChanged);
				numericUpDownAlarmListHeight.ValueChanged -= new EventHandler(numericUpDownAlarmListHeight_ValueChanged);
				comboBoxMode.SelectedIndexChanged -= new EventHandler(comboBoxMode_SelectedIndexChanged);
				comboBoxCloseAlarmAction.SelectedIndexChanged -= new EventHandler(comboBoxCloseAlarmAction_SelectedIndexChanged);

				// The enum's integer value is used directly as the list position of the six
				// orientation entries. A value outside 0..5 throws; the exception is caught and
				// logged, and the finally block still reattaches the handlers.
				comboBoxOrientation.SelectedIndex = (int)Orientation;

				// A height of 0 or less means the list is hidden. In that case the up-down keeps
				// its previous value, which is 55 from the designer on first use. Example: a
				// height of 500 is shown as 400, and 10 is shown as 20.
				if (AlarmListHeight > 0)
				{
					checkBoxShowAlarmList.Checked = true;
					// Value is kept within the control's Minimum and Maximum (20 to 400), since
					// setting it outside them throws.
					numericUpDownAlarmListHeight.Value = Math.Max(numericUpDownAlarmListHeight.Minimum,
						Math.Min(numericUpDownAlarmListHeight.Maximum, AlarmListHeight));
				}
				else
				{
					checkBoxShowAlarmList.Checked = false;
				}
				numericUpDownAlarmListHeight.Enabled = checkBoxShowAlarmList.Checked;

				// true selects the second entry, "switch between alarms"; false selects "display
				// latest alarm".
				comboBoxMode.SelectedIndex = (ToggleAlarms ? 1 : 0);

				// From the Close Alarm Action drop down list, the close actions are located from the second position...
				if( CloseAlarmActionIndex < 0 )
				{
					// User has selected no close action
					comboBoxCloseAlarmAction.SelectedIndex = 0;
				}
				else
				{
					// Example: action index 2 selects list entry 3, because entry 0 is the "no
					// close action" item.
					comboBoxCloseAlarmAction.SelectedIndex = CloseAlarmActionIndex + 1;
				}
			}
			catch (Exception ex)
			{
				Logger.LogException(_className, "SetViewItemProperties", ex);
			}
			finally
			{
				// Reattaching in finally restores the handlers even when setting a control fails.
				// Because each handler is removed and then added once, repeated calls never stack
				// duplicate subscriptions.
				comboBoxOrientation.SelectedIndexChanged += new EventHandler(comboBoxOrientation_SelectedIndexChanged);
				checkBoxShowAlarmList.CheckedChanged += new EventHandler(checkBoxShowAlarmList_CheckedChanged);
				numericUpDownAlarmListHeight.ValueChanged += new EventHandler(numericUpDownAlarmListHeight_ValueChanged);
				comboBoxMode.SelectedIndexChanged += new EventHandler(comboBoxMode_SelectedIndexChanged);
				comboBoxCloseAlarmAction.SelectedIndexChanged += new EventHandler(comboBoxCloseAlarmAction_SelectedIndexChanged);
			}
		}

		/// <summary>
		/// Setup happens in the constructor, so nothing is needed here.
		/// </summary>
		public override void Init()	{}
		public override void Close() {}

		#region UI controls

		/// <summary>
		/// Change the current orientation setting in the ViewItemManager
		/// </summary>
		private void comboBoxOrientation_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				// Orientation and height are always sent together. Example: with the checkbox
				// cleared, the height sent is 0 whatever the up-down holds.
				_viewItemManager.SetViewItemProperties(
					(AlarmMatrixItemOrientation)comboBoxOrientation.SelectedIndex,
					checkBoxShowAlarmList.Checked ? (int)numericUpDownAlarmListHeight.Value : 0);
			}
			catch (Exception ex)
			{
				Logger.LogException(_className, "comboBoxOrientation_SelectedIndexChanged", ex);
				// The error is logged and also shown to the user, because this runs from a UI
				// event and has no caller to report to.
				EnvironmentManager.Instance.ExceptionDialog(
					"AlarmMatrix Properties UserControl", ex);
			}
		}

		/// <summary>
		/// When CheckBox is true: enable the NumericUpDown list for AlarmListHeight.
		/// When CheckBox is false: disable the NumericUpDown list and pass an alarm list height of 0.
		/// </summary>
		private void checkBoxShowAlarmList_CheckedChanged(object sender, EventArgs e)
		{
			// The up-down is enabled or disabled before the manager is updated, so the control
			// reflects the new state even if the manager call throws.
			try
			{
				// Enable or disable the NumericUpDown list
				numericUpDownAlarmListHeight.Enabled = checkBoxShowAlarmList.Checked;

				// Change the current alarm list height setting in the ViewItemManager
				_viewItemManager.SetViewItemProperties(
					(AlarmMatrixItemOrientation)comboBoxOrientation.SelectedIndex,
					checkBoxShowAlarmList.Checked ? (int)numericUpDownAlarmListHeight.Value : 0);
			}
			catch (Exception ex)
			{
				Logger.LogException(_className, "checkBoxShowAlarmList_CheckedChanged", ex);
				EnvironmentManager.Instance.ExceptionDialog(
					"AlarmMatrix AlarmList Checkbox Changed", ex);
			}

		}

		/// <summary>
		/// Change the current alarm list height setting in the ViewItemManager
		/// </summary>
		private void numericUpDownAlarmListHeight_ValueChanged(object sender, EventArgs e)
		{
			try
			{
				_viewItemManager.SetViewItemProperties(
					(AlarmMatrixItemOrientation)comboBoxOrientation.SelectedIndex,
					checkBoxShowAlarmList.Checked ? (int)numericUpDownAlarmListHeight.Value : 0);
			}
			catch (Exception ex)
			{
				Logger.LogException(_className, "numericUpDownAlarmListHeight_ValueChanged", ex);
				EnvironmentManager.Instance.ExceptionDialog(
					"AlarmMatrix AlarmList Height Changed", ex);
			}
		}

		/// <summary>
		/// Change the toggle alarms setting in the ViewItemManager
		/// </summary>
		private void comboBoxMode_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				// Entry 0 maps to false and entry 1 maps to true, matching the order in the
				// constructor.
				_viewItemManager.ToggleAlarms = (comboBoxMode.SelectedIndex != 0);
			}
			catch (Exception ex)
			{
				Logger.LogException(_className, "comboBoxMode_SelectedIndexChanged", ex);
				EnvironmentManager.Instance.ExceptionDialog(
					"AlarmMatrix AlarmList Mode Changed", ex);
			}
		}

		/// <summary>
		/// Change the close alarm action index setting in the ViewItemManager
		/// </summary>
		private void comboBoxCloseAlarmAction_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				// This reverses the offset used in SetViewItemProperties. Example: entry 0 becomes
				// -1 (no action), and entry 3 becomes action 2.
				_viewItemManager.CloseAlarmActionIndex = comboBoxCloseAlarmAction.SelectedIndex - 1;
			}
			catch (Exception ex)
			{
				Logger.LogException(_className, "comboBoxCloseAlarmAction_SelectedIndexChanged", ex);
				EnvironmentManager.Instance.ExceptionDialog(
					"AlarmMatrix Alarm Close Action Changed", ex);
			}
		}

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// The null check covers the case where no components container was created.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// All three combo boxes use DropDownList, so only the entries added in the constructor can
		/// be picked. Each combo box sits in a bordered panel. The height up-down is limited to
		/// 20..400 and starts at 55.
		/// </summary>
		private void InitializeComponent()
		{
            this.labelOrientation = new System.Windows.Forms.Label();
            this.comboBoxOrientation = new System.Windows.Forms.ComboBox();
            this.checkBoxShowAlarmList = new System.Windows.Forms.CheckBox();
            this.groupBoxAlarmList = new System.Windows.Forms.GroupBox();
            this.numericUpDownAlarmListHeight = new System.Windows.Forms.NumericUpDown();
            this.labelAlarmListHeight = new System.Windows.Forms.Label();
            this.labelMode = new System.Windows.Forms.Label();
            this.comboBoxMode = new System.Windows.Forms.ComboBox();
            this.labelCloseAlarmAction = new System.Windows.Forms.Label();
            this.comboBoxCloseAlarmAction = new System.Windows.Forms.ComboBox();
            this.panelComboBoxModeBorder = new System.Windows.Forms.Panel();
            this.panelComboBoxCloseAlarmActionBorder = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBoxAlarmList.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownAlarmListHeight)).BeginInit();
            this.panelComboBoxModeBorder.SuspendLayout();
            this.panelComboBoxCloseAlarmActionBorder.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelOrientation
            // 
            this.labelOrientation.AutoSize = true;
            this.labelOrientation.Location = new System.Drawing.Point(4, 0);
            this.labelOrientation.Name = "labelOrientation";
            this.labelOrientation.Size = new System.Drawing.Size(75, 16);
            this.labelOrientation.TabIndex = 9;
            this.labelOrientation.Text = "Orientation:";
            // 
            // comboBoxOrientation
            // 
            this.comboBoxOrientation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxOrientation.DropDownWidth = 255;
            this.comboBoxOrientation.FormattingEnabled = true;
            this.comboBoxOrientation.Location = new System.Drawing.Point(0, 0);
            this.comboBoxOrientation.Name = "comboBoxOrientation";
            this.comboBoxOrientation.Size = new System.Drawing.Size(255, 23);
            this.comboBoxOrientation.TabIndex = 18;
            // 
            // checkBoxShowAlarmList
            // 
            this.checkBoxShowAlarmList.AutoSize = true;
            this.checkBoxShowAlarmList.Location = new System.Drawing.Point(10, 0);
            this.checkBoxShowAlarmList.Name = "checkBoxShowAlarmList";
            this.checkBoxShowAlarmList.Size = new System.Drawing.Size(121, 20);
            this.checkBoxShowAlarmList.TabIndex = 19;
            this.checkBoxShowAlarmList.Text = "Show Alarm List";
            this.checkBoxShowAlarmList.UseVisualStyleBackColor = true;
            // 
            // groupBoxAlarmList
            // 
            this.groupBoxAlarmList.Controls.Add(this.numericUpDownAlarmListHeight);
            this.groupBoxAlarmList.Controls.Add(this.labelAlarmListHeight);
            this.groupBoxAlarmList.Controls.Add(this.checkBoxShowAlarmList);
            this.groupBoxAlarmList.Location = new System.Drawing.Point(7, 48);
            this.groupBoxAlarmList.Name = "groupBoxAlarmList";
            this.groupBoxAlarmList.Size = new System.Drawing.Size(257, 50);
            this.groupBoxAlarmList.TabIndex = 20;
            this.groupBoxAlarmList.TabStop = false;
            this.groupBoxAlarmList.Text = "                               ";
            // 
            // numericUpDownAlarmListHeight
            // 
            this.numericUpDownAlarmListHeight.Location = new System.Drawing.Point(171, 20);
            this.numericUpDownAlarmListHeight.Maximum = new decimal(new int[] {
            400,
            0,
            0,
            0});
            this.numericUpDownAlarmListHeight.Minimum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.numericUpDownAlarmListHeight.Name = "numericUpDownAlarmListHeight";
            this.numericUpDownAlarmListHeight.Size = new System.Drawing.Size(80, 22);
            this.numericUpDownAlarmListHeight.TabIndex = 21;
            this.numericUpDownAlarmListHeight.Value = new decimal(new int[] {
            55,
            0,
            0,
            0});
            // 
            // labelAlarmListHeight
            // 
            this.labelAlarmListHeight.AutoSize = true;
            this.labelAlarmListHeight.Location = new System.Drawing.Point(6, 22);
            this.labelAlarmListHeight.Name = "labelAlarmListHeight";
            this.labelAlarmListHeight.Size = new System.Drawing.Size(49, 16);
            this.labelAlarmListHeight.TabIndex = 20;
            this.labelAlarmListHeight.Text = "Height:";
            // 
            // labelMode
            // 
            this.labelMode.AutoSize = true;
            this.labelMode.Location = new System.Drawing.Point(4, 101);
            this.labelMode.Name = "labelMode";
            this.labelMode.Size = new System.Drawing.Size(44, 16);
            this.labelMode.TabIndex = 21;
            this.labelMode.Text = "Mode:";
            // 
            // comboBoxMode
            // 
            this.comboBoxMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMode.DropDownWidth = 255;
            this.comboBoxMode.FormattingEnabled = true;
            this.comboBoxMode.Location = new System.Drawing.Point(0, 0);
            this.comboBoxMode.Name = "comboBoxMode";
            this.comboBoxMode.Size = new System.Drawing.Size(255, 23);
            this.comboBoxMode.TabIndex = 22;
            // 
            // labelCloseAlarmAction
            // 
            this.labelCloseAlarmAction.AutoSize = true;
            this.labelCloseAlarmAction.Location = new System.Drawing.Point(4, 146);
            this.labelCloseAlarmAction.Name = "labelCloseAlarmAction";
            this.labelCloseAlarmAction.Size = new System.Drawing.Size(164, 16);
            this.labelCloseAlarmAction.TabIndex = 23;
            this.labelCloseAlarmAction.Text = "Close current alarm action:";
            // 
            // comboBoxCloseAlarmAction
            // 
            this.comboBoxCloseAlarmAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCloseAlarmAction.FormattingEnabled = true;
            this.comboBoxCloseAlarmAction.Location = new System.Drawing.Point(0, 0);
            this.comboBoxCloseAlarmAction.Name = "comboBoxCloseAlarmAction";
            this.comboBoxCloseAlarmAction.Size = new System.Drawing.Size(255, 23);
            this.comboBoxCloseAlarmAction.TabIndex = 24;
            // 
            // panelComboBoxModeBorder
            // 
            this.panelComboBoxModeBorder.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelComboBoxModeBorder.Controls.Add(this.comboBoxMode);
            this.panelComboBoxModeBorder.Location = new System.Drawing.Point(7, 120);
            this.panelComboBoxModeBorder.Name = "panelComboBoxModeBorder";
            this.panelComboBoxModeBorder.Size = new System.Drawing.Size(257, 25);
            this.panelComboBoxModeBorder.TabIndex = 25;
            // 
            // panelComboBoxCloseAlarmActionBorder
            // 
            this.panelComboBoxCloseAlarmActionBorder.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelComboBoxCloseAlarmActionBorder.Controls.Add(this.comboBoxCloseAlarmAction);
            this.panelComboBoxCloseAlarmActionBorder.Location = new System.Drawing.Point(7, 165);
            this.panelComboBoxCloseAlarmActionBorder.Name = "panelComboBoxCloseAlarmActionBorder";
            this.panelComboBoxCloseAlarmActionBorder.Size = new System.Drawing.Size(257, 25);
            this.panelComboBoxCloseAlarmActionBorder.TabIndex = 26;
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.comboBoxOrientation);
            this.panel1.Location = new System.Drawing.Point(7, 19);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(257, 25);
            this.panel1.TabIndex = 27;
            // 
            // AlarmMatrixPropertiesUserControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panelComboBoxCloseAlarmActionBorder);
            this.Controls.Add(this.panelComboBoxModeBorder);
            this.Controls.Add(this.labelCloseAlarmAction);
            this.Controls.Add(this.labelMode);
            this.Controls.Add(this.groupBoxAlarmList);
            this.Controls.Add(this.labelOrientation);
            this.Font = new System.Drawing.Font("Arial", 9.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "AlarmMatrixPropertiesUserControl";
            this.Size = new System.Drawing.Size(280, 197);
            this.groupBoxAlarmList.ResumeLayout(false);
            this.groupBoxAlarmList.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownAlarmListHeight)).EndInit();
            this.panelComboBoxModeBorder.ResumeLayout(false);
            this.panelComboBoxCloseAlarmActionBorder.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
