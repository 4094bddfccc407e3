/*
 * Wizard page that lets the user create a new database or reuse an existing one, keeping or
 * overwriting its data, and turns that choice into installer settings. SetParameters fills both
 * name boxes from an SQL connection string in InstallerManager parameters and selects a radio
 * button. Radio and text events then re-validate the selected name and toggle the wizard's Next
 * button. CollectParameters returns the choice as a dictionary, and OnBeforeContinue writes the
 * same values to GlobalData and asks for confirmation before an overwrite. Both rebuild connection
 * strings from an existing string's server plus the typed name: corporate installs get five by
 * convention, others only the log string.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using VideoOS.Installer.UI.Framework;
using VideoOS.Installer.UI.Properties;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Installer.Common.Utilities;
using VideoOS.Installer.Common;
using VideoOS.Installer.Manager;
using VideoOS.Utilities.Database;
using System.ComponentModel;

namespace VideoOS.Installer.UI
{
    /// <summary>
    /// Wizard page for choosing between a new and an existing database
    /// </summary>
    public class WizardPageDatabaseExistingType : WizardPageBase
    {
        /// <summary>
        /// Parent wizard, cached when the page is activated and used only to toggle NextEnabled; it
        /// stays null until the first activation.
        /// </summary>
        private Wizard _wizard;
        private IContainer components;
        /// <summary>
        /// True while the constructor runs, so SetControlsState and CheckEnteredText skip the
        /// wizard, which is not yet known; the constructor clears it as its last step.
        /// </summary>
        private readonly bool _isInitializing = true;

        private Label labelKeepExistingDB;
        private RadioButton radioButtonUseExistingBD;
        private RadioButton radioButtonCreateNewDB;
        private TextBox textBoxNewDBName;
        private Label labelHeadline;
        private Label labelSubHeading;
        private Label labeNewDBName;
        private Label labelExiatingDBName;
        private RadioButton radioButtonOverwriteExistData;
        /// <summary>
        /// The keep and overwrite radios sit inside panel1, so WinForms treats them as a radio
        /// group separate from the create and use-existing radios.
        /// </summary>
        private RadioButton radioButtonKeepExistdata;
        private Panel panel1;
        private TextBox textBoxExisnDbName;

        #region Public methods

        /// <summary>
        /// Initializes a new instance of the <see cref="WizardPageDatabaseExistingType"/> class.
        /// </summary>
        public WizardPageDatabaseExistingType()
        {
            // Must run first because it creates every control the later calls touch; the designer
            // checks create-new, so the existing-database controls start disabled.
            InitializeComponent();

            // Since _isInitializing is still true, this call only sets Enabled flags and leaves
            // Next alone.
            SetControlsState();
            // Replaces the designer's fixed texts with localized strings from Resources.
            LoadResources();

            _isInitializing = false;
        }

        /// <summary>
        /// Loads the resources.
        /// </summary>
        private void LoadResources()
        {
            labelHeadline.Text = Resources.DatabaseExistType_HeadLine;
            labelSubHeading.Text = Resources.DatabaseExistType_SubLine;
            radioButtonCreateNewDB.Text = Resources.DatabaseExistType_CreateNewdb;
            labeNewDBName.Text = Resources.DatabaseExistType_DatabaseName;
            // Both name labels share one resource string.
            labelExiatingDBName.Text = Resources.DatabaseExistType_DatabaseName;
            radioButtonUseExistingBD.Text = Resources.DatabaseExistType_UseExistDb;
            labelKeepExistingDB.Text = Resources.DatabaseExistType_UseExistOptions;
            radioButtonKeepExistdata.Text = Resources.DatabaseExistType_ExistDataKeep;
            radioButtonOverwriteExistData.Text = Resources.DatabaseExistType_ExistDataOverwrite;
        }

        /// <summary>
        /// Reload the resource.
        /// </summary>
        /// <param name="culture">The culture.</param>
        public override void ReloadResources(System.Globalization.CultureInfo culture)
        {
            base.ReloadResources(culture);

            // Reapplies the localized texts after the base reload, so the page follows a culture
            // change.
            LoadResources();
        }

        /// <summary>
        /// Handles the CheckedChanged event of the radioButtonUseExistingDB control.
        /// </summary>
        private void radioButtonUseExistingBD_CheckedChanged(object sender, EventArgs e)
        {
            // Only this radio's CheckedChanged is wired, but the two radios share one group, so
            // checking create-new unchecks this one and still reaches here.
            SetControlsState();
        }

        /// <summary>
        /// Sets the state of the controls.
        /// </summary>
        private void SetControlsState()
        {
            //existing database
            radioButtonKeepExistdata.Enabled = radioButtonUseExistingBD.Checked;
            // Keep/overwrite choice, name box and labels for the existing database are usable only
            // while use-existing is checked.
            radioButtonOverwriteExistData.Enabled = radioButtonUseExistingBD.Checked;
            textBoxExisnDbName.Enabled = radioButtonUseExistingBD.Checked;
            labelExiatingDBName.Enabled = radioButtonUseExistingBD.Checked;
            labelKeepExistingDB.Enabled = radioButtonUseExistingBD.Checked;

            //new database
            labeNewDBName.Enabled = !radioButtonUseExistingBD.Checked;
            // New-database controls are enabled exactly when the existing-database ones are not.
            textBoxNewDBName.Enabled = !radioButtonUseExistingBD.Checked;
            // Validates only the name for the selected option. For example, switching to
            // use-existing with an invalid existing name disables Next even when the new name is
            // valid.
            if (!_isInitializing)
                if ((radioButtonUseExistingBD.Checked && !CommonHelper.IsValidSqlServerPath(textBoxExisnDbName.Text))
                    || (radioButtonCreateNewDB.Checked && !CommonHelper.IsValidSqlServerPath(textBoxNewDBName.Text)))
                    _wizard.NextEnabled = false;
                else _wizard.NextEnabled = true;
        }

        /// <summary>
        /// Handles the PageActivated event of the WizardPage control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="PageEventArgs"/> instance containing the event data.</param>
        private void WizardPage_PageActivated(object sender, PageEventArgs e)
        {
            // Cached for later validation; the as cast yields null if the parent is not a Wizard.
            _wizard = Page.Parent as Wizard;

            Wizard.NextButton.Show();
            Wizard.CancelButton.Text = Resources.btn_Cancel;

            // If Back overlaps Next, Back moves left by its own width plus 2 pixels: at X=500 and
            // width 75 it moves to X=423.
            if (Wizard.BackButton.Location == Wizard.NextButton.Location)
            {
                Wizard.BackButton.Location = new System.Drawing.Point(Wizard.BackButton.Location.X - Wizard.BackButton.Width - 2, Wizard.BackButton.Location.Y);
            }
        }

        /// <summary>
        /// Check if the entered text is blank
        /// </summary>
        /// <param name="text">The text.</param>
        private void CheckEnteredText(string text)
        {
            if (!_isInitializing)
            {
                // Next is enabled exactly when the given name passes
                // CommonHelper.IsValidSqlServerPath.
                _wizard.NextEnabled = CommonHelper.IsValidSqlServerPath(text);
            }
        }

        /// <summary>
        /// Returns unattended settings.
        /// </summary>
        /// <returns>Parameter list</returns>
        public override Dictionary<string, string> CollectParameters()
        {
            var parameters = new Dictionary<string, string>();

            // Corporate mode needs the key present and its value exactly "true"; the == comparison
            // is case-sensitive.
            var isCorpInstaller = InstallerManager.Instance.Parameters.ContainsKey("ISCORPORATEINSTALLER") &&
                                  InstallerManager.Instance.Parameters["ISCORPORATEINSTALLER"] == "true";
            if (isCorpInstaller)
            {
                // In corporate mode the server comes from the MS connection string; if that key is
                // absent the indexer throws KeyNotFoundException.
                DatabaseConnectionInfo dataConnection =
                    new(InstallerManager.Instance.Parameters["SQL_CONNECTION_STRING_MS"]);

                string serverName = dataConnection.ServerName;

                // The name is taken from the box that belongs to the selected option.
                string databaseName = radioButtonUseExistingBD.Checked ? textBoxExisnDbName.Text : textBoxNewDBName.Text;
                // The log database name is fixed and ignores user input.
                string logServerDbName = "SurveillanceLogServerV2";

                // Adds all five convention-based connection strings under their parameter keys.
                TemporaryGenerateConnectionStringsByConvention(serverName, databaseName, logServerDbName)
                    .ToList().ForEach(x => parameters.Add(x.connectionStringName, x.connectionString));
            }
            else if (!isCorpInstaller && InstallerManager.Instance.Parameters.ContainsKey("SQL_CONNECTION_STRING_LOG"))
            {
                // Non-corporate: only the log connection string is rebuilt, keeping its server and
                // using the typed name with Windows authentication.
                DatabaseConnectionInfo existingDatabaseConnection =
                    new(InstallerManager.Instance.Parameters["SQL_CONNECTION_STRING_LOG"]);

                string serverName = existingDatabaseConnection.ServerName;

                string databaseName = radioButtonUseExistingBD.Checked ? textBoxExisnDbName.Text : textBoxNewDBName.Text;

                DatabaseConnectionInfo databaseConnectionInfo = new DatabaseConnectionInfo(serverName, databaseName, AuthenticationType.Windows);
                var connectionString = databaseConnectionInfo.ConnectionString;

                parameters.Add("SQL_CONNECTION_STRING_LOG", connectionString);
            }

            //existing database
            if (radioButtonUseExistingBD.Checked)
            {
                // Existing database: no creation, plus the keep flag; a new database gets no
                // SQL-KEEP-DATA entry here, while OnBeforeContinue writes "no".
                parameters.Add("SQL-CREATE-DATABASE", "no");
                parameters.Add("SQL-KEEP-DATA", radioButtonKeepExistdata.Checked ? "yes" : "no");
            }
            else //new database
            {
                parameters.Add("SQL-CREATE-DATABASE", "yes");
            }

            return parameters;
        }

        /// <summary>
        /// Handles the TextChanged event of the textBoxNewDBName control.
        /// </summary>
        private void textBoxNewDBName_TextChanged(object sender, EventArgs e)
        {
            CheckEnteredText(radioButtonCreateNewDB.Checked ? textBoxNewDBName.Text : textBoxExisnDbName.Text);
        }

        /// <summary>
        /// Sets the default values of wizard page.
        /// </summary>
        /// <param name="parameters">Parameter list</param>
        /// <exception cref="System.ArgumentNullException">parameters</exception>
        public override void SetParameters(Dictionary<string, string> parameters)
        {
            if (parameters == null)
                throw new ArgumentNullException("parameters");

            // Gives up, leaving the controls as they are, when the argument has neither connection
            // string, even though the strings themselves are read from
            // InstallerManager.Instance.Parameters below.
            if (!parameters.ContainsKey("SQL_CONNECTION_STRING_MS") && !parameters.ContainsKey("SQL_CONNECTION_STRING_LOG"))
                return;

            var isCorpInstaller = InstallerManager.Instance.Parameters.ContainsKey("ISCORPORATEINSTALLER") &&
                                  InstallerManager.Instance.Parameters["ISCORPORATEINSTALLER"] == "true";

            // Stays empty when neither branch applies, for example non-corporate without a LOG
            // entry; both boxes are then cleared.
            string databaseName = string.Empty;
            if (isCorpInstaller)
            {
                DatabaseConnectionInfo dataConnection =
                    new(InstallerManager.Instance.Parameters["SQL_CONNECTION_STRING_MS"]);
                databaseName = dataConnection.DatabaseName;
            }
            else if (!isCorpInstaller && InstallerManager.Instance.Parameters.ContainsKey("SQL_CONNECTION_STRING_LOG"))
            {
                DatabaseConnectionInfo databaseConnectionInfo =
                    new(InstallerManager.Instance.Parameters["SQL_CONNECTION_STRING_LOG"]);
                databaseName = databaseConnectionInfo.DatabaseName;
            }

            textBoxExisnDbName.Text = databaseName;
            // Both boxes get the same name, so switching options keeps it.
            textBoxNewDBName.Text = databaseName;
            // Use-existing is chosen if any one of three signals holds: InstallDatabaseExists
            // equals bool.TrueString ("True"), SQL-CREATE-DATABASE is "no", or IS_UPGRADE is
            // "true". Changing Checked raises CheckedChanged and so re-runs SetControlsState.
            radioButtonUseExistingBD.Checked = (parameters.ContainsKey("InstallDatabaseExists") && parameters["InstallDatabaseExists"] == bool.TrueString) || (parameters.ContainsKey("SQL-CREATE-DATABASE") && parameters["SQL-CREATE-DATABASE"] == "no") ||
                (parameters.ContainsKey("IS_UPGRADE") && parameters["IS_UPGRADE"] == "true");
            // Sets the partner explicitly so exactly one option is checked, even when the value
            // did not change.
            radioButtonCreateNewDB.Checked = !radioButtonUseExistingBD.Checked;
        }

        /// <summary>
        /// Gets called when a wizard page gets deactivated by pressing the Next button.
        /// 
        /// This is only valid for WizardPage.OnBeforeContinue events. You cannot prevent navigation when a
        /// different navigation event occurs.
        /// </summary>
        /// <returns>Disallow navigation if false. Default is true.</returns>
        public override bool OnBeforeContinue()
        {
            if (radioButtonUseExistingBD.Checked)
            {
                // The keep flag reflects the sub-choice only for an existing database; a new
                // database always records "no".
                GlobalData.SetValue("SQL-KEEP-DATA", radioButtonKeepExistdata.Checked ? "yes" : "no", "dbExist. OnBeforeContinue()");
            }
            else //new database
            {
                GlobalData.SetValue("SQL-KEEP-DATA", "no", "dbExist. OnBeforeContinue()");
            }

            // Written from the create-new radio, the complement of the use-existing test above.
            GlobalData.SetValue("SQL-CREATE-DATABASE", radioButtonCreateNewDB.Checked ? "yes" : "no", "dbExist. OnBeforeContinue()");

            var isCorpInstaller = InstallerManager.Instance.Parameters.ContainsKey("ISCORPORATEINSTALLER") &&
                                  InstallerManager.Instance.Parameters["ISCORPORATEINSTALLER"] == "true";
            if (isCorpInstaller)
            {
                DatabaseConnectionInfo dataConnection =
                    new DatabaseConnectionInfo(InstallerManager.Instance.Parameters["SQL_CONNECTION_STRING_MS"]);

                string serverName = dataConnection.ServerName;

                string databaseName = radioButtonUseExistingBD.Checked ? textBoxExisnDbName.Text : textBoxNewDBName.Text;
                string logServerDbName = "SurveillanceLogServerV2";

                // Same convention as CollectParameters, but the values go to GlobalData instead of
                // a dictionary.
                var connectionStringDetails = TemporaryGenerateConnectionStringsByConvention(serverName, databaseName, logServerDbName);

                connectionStringDetails.ToList().ForEach(x => GlobalData.SetValue(x.connectionStringName, x.connectionString, "dbExist. OnBeforeContinue()"));
            }
            else if (!isCorpInstaller && InstallerManager.Instance.Parameters.ContainsKey("SQL_CONNECTION_STRING_LOG"))
            {
                // Non-corporate path mirrors CollectParameters: same server, typed name, Windows
                // authentication.
                DatabaseConnectionInfo existingDatabaseConnection =
                    new(InstallerManager.Instance.Parameters["SQL_CONNECTION_STRING_LOG"]);

                string serverName = existingDatabaseConnection.ServerName;

                string databaseName = radioButtonUseExistingBD.Checked ? textBoxExisnDbName.Text : textBoxNewDBName.Text;

                DatabaseConnectionInfo databaseConnectionInfo = new(serverName, databaseName, AuthenticationType.Windows);
                var connectionString = databaseConnectionInfo.ConnectionString;

                GlobalData.SetValue("SQL_CONNECTION_STRING_LOG", connectionString, "dbExist. OnBeforeContinue()");
            }

            // If user signals existing database and the user wants to overwrite it, this may not happen yet. This would make the next page irritating. 
            var result = true;
            // Confirmation appears only for use-existing with overwrite; any answer other than Yes
            // makes the method return false and the page stays. All GlobalData values above are
            // already written by then.
            if (radioButtonUseExistingBD.Checked && radioButtonOverwriteExistData.Checked)
            {
                // The wait cursor applies only while the message box is shown, and the using block
                // restores it afterwards.
                using (new ShowWaitCursor())
                {
                    if (MessageHelper.ShowInstallerMessageBox(Resources.Database_ConfirmMessageOverwriteCaption,
                        Resources.Database_ConfirmMessageOverwriteText,
                        InstallerMessageBoxIcon.Warning,
                        InstallerMessageBoxButtons.YesNo) != DialogResult.Yes)
                        result = false;
                }
            }
            // Records the outcome as "True" or "False", including a refusal.
            GlobalData.SetValue("SQL_CONFIRM_OVERWRITE", result.ToString(), "dbExist. OnBeforeContinue()");

            return result;
        }

        /// <summary>
        /// Builds five connection strings on one server with Windows authentication. MS and ES both
        /// use databaseName, IDP and IM add suffixes, and LOG uses the separate name. For
        /// "Surveillance" they are Surveillance, Surveillance_IDP, Surveillance_IM, Surveillance
        /// and SurveillanceLogServerV2.
        /// </summary>
        private static IList<(string connectionStringName, string connectionString)> TemporaryGenerateConnectionStringsByConvention(string dataSource, string databaseName, string logServerDatabaseName)
        {
            return new[]
            {
                (
                    "SQL_CONNECTION_STRING_MS",
                    new DatabaseConnectionInfo(dataSource, databaseName, AuthenticationType.Windows).ConnectionString
                ),
                (
                    "SQL_CONNECTION_STRING_IDP",
                    new DatabaseConnectionInfo(dataSource, databaseName + "_IDP", AuthenticationType.Windows).ConnectionString
                ),
                (
                    "SQL_CONNECTION_STRING_IM",
                    new DatabaseConnectionInfo(dataSource, databaseName + "_IM", AuthenticationType.Windows).ConnectionString
                ),
                (
                    "SQL_CONNECTION_STRING_ES",
                    new DatabaseConnectionInfo(dataSource, databaseName, AuthenticationType.Windows).ConnectionString
                ),
                (
                    "SQL_CONNECTION_STRING_LOG",
                    new DatabaseConnectionInfo(dataSource, logServerDatabaseName, AuthenticationType.Windows).ConnectionString
                )
            };
        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The designer container is released only on an explicit dispose, not during
            // finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base class disposes its own resources in both cases.
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            labelKeepExistingDB = new Label();
            radioButtonUseExistingBD = new RadioButton();
            radioButtonCreateNewDB = new RadioButton();
            textBoxNewDBName = new TextBox();
            labelHeadline = new Label();
            labelSubHeading = new Label();
            labeNewDBName = new Label();
            labelExiatingDBName = new Label();
            radioButtonKeepExistdata = new RadioButton();
            radioButtonOverwriteExistData = new RadioButton();
            panel1 = new Panel();
            textBoxExisnDbName = new TextBox();
            WizardPage.SuspendLayout();
            panel1.SuspendLayout();
            SuspendLayout();
            // 
            // WizardPage
            // 
            WizardPage.AutoScaleDimensions = new System.Drawing.SizeF(0F, 0F);
            WizardPage.AutoScaleMode = AutoScaleMode.None;
            WizardPage.BackColor = System.Drawing.Color.Transparent;
            WizardPage.Controls.Add(labelExiatingDBName);
            WizardPage.Controls.Add(labeNewDBName);
            WizardPage.Controls.Add(radioButtonUseExistingBD);
            WizardPage.Controls.Add(radioButtonCreateNewDB);
            WizardPage.Controls.Add(textBoxNewDBName);
            WizardPage.Controls.Add(textBoxExisnDbName);
            WizardPage.Controls.Add(labelHeadline);
            WizardPage.Controls.Add(labelSubHeading);
            WizardPage.Controls.Add(panel1);
            WizardPage.Dock = DockStyle.Fill;
            WizardPage.FinishPage = false;
            WizardPage.FlowId = new Guid("00000000-0000-0000-0000-000000000000");
            WizardPage.Location = new System.Drawing.Point(0, 0);
            WizardPage.Name = "WizardPage";
            WizardPage.Size = new System.Drawing.Size(634, 492);
            WizardPage.TabIndex = 0;
            WizardPage.PageActivated += new PageEventHandler(WizardPage_PageActivated);
            // 
            // labelKeepExistingDB
            // 
            labelKeepExistingDB.AutoSize = true;
            labelKeepExistingDB.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            labelKeepExistingDB.Location = new System.Drawing.Point(13, 15);
            labelKeepExistingDB.Name = "labelKeepExistingDB";
            labelKeepExistingDB.Size = new System.Drawing.Size(316, 14);
            labelKeepExistingDB.TabIndex = 8;
            labelKeepExistingDB.Text = "Do you want to keep the existing data in the database?";
            // 
            // radioButtonUseExistingBD
            // 
            radioButtonUseExistingBD.AutoSize = true;
            radioButtonUseExistingBD.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            radioButtonUseExistingBD.Location = new System.Drawing.Point(50, 240);
            radioButtonUseExistingBD.Name = "radioButtonUseExistingBD";
            radioButtonUseExistingBD.Size = new System.Drawing.Size(152, 18);
            radioButtonUseExistingBD.TabIndex = 5;
            radioButtonUseExistingBD.Text = "&Using existing database";
            radioButtonUseExistingBD.UseVisualStyleBackColor = true;
            radioButtonUseExistingBD.CheckedChanged += radioButtonUseExistingBD_CheckedChanged;
            // 
            // radioButtonCreateNewDB
            // 
            radioButtonCreateNewDB.AutoSize = true;
            radioButtonCreateNewDB.Checked = true;
            radioButtonCreateNewDB.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            radioButtonCreateNewDB.Location = new System.Drawing.Point(50, 150);
            radioButtonCreateNewDB.Name = "radioButtonCreateNewDB";
            radioButtonCreateNewDB.Size = new System.Drawing.Size(142, 18);
            radioButtonCreateNewDB.TabIndex = 2;
            radioButtonCreateNewDB.TabStop = true;
            radioButtonCreateNewDB.Text = "&Create new database";
            radioButtonCreateNewDB.UseVisualStyleBackColor = true;
            // 
            // textBoxNewDBName
            // 
            textBoxNewDBName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            textBoxNewDBName.Location = new System.Drawing.Point(289, 174);
            textBoxNewDBName.Name = "textBoxNewDBName";
            textBoxNewDBName.Size = new System.Drawing.Size(262, 22);
            textBoxNewDBName.TabIndex = 4;
            textBoxNewDBName.Text = "Surveillance";
            textBoxNewDBName.TextChanged += textBoxNewDBName_TextChanged;
            // 
            // labelHeadline
            // 
            labelHeadline.Font = new Font("Arial", 16F);
            labelHeadline.ImeMode = ImeMode.NoControl;
            labelHeadline.Location = new Point(44, 40);
            labelHeadline.Name = "labelHeadline";
            labelHeadline.Size = new Size(539, 50);
            labelHeadline.TabIndex = 0;
            labelHeadline.Text = "Configuration Database Setup";
            // 
            // labelSubHeading
            // 
            labelSubHeading.Font = new Font("Arial", 9F);
            labelSubHeading.ImeMode = ImeMode.NoControl;
            labelSubHeading.Location = new Point(47, 93);
            labelSubHeading.Name = "labelSubHeading";
            labelSubHeading.Size = new Size(536, 46);
            labelSubHeading.TabIndex = 1;
            labelSubHeading.Text = "Please specify whether you want to create a new database or use an existing one. In the last case, select whether to keep or overwrite existing data.  ";
            // 
            // labeNewDBName
            // 
            labeNewDBName.AutoSize = true;
            labeNewDBName.Font = new Font("Tahoma", 9F);
            labeNewDBName.ImeMode = ImeMode.NoControl;
            labeNewDBName.Location = new Point(66, 178);
            labeNewDBName.Name = "labeNewDBName";
            labeNewDBName.Size = new Size(95, 14);
            labeNewDBName.TabIndex = 3;
            labeNewDBName.Text = "&Database name:";
            // 
            // labelExiatingDBName
            // 
            labelExiatingDBName.AutoSize = true;
            labelExiatingDBName.Font = new Font("Tahoma", 9F);
            labelExiatingDBName.ImeMode = ImeMode.NoControl;
            labelExiatingDBName.Location = new Point(66, 268);
            labelExiatingDBName.Name = "labelExiatingDBName";
            labelExiatingDBName.Size = new Size(95, 14);
            labelExiatingDBName.TabIndex = 6;
            labelExiatingDBName.Text = "D&atabase name:";
            // 
            // radioButtonKeepExistdata
            // 
            radioButtonKeepExistdata.AutoSize = true;
            radioButtonKeepExistdata.Checked = true;
            radioButtonKeepExistdata.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            radioButtonKeepExistdata.Location = new Point(16, 35);
            radioButtonKeepExistdata.Name = "radioButtonKeepExistdata";
            radioButtonKeepExistdata.Size = new Size(126, 18);
            radioButtonKeepExistdata.TabIndex = 9;
            radioButtonKeepExistdata.TabStop = true;
            radioButtonKeepExistdata.Text = "&Keep existing data";
            radioButtonKeepExistdata.UseVisualStyleBackColor = true;
            // 
            // radioButtonOverwriteExistData
            // 
            radioButtonOverwriteExistData.AutoSize = true;
            radioButtonOverwriteExistData.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            radioButtonOverwriteExistData.Location = new Point(16, 59);
            radioButtonOverwriteExistData.Name = "radioButtonOverwriteExistData";
            radioButtonOverwriteExistData.Size = new Size(152, 18);
            radioButtonOverwriteExistData.TabIndex = 10;
            radioButtonOverwriteExistData.Text = "&Overwrite existing data";
            radioButtonOverwriteExistData.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            panel1.Controls.Add(radioButtonOverwriteExistData);
            panel1.Controls.Add(radioButtonKeepExistdata);
            panel1.Controls.Add(labelKeepExistingDB);
            panel1.Location = new System.Drawing.Point(50, 309);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(533, 98);
            panel1.TabIndex = 11;
            // 
            // textBoxExisnDbName
            // 
            textBoxExisnDbName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            textBoxExisnDbName.Location = new System.Drawing.Point(289, 264);
            textBoxExisnDbName.Name = "textBoxExisnDbName";
            textBoxExisnDbName.Size = new System.Drawing.Size(262, 22);
            textBoxExisnDbName.TabIndex = 5;
            textBoxExisnDbName.Text = "Surveillance";
            textBoxExisnDbName.TextChanged += textBoxNewDBName_TextChanged;
            // 
            // WizardPageDatabaseExistingType
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Name = "WizardPageDatabaseExistingType";
            PageName = "DatabaseExistingType";
            WizardPage.ResumeLayout(false);
            WizardPage.PerformLayout();
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ResumeLayout(false);
        }

        #endregion

    }
}
