/*
 * Shows a wizard page where the user enters a SQL server name, a database name and an
 * authentication type, then tests that connection before the wizard may continue. Each time the
 * page activates it resets its validation state and prefills the fields from the stored log
 * connection string, or else the event server one. Any edit clears the result of the last test.
 * Pressing Next without a passed test starts a test automatically, and that test moves the wizard
 * forward itself if it succeeds. CollectParameters returns one generated string under each
 * connection-string key that the installer parameters already contain.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using VideoOS.Installer.Common.Utilities;
using VideoOS.Installer.Logging;
using VideoOS.Installer.Manager;
using VideoOS.Installer.UI.Framework;
using VideoOS.Installer.UI.Properties;
using VideoOS.Utilities.Database;

namespace VideoOS.Installer.UI
{
    public class WizardPageDatabaseAdvancedSetupStandalone : WizardPageBase
    {
        /// <summary>
        /// True only after a connection test has succeeded. Edits, failed tests and page activation
        /// clear it, and OnBeforeContinue reads it to decide whether Next may proceed.
        /// </summary>
        private bool _isValid;
        /// <summary>
        /// Marks a test started from Next rather than from the button, so that a successful result
        /// advances the wizard. Every failure path clears it.
        /// </summary>
        private bool _autoTryConnectInProgress;

        public WizardPageDatabaseAdvancedSetupStandalone()
        {
            InitializeComponent();

            // A manual click clears the auto flag, so a successful manual test only shows its
            // result and does not leave the page.
            tryConnectButton.Click += (sender, e) =>
            {
                _autoTryConnectInProgress = false;
                TryConnectButton_Click();
            };

            // Any change to an input makes the earlier test result stale, so validity is dropped
            // and the status label is hidden.
            textBoxServer.TextChanged += (sender, e) => { OnConnectionStringChange(); };
            textBoxDatabaseName.TextChanged += (sender, e) => { OnConnectionStringChange(); };

            comboBoxAuthenticationType.SelectedIndexChanged += (sender, e) => { OnConnectionStringChange(); };
        }

        /// <summary>
        /// Runs on every activation. It resets buttons and texts, then prefills and resets the
        /// state. Exceptions are logged so that a failure here still leaves the page shown.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void WizardPage_PageActivated(object sender, PageEventArgs e)
        {
            try
            {
                Wizard.ShowNavigationButtons();
                Wizard.NextButton.Show();
                Wizard.CancelButton.Text = Resources.btn_Cancel;

                LoadResources();
                SetControlsState();

                Wizard.NextButton.Enabled = true;

                // If Back and Next overlap, Back moves left by its own width plus 2 pixels; for
                // example, X=500 with width 75 becomes 423.
                if (Wizard.BackButton.Location == Wizard.NextButton.Location)
                {
                    Wizard.BackButton.Location = new Point(Wizard.BackButton.Location.X - Wizard.BackButton.Width - 2,
                        Wizard.BackButton.Location.Y);
                }
            }
            catch (Exception ex)
            {
                LogManager.Write(ex);
            }
        }

        private void LoadResources()
        {
            labelHeadline.Text = Resources.DatabaseAdvancedSetup_Headline;
            labelSubHeading.Text = Resources.DatabaseAdvancedSetup_Description;
            labelServer.Text = Resources.DatabaseAdvancedSetup_ServerHeader;
            labelDatabaseName.Text = Resources.DatabaseAdvancedSetup_DatabaseHeader;
            labelConnectionString.Text = Resources.DatabaseAdvancedSetupStandalone_ConnectionStringLabel;
            labelAuthenticationType.Text = Resources.DatabaseAdvancedSetup_AuthenticationTypeHeader;
            // Items are cleared first so that a resource reload does not duplicate them. Item
            // positions are read back as enum values by GenerateConnectionString and
            // TryPopulateConnectionString, so items are added in enum order.
            comboBoxAuthenticationType.Items.Clear();
            foreach (var authType in Enum.GetValues(typeof(AuthenticationType)))
            {
                var resourceName =
                    AuthenticationTypeHelper.GetAuthenticationTypeResource((AuthenticationType)authType);
                if (resourceName != null)
                    comboBoxAuthenticationType.Items.Add(resourceName);
            }
        }

        /// <inheritdoc />
        public override void ReloadResources(CultureInfo culture)
        {
            base.ReloadResources(culture);

            LoadResources();
        }

        /// <inheritdoc />
        public override Dictionary<string, string> CollectParameters()
        {
            // Both keys get the same string built from the current fields. Keys missing from the
            // installer parameters are left out, so the result can be empty. Unlike
            // TryGenerateConnectionString, any validation exception here reaches the caller.
            var parameters = new List<(string, string)>();

            if (InstallerManager.Instance.Parameters.ContainsKey("SQL_CONNECTION_STRING_LOG"))
                parameters.Add(("SQL_CONNECTION_STRING_LOG", GenerateConnectionString()));

            if (InstallerManager.Instance.Parameters.ContainsKey("SQL_CONNECTION_STRING_ES"))
                parameters.Add(("SQL_CONNECTION_STRING_ES", GenerateConnectionString()));

            return parameters.ToDictionary(x => x.Item1, y => y.Item2);
        }

        /// <summary>
        /// Setting the text boxes during prefill raises TextChanged, which calls
        /// OnConnectionStringChange, so a prefilled page still starts invalid. The log string takes
        /// priority over the event server string.
        /// </summary>
        private void SetControlsState()
        {
            labelConnectionStatus.Visible = false;
            _isValid = false;
            _autoTryConnectInProgress = false;

            comboBoxAuthenticationType.Enabled = true;
            // DropDownList forbids typed text, so the selection is always one of the listed items.
            comboBoxAuthenticationType.DropDownStyle = ComboBoxStyle.DropDownList;

            if (InstallerManager.Instance.Parameters.ContainsKey("SQL_CONNECTION_STRING_LOG"))
                TryPopulateConnectionString("SQL_CONNECTION_STRING_LOG");
            else if (InstallerManager.Instance.Parameters.ContainsKey("SQL_CONNECTION_STRING_ES"))
                TryPopulateConnectionString("SQL_CONNECTION_STRING_ES");
        }

        /// <inheritdoc />
        public override bool OnBeforeContinue()
        {
            // Returning false keeps the wizard on this page. The test runs asynchronously, so on
            // success it calls MoveToNextPage itself instead of the wizard advancing through this
            // return value.
            if (!_isValid)
            {
                AutoTryConnect();
                return false;
            }

            return true;
        }

        private void OnConnectionStringChange()
        {
            _isValid = false;
            HideValidationResult();
        }

        private void AutoTryConnect()
        {
            _autoTryConnectInProgress = true;
            TryConnectButton_Click();
        }

        /// <summary>
        /// Returns null when a field is missing. In that case the exception message is shown in
        /// red, which also sets _isValid to false.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private string TryGenerateConnectionString()
        {
            try
            {
                HideValidationResult();
                return GenerateConnectionString();
            }
            catch (Exception exception)
            {
                LogManager.Write(exception);
                ShowValidationResult(exception.Message, false);
                return null;
            }
        }

        /// <summary>
        /// Because this is async void, callers such as AutoTryConnect get control back at the first
        /// await, before the test has finished.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
        public async void TryConnectButton_Click()
        {
            try
            {
                // A null string means validation already showed its message, so the auto flow
                // simply ends.
                string connectionString = TryGenerateConnectionString();
                if (connectionString == null)
                {
                    _autoTryConnectInProgress = false;
                    return;
                }

                DatabaseConnectionInfo databaseConnectionInfo = new DatabaseConnectionInfo(connectionString);
                SqlConnectionManager sqlConnectionManager =
                    new SqlConnectionManager(databaseConnectionInfo, null);

                LogManager.Write($"Try connect to Data Server:{sqlConnectionManager.ServerName} Database Name:{sqlConnectionManager.DatabaseName}");

                // While the spinner runs, the inputs and Next are disabled, so the fields cannot
                // change mid-test and Next cannot start a second test.
                HandleTryConnectSpinner(true);
                bool connectionSucceeded = await TryConnectAsync(sqlConnectionManager);
                LogManager.Write($"Try connect result: {connectionSucceeded}");

                HandleTryConnectSpinner(false);
                ShowValidationResult(connectionSucceeded
                        ? Resources.DatabaseAdvancedSetup_TryConnect_Success
                        : Resources.DatabaseAdvancedSetup_TryConnect_Fail,
                    connectionSucceeded);

                // Only a test started from Next advances the page. A failed auto test clears the
                // flag so that a later manual success does not navigate.
                if (_autoTryConnectInProgress)
                {
                    if (connectionSucceeded)
                        Wizard.MoveToNextPage();
                    else
                        _autoTryConnectInProgress = false;
                }
            }
            catch (Exception ex)
            {
                // Any failure in building the connection objects lands here. Hiding the spinner
                // re-enables the controls, and showing a red message marks the page invalid.
                LogManager.Write(ex);
                _autoTryConnectInProgress = false;
                HandleTryConnectSpinner(false);
                ShowValidationResult(Resources.DatabaseAdvancedSetup_TryConnect_Unexpected, false);
            }
        }

        /// <summary>
        /// Shows either the spinner or the test button, never both, and locks or unlocks the inputs
        /// and Next together with them.
        /// </summary>
        private void HandleTryConnectSpinner(bool isConnecting)
        {
            tryConnectSpinner.Visible = isConnecting;
            tryConnectButton.Visible = !isConnecting;

            textBoxServer.Enabled = !isConnecting;
            textBoxDatabaseName.Enabled = !isConnecting;
            comboBoxAuthenticationType.Enabled = !isConnecting;
            Wizard.NextButton.Enabled = !isConnecting;

            if (isConnecting)
                tryConnectSpinner.Start();
            else
                tryConnectSpinner.Stop();
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        private Task<bool> TryConnectAsync(SqlConnectionManager sqlConnectionManager)
        {
            // Runs the check on a thread pool thread to keep the UI responsive. Any exception from
            // the check counts as a failed connection.
            return Task.Run(
                () =>
                {
                    try
                    {
                        return DatabaseErrorCheckHelper.CheckConnectionToExistingDatabase(sqlConnectionManager);
                    }
                    catch
                    {
                        return false;
                    }
                });
        }

        private void HideValidationResult()
        {
            labelConnectionStatus.Visible = false;
        }

        /// <summary>
        /// This is the only place where _isValid becomes true, and only when isSuccess is true.
        /// </summary>
        private void ShowValidationResult(string message, bool isSuccess)
        {
            labelConnectionStatus.Text = message;
            labelConnectionStatus.ForeColor = isSuccess ? Color.Green : Color.Red;
            labelConnectionStatus.Visible = true;
            _isValid = isSuccess;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes")]
        private string GenerateConnectionString()
        {
            // The selected index is cast directly to the enum. When nothing is selected, the index
            // is -1 and is cast as it is.
            var authenticationType = (AuthenticationType)comboBoxAuthenticationType.SelectedIndex;

            // The server is checked before the database name, so with both empty only the
            // missing-server message is shown.
            if (string.IsNullOrEmpty(textBoxServer.Text))
                throw new Exception(Resources.DatabaseAdvancedSetup_TryConnect_MissingServerName);

            if (string.IsNullOrEmpty(textBoxDatabaseName.Text))
                throw new Exception(Resources.DatabaseAdvancedSetup_TryConnect_MissingDatabaseName);

            return new DatabaseConnectionInfo(textBoxServer.Text, textBoxDatabaseName.Text,
                authenticationType).ConnectionString;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void TryPopulateConnectionString(string connectionStringName)
        {
            try
            {
                // Parses the stored string and copies its parts into the controls. Any failure,
                // whether from parsing, a missing parameter or an out-of-range index, is only
                // logged, and the controls keep whatever they already held.
                var databaseConnectionInfo =
                    new DatabaseConnectionInfo(GetConnectionString(connectionStringName).Item2);

                textBoxServer.Text = databaseConnectionInfo.ServerName;
                textBoxDatabaseName.Text = databaseConnectionInfo.DatabaseName;
                comboBoxAuthenticationType.SelectedIndex = (int)databaseConnectionInfo.AuthenticationType;
            }
            catch
            {
                LogManager.Write("Can't read and populate connection string for " + connectionStringName);
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        private (string, string) GetConnectionString(string connectionStringName)
        {
            // An unrecognised name matches no case, so the value stays empty and the installer
            // parameter lookup below is used.
            var connectionString = string.Empty;

            switch (connectionStringName)
            {
                case "SQL_CONNECTION_STRING_ES":
                    connectionString =
                        InstallerConnectionStringHelper.GetConnectionString(
                            SqlConnectionServerType.EventServer,
                            new EventServerSqlConnectionStorage());
                    break;
                case "SQL_CONNECTION_STRING_LOG":
                    connectionString =
                        InstallerConnectionStringHelper.GetConnectionString(SqlConnectionServerType.Log, null);
                    break;
            }

            // Falls back to the installer parameter when the helper returns null or empty. If that
            // lookup fails, the catch in TryPopulateConnectionString logs it.
            return (connectionStringName,
                string.IsNullOrEmpty(connectionString)
                    ? InstallerManager.Instance.Parameters[connectionStringName]
                    : connectionString);
        }

        #region Generated Code

        /// <summary>
        /// Disposes the designer component container, if one exists, before the base class cleans
        /// up.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly")]
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private IContainer components;

        #region Component Designer generated code

        private Label labelHeadline;
        private Label labelSubHeading;
        private TextBox textBoxServer;
        private TextBox textBoxDatabaseName;
        private Label labelConnectionString;
        private Label labelAuthenticationType;
        private Label labelServer;
        private Label labelDatabaseName;
        private Button tryConnectButton;
        private UserControlProgressSpinner tryConnectSpinner;
        private Label labelConnectionStatus;
        private ComboBox comboBoxAuthenticationType;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "System.Windows.Forms.Control.set_Text(System.String)")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "MeltaLio")]
        private void InitializeComponent()
        {
            labelHeadline = new System.Windows.Forms.Label();
            labelSubHeading = new System.Windows.Forms.Label();
            textBoxServer = new System.Windows.Forms.TextBox();
            textBoxDatabaseName = new System.Windows.Forms.TextBox();
            labelConnectionString = new System.Windows.Forms.Label();
            labelAuthenticationType = new System.Windows.Forms.Label();
            labelServer = new System.Windows.Forms.Label();
            labelDatabaseName = new System.Windows.Forms.Label();
            tryConnectButton = new System.Windows.Forms.Button();
            tryConnectSpinner = new VideoOS.Installer.UI.UserControlProgressSpinner();
            labelConnectionStatus = new System.Windows.Forms.Label();
            comboBoxAuthenticationType = new System.Windows.Forms.ComboBox();
            WizardPage.SuspendLayout();
            SuspendLayout();
            //
            // WizardPage
            //
            WizardPage.AutoScaleDimensions = new System.Drawing.SizeF(0F, 0F);
            WizardPage.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            WizardPage.BackColor = System.Drawing.Color.Transparent;
            WizardPage.Controls.Add(labelHeadline);
            WizardPage.Controls.Add(labelSubHeading);
            WizardPage.Controls.Add(labelAuthenticationType);
            WizardPage.Controls.Add(textBoxDatabaseName);
            WizardPage.Controls.Add(labelDatabaseName);
            WizardPage.Controls.Add(labelServer);
            WizardPage.Controls.Add(textBoxServer);
            WizardPage.Controls.Add(labelConnectionString);
            WizardPage.Controls.Add(tryConnectButton);
            WizardPage.Controls.Add(tryConnectSpinner);
            WizardPage.Controls.Add(labelConnectionStatus);
            WizardPage.Controls.Add(comboBoxAuthenticationType);
            WizardPage.Dock = System.Windows.Forms.DockStyle.Fill;
            WizardPage.FinishPage = false;
            WizardPage.FlowId = new System.Guid("00000000-0000-0000-0000-000000000000");
            WizardPage.Location = new System.Drawing.Point(0, 0);
            WizardPage.Name = "WizardPage";
            WizardPage.Size = new System.Drawing.Size(634, 492);
            WizardPage.TabIndex = 0;
            WizardPage.PageActivated += new VideoOS.Installer.UI.Framework.PageEventHandler(WizardPage_PageActivated);
            //
            // labelHeadline
            //
            labelHeadline.Font = new System.Drawing.Font("Arial", 16F);
            labelHeadline.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            labelHeadline.Location = new System.Drawing.Point(44, 40);
            labelHeadline.Name = "labelHeadline";
            labelHeadline.Size = new System.Drawing.Size(539, 50);
            labelHeadline.TabIndex = 0;
            labelHeadline.Text = "&Advanced database setup";
            //
            // labelSubHeading
            //
            labelSubHeading.Font = new System.Drawing.Font("Arial", 9F);
            labelSubHeading.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            labelSubHeading.Location = new System.Drawing.Point(47, 93);
            labelSubHeading.Name = "labelSubHeading";
            labelSubHeading.Size = new System.Drawing.Size(524, 46);
            labelSubHeading.TabIndex = 1;
            labelSubHeading.Text = "&Provide server and database names for selected MeltaLio components and select an authentication type.";
            //
            // textBoxServer
            //
            textBoxServer.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            textBoxServer.Location = new System.Drawing.Point(191, 307);
            textBoxServer.Name = "textBoxServer";
            textBoxServer.Size = new System.Drawing.Size(175, 22);
            textBoxServer.TabIndex = 4;
            //
            // textBoxDatabaseName
            //
            textBoxDatabaseName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            textBoxDatabaseName.Location = new System.Drawing.Point(383, 307);
            textBoxDatabaseName.Name = "textBoxDatabaseName";
            textBoxDatabaseName.Size = new System.Drawing.Size(175, 22);
            textBoxDatabaseName.TabIndex = 6;
            //
            // labelConnectionString
            //
            labelConnectionString.AutoSize = true;
            labelConnectionString.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            labelConnectionString.Location = new System.Drawing.Point(47, 310);
            labelConnectionString.Name = "labelConnectionString";
            labelConnectionString.Size = new System.Drawing.Size(72, 14);
            labelConnectionString.TabIndex = 2;
            labelConnectionString.Text = "&Parameters:";
            //
            // labelAuthenticationType
            //
            labelAuthenticationType.AutoSize = true;
            labelAuthenticationType.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            labelAuthenticationType.Location = new System.Drawing.Point(47, 165);
            labelAuthenticationType.Name = "labelAuthenticationType";
            labelAuthenticationType.Size = new System.Drawing.Size(121, 14);
            labelAuthenticationType.TabIndex = 2;
            labelAuthenticationType.Text = "&Authentication type:";
            //
            // labelServer
            //
            labelServer.AutoSize = true;
            labelServer.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            labelServer.Location = new System.Drawing.Point(188, 283);
            labelServer.Name = "labelServer";
            labelServer.Size = new System.Drawing.Size(46, 14);
            labelServer.TabIndex = 3;
            labelServer.Text = "&Server:";
            //
            // labelDatabaseName
            //
            labelDatabaseName.AutoSize = true;
            labelDatabaseName.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            labelDatabaseName.Location = new System.Drawing.Point(380, 283);
            labelDatabaseName.Name = "labelDatabaseName";
            labelDatabaseName.Size = new System.Drawing.Size(95, 14);
            labelDatabaseName.TabIndex = 5;
            labelDatabaseName.Text = "&Database name:";
            //
            // tryConnectButton
            //
            tryConnectButton.Image = global::VideoOS.Installer.UI.Properties.Resources.refresharrow_3_16x16;
            tryConnectButton.Location = new System.Drawing.Point(567, 305);
            tryConnectButton.Name = "tryConnectButton";
            tryConnectButton.Size = new System.Drawing.Size(26, 26);
            tryConnectButton.TabIndex = 7;
            tryConnectButton.UseVisualStyleBackColor = true;
            //
            // tryConnectSpinner
            //
            tryConnectSpinner.BackColor = System.Drawing.Color.Transparent;
            tryConnectSpinner.Location = new System.Drawing.Point(563, 301);
            tryConnectSpinner.Name = "tryConnectSpinner";
            tryConnectSpinner.Size = new System.Drawing.Size(34, 34);
            tryConnectSpinner.TabIndex = 10;
            tryConnectSpinner.TabStop = false;
            //
            // labelConnectionStatus
            //
            labelConnectionStatus.AutoSize = true;
            labelConnectionStatus.BackColor = System.Drawing.Color.Transparent;
            labelConnectionStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            labelConnectionStatus.ForeColor = System.Drawing.Color.Red;
            labelConnectionStatus.Location = new System.Drawing.Point(186, 332);
            labelConnectionStatus.Name = "labelConnectionStatus";
            labelConnectionStatus.Size = new System.Drawing.Size(263, 15);
            labelConnectionStatus.TabIndex = 2;
            labelConnectionStatus.Text = "Can\'t connect to Management Server database";
            labelConnectionStatus.Visible = false;
            //
            // comboBoxAuthenticationType
            //
            comboBoxAuthenticationType.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            comboBoxAuthenticationType.FormattingEnabled = true;
            comboBoxAuthenticationType.Location = new System.Drawing.Point(50, 189);
            comboBoxAuthenticationType.Name = "comboBoxAuthenticationType";
            comboBoxAuthenticationType.Size = new System.Drawing.Size(508, 24);
            comboBoxAuthenticationType.TabIndex = 2;
            //
            // WizardPageDatabaseAdvancedSetupStandalone
            //
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Name = "WizardPageDatabaseAdvancedSetupStandalone";
            PageName = "DatabaseAdvancedSetupPageStandalone";
            WizardPage.ResumeLayout(false);
            WizardPage.PerformLayout();
            ResumeLayout(false);

        }

        #endregion

        #endregion
    }
}
