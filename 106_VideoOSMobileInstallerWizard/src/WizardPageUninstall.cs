/*
 * Lays out two check boxes on the wizard page and turns their ticks into the uninstall parameters.
 * CollectParameters reads the boxes only when it is called, so it reports whatever the user last
 * left ticked.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using VideoOS.Installer.UI.Framework;

namespace VideoOS.Mobile.InstallerWizard
{
    /// <summary>
    /// Uninstall page: whether the mobile server's logs and exports are deleted with it
    /// (DELETELOGS, DELETEEXPORTS; both kept unless chosen).
    /// </summary>
    public class WizardPageUninstall : WizardPageBase
    {
        private CheckBox checkBoxDeleteLogs;
        private CheckBox checkBoxDeleteExports;

        public WizardPageUninstall()
        {
            InitializeComponent();
            PageName = WizardPageNames.PageUninstall;
        }

        public override Dictionary<string, string> CollectParameters()
        {
            // bool.ToString gives "True" or "False", so whatever reads these two parameters has to
            // compare against those spellings.
            return new Dictionary<string, string>
            {
                [ParametersKeys.DeleteLogs] = checkBoxDeleteLogs.Checked.ToString(),
                [ParametersKeys.DeleteExports] = checkBoxDeleteExports.Checked.ToString()
            };
        }

        private void InitializeComponent()
        {
            this.checkBoxDeleteLogs = new CheckBox();
            this.checkBoxDeleteExports = new CheckBox();
            this.WizardPage.SuspendLayout();
            this.SuspendLayout();
            this.checkBoxDeleteLogs.AutoSize = true;
            this.checkBoxDeleteLogs.Location = new System.Drawing.Point(20, 20);
            this.checkBoxDeleteLogs.Name = "checkBoxDeleteLogs";
            this.checkBoxDeleteLogs.Text = "Delete the mobile server's log files";
            this.checkBoxDeleteExports.AutoSize = true;
            this.checkBoxDeleteExports.Location = new System.Drawing.Point(20, 50);
            this.checkBoxDeleteExports.Name = "checkBoxDeleteExports";
            this.checkBoxDeleteExports.Text = "Delete the mobile server's exports";
            this.WizardPage.Controls.Add(this.checkBoxDeleteLogs);
            this.WizardPage.Controls.Add(this.checkBoxDeleteExports);
            this.WizardPage.Name = "WizardPage";
            this.Name = "WizardPageUninstall";
            this.WizardPage.ResumeLayout(false);
            this.WizardPage.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
