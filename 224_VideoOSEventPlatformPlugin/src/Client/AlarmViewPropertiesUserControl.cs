using System;
using System.Windows.Forms;
using VideoOS.Platform.Client;

namespace VideoOS.Event.PlatformPlugin.Client
{
    /// <summary>
    /// Property (Settings) dialog for the Alarm View
    /// </summary>
    public partial class AlarmViewPropertiesUserControl : PropertiesUserControl
    {
        private AlarmViewItemManager _viewItemManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="AlarmViewPropertiesUserControl"/> class.
        /// </summary>
        /// <param name="viewItemManager">The view item manager.</param>
        public AlarmViewPropertiesUserControl(AlarmViewItemManager viewItemManager)
        {
            _viewItemManager = viewItemManager;
            InitializeComponent();
        }

        /// <summary>
        /// Fires when the control is loaded.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        public void OnLoad(object sender, EventArgs e)
        {
            // Loading the stored values into the controls fires their change handlers. The
            // handlers write back only when a value differs, so loading does not mark the settings
            // as changed.
            _checkBoxShowNavTree.Checked = _viewItemManager.ShowTreeView;
            _textBoxMaxRows.Text = _viewItemManager.MaxRows.ToString();
            // Combo index 1 means event mode and index 0 means alarm mode. The same mapping is
            // used in _dataSourceComboBox_SelectedIndexChanged.
            if (_viewItemManager.EventMode == true)
                _dataSourceComboBox.SelectedIndex = 1;
            else
                _dataSourceComboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Triggered when close the dialog.
        /// </summary>
        public override void Close()
        {
            base.Close();
        }

        private void _checkBoxShowNavTree_CheckedChanged(object sender, EventArgs e)
        {
            if (_viewItemManager.ShowTreeView != _checkBoxShowNavTree.Checked)
                _viewItemManager.ShowTreeView = _checkBoxShowNavTree.Checked;
        }

        /// <summary>
        /// Validates only when focus leaves, not on every keystroke. The value is clamped to
        /// 1..999, and an empty box restores the current setting.
        /// </summary>
        private void _textBoxMaxRows_Leave(object sender, EventArgs e)
        {
            int rows;
            if (String.IsNullOrEmpty(_textBoxMaxRows.Text) == true)
            {
                rows = _viewItemManager.MaxRows;
            }
            else
            {
                // The KeyPress filter does not stop pasted text, so a failed parse leaves 0 and is
                // then clamped to 1. Digits beyond int range also fail to parse and end up as 1.
                int.TryParse(_textBoxMaxRows.Text, out rows);
                if (rows < 1)
                    rows = 1;

                if (rows > 999)
                    rows = 999;

            }

            if (_viewItemManager.MaxRows != rows && rows != 0)
                _viewItemManager.MaxRows = rows;
            // Writes the clamped value back so the box shows what was actually stored, for example
            // 5000 becomes 999.
            _textBoxMaxRows.Text = rows.ToString();
        }

        private void _textBoxMaxRows_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Control characters below 32, such as backspace, pass through. Every printable
            // character other than a digit is blocked.
            if (e.KeyChar > 31)//allow non-numbers that do not actually produce a character, such as delete+arrows
                if (e.KeyChar < '0' || e.KeyChar > '9')     //otherwise only allow numbers.
                    e.Handled = true;
        }

        private void _dataSourceComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_dataSourceComboBox.SelectedIndex == 1)
            {
                if (_viewItemManager.EventMode == false)
                    _viewItemManager.EventMode = true;
            }
            else if (_dataSourceComboBox.SelectedIndex == 0)
            {
                if (_viewItemManager.EventMode == true)
                    _viewItemManager.EventMode = false;
            }
        }
    }
}
