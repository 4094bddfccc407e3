/*
 * A dialog for choosing the export folder and what to do with old exports. Callers set and read
 * SelectedPath and read OldExports, which is the combo box index cast to OldFilesConfig, so the
 * combo items must stay in that enum's order. A PathValidator checks the path when the text box
 * loses focus and again on OK, and gets a callback that names the field.
 */
using System;
using System.Windows.Forms;
using VideoOS.Mobile.Administrator.Properties;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;

namespace VideoOS.Mobile.Administrator.Admin.Mobile.Exports
{
    public partial class ExportsLocationForm : Form
    {
        private PathValidator _pathValidator;

        public ExportsLocationForm(bool changeExportPathEnabled)
        {
            InitializeComponent();

            btnExportPath.Enabled = changeExportPathEnabled;
            // Only when path changes are disabled does the warning label become visible and get
            // its explanatory tooltip.
            if (!changeExportPathEnabled)
            {
                warningLabel.Visible = !changeExportPathEnabled;
                var tooltip = new ToolTip();
                tooltip.SetToolTip(warningLabel, Resources.ExportsUserControl_ChangeExportFolderPath_Tooltip);
            }

            // Index 0 is the first OldFilesConfig value and is the default choice.
            cbOldExports.SelectedIndex = 0;

            _pathValidator = new PathValidator(GetPathFieldName);
        }

        /// <summary>
        /// Only the folder text box has a name; any other box gets an empty string.
        /// </summary>
        private string GetPathFieldName(TextBox tBox)
        {
            if (tBox == tbFolderPath)
            {
                return lcFolderPath.Text;
            }
            return string.Empty;
        }

        public string SelectedPath
        {
            get { return tbFolderPath.Text; }
            set { tbFolderPath.Text = value; }
        }

        public OldFilesConfig OldExports
        {
            get { return (OldFilesConfig)cbOldExports.SelectedIndex; }
        }

        private void btnExportPath_Click(object sender, EventArgs e)
        {
            // The browser opens at the current path; cancelling leaves the text box unchanged.
            var fbd = new FolderBrowserDialog
            {
                SelectedPath = tbFolderPath.Text
            };
            if (fbd.ShowDialog() == DialogResult.OK)
            {
                tbFolderPath.Text = fbd.SelectedPath;
            }
        }

        /// <summary>
        /// The button's DialogResult already closes the dialog with OK; this confirms that
        /// result when the path is valid and keeps the dialog open otherwise.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (_pathValidator.PathFieldValidating(tbFolderPath))
            {
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                this.DialogResult = DialogResult.None;
            }
        }

        private void tbFolderPath_Enter(object sender, System.EventArgs e)
        {
            _pathValidator.PathFieldEnter(sender);
        }

        private void tbFolderPath_Leave(object sender, System.EventArgs e)
        {
            // The validation result is not used here; only the OK button acts on it.
            _pathValidator.PathFieldValidating(sender);
        }
    }
}
