/*
 * Wizard page that offers to restore the installer's databases from an upgrade recovery backup,
 * shown only when a restorable backup exists. Before activation, ShouldLoadPage builds the
 * connection list from installer parameters, then hides the page if the install is externally
 * managed, a new server was chosen, or the corporate installer flag is not "true"; otherwise it
 * asks DatabaseBackupRestoreCollection whether a backup can be restored. The restore button reuses
 * that same list after confirmation. UpdateControlsState keeps Next disabled until the restore
 * succeeds or the skip box is checked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

using VideoOS.Installer.Common;
using VideoOS.Installer.Configuration;
using VideoOS.Installer.Interfaces;
using VideoOS.Installer.Logging;
using VideoOS.Installer.Manager;
using VideoOS.Installer.UI.Framework;

using VideoOS.Utilities.Database;

namespace VideoOS.Installer.UI
{
    public class WizardPageDatabaseRestore : WizardPageBase
    {
        /// <summary>
        /// Rebuilt on every OnBeforeActivate call and read by the restore click, so it is null
        /// until the page has been considered for display once.
        /// </summary>
        private List<IDatabaseConnectionInfo> _databaseConnectionInfos;

        private VideoOS.Diagnostics.Logging.ILog _logger;

        public WizardPageDatabaseRestore()
        {
            InitializeComponent();

            _logger = new LoggerWrapper(LogManager.InnerLog);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        void WizardPage_PageActivated(object sender, PageEventArgs e)
        {
            try
            {
                Wizard.ShowNavigationButtons();
                Wizard.NextButton.Show();
                // Sets the Next button text and enabled state; LoadResources does not touch the
                // Next button.
                UpdateControlsState();
                Wizard.CancelButton.Text = Properties.Resources.btn_Cancel;
                LoadResources();

                // When Back and Next share a position, Back moves left by its width plus 2 pixels:
                // Back at X=500 with width 75 moves to X=423.
                if (Wizard.BackButton.Location == Wizard.NextButton.Location)
                {
                    Wizard.BackButton.Location = new Point(Wizard.BackButton.Location.X - Wizard.BackButton.Width - 2, Wizard.BackButton.Location.Y);
                }
            }
            catch (Exception ce)
            {
                // Failures while activating are only logged, so the page stays shown in whatever
                // state it reached.
                _logger.LogError(ce.ToString());
            }
        }

        private void LoadResources()
        {
            labelHeadline.Text = Properties.Resources.DatabaseRestore_Headline;
            labelSubHeading.Text = Properties.Resources.DatabaseRestore_Description;
            restoreBackupButton.Text = Properties.Resources.DatabaseRestore_ButtonRestore_Header;
            
            labelBackupDescriptionHeader.Text = Properties.Resources.DatabaseRestore_BackupDescription_Header;
            
            checkBoxSkipRestore.Text = Properties.Resources.DatabaseRestore_Skip_Header;
            labelCheckBoxSkipDescription.Text = Properties.Resources.DatabaseRestore_Skip_Description;
        }

        public override void ReloadResources(CultureInfo culture)
        {
            base.ReloadResources(culture);
            // Re-applies the page's own localized texts after the base page reloads for the new
            // culture.
            LoadResources();
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public override bool OnBeforeActivate()
        {
            try
            {
                // Any exception from the checks is logged and the page is hidden by returning
                // false.
                return ShouldLoadPage();
            }
            catch (Exception ce)
            {
                _logger.LogError(ce.ToString());
                return false;
            }
        }

        public override bool OnBeforeContinue()
        {
            // Always allows continuing; leaving the page is gated by the Next button's enabled
            // state instead.
            return true;
        }

        private bool ShouldLoadPage()
        {
            // Runs before the parameter checks, so the connection list is refreshed even when the
            // page ends up hidden.
            LoadPrerequisites();

            if (InstallerManager.Instance.Parameters.ContainsKey("IS_EXTERNALLY_MANAGED"))
            {
                return false;
            }

            if (InstallerManager.Instance.Parameters.ContainsKey("InstallNewServerChecked"))
            {
                return false;
            }

            // The flag must be present and equal to "true"; a missing key or any other value hides
            // the page.
            if (!(InstallerManager.Instance.Parameters.ContainsKey("ISCORPORATEINSTALLER") &&
                InstallerManager.Instance.Parameters["ISCORPORATEINSTALLER"] == "true"))
            {
                return false;
            }

            // Uses the same backup affix as RestoreBackup, so the backup checked here is the one
            // restored.
            return DatabaseBackupRestoreCollection.CanRestoreBackup(_databaseConnectionInfos, DatabaseBackupRestoreCollection.WELL_KNOWN_BACKUP_AFFIX, _logger);
        }

        private void RestoreBackupButtonClick(object sender, EventArgs e)
        {
            // Only a Yes answer starts the restore; No leaves the page unchanged.
            if (MessageHelper.ShowInstallerMessageBox(Properties.Resources.DatabaseRestore_ConfirmApply_Header, Properties.Resources.DatabaseRestore_ConfirmApply_Description, InstallerMessageBoxIcon.Question, InstallerMessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                try
                {
                    DatabaseBackupRestoreCollection.RestoreBackup(_databaseConnectionInfos, DatabaseBackupRestoreCollection.WELL_KNOWN_BACKUP_AFFIX, _logger);
                    // Reached only when RestoreBackup returns without throwing; only
                    // DatabaseException is caught and shown, other exceptions propagate.
                    RestoreCompleteUpdateControlState();
                }
                catch (DatabaseException de)
                {
                    _logger.LogError(de.ToString());
                    MessageHelper.ShowInstallerMessageBox(Properties.Resources.DatabaseRestore_Failure_Header, Properties.Resources.DatabaseRestore_Failure_Description, InstallerMessageBoxIcon.Error, InstallerMessageBoxButtons.OK);
                }
            }
        }

        private void LoadPrerequisites()
        {
            bool skipLogServer = false;

            // Scans the whole execute sequence; if several entries share this ID (compared
            // case-insensitively), the last one decides.
            InstallerManager.Instance.InstallerConfig.InstallExecuteSequence.ToList().ForEach(p => {
                if (p.ID.Equals("L8451C4D-72B8-4D83-885D-A74B82F6C997", StringComparison.OrdinalIgnoreCase))
                {
                    // True only when the matching entry's condition is SkipIfAlreadyInstalled;
                    // without a match the flag stays false.
                    skipLogServer = p.Condition == ConditionType.SkipIfAlreadyInstalled;
                }
            });

            LoadConnectionStrings(skipLogServer);
        }

        private void LoadConnectionStrings(bool skipLogServer)
        {
            // A new list replaces any earlier one, always holding the MS, IDP and IM connections,
            // in that order.
            _databaseConnectionInfos = new List<IDatabaseConnectionInfo>()
            {
                new DatabaseConnectionInfo(InstallerManager.Instance.Parameters["SQL_CONNECTION_STRING_MS"]),
                new DatabaseConnectionInfo(InstallerManager.Instance.Parameters["SQL_CONNECTION_STRING_IDP"]),
                new DatabaseConnectionInfo(InstallerManager.Instance.Parameters["SQL_CONNECTION_STRING_IM"])
            };

            // The LOG connection is added only when the matching sequence entry is not
            // SkipIfAlreadyInstalled, so the list holds three or four entries.
            if(!skipLogServer)
            { 
                _databaseConnectionInfos.Add(new DatabaseConnectionInfo(InstallerManager.Instance.Parameters["SQL_CONNECTION_STRING_LOG"]));
            }
        }

        private void checkBoxSkipRestoreCheckedChanged(object sender, EventArgs e)
        {
            UpdateControlsState();
        }

        private void UpdateControlsState()
        {
            // Checked in priority order: a completed restore wins over the skip box, which wins
            // over the default state.
            if (_restoreComplete)
            {
                Wizard.NextButton.Text = Properties.Resources.Welcome_ButtonContinue;
                Wizard.NextButton.Enabled = true;

                restoreBackupButton.Enabled = false;
                // After a restore, the skip box is locked as well, so Next stays enabled with the
                // continue text.
                checkBoxSkipRestore.Enabled = false;

                return;
            }
            else if(checkBoxSkipRestore.Checked)
            {
                Wizard.NextButton.Text = Properties.Resources.btn_Skip;
                Wizard.NextButton.Enabled = true;

                restoreBackupButton.Enabled = false;

                return;
            }

            Wizard.NextButton.Text = Properties.Resources.Welcome_ButtonContinue;
            // Default state: the user must either restore or check skip before Next becomes
            // usable.
            Wizard.NextButton.Enabled = false;

            restoreBackupButton.Enabled = true;
        }

        /// <summary>
        /// Set only after a successful restore and not cleared anywhere in this class.
        /// </summary>
        private bool _restoreComplete;
        private void RestoreCompleteUpdateControlState()
        {
            // Set before UpdateControlsState so the controls switch to the completed state before
            // the success message appears.
            _restoreComplete = true;
            UpdateControlsState();

            MessageHelper.ShowInstallerMessageBox(Properties.Resources.DatabaseRestore_Success_Header, Properties.Resources.DatabaseRestore_Success_Description, InstallerMessageBoxIcon.Information, InstallerMessageBoxButtons.OK);
        }

        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            // The designer code never assigns components, so normally only the base disposal runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        Label labelHeadline;
        Label labelSubHeading;
        Label labelBackupDescriptionHeader;
        Label labelBackupDescriptionContent;

        CheckBox checkBoxSkipRestore;
        Label labelCheckBoxSkipDescription;

        Button restoreBackupButton;

        /// <summary>
        /// Literal texts set below are defaults; LoadResources replaces those of the controls it
        /// sets when the page activates or the culture changes.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "System.Windows.Forms.Control.set_Text(System.String)")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "MeltaLio")]
        private void InitializeComponent()
        {
            this.labelHeadline = new System.Windows.Forms.Label();
            this.labelSubHeading = new System.Windows.Forms.Label();
            this.labelBackupDescriptionHeader = new System.Windows.Forms.Label();
            this.labelBackupDescriptionContent = new System.Windows.Forms.Label();
            this.checkBoxSkipRestore = new System.Windows.Forms.CheckBox();
            this.labelCheckBoxSkipDescription = new System.Windows.Forms.Label();
            this.restoreBackupButton = new System.Windows.Forms.Button();
            this.WizardPage.SuspendLayout();
            this.SuspendLayout();
            //
            // WizardPage
            //
            this.WizardPage.AutoScaleDimensions = new System.Drawing.SizeF(0F, 0F);
            this.WizardPage.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.WizardPage.BackColor = Color.Transparent;
            this.WizardPage.Controls.Add(this.labelHeadline);
            this.WizardPage.Controls.Add(this.labelSubHeading);
            this.WizardPage.Controls.Add(this.restoreBackupButton);
            this.WizardPage.Controls.Add(this.labelBackupDescriptionHeader);
            this.WizardPage.Controls.Add(this.labelBackupDescriptionContent);
            this.WizardPage.Controls.Add(this.checkBoxSkipRestore);
            this.WizardPage.Controls.Add(this.labelCheckBoxSkipDescription);
            this.WizardPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.WizardPage.FinishPage = false;
            this.WizardPage.FlowId = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.WizardPage.Location = new System.Drawing.Point(0, 0);
            this.WizardPage.Name = "WizardPage";
            this.WizardPage.Size = new System.Drawing.Size(634, 492);
            this.WizardPage.TabIndex = 0;
            this.WizardPage.PageActivated += new VideoOS.Installer.UI.Framework.PageEventHandler(this.WizardPage_PageActivated);
            //
            // labelHeadline
            //
            this.labelHeadline.Font = new System.Drawing.Font("Arial", 16F);
            this.labelHeadline.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelHeadline.Location = new System.Drawing.Point(44, 40);
            this.labelHeadline.Name = "labelHeadline";
            this.labelHeadline.Size = new System.Drawing.Size(539, 50);
            this.labelHeadline.Text = "&Restore Database from Upgrade Recovery Backup";
            //
            // labelSubHeading
            //
            this.labelSubHeading.Font = new System.Drawing.Font("Arial", 9.0F);
            this.labelSubHeading.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelSubHeading.Location = new System.Drawing.Point(47, 93);
            this.labelSubHeading.Name = "labelSubHeading";
            this.labelSubHeading.Size = new System.Drawing.Size(524, 46);
            this.labelSubHeading.Text = "An Upgrade Recovery Backup created in a previous execution of the installer has been found. This backup can be used to restore the databases in the description below to their pre-upgrade state.";
            //
            // restoreBackupButton
            //
            this.restoreBackupButton.FlatAppearance.BorderSize = 1;
            this.restoreBackupButton.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
            this.restoreBackupButton.Font = new System.Drawing.Font("Arial", 14.0F);
            this.restoreBackupButton.Location = new System.Drawing.Point(145, 165);
            this.restoreBackupButton.Name = "restoreBackupButton";
            this.restoreBackupButton.Size = new System.Drawing.Size(350, 50);
            this.restoreBackupButton.TabIndex = 1;
            this.restoreBackupButton.Text = "Restore from Backup Now";
            this.restoreBackupButton.UseVisualStyleBackColor = true;
            this.restoreBackupButton.Click += new System.EventHandler(this.RestoreBackupButtonClick);
            //
            // labelBackupDescriptionHeader
            //
            this.labelBackupDescriptionHeader.Font = new System.Drawing.Font("Arial", 9.0F);
            this.labelBackupDescriptionHeader.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelBackupDescriptionHeader.Location = new System.Drawing.Point(70, 250);
            this.labelBackupDescriptionHeader.Name = "labelBackupDescriptionHeader";
            this.labelBackupDescriptionHeader.Size = new System.Drawing.Size(150, 20);
            this.labelBackupDescriptionHeader.Text = "Backup description:";
            //
            // labelBackupDescriptionContent
            //
            this.labelBackupDescriptionContent.Font = new System.Drawing.Font("Arial", 9.0F);
            this.labelBackupDescriptionContent.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelBackupDescriptionContent.Location = new System.Drawing.Point(70, 270);
            this.labelBackupDescriptionContent.Name = "labelBackupDescriptionHeader";
            this.labelBackupDescriptionContent.Size = new System.Drawing.Size(500, 100);
            this.labelBackupDescriptionContent.Text = "Version 24.2 | 2024 August 21 - 15:30:00\r\nDatabases:\r\nDatabase_1 | Database_2 | Database_3 | Database_4\r\n";
            //
            // checkBoxSkipRestore
            //
            this.checkBoxSkipRestore.AutoSize = true;
            this.checkBoxSkipRestore.Checked = false;
            this.checkBoxSkipRestore.Font = new System.Drawing.Font("Arial", 9.0F);
            this.checkBoxSkipRestore.Location = new System.Drawing.Point(47, 370);
            this.checkBoxSkipRestore.Name = "checkBoxSkipRestore";
            this.checkBoxSkipRestore.Size = new System.Drawing.Size(500, 20);
            this.checkBoxSkipRestore.TabIndex = 2;
            this.checkBoxSkipRestore.TabStop = true;
            this.checkBoxSkipRestore.Text = "Skip restore of Upgrade Recovery Backup";
            this.checkBoxSkipRestore.UseVisualStyleBackColor = true;
            this.checkBoxSkipRestore.CheckedChanged += new System.EventHandler(this.checkBoxSkipRestoreCheckedChanged);
            //
            // labelCheckBoxSkipDescription
            //
            this.labelCheckBoxSkipDescription.Font = new System.Drawing.Font("Arial", 9.0F);
            this.labelCheckBoxSkipDescription.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelCheckBoxSkipDescription.Location = new System.Drawing.Point(47, 400);
            this.labelCheckBoxSkipDescription.Name = "labelCheckBoxSkipDescription";
            this.labelCheckBoxSkipDescription.Size = new System.Drawing.Size(500, 30);
            this.labelCheckBoxSkipDescription.Text = "Choose this option if you have your own data recovery plan to restore the system in case of a failure.\r\n";
            //
            // WizardPageDatabaseRestore
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "WizardPageDatabaseRestore";
            this.PageName = "DatabaseRestorePage";
            this.WizardPage.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
