/*
 * Builds a small dialog in code that lets the user pick one alarm definition name and, optionally,
 * a pre-alarm buffer and a loop interval in seconds, then hands back an AlarmDefinitionSetting
 * through NewItem. The constructor lays out the controls and wires handlers that keep OK disabled
 * until a name is selected and keep each number box disabled until its check box is ticked.
 * Pressing OK builds the setting from the current control values, sets DialogResult to OK and
 * closes the form, while Cancel leaves NewItem null.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using VideoOS.CustomDevelopment.AlarmMatrix.Common.Client;
using VideoOS.CustomDevelopment.AlarmMatrix.DRARIVELPlugin.Properties;

namespace VideoOS.CustomDevelopment.AlarmMatrix.DRARIVELPlugin.Client
{
    /// <summary>
    /// New alarm definition form: picks one of the server's alarm definitions that is not yet in the
    /// filter list, with an optional pre-alarm buffer and loop interval of its own (left unchecked,
    /// the definition keeps the default settings).
    /// </summary>
    public class NewAlarmDefinitionForm : Form
    {
        /// <summary>
        /// Null until the OK handler runs, so NewItem stays null after Cancel or after closing the
        /// window.
        /// </summary>
        private AlarmDefinitionSetting _newItem;
        /// <summary>
        /// DropDownList allows no typed text, so a selection is always one of the supplied names.
        /// </summary>
        private ComboBox comboBoxAlarmDefinition = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 250 };
        private CheckBox checkBoxPreAlarmBuffer = new CheckBox { Text = Resources.LabelCustomPreAlarmBuffer, AutoSize = true };
        /// <summary>
        /// Allows 0 to 3600 seconds; starts disabled and is enabled only while its check box is
        /// ticked, like the loop interval box.
        /// </summary>
        private NumericUpDown numericUpDownPreAlarmBuffer = new NumericUpDown { Maximum = 3600, Width = 60, Enabled = false };
        private CheckBox checkBoxLoopInterval = new CheckBox { Text = Resources.LabelCustomLoopInterval, AutoSize = true };
        private NumericUpDown numericUpDownLoopInterval = new NumericUpDown { Maximum = 3600, Width = 60, Enabled = false };
        /// <summary>
        /// Enabled only by the SelectedIndexChanged handler, so OK cannot be clicked while no name
        /// is chosen.
        /// </summary>
        private Button buttonOk = new Button { Text = Resources.ButtonOk, Enabled = false };
        private Button buttonCancel = new Button { Text = Resources.ButtonCancel, DialogResult = DialogResult.Cancel };

        /// <summary>
        /// NewAlarmDefinitionForm constructor
        /// </summary>
        /// <param name="alarmDefinitions">The alarm definition names to choose from; null when the server could not be asked.</param>
        public NewAlarmDefinitionForm(List<string> alarmDefinitions)
        {
            var table = new TableLayoutPanel { ColumnCount = 3, AutoSize = true, Dock = DockStyle.Fill };
            table.Controls.Add(new Label { Text = Resources.LabelAlarmDefinitionName, AutoSize = true }, 0, 0);
            table.Controls.Add(comboBoxAlarmDefinition, 1, 0);
            table.SetColumnSpan(comboBoxAlarmDefinition, 2);
            table.Controls.Add(checkBoxPreAlarmBuffer, 0, 1);
            table.Controls.Add(numericUpDownPreAlarmBuffer, 1, 1);
            table.Controls.Add(new Label { Text = Resources.LabelSec, AutoSize = true }, 2, 1);
            table.Controls.Add(checkBoxLoopInterval, 0, 2);
            table.Controls.Add(numericUpDownLoopInterval, 1, 2);
            table.Controls.Add(new Label { Text = Resources.LabelSec, AutoSize = true }, 2, 2);
            table.Controls.Add(buttonOk, 1, 3);
            table.Controls.Add(buttonCancel, 2, 3);
            var groupBox = new GroupBox { Text = Resources.GroupBoxNewAlarmDefinition, Dock = DockStyle.Fill };
            groupBox.Controls.Add(table);
            Controls.Add(groupBox);
            ClientSize = new System.Drawing.Size(460, 170);
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;

            // With a null list the box stays empty, OK never becomes enabled and the dialog can
            // only be cancelled.
            if (alarmDefinitions != null)
            {
                comboBoxAlarmDefinition.Items.AddRange(alarmDefinitions.ToArray());
            }
            comboBoxAlarmDefinition.SelectedIndexChanged += (s, e) => buttonOk.Enabled = comboBoxAlarmDefinition.SelectedIndex >= 0;
            checkBoxPreAlarmBuffer.CheckedChanged += (s, e) => numericUpDownPreAlarmBuffer.Enabled = checkBoxPreAlarmBuffer.Checked;
            checkBoxLoopInterval.CheckedChanged += (s, e) => numericUpDownLoopInterval.Enabled = checkBoxLoopInterval.Checked;
            buttonOk.Click += buttonOk_Click;
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // An unchecked box gives null whatever number it shows; for example, a buffer ticked
            // at 30 with the loop unticked yields a setting with 30 and null.
            _newItem = new AlarmDefinitionSetting(
                comboBoxAlarmDefinition.SelectedItem.ToString(),
                checkBoxPreAlarmBuffer.Checked ? (int)numericUpDownPreAlarmBuffer.Value : (int?)null,
                checkBoxLoopInterval.Checked ? (int)numericUpDownLoopInterval.Value : (int?)null);
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Gets the new alarm definition setting; null unless the form was closed with OK.
        /// </summary>
        public AlarmDefinitionSetting NewItem
        { get { return _newItem; } }
    }
}
