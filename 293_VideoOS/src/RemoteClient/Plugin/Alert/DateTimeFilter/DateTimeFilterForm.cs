/*
 * Lays out four radio buttons and two date-time pickers in code. The constructor checks the button
 * that matches the stored DateTimeFilter, and OkButton_Click maps the checked button back. Only
 * the custom choice touches the grid: it replaces this column's filter conditions in its band's
 * ColumnFilters with a lower and an upper bound taken from the pickers. OK and Cancel carry
 * DialogResult values, so when the form is shown modally, either button closes it and tells the
 * caller which was pressed.
 */
using System;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using VideoOS.RemoteClient.Plugin.Transact.Base;

namespace VideoOS.RemoteClient.Plugin.Alert.DateTimeFilter
{
    /// <summary>
    /// The drop-down of the alert list's time column: today, the last week, all, or a custom range
    /// from one time to another. OK stores the choice in the filter properties; a custom range
    /// becomes the column's filter conditions (from and to, both included).
    /// </summary>
    public class DateTimeFilterForm : Form
    {
        private readonly UltraGridColumn _column;
        private readonly FilterProperties _filterProperties;
        private readonly RadioButton _todayButton = new RadioButton { Text = Properties.Resources.DropDownToday, AutoSize = true };
        private readonly RadioButton _weekButton = new RadioButton { Text = Properties.Resources.DropDownWeek, AutoSize = true };
        private readonly RadioButton _allButton = new RadioButton { Text = "All", AutoSize = true };
        private readonly RadioButton _customButton = new RadioButton { Text = Properties.Resources.DropDownCustom, AutoSize = true };
        private readonly DateTimePicker _fromPicker = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy-MM-dd HH:mm:ss" };
        private readonly DateTimePicker _toPicker = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy-MM-dd HH:mm:ss" };

        public DateTimeFilterForm(UltraGridColumn column, FilterProperties filterProperties)
        {
            _column = column;
            _filterProperties = filterProperties;
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Button okButton = new Button { Text = "OK", DialogResult = DialogResult.OK };
            Button cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            okButton.Click += OkButton_Click;
            AcceptButton = okButton;
            CancelButton = cancelButton;
            FlowLayoutPanel panel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true };
            panel.Controls.AddRange(new Control[] { _todayButton, _weekButton, _allButton, _customButton, _fromPicker, _toPicker, okButton, cancelButton });
            Controls.Add(panel);
            // Enables the pickers only while Custom is checked. The handler runs on every change
            // of the custom button's Checked state.
            _customButton.CheckedChanged += (s, e) => _fromPicker.Enabled = _toPicker.Enabled = _customButton.Checked;

            // The pickers start on the whole of today whatever range was used before. The end is
            // midnight plus one day minus one millisecond, which is 23:59:59.999 today.
            _fromPicker.Value = DateTime.Today;
            _toPicker.Value = DateTime.Today.AddDays(1).AddMilliseconds(-1);
            switch (filterProperties.DateTimeFilter)
            {
                case DateTimeFilterValue.Today: _todayButton.Checked = true; break;
                case DateTimeFilterValue.Weekly: _weekButton.Checked = true; break;
                case DateTimeFilterValue.All: _allButton.Checked = true; break;
                // Any value other than Today, Weekly or All, Custom included, selects the custom
                // button.
                default: _customButton.Checked = true; break;
            }
            // This is needed because checking Today, Week or All never changes the custom button,
            // so its handler does not fire and the pickers would stay enabled.
            _fromPicker.Enabled = _toPicker.Enabled = _customButton.Checked;
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            // All four radio buttons share one panel, so at most one is checked. The chain falls
            // through to Custom when none of the first three is checked.
            if (_todayButton.Checked)
                _filterProperties.DateTimeFilter = DateTimeFilterValue.Today;
            else if (_weekButton.Checked)
                _filterProperties.DateTimeFilter = DateTimeFilterValue.Weekly;
            else if (_allButton.Checked)
                _filterProperties.DateTimeFilter = DateTimeFilterValue.All;
            else
            {
                _filterProperties.DateTimeFilter = DateTimeFilterValue.Custom;
                // Index selects this column's entry in the band's ColumnFilters collection, which
                // holds the conditions the grid applies to the column.
                FilterConditionsCollection conditions = _column.Band.ColumnFilters[_column.Index].FilterConditions;
                // Cleared first so that conditions from an earlier range are not kept next to the
                // new pair.
                conditions.Clear();
                // SpecifyKind keeps the clock value and only marks it as local time. Both bounds
                // are inclusive, so a row stamped exactly at the "to" time still passes.
                conditions.Add(FilterComparisionOperator.GreaterThanOrEqualTo, DateTime.SpecifyKind(_fromPicker.Value, DateTimeKind.Local));
                conditions.Add(FilterComparisionOperator.LessThanOrEqualTo, DateTime.SpecifyKind(_toPicker.Value, DateTimeKind.Local));
            }
        }
    }
}
