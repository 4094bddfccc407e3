/*
 * The installer wizard's welcome step, where the user either starts a trial install or enters a
 * license file path or license key. The constructor sets the label text from the license type and
 * hides the trial button when configuration disables trial mode. Each time the page is activated,
 * it looks up a license location from configuration or the registry and fills the text box with it
 * if that location passes the license check. Continue checks for existing systems, runs the
 * license check on the typed text and advances the wizard; the trial button writes trial flags
 * into shared installer state and advances. CollectParameters later reports "trial" or the
 * accepted license path into GlobalData.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using VideoOS.Installer.Configuration;
using VideoOS.Installer.Common;
using VideoOS.Installer.Common.Utilities;
using VideoOS.Installer.Interfaces;
using VideoOS.Installer.Logging;
using VideoOS.Installer.Manager;
using VideoOS.Installer.UI.ErrorHandling;
using VideoOS.Installer.UI.Framework;

namespace VideoOS.Installer.UI
{
    /// <summary>
    /// Surveillance Installer wizard page for Welcome
    /// </summary>
    public partial class WizardPageWelcome : WizardPageBase
    {
        /// <summary>
        /// Compared with "LicenseKey" and "LicenseFile" and passed to every RunCheckLicense call;
        /// stays null when the parameterless constructor is used.
        /// </summary>
        private string _licenseType;
        /// <summary>
        /// Set only after Continue's license check succeeds, so it is still null on the trial path.
        /// </summary>
        private string _licenseFile;

        public WizardPageWelcome()
        {
            InitializeComponent();
        }

        public WizardPageWelcome(string licenseType, ILicenseProvider licenseProvider)
        {
            InitializeComponent();

            _licenseType = licenseType;

            // The label changes only when both arguments are non-null; any other license type
            // string keeps the designer's label text.
            if (licenseType != null && licenseProvider != null)
            {
                if (_licenseType == "LicenseKey")
                {
                    // A license key is typed in directly, so there is no file to browse for.
                    buttonBrowseForLicenseFile.Hide();
                    labelLicenseFileLocation.Text = string.Format(Properties.Resources.Welcome_LabelLicenseKey);
                }
                else if (_licenseType == "LicenseFile")
                    labelLicenseFileLocation.Text = string.Format(Properties.Resources.Welcome_LabelLicenseFileLocation);
            }

            // The activation label is shown only when the configured provider has a non-empty
            // upgrade code. Each link in the chain is null-checked first, so a missing provider or
            // license info simply hides the label.
            labelActivation.Visible = InstallerManager.Instance.InstallerConfig.LicenseProvider != null
                                      && InstallerManager.Instance.InstallerConfig.LicenseProvider.LicenseInfo != null
                                      && InstallerManager.Instance.InstallerConfig.LicenseProvider.LicenseInfo.LicUpgrade != null
                                      && !string.IsNullOrEmpty(InstallerManager.Instance.InstallerConfig.LicenseProvider.LicenseInfo.LicUpgrade.UpgradeCode);
            // With mnemonics off, an ampersand in the product name is drawn as itself and does not
            // mark an access key.
            labelHeadline.UseMnemonic = false;
            labelSubHeading.UseMnemonic = false;

            LoadResources();
        }

        private void LoadResources()
        {
            // A missing WelcomePageSetup counts as trial mode being allowed.
            if (InstallerManager.Instance.InstallerConfig.InstallerSettings.WelcomePageSetup != null &&
                InstallerManager.Instance.InstallerConfig.InstallerSettings.WelcomePageSetup.DisableTrialMode)
            {
                labelHeadline.Text = Properties.Resources.Welcome_LabelHeadLine2;
                labelSubHeading.Text = Properties.Resources.Welcome_LabelSubHeading2;
                // LoadResources only ever hides this button, so calling it again never shows the
                // button.
                buttonInstallTrialVersion.Hide();
            }
            else
            {
                labelHeadline.Text = string.Format(Properties.Resources.Welcome_LabelHeadLine, VersionFormat.GetProductName());
                labelSubHeading.Text = string.Format(Properties.Resources.Welcome_LabelSubHeading, VersionFormat.GetProductName());
            }

            buttonContinue.Text = Properties.Resources.Welcome_ButtonContinue;
            buttonInstallTrialVersion.Text = string.Format(Properties.Resources.Welcome_ButtonInstallTrial);
            buttonBrowseForLicenseFile.Text = Properties.Resources.ButtonBrowse;
        }

        /// <summary>
        /// Reloads the resources using the specified culture.
        /// </summary>
        /// <param name="culture">The culture.</param>
        public override void ReloadResources(System.Globalization.CultureInfo culture)
        {
            // LoadResources runs after the base reload so the headline, sub-heading and button
            // texts are set again for the new culture.
            base.ReloadResources(culture);

            LoadResources();
        }

        /// <summary>
        /// Used to display audit information on the summary page.
        /// </summary>
        /// <returns></returns>
        public override Dictionary<string, string> CollectParameters()
        {
            var resultDict = new Dictionary<string, string>();

            // The trial flag is set by the trial button and also by wizardPage_ShowFromNext.
            if (InstallerManager.Instance.InstallInfo.IsTrialVersion)
            {
                resultDict["LICENSE"] = "trial";
            }
            else
            {
                // _licenseFile can be null here; Dictionary accepts null values.
                resultDict.Add("LICENSE", _licenseFile);
            }

            // The chosen value is copied into GlobalData under the same key so it can be read
            // outside this page.
            GlobalData.SetValue("LICENSE", resultDict["LICENSE"], "WizardPageWelcom.CollectParameters()");
            return resultDict;
        }

        private void buttonInstallTrialVersion_Click(object sender, EventArgs e)
        {
            try
            {
                // A false result stops the trial path. If the call throws, the error is logged and
                // shown, and trial setup still continues below.
                if (!ExistingSystemHelper.CheckExistingSystems(true))
                    return;
            }
            catch (Exception ex)
            {
                LogManager.Write(ex.TypeAndMessage(), System.Diagnostics.TraceEventType.Error);
                ErrorInfo.SetErrorInfo(Properties.Resources.ErrorMessage_ExistingSystemsExistCaption, ex.Message, null, null, false);
                ErrorHandler.ShowError();
            }

            // trial mode
            InstallerManager.Instance.Parameters["PRODUCT-SKU"] = "trial";
            // The trial SKU is recorded both in the manager's parameters and in GlobalData.
            GlobalData.SetValue("PRODUCT-SKU", "trial", "RunCheckLicense()");

            InstallerManager.Instance.InstallInfo.IsTrialVersion = true;

            Next();
        }

        private void Next()
        {
            // If no OnButtonNext handler is assigned, the page does not advance.
            if (Wizard.OnButtonNext != null)
            {
                Wizard.OnButtonNext(Wizard);
            }
        }

        /// <summary>
        /// The navigation panel stays hidden because this page supplies its own action buttons.
        /// </summary>
        private void wizardPage_ShowFromBack(object sender, EventArgs e)
        {
            (Page.Parent as Wizard).NavigationPanel.Hide();
        }

        private void wizardPage_ShowFromNext(object sender, EventArgs e)
        {
            (Page.Parent as Wizard).NavigationPanel.Hide();
            // Showing the page when moving forward marks the install as trial in the shared
            // install info, which CollectParameters reads.
            InstallerManager.Instance.InstallInfo.IsTrialVersion = true;
        }

        private void buttonContinue_Click(object sender, EventArgs e)
        {
            try
            {
                // On a false result, the host form is closed and no license check runs. If
                // Wizard.Parent is missing or is not a Form, execution falls through to the
                // license check.
                if (!ExistingSystemHelper.CheckExistingSystems(false))
                {
                    if (Wizard.Parent != null)
                    {
                        Form form = Wizard.Parent as Form;
                        if (form != null)
                        {
                            // This flag is cleared before Close is called.
                            InstallerManager.Instance.FormShowConfirmClosing = false;
                            form.Close();
                            return;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Unlike the trial path, an exception here stops the Continue action.
                ErrorInfo.SetErrorInfo(Properties.Resources.ErrorMessage_ExistingSystemsExistCaption, ex.Message, null, null, false);
                ErrorHandler.ShowError();
                LogManager.Write(ex.TypeAndMessage(), System.Diagnostics.TraceEventType.Error);
                return;
            }

            try
            {
                // A rejected license is signalled by LicenseCheckException. Its type and message
                // are shown in a message box and the user stays on this page.
                InstallerManager.Instance.RunCheckLicense(textBoxLicenseFileLocation.Text, _licenseType, Wizard);
            }
            catch (LicenseCheckException lex)
            {
                MessageHelper.ShowInstallerMessageBox(lex.LicenseType, lex.LicenseMessage, InstallerMessageBoxIcon.Error);
                return;
            }

            // The path is stored only once the check has passed, ready for CollectParameters.
            _licenseFile = textBoxLicenseFileLocation.Text;

            Next();
            // The panel is shown again after advancing because this page hides it while it is
            // displayed.
            Wizard.NavigationPanel.Show();
        }

        private void buttonBrowseForLicenseFile_Click(object sender, EventArgs e)
        {
            FileDialog fileDialog = new OpenFileDialog();
            // The dialog lists only files with the .lic extension.
            fileDialog.Filter = string.Format("Licence (*.lic) |*.lic");

            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                // The path is copied only on OK with a non-empty name; that raises TextChanged and
                // enables Continue.
                if (!string.IsNullOrEmpty(fileDialog.FileName))
                {
                    textBoxLicenseFileLocation.Text = fileDialog.FileName;
                }
            }
        }

        private void WizardPageWelcome_Load(object sender, EventArgs e)
        {
            // The navigation panel is hidden on load as well as when the page is shown from either
            // direction.
            Wizard.NavigationPanel.Hide();
        }

        /// <summary>
        /// The location is resolved in this order: the configured registry value or file path, then
        /// the manager's registry lookup. The result is used only if the license check accepts it.
        /// </summary>
        private void LookUpLicense()
        {
            string licenseFileLocation = null;
            if (InstallerManager.Instance.InstallerConfig.LicenseProvider != null && InstallerManager.Instance.InstallerConfig.LicenseProvider.LicenseInfo != null && InstallerManager.Instance.InstallerConfig.LicenseProvider.LicenseInfo.LicenseLocation != null)
            {
                LicenseLocationType licLoc = InstallerManager.Instance.InstallerConfig.LicenseProvider.LicenseInfo.LicenseLocation;
                // For the registry type, the value named Name is read under Path through
                // RegistryKeyHelper. An empty Path or Name, or any exception, is only logged and
                // leaves the location null.
                if (licLoc.Type == LicenseLocationTypeType.Registry)
                {
                    try
                    {
                        if (String.IsNullOrEmpty(licLoc.Path))
                        {
                            LogManager.Write("Path in license info is empty");
                        }
                        else
                        {
                            if (String.IsNullOrEmpty(licLoc.Name))
                            {
                                LogManager.Write("Name in license info is empty");
                            }
                            else
                            {
                                licenseFileLocation = RegistryKeyHelper.GetLocalMachineValue(licLoc.Path, licLoc.Name);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LogManager.Write(ex);
                    }
                }
                else if (licLoc.Type == LicenseLocationTypeType.File)
                {
                    if (String.IsNullOrEmpty(licLoc.Path))
                    {
                        LogManager.Write("Path in license info is empty");
                    }
                    else
                    {
                        if (String.IsNullOrEmpty(licLoc.Name))
                        {
                            LogManager.Write("Name in license info is empty");
                        }
                        else
                        {
                            // For the file type, Path and Name are joined; for example, Path "dir"
                            // and Name "x.lic" give "dir\x.lic". No exception handling surrounds
                            // this branch.
                            licenseFileLocation = System.IO.Path.Combine(licLoc.Path, licLoc.Name);
                        }
                    }
                }
            }

            // Runs when configuration gave no location or gave one that resolved to an empty
            // string.
            if (String.IsNullOrEmpty(licenseFileLocation))
            {
                licenseFileLocation = InstallerManager.Instance.LookupLicenseRegistryEntry();
            }

            if (!String.IsNullOrEmpty(licenseFileLocation))
            {
                try
                {
                    // A null wizard is passed for this background check. A LicenseCheckException
                    // is swallowed and the text box is left unchanged, so only a location that
                    // passes is prefilled.
                    InstallerManager.Instance.RunCheckLicense(licenseFileLocation, _licenseType, null);
                    textBoxLicenseFileLocation.Text = licenseFileLocation;
                }
                catch (LicenseCheckException)
                {
                }
            }
        }

        private void textBoxLicenseFileLocation_TextChanged(object sender, EventArgs e)
        {
            // Any non-empty text, even whitespace, enables Continue; validation is left to
            // RunCheckLicense.
            if (textBoxLicenseFileLocation.Text.Length > 0)
            {
                buttonContinue.Enabled = true;
            }
            else
            {
                buttonContinue.Enabled = false;
            }
        }

        private void WizardPage_PageActivated(object sender, PageEventArgs e)
        {
            // The lookup runs on every activation, so returning to this page can overwrite text
            // the user typed.
            LookUpLicense();
        }
    }
}
