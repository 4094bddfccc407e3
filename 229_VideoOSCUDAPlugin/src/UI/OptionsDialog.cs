/*
 * Tools->Options page with one checkbox for enabling the plug-in, plus a warning shown while the
 * box is checked and the license has no public key.
 */
using VideoOS.Platform.Admin;
using VideoOS.CUDAPlugin.CUDAComm;

using System;
using System.Windows.Forms;

namespace VideoOS.CUDAPlugin.UI
{
    public partial class OptionsDialog : ToolsOptionsDialogUserControl
    {
        private EnvironmentProvider _environmentProvider;

        public OptionsDialog()
        {
            InitializeComponent();
            // Owns its own logger and provider, used only to read the public key.
            var logger = new Logger();
            _environmentProvider = new EnvironmentProvider(logger);
        }

        public void FillContent(bool enabled)
        {
            enableCUDACheckBox.Checked = enabled;
            UpdateWarningVisibility();
        }

        private void UpdateWarningVisibility()
        {
            // The warning needs both conditions; e.g. a checked box with a non-empty key hides it.
            // The key is decoded afresh on each access.
            bool visible = (_environmentProvider.CUDAPublicKey == null || _environmentProvider.CUDAPublicKey.Length == 0) && enableCUDACheckBox.Checked;
            panelWarning.Visible = visible;
            labelWarning.Visible = visible;
        }

        public bool CUDAEnabled => enableCUDACheckBox.Checked;

        private void OptionsDialog_Load(object sender, EventArgs e)
        {
            Dock = DockStyle.Fill;
        }

        private void enableCUDACheckBox_CheckedChanged(object sender, EventArgs e)
        {
            UpdateWarningVisibility();
        }
    }
}
