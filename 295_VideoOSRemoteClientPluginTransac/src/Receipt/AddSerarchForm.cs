/*
 * Modal editor for one search pattern. The SearchPattern getter builds an object from the
 * controls, and the setter copies a pattern into them. OK closes with DialogResult.OK, and it is
 * enabled only when both the name and the find text are non-empty.
 */
using System;
using System.Windows.Forms;

namespace VideoOS.RemoteClient.Plugin.Transact.Base.Receipt
{
    /// <summary>
    /// Add new SearchPattern form
    /// </summary>
    public partial class AddSerarchForm : VideoOS.RemoteClient.Application.UI.Common.RemoteClientDialogFormBase
    {
        /// <summary>
        /// Creates new instance
        /// </summary>
        public AddSerarchForm()
        {
            InitializeComponent();
            _useSearchMethodComboBox.SelectedIndex = 0;
            // Default type 2, which MultipleSearchSetup displays as Important.
            _typeComboBox.SelectedIndex = 2;
        }

        internal SearchPattern SearchPattern
        {
            get
            {
                // Each read returns a new object, so editing never changes the instance passed to
                // the setter. The method combo index is cast straight to SearchTypes, so item
                // order must match the enum.
                return new SearchPattern(_nameTextBox.Text, _typeComboBox.SelectedIndex, _findTextBox.Text, (SearchPattern.SearchTypes)_useSearchMethodComboBox.SelectedIndex, _caseSensetiveCheckBox.Checked);
            }
            set
            {
                _nameTextBox.Text = value.Name;
                _findTextBox.Text = value.Pattern;
                _useSearchMethodComboBox.SelectedIndex = (int)value.SearchType;
                _caseSensetiveCheckBox.Checked = value.CaseSensetive;
                _typeComboBox.SelectedIndex = value.Type;
            }
        }

        private void _findTextBox_TextChanged(object sender, EventArgs e)
        {
            // Handles TextChanged for both text boxes.
            _okButton.Enabled = _findTextBox.Text.Length > 0 && _nameTextBox.Text.Length > 0;
        }

        private void _okButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void AddSerarchForm_Load(object sender, EventArgs e)
        {

        }
    }
}
