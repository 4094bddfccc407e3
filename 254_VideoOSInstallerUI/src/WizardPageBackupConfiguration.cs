/*
 * Shows a wizard page where the user can choose to back up the configuration, and runs that backup
 * when Next is pressed. Changes to the checkbox and the path text box go through SetControlsState
 * and ValidateEnableNextButton, which decide which inputs are enabled and whether Next is allowed.
 * OnBeforeContinue builds credentials from GlobalData, resolves the server proxy URI and hands
 * both to StartBackupProcess, which shows DialogBackup modally. An OK result sets a static flag
 * that locks the inputs and makes later continues skip the backup.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Net;
using System.Windows.Forms;
using VideoOS.Diagnostics.Logging;
using VideoOS.Installer.Common;
using VideoOS.Installer.Common.Utilities;
using VideoOS.Installer.Logging;
using VideoOS.Installer.UI.Framework;
using VideoOS.Installer.UI.Framework.Backup;
using VideoOS.Installer.UI.Properties;

namespace VideoOS.Installer.UI
{
    public partial class WizardPageBackupConfiguration : WizardPageBase
    {
        /// <summary>
        /// Because this is static, a successful backup stays recorded for every instance of this
        /// page for the rest of the process. It is set to true only in StartBackupProcess, and only
        /// when the dialog returns OK.
        /// </summary>
        private static bool _backupConfigCompleted;

        /// <summary>
        /// Stays null until WizardPage_PageActivated assigns it from Page.Parent.
        /// ValidateEnableNextButton dereferences it, so calls made before activation depend on
        /// _isInitializing to stay out.
        /// </summary>
        private Wizard _wizard;
        /// <summary>
        /// InitializeComponent sets Checked = true, which raises CheckedChanged and reaches
        /// ValidateEnableNextButton while _wizard is still null. This flag makes that call skip the
        /// Next update until the constructor finishes.
        /// </summary>
        private readonly bool _isInitializing = true;

        public WizardPageBackupConfiguration()
        {
            InitializeComponent();
            // Makes the path text box and Browse button match the checkbox's default checked
            // state; the Next update is still suppressed at this point.
            SetControlsState();
            LoadResources();
            _isInitializing = false;
        }

        /// <summary>
        /// Culture changes re-run LoadResources after the base reload, so every caption switches to
        /// the new language.
        /// </summary>
        public override void ReloadResources(CultureInfo culture)
        {
            base.ReloadResources(culture);

            LoadResources();
        }

        private void LoadResources()
        {
            checkBoxCreateConfigurationBackup.Text = Resources.CheckBox_CreateConfigurationBackup;
            buttonBrowseConfigurationBackupFolder.Text = Resources.ButtonBrowse;
            folderBrowserConfigurationBackup.Description = Resources.FolderBrowseDialog_Description;
            labelHeadline.Text = Resources.BackupConfiguration_Headline;
            labelSubHeading.Text = Resources.BackupConfiguration_Subheadline;
            labelBackupFolder.Text = Resources.BackupConfiguration_FolderLocation;
        }

        /// <summary>
        /// Until a backup has completed, the path controls follow the checkbox. Once it has
        /// completed, all three controls are locked, so the backup cannot be configured again. In
        /// both cases Next is re-evaluated afterwards.
        /// </summary>
        private void SetControlsState()
        {
            if (!_backupConfigCompleted)
            {
                textBoxConfigurationBackupLocation.Enabled = checkBoxCreateConfigurationBackup.Checked;
                buttonBrowseConfigurationBackupFolder.Enabled = checkBoxCreateConfigurationBackup.Checked;
            }
            else
            {
                checkBoxCreateConfigurationBackup.Enabled = false;
                textBoxConfigurationBackupLocation.Enabled = false;
                buttonBrowseConfigurationBackupFolder.Enabled = false;
            }

            ValidateEnableNextButton();
        }

        private void ValidateEnableNextButton()
        {
            // Next is enabled when the checkbox is unchecked, whatever the path text says. When it
            // is checked, the path must pass IsValidPath and also exist as a directory, so an
            // existing "C:\Backup" enables Next and a path that does not exist disables it.
            if (!_isInitializing)
                _wizard.NextEnabled = !checkBoxCreateConfigurationBackup.Checked 
                                    || (checkBoxCreateConfigurationBackup.Checked
                                        && CommonHelper.IsValidPath(textBoxConfigurationBackupLocation.Text)
                                        && System.IO.Directory.Exists(textBoxConfigurationBackupLocation.Text));
        }

        private void buttonBrowseConfigurationBackupFolder_Click(object sender, EventArgs e)
        {
            if (folderBrowserConfigurationBackup.ShowDialog() == DialogResult.OK)
            {
                // Setting Text raises TextChanged, and that handler revalidates the Next button.
                textBoxConfigurationBackupLocation.Text = folderBrowserConfigurationBackup.SelectedPath;
            }
        }

        private void checkBoxCreateConfigurationBackup_CheckedChanged(object sender, EventArgs e)
        {
            SetControlsState();
        }

        private void textBoxConfigurationBackupLocation_TextChanged(object sender, EventArgs e)
        {
            ValidateEnableNextButton();
        }

        public override bool OnBeforeActivateOnPrevious()
        {
            SetControlsStateBeforeActivate();

            return true;
        }

        public override bool OnBeforeActivate(Dictionary<string, string> parameters)
        {
            SetControlsStateBeforeActivate();
            
            return true;
        }

        /// <summary>
        /// This runs on both forward and backward arrival. If no backup has completed, only the
        /// checkbox is re-enabled; the path controls keep whatever state SetControlsState last gave
        /// them.
        /// </summary>
        private void SetControlsStateBeforeActivate()
        {
            if (_backupConfigCompleted)
            {
                checkBoxCreateConfigurationBackup.Enabled = false;
                textBoxConfigurationBackupLocation.Enabled = false;
                buttonBrowseConfigurationBackupFolder.Enabled = false;
            }
            else
                checkBoxCreateConfigurationBackup.Enabled = true;
        }

        private void WizardPage_PageActivated(object sender, PageEventArgs e)
        {
            // The "as" cast leaves _wizard null if the parent is not a Wizard.
            _wizard = Page.Parent as Wizard;
            Wizard.NextButton.Show();
            Wizard.CancelButton.Text = Resources.btn_Cancel;
            // When Back sits exactly on top of Next, Back is moved left by its own width plus 2
            // pixels. For example, Back at X=500 with width 75 moves to X=423.
            if (Wizard.BackButton.Location == Wizard.NextButton.Location)
            {
                Wizard.BackButton.Location = new Point(Wizard.BackButton.Location.X - Wizard.BackButton.Width - 2,
                    Wizard.BackButton.Location.Y);
            }

            ValidateEnableNextButton();
        }

        public override bool OnBeforeContinue()
        {
            // Once a backup has completed, continuing needs no further work.
            if (_backupConfigCompleted)
            {
                return true;
            }

            if (checkBoxCreateConfigurationBackup.Checked)
            {
                string destination = textBoxConfigurationBackupLocation.Text;

                NetworkCredential credential = null;
                // If the USERACCOUNT flag is set, the service account and password are taken from
                // GlobalData; a missing key leaves that string null. Otherwise the process's
                // default credentials are used.
                if (GlobalData.GetValueAsBoolean("USERACCOUNT"))
                {
                    GlobalData.TryGetValue("SERVICEACCOUNT", out string serviceAccount);
                    GlobalData.TryGetValue("INTERNALPASSWORD", out string password);
                    credential = new NetworkCredential(serviceAccount, password);
                }
                else
                {
                    credential = (NetworkCredential)CredentialCache.DefaultCredentials;
                }

                // Only ArgumentException, InvalidOperationException and UriFormatException are caught
                // and logged; the page still returns true, so a failed or cancelled backup does not
                // stop the wizard from moving on.
                if (!_backupConfigCompleted)
                {
                    // The logger is declared outside the try so the catch blocks can use it. It
                    // stays null if LoggerWrapper throws, which is why the catches use "?.". The
                    // ArgumentNullException thrown by StartBackupProcess is an ArgumentException,
                    // so it lands in the first catch.
                    ILog logger = null;
                    try
                    {
                        logger = new LoggerWrapper(Installer.Logging.LogManager.InnerLog);

                        // Building the Uri can throw UriFormatException, which the third catch
                        // handles.
                        var serverUri = GetServerProxyServiceUri();

                        StartBackupProcess(destination, serverUri, credential, logger);
                    }
                    catch (ArgumentException ex)
                    {
                        logger?.LogError("An argument error has occurred on {0}: {1}", nameof(StartBackupProcess), ex);
                    }
                    catch (InvalidOperationException ex)
                    {
                        logger?.LogError("An invalid operation error has occurred on {0}: {1}", nameof(StartBackupProcess), ex);
                    }
                    catch (UriFormatException ex)
                    {
                        logger?.LogError("An invalid server address error has occurred on {0}: {1}", nameof(StartBackupProcess), ex);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// StartBackupProcess checks every argument before opening the dialog. If the dialog ends
        /// with any result other than OK, the flag stays false, so the next Next press with the box
        /// checked shows the backup dialog again.
        /// </summary>
        private static void StartBackupProcess(string destination, Uri serverProxyServiceUri, NetworkCredential credential, ILog logger)
        {
            if (destination == null || string.IsNullOrWhiteSpace(destination))
            {
                throw new ArgumentException($"{nameof(StartBackupProcess)} was called with invalid parameter.", nameof(destination));
            }
            else if (serverProxyServiceUri == null)
            {
                throw new ArgumentNullException(nameof(serverProxyServiceUri), $"{nameof(StartBackupProcess)} was called with invalid parameter.");
            }
            else if (credential == null)
            {
                throw new ArgumentNullException(nameof(credential), $"{nameof(StartBackupProcess)} was called with invalid parameter.");
            }
            else if (logger == null)
            {
                throw new ArgumentNullException(nameof(logger), $"{nameof(StartBackupProcess)} was called with invalid parameter.");
            }
            else
            {
                // The using block disposes the dialog once ShowDialog returns and its result has
                // been read.
                using (var backupDialog = new DialogBackup())
                {
                    backupDialog.Init(destination, serverProxyServiceUri, credential, logger);

                    backupDialog.ShowDialog();
                    if (backupDialog.DialogResult == DialogResult.OK)
                    {
                        _backupConfigCompleted = true;
                        logger.LogInfo("Configuration backup finished successfully.");
                    }
                }
            }
        }

        private static Uri GetServerProxyServiceUri()
        {
            if (!GlobalData.TryGetValue("MANAGEMENTSERVERURI", out string managementServerUri))
            {
                GlobalData.TryGetValue("MANAGEMENTAPPNAME", out string managementAppName);
                return new Uri($"{managementAppName.TrimEnd('/')}/ManagementServer/ServerProxyService.svc");
            }
            else
            {
                return new Uri($"{managementServerUri.TrimEnd('/')}/ManagementServer/ServerProxyServiceOAuth.svc");
            }
        }
    }
}
