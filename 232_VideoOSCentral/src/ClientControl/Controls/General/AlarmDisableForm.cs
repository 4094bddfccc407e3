/*
 * Modal dialog that lets the user choose when an alarm is re-enabled, either after a relative
 * duration or at a chosen local time, and hands the result back as UTC ticks in DisableUntilTicks.
 * The caller passes the alarm name for display, shows the form, and reads DisableUntilTicks only
 * after an OK result. Save sets DialogResult.OK itself, while Cancel gets its result from the
 * button's DialogResult.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using VideoOS.Central.ClientControl.Connection;

namespace VideoOS.Central.ClientControl.Controls.General
{
	public class AlarmDisableForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.TextBox textBoxName;
		private System.Windows.Forms.Button buttonSave;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.RadioButton radioButtonFor;
		private System.Windows.Forms.ComboBox comboBoxTimeFrame;
		private System.Windows.Forms.DateTimePicker dateTimePickerUntil;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TextBox textBoxDisable;
		private System.Windows.Forms.RadioButton radioButtonUntil;
		internal long DisableUntilTicks = 0;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlarmDisableForm));
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.buttonSave = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.radioButtonFor = new System.Windows.Forms.RadioButton();
            this.comboBoxTimeFrame = new System.Windows.Forms.ComboBox();
            this.dateTimePickerUntil = new System.Windows.Forms.DateTimePicker();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.textBoxDisable = new System.Windows.Forms.TextBox();
            this.radioButtonUntil = new System.Windows.Forms.RadioButton();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBoxName
            // 
            resources.ApplyResources(this.textBoxName, "textBoxName");
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.ReadOnly = true;
            // 
            // buttonSave
            // 
            resources.ApplyResources(this.buttonSave, "buttonSave");
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.TabStop = false;
            this.buttonSave.Click += new System.EventHandler(this.OnSave);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.textBoxName);
            this.groupBox2.Controls.Add(this.label1);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // radioButtonFor
            // 
            resources.ApplyResources(this.radioButtonFor, "radioButtonFor");
            this.radioButtonFor.Checked = true;
            this.radioButtonFor.Name = "radioButtonFor";
            this.radioButtonFor.TabStop = true;
            this.radioButtonFor.UseVisualStyleBackColor = true;
            this.radioButtonFor.Click += new System.EventHandler(this.OnCheckedChanged);
            // 
            // comboBoxTimeFrame
            // 
            this.comboBoxTimeFrame.FormattingEnabled = true;
            this.comboBoxTimeFrame.Items.AddRange(new object[] {
            resources.GetString("comboBoxTimeFrame.Items"),
            resources.GetString("comboBoxTimeFrame.Items1"),
            resources.GetString("comboBoxTimeFrame.Items2"),
            resources.GetString("comboBoxTimeFrame.Items3")});
            resources.ApplyResources(this.comboBoxTimeFrame, "comboBoxTimeFrame");
            this.comboBoxTimeFrame.Name = "comboBoxTimeFrame";
            // 
            // dateTimePickerUntil
            // 
            resources.ApplyResources(this.dateTimePickerUntil, "dateTimePickerUntil");
            this.dateTimePickerUntil.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePickerUntil.Name = "dateTimePickerUntil";
            this.dateTimePickerUntil.ShowUpDown = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.comboBoxTimeFrame);
            this.groupBox1.Controls.Add(this.dateTimePickerUntil);
            this.groupBox1.Controls.Add(this.textBoxDisable);
            this.groupBox1.Controls.Add(this.radioButtonUntil);
            this.groupBox1.Controls.Add(this.radioButtonFor);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // textBoxDisable
            // 
            resources.ApplyResources(this.textBoxDisable, "textBoxDisable");
            this.textBoxDisable.Name = "textBoxDisable";
            // 
            // radioButtonUntil
            // 
            resources.ApplyResources(this.radioButtonUntil, "radioButtonUntil");
            this.radioButtonUntil.Name = "radioButtonUntil";
            this.radioButtonUntil.UseVisualStyleBackColor = true;
            this.radioButtonUntil.Click += new System.EventHandler(this.OnCheckedChangedUntil);
            // 
            // AlarmDisableForm
            // 
            this.AcceptButton = this.buttonSave;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AlarmDisableForm";
            this.ShowIcon = false;
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }
		#endregion

		/// <summary>
		/// Seconds per unit, indexed by the time-frame combo box selection: 1, 60, 3600 and 86400.
		/// </summary>
		private long[] multiply = new long[] { 1, 60, 60 * 60, 60 * 60 * 24 };

		public AlarmDisableForm(string name)
		{
			InitializeComponent();

			textBoxName.Text = name;
			// Keeps the picker from choosing a moment earlier than when the dialog was opened.
			dateTimePickerUntil.MinDate = DateTime.Now;
			comboBoxTimeFrame.SelectedIndex = 1;
		}

		private void OnSave(object sender, EventArgs e)
		{
			if (radioButtonFor.Checked)
			{
				try
				{
					// Non-numeric text throws here; the catch then resets the result to 0 and
					// leaves the dialog open.
					long disable = Convert.ToInt64(textBoxDisable.Text);
					long mult;
					if (comboBoxTimeFrame.SelectedIndex >= 0 && comboBoxTimeFrame.SelectedIndex <= 3)
						mult = multiply[comboBoxTimeFrame.SelectedIndex];
					else
						mult = 1;
					// A tick is 100 ns, so one second is 10,000,000 ticks; for example 2 with
					// index 1 gives now + 2 * 10,000,000 * 60 = 1,200,000,000 ticks, which is two
					// minutes ahead.
					DisableUntilTicks = DateTime.Now.ToUniversalTime().Ticks + disable * 10000000 * mult;

					DialogResult = DialogResult.OK;
					Close();
				}
				catch (Exception)
				{
					DisableUntilTicks = 0;
				}
			}
			else if (radioButtonUntil.Checked)
			{
				DisableUntilTicks = dateTimePickerUntil.Value.ToUniversalTime().Ticks;
				DialogResult = DialogResult.OK;
				Close();
			}
		}

		private void OnCheckedChanged(object sender, EventArgs e)
		{
			textBoxDisable.Enabled = radioButtonFor.Checked;
			comboBoxTimeFrame.Enabled = radioButtonFor.Checked;
		}
		private void OnCheckedChangedUntil(object sender, EventArgs e)
		{
			dateTimePickerUntil.Enabled = radioButtonUntil.Checked;
		}
	}
}
