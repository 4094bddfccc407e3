/*
 * Two-button strip whose Yes and No clicks report DialogResult.Yes and DialogResult.No through
 * RaseOnButtonClicked; the buttons are built in the designer partial.
 */
using System;
using System.Windows.Forms;

namespace VideoOS.Installer.Common
{
    public partial class YesNoUserControl : ButtonsUserControl
    {

        public YesNoUserControl()
        {
            InitializeComponent();
        }

        private void btnYes_Click(object sender, EventArgs e)
        {
            RaseOnButtonClicked(DialogResult.Yes);
        }

        private void btnNo_Click(object sender, EventArgs e)
        {
            RaseOnButtonClicked(DialogResult.No);
        }
    }
}
