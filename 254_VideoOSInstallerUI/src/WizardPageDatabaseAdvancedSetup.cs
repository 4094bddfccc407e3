/*
 * Runs an installer wizard page where the user enters a SQL server and database name for each of
 * four components and picks one authentication type shared by all of them. On activation the
 * fields are filled from stored connection strings or from installer parameters. Each row can test
 * its connection in the background, with a spinner and a coloured status message. Per-component
 * validity flags and "auto test in progress" flags decide whether Next may leave the page.
 * Pressing Next while any row is still untested starts the missing tests, and the last one to
 * succeed moves the wizard on. The finished connection strings are then saved as global installer
 * values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using VideoOS.Installer.Configuration;
using VideoOS.Installer.Common;
using VideoOS.Installer.Common.Utilities;
using VideoOS.Installer.Logging;
using VideoOS.Installer.Manager;
using VideoOS.Installer.UI.Framework;
using VideoOS.Installer.UI.Properties;
using VideoOS.Utilities.Database;

namespace VideoOS.Installer.UI
{
    public class WizardPageDatabaseAdvancedSetup : WizardPageBase
    {
        /// <summary>
        /// Display names used as row labels. Unlike the other labels, these are not localized.
        /// </summary>
        const string MELTALIO_COMPONENT_MS = "Management Server";
        const string MELTALIO_COMPONENT_LOG = "Log Server";
        /// <summary>
        /// Parameter names that identify each component throughout the page. Every switch below
        /// keys on these values, so an unrecognised name matches no case.
        /// </summary>
        const string CONNECTION_STRING_NAME_MS = "SQL_CONNECTION_STRING_MS";
        const string CONNECTION_STRING_NAME_IDP = "SQL_CONNECTION_STRING_IDP";
        const string CONNECTION_STRING_NAME_IM = "SQL_CONNECTION_STRING_IM";
        const string CONNECTION_STRING_NAME_LOG = "SQL_CONNECTION_STRING_LOG";

        /// <summary>
        /// Set to true only when a connection test for that component succeeds. Any edit to its
        /// text boxes or to the authentication type sets it back to false.
        /// </summary>
        bool _isValidMs;
        bool _isValidIdp;
        bool _isValidIm;
        bool _isValidLogServer;

        /// <summary>
        /// True only while a test started by Next is running for that component. When such a test
        /// finishes, the page may move on by itself, and while any of these flags is set, Next and
        /// the authentication combo box stay disabled.
        /// </summary>
        bool _autoTryConnectMsInProgress;
        bool _autoTryConnectIdpInProgress;
        bool _autoTryConnectImInProgress;
        bool _autoTryConnectLogServerInProgress;

        /// <summary>
        /// Read from the installer execute sequence on every activation. When it is true, the log
        /// server row is disabled and left out of validation and of the generated strings.
        /// </summary>
        bool _shouldSkipLogServerInstallation;

        private IContainer components;
        private Label labelHeadline;
        private Label labelSubHeading;
        private Label labelMs;
        private TextBox textBoxMsServer;
        private TextBox textBoxMsDatabaseName;
        private TextBox textBoxIdpServer;
        private TextBox textBoxIdpDatabaseName;
        private TextBox textBoxImServer;
        private TextBox textBoxImDatabaseName;
        private TextBox textBoxLogServer;
        private TextBox textBoxLogServerDatabaseName;
        private Label labelIdp;
        private Label labelIm;
        private Label labelLogServer;
        private Label labelAuthenticationType;
        private Label labelServer;
        private Label labelDatabaseName;
        private Button tryConnectManagementServerButton;
        private Button tryConnectIdpButton;
        private Button tryConnectIncidentManagerButton;
        private Button tryConnectLogServerButton;
        private Label labelManagementServerConnectionStatus;
        private Label labelIdpConnectionStatus;
        private Label labelImConnectionStatus;
        private Label labelLogServerConnectionStatus;
        private UserControlProgressSpinner tryConnectManagementServerSpinner;
        private UserControlProgressSpinner tryConnectIdpSpinner;
        private UserControlProgressSpinner tryConnectIncidentManagerSpinner;
        private UserControlProgressSpinner tryConnectLogServerSpinner;
        private ComboBox comboBoxAuthenticationType;

        /// <summary>
        /// Connects the row buttons, text boxes and combo box to the shared handlers. Each one
        /// passes the connection string name of its row.
        /// </summary>
        public WizardPageDatabaseAdvancedSetup()
        {
            InitializeComponent();

            tryConnectManagementServerButton.Click += (sender, e) =>
            {
                // A manual click clears the auto flag, so a manual test only shows its result and
                // never advances the wizard on its own.
                _autoTryConnectMsInProgress = false;
                TryConnectButton_Click(CONNECTION_STRING_NAME_MS);
            };
            tryConnectIdpButton.Click += (sender, e) =>
            {
                _autoTryConnectIdpInProgress = false;
                TryConnectButton_Click(CONNECTION_STRING_NAME_IDP);
            };
            tryConnectIncidentManagerButton.Click += (sender, e) =>
            {
                _autoTryConnectImInProgress = false;
                TryConnectButton_Click(CONNECTION_STRING_NAME_IM);
            };
            tryConnectLogServerButton.Click += (sender, e) =>
            {
                _autoTryConnectLogServerInProgress = false;
                TryConnectButton_Click(CONNECTION_STRING_NAME_LOG);
            };

            // Editing either the server or the database box invalidates only that row's earlier
            // test result.
            textBoxMsServer.TextChanged += (sender, e) => OnTextChange(CONNECTION_STRING_NAME_MS);
            textBoxMsDatabaseName.TextChanged += (sender, e) => OnTextChange(CONNECTION_STRING_NAME_MS);
            textBoxIdpServer.TextChanged += (sender, e) => OnTextChange(CONNECTION_STRING_NAME_IDP);
            textBoxIdpDatabaseName.TextChanged += (sender, e) => OnTextChange(CONNECTION_STRING_NAME_IDP);
            textBoxImServer.TextChanged += (sender, e) => OnTextChange(CONNECTION_STRING_NAME_IM);
            textBoxImDatabaseName.TextChanged += (sender, e) => OnTextChange(CONNECTION_STRING_NAME_IM);
            textBoxLogServer.TextChanged += (sender, e) => OnTextChange(CONNECTION_STRING_NAME_LOG);
            textBoxLogServerDatabaseName.TextChanged += (sender, e) => OnTextChange(CONNECTION_STRING_NAME_LOG);
            // Authentication applies to every row, so changing it invalidates all of them.
            comboBoxAuthenticationType.SelectedIndexChanged += (sender, e) => OnAuthenticationTypeChange();
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        void WizardPage_PageActivated(object sender, PageEventArgs e)
        {
            // Any exception during activation is logged and swallowed, so the page still shows.
            try
            {
                Wizard.ShowNavigationButtons();
                Wizard.NextButton.Show();
                Wizard.CancelButton.Text = Resources.btn_Cancel;
                LoadResources();
                SetControlsState();
                // When the Back and Next buttons share a location, Back is moved left by its own
                // width plus 2 pixels. For example, a 75-pixel-wide Back at X=500 ends up at
                // X=423.
                if (Wizard.BackButton.Location == Wizard.NextButton.Location)
                {
                    Wizard.BackButton.Location = new Point(Wizard.BackButton.Location.X - Wizard.BackButton.Width - 2, Wizard.BackButton.Location.Y);
                }
            }
            catch (Exception exception)
            {
                LogManager.Write(exception);
            }
        }

        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "System.Windows.Forms.Control.set_Text(System.String)")]
        private void LoadResources()
        {
            labelHeadline.Text = Resources.DatabaseAdvancedSetup_Headline;
            labelSubHeading.Text = Resources.DatabaseAdvancedSetup_Description;
            labelServer.Text = Resources.DatabaseAdvancedSetup_ServerHeader;
            labelDatabaseName.Text = Resources.DatabaseAdvancedSetup_DatabaseHeader;

            labelMs.Text = MELTALIO_COMPONENT_MS + ":";
            labelIdp.Text = Resources.DatabaseAdvancedSetup_IdentityServer;
            labelIm.Text = Resources.DatabaseAdvancedSetup_IncidentManager;
            labelLogServer.Text = MELTALIO_COMPONENT_LOG + ":";

            labelAuthenticationType.Text = Resources.DatabaseAdvancedSetup_AuthenticationTypeHeader;
            // Clearing first stops a reload from appending the entries twice.
            // GenerateConnectionString and TryPopulateConnectionString treat the combo index as
            // the AuthenticationType value, so the items must stay in enum order.
            comboBoxAuthenticationType.Items.Clear();
            foreach (AuthenticationType authenticationType in Enum.GetValues(typeof(AuthenticationType)))
            {
                string authenticationTypeResource = AuthenticationTypeHelper.GetAuthenticationTypeResource(authenticationType);
                // Enum values without a resource text get no entry.
                if (authenticationTypeResource != null)
                {
                    comboBoxAuthenticationType.Items.Add(authenticationTypeResource);
                }
            }
        }

        public override void ReloadResources(System.Globalization.CultureInfo culture)
        {
            base.ReloadResources(culture);
            LoadResources();
        }

        /// <summary>
        /// Returns one entry per generated connection string, keyed by parameter name. A value is
        /// null when its fields are missing, and the log server key is absent when that install is
        /// skipped.
        /// </summary>
        public override Dictionary<string, string> CollectParameters()
        {
            return (from connectionString in TryGenerateConnectionStrings()
                    select new
                    {
                        Key = connectionString.Name,
                        Value = connectionString.Value,
                    })
                        .ToDictionary(x => x.Key, y => y.Value);
        }

        /// <summary>
        /// Resets the page to an untested state each time it is activated, and then refills the
        /// fields.
        /// </summary>
        private void SetControlsState()
        {
            _isValidMs = false;
            _isValidIdp = false;
            _isValidIm = false;
            _isValidLogServer = false;

            _autoTryConnectMsInProgress = false;
            _autoTryConnectIdpInProgress = false;
            _autoTryConnectImInProgress = false;
            _autoTryConnectLogServerInProgress = false;

            // Scans the whole execute sequence. The entry whose ID matches this literal decides
            // whether the log server row is used, and if no entry matches, the previous value of
            // the flag is kept.
            InstallerManager.Instance.InstallerConfig.InstallExecuteSequence.ToList().ForEach(p =>
            {
                if (p.ID.Equals("L8451C4D-72B8-4D83-885D-A74B82F6C997", StringComparison.OrdinalIgnoreCase))
                {
                    _shouldSkipLogServerInstallation = p.Condition == ConditionType.Skip;
                }
            });

            labelManagementServerConnectionStatus.Visible = false;
            labelIdpConnectionStatus.Visible = false;
            labelImConnectionStatus.Visible = false;
            labelLogServerConnectionStatus.Visible = false;

            // Setting the text boxes here fires TextChanged, which only re-clears flags that were
            // just cleared. Because the combo box is shared, the authentication type of the last
            // row populated wins.
            TryPopulateConnectionString(CONNECTION_STRING_NAME_MS);
            TryPopulateConnectionString(CONNECTION_STRING_NAME_IDP);
            TryPopulateConnectionString(CONNECTION_STRING_NAME_IM);

            textBoxLogServer.Enabled = !_shouldSkipLogServerInstallation;
            textBoxLogServerDatabaseName.Enabled = !_shouldSkipLogServerInstallation;
            tryConnectLogServerButton.Enabled = !_shouldSkipLogServerInstallation;

            if (!_shouldSkipLogServerInstallation)
            {
                // When the log server row is skipped, its boxes are not filled.
                TryPopulateConnectionString(CONNECTION_STRING_NAME_LOG);
            }

            comboBoxAuthenticationType.Enabled = true;
            comboBoxAuthenticationType.DropDownStyle = ComboBoxStyle.DropDownList;

            // Next stays enabled even with nothing validated, because OnBeforeContinue runs the
            // tests on demand.
            Wizard.NextButton.Enabled = true;
        }

        /// <summary>
        /// Called when Next is pressed; it returns true to let the wizard leave the page.
        /// </summary>
        public override bool OnBeforeContinue()
        {
            if (!IsValid())
            {
                // Starts tests for every unvalidated row and keeps the page. If all of them pass,
                // TryConnectButton_Click calls MoveToNextPage, which passes through here again
                // with IsValid true.
                AutoTryConnectAll();
                return false;
            }

            var connectionStrings = TryGenerateConnectionStrings();
            // Generation can still fail if a field became empty after validation. The failing row
            // then shows its message and the page stays.
            if (connectionStrings.Any(x => string.IsNullOrEmpty(x.Value)))
            {
                return false;
            }

            // Only here are the strings, including the ES one that copies the Management Server
            // fields, written to global data for later steps.
            connectionStrings.ToList().ForEach(x => GlobalData.SetValue(x.Name, x.Value, "dbAdvancedSetup.OnBeforeContinue()"));
            return true;
        }

        private void OnTextChange(string connectionStringName)
        {
            // A stale "success" must not survive an edit, so the row becomes invalid and its
            // status label is hidden.
            SaveTryConnectResult(connectionStringName, false);
            HideValidationResult(connectionStringName);
        }

        private void OnAuthenticationTypeChange()
        {
            SaveTryConnectResult(CONNECTION_STRING_NAME_MS, false);
            SaveTryConnectResult(CONNECTION_STRING_NAME_IDP, false);
            SaveTryConnectResult(CONNECTION_STRING_NAME_IM, false);
            // When the log server is skipped, its validity is not reset, but its label is hidden
            // anyway.
            if (!_shouldSkipLogServerInstallation)
            {
                SaveTryConnectResult(CONNECTION_STRING_NAME_LOG, false);
            }

            HideValidationResult(CONNECTION_STRING_NAME_MS);
            HideValidationResult(CONNECTION_STRING_NAME_IDP);
            HideValidationResult(CONNECTION_STRING_NAME_IM);
            HideValidationResult(CONNECTION_STRING_NAME_LOG);
        }

        private bool IsValid()
        {
            // The log server counts only when it is not skipped. For example, with the log server
            // skipped and the other three valid, this returns true even though _isValidLogServer
            // is false.
            return _isValidMs && _isValidIdp && _isValidIm && (_shouldSkipLogServerInstallation || _isValidLogServer);
        }

        private bool IsAnyTryConnectionInProgress()
        {
            // Considers only tests started by Next. Manual tests leave these flags false, so Next
            // stays enabled while they run.
            return _autoTryConnectMsInProgress || _autoTryConnectIdpInProgress || _autoTryConnectImInProgress || (!_shouldSkipLogServerInstallation && _autoTryConnectLogServerInProgress);
        }

        /// <summary>
        /// An unknown name reports no test in progress.
        /// </summary>
        private bool IsTryConnectInProgress(string connectionStringName)
        {
            switch (connectionStringName)
            {
                case CONNECTION_STRING_NAME_MS:
                    return _autoTryConnectMsInProgress;
                case CONNECTION_STRING_NAME_IDP:
                    return _autoTryConnectIdpInProgress;
                case CONNECTION_STRING_NAME_IM:
                    return _autoTryConnectImInProgress;
                case CONNECTION_STRING_NAME_LOG:
                    return _autoTryConnectLogServerInProgress;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Unknown names are ignored, and the same is true of the next three switch-based helpers.
        /// </summary>
        private void SaveTryConnectInProgress(string connectionStringName, bool inProgress)
        {
            switch (connectionStringName)
            {
                case CONNECTION_STRING_NAME_MS:
                    _autoTryConnectMsInProgress = inProgress;
                    break;
                case CONNECTION_STRING_NAME_IDP:
                    _autoTryConnectIdpInProgress = inProgress;
                    break;
                case CONNECTION_STRING_NAME_IM:
                    _autoTryConnectImInProgress = inProgress;
                    break;
                case CONNECTION_STRING_NAME_LOG:
                    _autoTryConnectLogServerInProgress = inProgress;
                    break;
            }
        }

        private void SaveTryConnectResult(string connectionStringName, bool isValid)
        {
            switch (connectionStringName)
            {
                case CONNECTION_STRING_NAME_MS:
                    _isValidMs = isValid;
                    break;
                case CONNECTION_STRING_NAME_IDP:
                    _isValidIdp = isValid;
                    break;
                case CONNECTION_STRING_NAME_IM:
                    _isValidIm = isValid;
                    break;
                case CONNECTION_STRING_NAME_LOG:
                    _isValidLogServer = isValid;
                    break;
            }
        }

        private void AutoTryConnectAll()
        {
            // We want to set "in progress" to true before clicking, otherwise the test might finish before
            // the next component is set to be tested and the wizard might thus go to next page

            if (!_isValidMs)
            {
                _autoTryConnectMsInProgress = true;
                TryConnectButton_Click(CONNECTION_STRING_NAME_MS);
            }

            if (!_isValidIdp)
            {
                _autoTryConnectIdpInProgress = true;
                TryConnectButton_Click(CONNECTION_STRING_NAME_IDP);
            }

            if (!_isValidIm)
            {
                _autoTryConnectImInProgress = true;
                TryConnectButton_Click(CONNECTION_STRING_NAME_IM);
            }

            if (!_shouldSkipLogServerInstallation && !_isValidLogServer)
            {
                _autoTryConnectLogServerInProgress = true;
                TryConnectButton_Click(CONNECTION_STRING_NAME_LOG);
            }
        }

        /// <summary>
        /// Builds the strings in a fixed order: Management Server, ES, Identity Server, Incident
        /// Manager and, unless skipped, Log Server. Each call also refreshes that row's status
        /// label.
        /// </summary>
        private IEnumerable<(string Name, string Value)> TryGenerateConnectionStrings()
        {
            var connectionStrings = new List<(string, string)>
            {
                (CONNECTION_STRING_NAME_MS, TryGenerateConnectionString(CONNECTION_STRING_NAME_MS)),
                ("SQL_CONNECTION_STRING_ES", TryGenerateConnectionString("SQL_CONNECTION_STRING_ES")),
                (CONNECTION_STRING_NAME_IDP, TryGenerateConnectionString(CONNECTION_STRING_NAME_IDP)),
                (CONNECTION_STRING_NAME_IM, TryGenerateConnectionString(CONNECTION_STRING_NAME_IM)),
            };

            if (!_shouldSkipLogServerInstallation)
            {
                connectionStrings.Add((CONNECTION_STRING_NAME_LOG, TryGenerateConnectionString(CONNECTION_STRING_NAME_LOG)));
            }

            return connectionStrings;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private string TryGenerateConnectionString(string connectionStringName)
        {
            try
            {
                HideValidationResult(connectionStringName);
                return GenerateConnectionString(connectionStringName);
            }
            catch (Exception ex)
            {
                LogManager.Write(ex);

                SaveTryConnectResult(connectionStringName, false);
                ShowValidationResult(connectionStringName, ex.Message, false);
                
                return null;
            }
        }

        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
        public async void TryConnectButton_Click(string connectionStringName)
        {
            try
            {
                var connectionString = TryGenerateConnectionString(connectionStringName);
                // Generation failed and its message is already shown. The spinner never started,
                // so clearing both flags is enough.
                if (connectionString == null)
                {
                    SaveTryConnectResult(connectionStringName, false);
                    SaveTryConnectInProgress(connectionStringName, false);
                    return;
                }

                var sqlConnectionManager = new SqlConnectionManager(new DatabaseConnectionInfo(connectionString));
                LogManager.Write("Try connect to Data Server:" + sqlConnectionManager.ServerName + " Database Name:" + sqlConnectionManager.DatabaseName);

                // The spinner is started after the in-progress flag is already set, so Next and
                // the combo box are disabled for auto tests.
                HandleTryConnectSpinner(connectionStringName, true);

                // The await resumes on the UI thread, so the control updates below run on the
                // thread that owns the controls.
                var result = await TryConnectAsync(sqlConnectionManager);
                LogManager.Write($"Try connect result: {result} for {connectionStringName}");

                SaveTryConnectResult(connectionStringName, result);
                // Only a test started by Next may advance the wizard. For example, with three rows
                // valid and an auto test for the fourth returning true, the flag is cleared and
                // IsValid becomes true, so the page moves on.
                if (IsTryConnectInProgress(connectionStringName))
                {
                    SaveTryConnectInProgress(connectionStringName, false);
                    if (IsValid())
                    {
                        Wizard.MoveToNextPage();
                    }
                }

                // The flag was cleared above, so this call re-enables Next unless another auto
                // test is still running.
                HandleTryConnectSpinner(connectionStringName, false);

                ShowValidationResult(connectionStringName, result ? Resources.DatabaseAdvancedSetup_TryConnect_Success : Resources.DatabaseAdvancedSetup_TryConnect_Fail, result);
            }
            catch (Exception exception)
            {
                // Any unexpected failure leaves the row invalid and not in progress, and stops its
                // spinner so the row can be tested again.
                LogManager.Write(exception);

                SaveTryConnectResult(connectionStringName, false);
                SaveTryConnectInProgress(connectionStringName, false);

                HandleTryConnectSpinner(connectionStringName, false);

                ShowValidationResult(connectionStringName, Resources.DatabaseAdvancedSetup_TryConnect_Unexpected, false);
            }
        }

        /// <summary>
        /// Shows the spinner in place of the row's button and locks the row's text boxes for the
        /// length of the test. This stops an edit from changing the inputs while the result is
        /// still pending.
        /// </summary>
        private void HandleTryConnectSpinner(string connectionStringName, bool isConnecting)
        {
            switch (connectionStringName)
            {
                case CONNECTION_STRING_NAME_MS:
                    tryConnectManagementServerSpinner.Visible = isConnecting;
                    tryConnectManagementServerButton.Visible = !isConnecting;
                    textBoxMsServer.Enabled = !isConnecting;
                    textBoxMsDatabaseName.Enabled = !isConnecting;
                    if (isConnecting)
                    {
                        tryConnectManagementServerSpinner.Start();
                    }
                    else
                    {
                        tryConnectManagementServerSpinner.Stop();
                    }

                    break;
                case CONNECTION_STRING_NAME_IDP:
                    tryConnectIdpSpinner.Visible = isConnecting;
                    tryConnectIdpButton.Visible = !isConnecting;
                    textBoxIdpServer.Enabled = !isConnecting;
                    textBoxIdpDatabaseName.Enabled = !isConnecting;
                    if (isConnecting)
                    {
                        tryConnectIdpSpinner.Start();
                    }
                    else
                    {
                        tryConnectIdpSpinner.Stop();
                    }

                    break;
                case CONNECTION_STRING_NAME_IM:
                    tryConnectIncidentManagerSpinner.Visible = isConnecting;
                    tryConnectIncidentManagerButton.Visible = !isConnecting;
                    textBoxImServer.Enabled = !isConnecting;
                    textBoxImDatabaseName.Enabled = !isConnecting;
                    if (isConnecting)
                    {
                        tryConnectIncidentManagerSpinner.Start();
                    }
                    else
                    {
                        tryConnectIncidentManagerSpinner.Stop();
                    }

                    break;
                case CONNECTION_STRING_NAME_LOG:
                    tryConnectLogServerSpinner.Visible = isConnecting;
                    tryConnectLogServerButton.Visible = !isConnecting;
                    textBoxLogServer.Enabled = !isConnecting;
                    textBoxLogServerDatabaseName.Enabled = !isConnecting;
                    if (isConnecting)
                    {
                        tryConnectLogServerSpinner.Start();
                    }
                    else
                    {
                        tryConnectLogServerSpinner.Stop();
                    }

                    break;
            }

            // Recomputed from all flags after each row change, so with several auto tests running
            // these controls stay disabled until the last one ends.
            comboBoxAuthenticationType.Enabled = !IsAnyTryConnectionInProgress();

            Wizard.NextButton.Enabled = !IsAnyTryConnectionInProgress();
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        private Task<bool> TryConnectAsync(SqlConnectionManager sqlConnectionManager)
        {
            return Task.Run(() =>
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

        /// <summary>
        /// Hides the status label for a row, leaving its text and colour in place.
        /// </summary>
        private void HideValidationResult(string connectionStringName)
        {
            switch (connectionStringName)
            {
                case CONNECTION_STRING_NAME_MS:
                    labelManagementServerConnectionStatus.Visible = false;
                    break;
                case CONNECTION_STRING_NAME_IDP:
                    labelIdpConnectionStatus.Visible = false;
                    break;
                case CONNECTION_STRING_NAME_IM:
                    labelImConnectionStatus.Visible = false;
                    break;
                case CONNECTION_STRING_NAME_LOG:
                    labelLogServerConnectionStatus.Visible = false;
                    break;
            }
        }

        /// <summary>
        /// Green text marks success and red marks failure. Every call makes the label visible.
        /// </summary>
        private void ShowValidationResult(string connectionStringName, string message, bool isSuccess)
        {
            switch (connectionStringName)
            {
                case CONNECTION_STRING_NAME_MS:
                    labelManagementServerConnectionStatus.Text = message;
                    labelManagementServerConnectionStatus.ForeColor = isSuccess ? Color.Green : Color.Red;
                    labelManagementServerConnectionStatus.Visible = true;
                    break;
                case CONNECTION_STRING_NAME_IDP:
                    labelIdpConnectionStatus.Text = message;
                    labelIdpConnectionStatus.ForeColor = isSuccess ? Color.Green : Color.Red;
                    labelIdpConnectionStatus.Visible = true;
                    break;
                case CONNECTION_STRING_NAME_IM:
                    labelImConnectionStatus.Text = message;
                    labelImConnectionStatus.ForeColor = isSuccess ? Color.Green : Color.Red;
                    labelImConnectionStatus.Visible = true;
                    break;
                case CONNECTION_STRING_NAME_LOG:
                    labelLogServerConnectionStatus.Text = message;
                    labelLogServerConnectionStatus.ForeColor = isSuccess ? Color.Green : Color.Red;
                    labelLogServerConnectionStatus.Visible = true;
                    break;
            }
        }

        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "MeltaLio")]
        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes")]
        private string GenerateConnectionString(string connectionStringName)
        {
            string serverName;
            string databaseName;

            // The combo index is cast directly to the enum, which relies on LoadResources adding
            // items in enum order.
            var authenticationType = (AuthenticationType)(comboBoxAuthenticationType.SelectedIndex);

            switch (connectionStringName)
            {
                case CONNECTION_STRING_NAME_MS:
                case "SQL_CONNECTION_STRING_ES": // Always use the same settings for ES as for MS, so we can reuse the fields
                    serverName = textBoxMsServer.Text;
                    databaseName = textBoxMsDatabaseName.Text;
                    break;

                case CONNECTION_STRING_NAME_IDP:
                    serverName = textBoxIdpServer.Text;
                    databaseName = textBoxIdpDatabaseName.Text;
                    break;

                case CONNECTION_STRING_NAME_IM:
                    serverName = textBoxImServer.Text;
                    databaseName = textBoxImDatabaseName.Text;
                    break;

                case CONNECTION_STRING_NAME_LOG:
                    serverName = textBoxLogServer.Text;
                    databaseName = textBoxLogServerDatabaseName.Text;
                    break;

                default:
                    throw new Exception("Unknown MeltaLio component. Name: " + connectionStringName);
            }

            // These exception messages are localized, because TryGenerateConnectionString shows
            // them to the user.
            if (string.IsNullOrEmpty(serverName))
            {
                throw new Exception(Resources.DatabaseAdvancedSetup_TryConnect_MissingServerName);
            }

            if (string.IsNullOrEmpty(databaseName))
            {
                throw new Exception(Resources.DatabaseAdvancedSetup_TryConnect_MissingDatabaseName);
            }

            return new DatabaseConnectionInfo(serverName, databaseName, authenticationType).ConnectionString;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void TryPopulateConnectionString(string connectionStringName)
        {
            try
            {
                var databaseConnectionInfo = new DatabaseConnectionInfo(GetConnectionString(connectionStringName).Value);

                switch (connectionStringName)
                {
                    case CONNECTION_STRING_NAME_MS:

                        textBoxMsServer.Text = databaseConnectionInfo.ServerName;
                        textBoxMsDatabaseName.Text = databaseConnectionInfo.DatabaseName;
                        break;
                    case CONNECTION_STRING_NAME_IDP:
                        textBoxIdpServer.Text = databaseConnectionInfo.ServerName;
                        textBoxIdpDatabaseName.Text = databaseConnectionInfo.DatabaseName;
                        break;
                    case CONNECTION_STRING_NAME_IM:
                        textBoxImServer.Text = databaseConnectionInfo.ServerName;
                        textBoxImDatabaseName.Text = databaseConnectionInfo.DatabaseName;
                        break;
                    case CONNECTION_STRING_NAME_LOG:
                        textBoxLogServer.Text = databaseConnectionInfo.ServerName;
                        textBoxLogServerDatabaseName.Text = databaseConnectionInfo.DatabaseName;
                        break;
                }

                // Every populated row overwrites this selection, so the type stored for the last
                // row read is the one left selected.
                comboBoxAuthenticationType.SelectedIndex = (int)databaseConnectionInfo.AuthenticationType;
            }
            catch
            {
                LogManager.Write("Can't read and populate connection string for " + connectionStringName);
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        private (string Name, string Value) GetConnectionString(string connectionStringName)
        {
            string connectionString = string.Empty;
            switch (connectionStringName)
            {
                case CONNECTION_STRING_NAME_MS:
                    connectionString = InstallerConnectionStringHelper.GetConnectionString(SqlConnectionServerType.ManagementServer, new RegistrySqlConnectionStorage());
                    break;

                case CONNECTION_STRING_NAME_IDP:
                    connectionString = InstallerConnectionStringHelper.GetConnectionString(SqlConnectionServerType.IdpServer, new IdpRegistrySqlConnectionStorage());
                    break;

                case CONNECTION_STRING_NAME_IM:
                    connectionString = InstallerConnectionStringHelper.GetConnectionString(SqlConnectionServerType.IncidentManager, null);
                    break;

                case CONNECTION_STRING_NAME_LOG:
                    connectionString = InstallerConnectionStringHelper.GetConnectionString(SqlConnectionServerType.LogServer, null);
                    break;
            }

            // Names that match no case also reach this fallback, because connectionString stays
            // empty.
            return (connectionStringName, string.IsNullOrEmpty(connectionString) ? InstallerManager.Instance.Parameters[connectionStringName] : connectionString);
        }

        /// <summary>
        /// Disposes the component container when disposing explicitly, then runs the base cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and positions every control on the wizard page and attaches the page activation
        /// handler. The texts set here are placeholders, and LoadResources replaces them with
        /// localized strings each time the page is activated.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "System.Windows.Forms.Control.set_Text(System.String)")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "MeltaLio")]
        private void InitializeComponent()
        {
            labelHeadline = new Label();
            labelSubHeading = new Label();
            labelMs = new Label();
            textBoxMsServer = new TextBox();
            textBoxMsDatabaseName = new TextBox();
            textBoxIdpServer = new TextBox();
            textBoxIdpDatabaseName = new TextBox();
            textBoxImServer = new TextBox();
            textBoxImDatabaseName = new TextBox();
            textBoxLogServer = new TextBox();
            textBoxLogServerDatabaseName = new TextBox();
            labelIdp = new Label();
            labelIm = new Label();
            labelLogServer = new Label();
            labelAuthenticationType = new Label();
            labelServer = new Label();
            labelDatabaseName = new Label();
            tryConnectManagementServerButton = new Button();
            tryConnectIdpButton = new Button();
            tryConnectIncidentManagerButton = new Button();
            tryConnectLogServerButton = new Button();
            labelManagementServerConnectionStatus = new Label();
            labelIdpConnectionStatus = new Label();
            labelImConnectionStatus = new Label();
            labelLogServerConnectionStatus = new Label();
            tryConnectManagementServerSpinner = new UserControlProgressSpinner();
            tryConnectIdpSpinner = new UserControlProgressSpinner();
            tryConnectIncidentManagerSpinner = new UserControlProgressSpinner();
            tryConnectLogServerSpinner = new UserControlProgressSpinner();
            comboBoxAuthenticationType = new ComboBox();
            WizardPage.SuspendLayout();
            SuspendLayout();
            // 
            // WizardPage
            // 
            WizardPage.AutoScaleDimensions = new SizeF(0F, 0F);
            WizardPage.AutoScaleMode = AutoScaleMode.None;
            WizardPage.BackColor = Color.Transparent;
            WizardPage.Controls.Add(labelHeadline);
            WizardPage.Controls.Add(labelSubHeading);
            WizardPage.Controls.Add(labelAuthenticationType);
            WizardPage.Controls.Add(textBoxLogServerDatabaseName);
            WizardPage.Controls.Add(textBoxImDatabaseName);
            WizardPage.Controls.Add(textBoxIdpDatabaseName);
            WizardPage.Controls.Add(textBoxIdpServer);
            WizardPage.Controls.Add(textBoxMsDatabaseName);
            WizardPage.Controls.Add(labelDatabaseName);
            WizardPage.Controls.Add(textBoxMsServer);
            WizardPage.Controls.Add(textBoxImServer);
            WizardPage.Controls.Add(labelServer);
            WizardPage.Controls.Add(textBoxLogServer);
            WizardPage.Controls.Add(labelIdp);
            WizardPage.Controls.Add(labelIm);
            WizardPage.Controls.Add(labelLogServer);
            WizardPage.Controls.Add(labelMs);
            WizardPage.Controls.Add(tryConnectLogServerButton);
            WizardPage.Controls.Add(tryConnectIncidentManagerButton);
            WizardPage.Controls.Add(tryConnectIdpButton);
            WizardPage.Controls.Add(tryConnectManagementServerButton);
            WizardPage.Controls.Add(labelLogServerConnectionStatus);
            WizardPage.Controls.Add(labelImConnectionStatus);
            WizardPage.Controls.Add(labelIdpConnectionStatus);
            WizardPage.Controls.Add(labelManagementServerConnectionStatus);
            WizardPage.Controls.Add(tryConnectManagementServerSpinner);
            WizardPage.Controls.Add(tryConnectLogServerSpinner);
            WizardPage.Controls.Add(tryConnectIncidentManagerSpinner);
            WizardPage.Controls.Add(tryConnectIdpSpinner);
            WizardPage.Controls.Add(comboBoxAuthenticationType);
            WizardPage.Dock = DockStyle.Fill;
            WizardPage.FinishPage = false;
            WizardPage.FlowId = new Guid("00000000-0000-0000-0000-000000000000");
            WizardPage.Location = new Point(0, 0);
            WizardPage.Name = "WizardPage";
            WizardPage.Size = new Size(634, 492);
            WizardPage.TabIndex = 0;
            WizardPage.PageActivated += new PageEventHandler(WizardPage_PageActivated);
            // 
            // labelHeadline
            // 
            labelHeadline.Font = new Font("Arial", 16F);
            labelHeadline.ImeMode = ImeMode.NoControl;
            labelHeadline.Location = new Point(44, 40);
            labelHeadline.Name = "labelHeadline";
            labelHeadline.Size = new Size(539, 25);
            labelHeadline.TabIndex = 0;
            labelHeadline.Text = "&Advanced database setup";
            // 
            // labelSubHeading
            // 
            labelSubHeading.Font = new Font("Arial", 9F);
            labelSubHeading.ImeMode = ImeMode.NoControl;
            labelSubHeading.Location = new Point(47, 73);
            labelSubHeading.Name = "labelSubHeading";
            labelSubHeading.Size = new Size(524, 41);
            labelSubHeading.TabIndex = 1;
            labelSubHeading.Text = "&Provide server and database names for selected MeltaLio components and select an authentication type.";
            // 
            // labelMs
            // 
            labelMs.AutoSize = true;
            labelMs.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            labelMs.Location = new Point(47, 220);
            labelMs.Name = "labelMs";
            labelMs.Size = new Size(121, 14);
            labelMs.TabIndex = 2;
            labelMs.Text = "&Management Server:";
            // 
            // textBoxMsServer
            // 
            textBoxMsServer.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            textBoxMsServer.Location = new Point(191, 217);
            textBoxMsServer.Name = "textBoxMsServer";
            textBoxMsServer.Size = new Size(175, 22);
            textBoxMsServer.TabIndex = 4;
            // 
            // textBoxMsDatabaseName
            // 
            textBoxMsDatabaseName.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            textBoxMsDatabaseName.Location = new Point(383, 217);
            textBoxMsDatabaseName.Name = "textBoxMsDatabaseName";
            textBoxMsDatabaseName.Size = new Size(175, 22);
            textBoxMsDatabaseName.TabIndex = 6;
            // 
            // textBoxIdpServer
            // 
            textBoxIdpServer.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            textBoxIdpServer.Location = new Point(191, 267);
            textBoxIdpServer.Name = "textBoxIdpServer";
            textBoxIdpServer.Size = new Size(175, 22);
            textBoxIdpServer.TabIndex = 9;
            // 
            // textBoxIdpDatabaseName
            // 
            textBoxIdpDatabaseName.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            textBoxIdpDatabaseName.Location = new Point(383, 267);
            textBoxIdpDatabaseName.Name = "textBoxIdpDatabaseName";
            textBoxIdpDatabaseName.Size = new Size(175, 22);
            textBoxIdpDatabaseName.TabIndex = 10;
            // 
            // textBoxImServer
            // 
            textBoxImServer.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            textBoxImServer.Location = new Point(191, 317);
            textBoxImServer.Name = "textBoxImServer";
            textBoxImServer.Size = new Size(175, 22);
            textBoxImServer.TabIndex = 13;
            // 
            // textBoxImDatabaseName
            // 
            textBoxImDatabaseName.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            textBoxImDatabaseName.Location = new Point(383, 317);
            textBoxImDatabaseName.Name = "textBoxImDatabaseName";
            textBoxImDatabaseName.Size = new Size(175, 22);
            textBoxImDatabaseName.TabIndex = 14;
            // 
            // textBoxLogServer
            // 
            textBoxLogServer.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            textBoxLogServer.Location = new Point(191, 367);
            textBoxLogServer.Name = "textBoxLogServer";
            textBoxLogServer.Size = new Size(175, 22);
            textBoxLogServer.TabIndex = 17;
            // 
            // textBoxLogServerDatabaseName
            // 
            textBoxLogServerDatabaseName.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            textBoxLogServerDatabaseName.Location = new Point(383, 367);
            textBoxLogServerDatabaseName.Name = "textBoxLogServerDatabaseName";
            textBoxLogServerDatabaseName.Size = new Size(175, 22);
            textBoxLogServerDatabaseName.TabIndex = 18;
            // 
            // labelIdp
            // 
            labelIdp.AutoSize = true;
            labelIdp.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            labelIdp.Location = new Point(47, 270);
            labelIdp.Name = "labelIdp";
            labelIdp.Size = new Size(93, 14);
            labelIdp.TabIndex = 8;
            labelIdp.Text = "&Identity Server:";
            // 
            // labelIm
            // 
            labelIm.AutoSize = true;
            labelIm.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            labelIm.Location = new Point(47, 320);
            labelIm.Name = "labelIm";
            labelIm.Size = new Size(106, 14);
            labelIm.TabIndex = 12;
            labelIm.Text = "&Incident Manager:";
            // 
            // labelLogServer
            // 
            labelLogServer.AutoSize = true;
            labelLogServer.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            labelLogServer.Location = new Point(47, 370);
            labelLogServer.Name = "labelLogServer";
            labelLogServer.Size = new Size(70, 14);
            labelLogServer.TabIndex = 16;
            labelLogServer.Text = "&Log Server:";
            // 
            // labelAuthenticationType
            // 
            labelAuthenticationType.AutoSize = true;
            labelAuthenticationType.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            labelAuthenticationType.Location = new Point(47, 120);
            labelAuthenticationType.Name = "labelAuthenticationType";
            labelAuthenticationType.Size = new Size(121, 14);
            labelAuthenticationType.TabIndex = 2;
            labelAuthenticationType.Text = "&Authentication type:";
            // 
            // labelServer
            // 
            labelServer.AutoSize = true;
            labelServer.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            labelServer.Location = new Point(188, 193);
            labelServer.Name = "labelServer";
            labelServer.Size = new Size(46, 14);
            labelServer.TabIndex = 3;
            labelServer.Text = "&Server:";
            // 
            // labelDatabaseName
            // 
            labelDatabaseName.AutoSize = true;
            labelDatabaseName.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            labelDatabaseName.Location = new Point(380, 193);
            labelDatabaseName.Name = "labelDatabaseName";
            labelDatabaseName.Size = new Size(95, 14);
            labelDatabaseName.TabIndex = 5;
            labelDatabaseName.Text = "&Database name:";
            // 
            // tryConnectManagementServerButton
            // 
            tryConnectManagementServerButton.Image = Resources.refresharrow_3_16x16;
            tryConnectManagementServerButton.Location = new Point(567, 215);
            tryConnectManagementServerButton.Name = "tryConnectManagementServerButton";
            tryConnectManagementServerButton.Size = new Size(26, 26);
            tryConnectManagementServerButton.TabIndex = 7;
            tryConnectManagementServerButton.UseVisualStyleBackColor = true;
            // 
            // tryConnectIdpButton
            // 
            tryConnectIdpButton.Image = Resources.refresharrow_3_16x16;
            tryConnectIdpButton.Location = new Point(567, 265);
            tryConnectIdpButton.Name = "tryConnectIdpButton";
            tryConnectIdpButton.Size = new Size(26, 26);
            tryConnectIdpButton.TabIndex = 11;
            tryConnectIdpButton.UseVisualStyleBackColor = true;
            // 
            // tryConnectIncidentManagerButton
            // 
            tryConnectIncidentManagerButton.Image = Resources.refresharrow_3_16x16;
            tryConnectIncidentManagerButton.Location = new Point(567, 315);
            tryConnectIncidentManagerButton.Name = "tryConnectIncidentManagerButton";
            tryConnectIncidentManagerButton.Size = new Size(26, 26);
            tryConnectIncidentManagerButton.TabIndex = 15;
            tryConnectIncidentManagerButton.UseVisualStyleBackColor = true;
            // 
            // tryConnectLogServerButton
            // 
            tryConnectLogServerButton.Image = Resources.refresharrow_3_16x16;
            tryConnectLogServerButton.Location = new Point(567, 365);
            tryConnectLogServerButton.Name = "tryConnectLogServerButton";
            tryConnectLogServerButton.Size = new Size(26, 26);
            tryConnectLogServerButton.TabIndex = 19;
            tryConnectLogServerButton.UseVisualStyleBackColor = true;
            // 
            // labelManagementServerConnectionStatus
            // 
            labelManagementServerConnectionStatus.AutoSize = true;
            labelManagementServerConnectionStatus.BackColor = Color.Transparent;
            labelManagementServerConnectionStatus.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Italic, GraphicsUnit.Point, ((byte)(0)));
            labelManagementServerConnectionStatus.ForeColor = Color.Red;
            labelManagementServerConnectionStatus.Location = new Point(188, 242);
            labelManagementServerConnectionStatus.Name = "labelManagementServerConnectionStatus";
            labelManagementServerConnectionStatus.Size = new Size(263, 15);
            labelManagementServerConnectionStatus.TabIndex = 1;
            labelManagementServerConnectionStatus.Text = "Can't connect to Management Server database";
            labelManagementServerConnectionStatus.Visible = false;
            // 
            // labelIdpConnectionStatus
            // 
            labelIdpConnectionStatus.AutoSize = true;
            labelIdpConnectionStatus.BackColor = Color.Transparent;
            labelIdpConnectionStatus.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Italic, GraphicsUnit.Point, ((byte)(0)));
            labelIdpConnectionStatus.ForeColor = Color.Red;
            labelIdpConnectionStatus.Location = new Point(188, 292);
            labelIdpConnectionStatus.Name = "labelIdpConnectionStatus";
            labelIdpConnectionStatus.Size = new Size(263, 15);
            labelIdpConnectionStatus.TabIndex = 2;
            labelIdpConnectionStatus.Text = "Can't connect to Management Server database";
            labelIdpConnectionStatus.Visible = false;
            // 
            // labelImConnectionStatus
            // 
            labelImConnectionStatus.AutoSize = true;
            labelImConnectionStatus.BackColor = Color.Transparent;
            labelImConnectionStatus.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Italic, GraphicsUnit.Point, ((byte)(0)));
            labelImConnectionStatus.ForeColor = Color.Red;
            labelImConnectionStatus.Location = new Point(188, 342);
            labelImConnectionStatus.Name = "labelImConnectionStatus";
            labelImConnectionStatus.Size = new Size(263, 15);
            labelImConnectionStatus.TabIndex = 3;
            labelImConnectionStatus.Text = "Can't connect to Management Server database";
            labelImConnectionStatus.Visible = false;
            // 
            // labelLogServerConnectionStatus
            // 
            labelLogServerConnectionStatus.AutoSize = true;
            labelLogServerConnectionStatus.BackColor = Color.Transparent;
            labelLogServerConnectionStatus.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Italic, GraphicsUnit.Point, ((byte)(0)));
            labelLogServerConnectionStatus.ForeColor = Color.Red;
            labelLogServerConnectionStatus.Location = new Point(188, 392);
            labelLogServerConnectionStatus.Name = "labelLogServerConnectionStatus";
            labelLogServerConnectionStatus.Size = new Size(263, 15);
            labelLogServerConnectionStatus.TabIndex = 4;
            labelLogServerConnectionStatus.Text = "Can't connect to Management Server database";
            labelLogServerConnectionStatus.Visible = false;
            // 
            // tryConnectManagementServerSpinner
            // 
            tryConnectManagementServerSpinner.BackColor = Color.Transparent;
            tryConnectManagementServerSpinner.Location = new Point(563, 211);
            tryConnectManagementServerSpinner.Name = "tryConnectManagementServerSpinner";
            tryConnectManagementServerSpinner.Size = new Size(34, 34);
            tryConnectManagementServerSpinner.TabIndex = 2;
            tryConnectManagementServerSpinner.TabStop = false;
            // 
            // tryConnectIdpSpinner
            // 
            tryConnectIdpSpinner.BackColor = Color.Transparent;
            tryConnectIdpSpinner.Location = new Point(563, 261);
            tryConnectIdpSpinner.Name = "tryConnectIdpSpinner";
            tryConnectIdpSpinner.Size = new Size(34, 34);
            tryConnectIdpSpinner.TabIndex = 3;
            tryConnectIdpSpinner.TabStop = false;
            // 
            // tryConnectIncidentManagerSpinner
            // 
            tryConnectIncidentManagerSpinner.BackColor = Color.Transparent;
            tryConnectIncidentManagerSpinner.Location = new Point(563, 311);
            tryConnectIncidentManagerSpinner.Name = "tryConnectIncidentManagerSpinner";
            tryConnectIncidentManagerSpinner.Size = new Size(34, 34);
            tryConnectIncidentManagerSpinner.TabIndex = 4;
            tryConnectIncidentManagerSpinner.TabStop = false;
            // 
            // tryConnectLogServerSpinner
            // 
            tryConnectLogServerSpinner.BackColor = Color.Transparent;
            tryConnectLogServerSpinner.Location = new Point(563, 361);
            tryConnectLogServerSpinner.Name = "tryConnectLogServerSpinner";
            tryConnectLogServerSpinner.Size = new Size(34, 34);
            tryConnectLogServerSpinner.TabIndex = 5;
            tryConnectLogServerSpinner.TabStop = false;
            // 
            // comboBoxAuthenticationType
            // 
            comboBoxAuthenticationType.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            comboBoxAuthenticationType.FormattingEnabled = true;
            comboBoxAuthenticationType.Location = new Point(50, 144);
            comboBoxAuthenticationType.Name = "comboBoxAuthenticationType";
            comboBoxAuthenticationType.Size = new Size(508, 24);
            comboBoxAuthenticationType.TabIndex = 2;
            // 
            // WizardPageDatabaseAdvancedSetup
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Name = "WizardPageDatabaseAdvancedSetup";
            PageName = "DatabaseAdvancedSetupPage";
            WizardPage.ResumeLayout(false);
            WizardPage.PerformLayout();
            ResumeLayout(false);
        }
    }
}
