using System;
using System.Windows.Forms;

namespace VideoOS.Administration.AddIn.ClientProfileAddIn.Plugin
{
    /// <summary>
    /// The UI dialog to set a new value to the encryption key setting
    /// </summary>
    public partial class DialogKey: Form
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public DialogKey()
        {
            InitializeComponent();
            txtKey.Focus();
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            // Setting DialogResult on a modal form closes it and becomes the return value of
            // ShowDialog.
            DialogResult = DialogResult.OK;
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            // Checked means masked. The designer starts the box checked, so the key is hidden by
            // default.
            txtKey.UseSystemPasswordChar = checkBox1.Checked;
        }

        /// <summary>
        /// Property with the key
        /// </summary>
        public string Key
        {
            get { return txtKey.Text; }
            // Null and empty both become an empty string, so the text box never holds null.
            set { txtKey.Text = ((!string.IsNullOrEmpty(value)) ? value : string.Empty); }
        }
    }
}
