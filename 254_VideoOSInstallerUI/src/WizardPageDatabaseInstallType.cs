/*
 * A wizard page where the user either uses the local SQL Server instance (install a new one, or
 * reuse the installed default on upgrade), picks a server from a discovered list, or types a
 * server address. Discovery runs on a thread-pool delegate that queries ODBC's SQLBrowseConnect in
 * two passes and merges the distinct names. Completion is posted back to the UI thread to fill the
 * combo box. SetControlsState is the single place that recomputes control enablement and the
 * wizard's Next button, and most handlers end by calling it. When the user continues,
 * OnBeforeContinue writes connection strings into GlobalData and probes the chosen server,
 * blocking navigation if the probe reports an error.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using VideoOS.Installer.Common;
using VideoOS.Installer.Common.Utilities;
using VideoOS.Installer.Configuration;
using VideoOS.Installer.Logging;
using VideoOS.Installer.Manager;
using VideoOS.Installer.Prerequisites;
using VideoOS.Installer.UI.Framework;
using VideoOS.Utilities.Database;
using Native = VideoOS.Installer.UI.WizardPageDatabaseInstallType.Native;

namespace VideoOS.Installer.UI
{
    public class WizardPageDatabaseInstallType : WizardPageBase
    {
        /// <summary>
        /// GetSQLServers runs through this delegate's BeginInvoke. The same delegate instance is
        /// passed as the async state so the completion callback can call EndInvoke on it.
        /// </summary>
        private delegate void BeginGetSQLServersDelegate();

        /// <summary>
        /// Used with Control.BeginInvoke to run EndGetSQLServers on the UI thread after discovery
        /// finishes.
        /// </summary>
        private delegate void GetAvailableSQLServerEndedDelegate();

        /// <summary>
        /// Distinct server names from the last discovery. It is written on the worker thread and
        /// read on the UI thread only after the completion callback. A null or empty value makes
        /// PageActivated start a new discovery.
        /// </summary>
        private string[] _availableServers;
        /// <summary>
        /// While this is null, SetControlsState and the address text box handler skip updating the
        /// Next button.
        /// </summary>
        private Wizard _wizard; // Will be set in PageActivated
        /// <summary>
        /// Server name parsed from the SQL_CONNECTION_STRING_MS or SQL_CONNECTION_STRING_LOG
        /// parameter. IsUpgrade depends on it, and discovery uses it to preselect a matching entry.
        /// </summary>
        private string _instanceName;
        /// <summary>
        /// True while discovery runs. It keeps the combo box and refresh button disabled and makes
        /// a second refresh click a no-op.
        /// </summary>
        private bool _retrievingServersList;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ComboBox comboBoxExistServerName;
        private System.Windows.Forms.RadioButton radioButtonUseExistingServer;
        private System.Windows.Forms.RadioButton radioButtonInstallNewServer;
        private System.Windows.Forms.Label labelHeadline;
        private System.Windows.Forms.Label labelSubHeading;
        private System.Windows.Forms.Button refreshServersListButton;
        private System.Windows.Forms.RadioButton radioButtonManuallyAddExistingServer;
        private System.Windows.Forms.TextBox textBoxExistingServerName;
        private System.Windows.Forms.Label labelExistingServerConnectError;
        private System.Windows.Forms.Label labelManualServerConnectError;
        private UserControlProgressSpinner userControlProgressSpinner;
        /// <summary>
        /// Stays true until the constructor finishes, so that SetControlsState calls made during
        /// setup leave the Next button untouched.
        /// </summary>
        private bool _isInitializing = true;

        /// <summary>
        /// P/Invoke declarations for the ODBC driver manager, used only to enumerate SQL Server
        /// instances visible to the driver.
        /// </summary>
        internal class Native
        {
            /// <summary>
            /// SQL_OV_ODBC3 is passed as the value of SQL_ATTR_ODBC_VERSION to request ODBC 3
            /// behaviour on the environment handle.
            /// </summary>
            internal const short SQL_HANDLE_ENV = 1,                
                                SQL_HANDLE_DBC = 2,
                                SQL_ATTR_ODBC_VERSION = 200,                
                                SQL_OV_ODBC3 = 3;

            /// <summary>
            /// SQLBrowseConnect returns SQL_NEED_DATA when it wants further attributes, and its
            /// output then lists the choices for the server attribute; GetSQLServers treats that
            /// code as success. DEFAULT_RESULT_SIZE is the initial output buffer size.
            /// </summary>
            internal const short SQL_SUCCESS = 0, 
                                SQL_NEED_DATA = 99,
                                DEFAULT_RESULT_SIZE = 1024;

            /// <summary>
            /// The browse request names only the driver, so the driver's reply asks for the server
            /// and offers the servers it can see.
            /// </summary>
            internal const string SQL_DRIVER_STR = "DRIVER=SQL SERVER";
            
            [DllImport("odbc32.dll")]
            internal static extern short SQLAllocHandle(
                short hType,
                IntPtr inputHandle,
                out IntPtr outputHandle);

            [DllImport("odbc32.dll")]
            internal static extern short SQLSetEnvAttr(
                IntPtr henv,
                Int32 attribute,
                IntPtr valuePtr,
                Int32 strLength);
           
            [DllImport("odbc32.dll")]
            internal static extern short SQLFreeHandle(
                short hType,
                IntPtr handle);

            /// <summary>
            /// ANSI marshalling; the StringBuilders act as in and out character buffers.
            /// </summary>
            [DllImportAttribute("odbc32.dll", CharSet = CharSet.Ansi)]
            internal static extern short SQLBrowseConnect(
                IntPtr hconn,
                StringBuilder inString,
                short inStringLength,
                StringBuilder outString,
                short outStringLength,
                out short outLengthNeeded);
        }

        /// <summary>
        /// The status text is set while the combo box is still editable, and _isInitializing is
        /// cleared last so nothing here changes wizard navigation.
        /// </summary>
        public WizardPageDatabaseInstallType()
        {
            InitializeComponent();
            SetComboboxStatusMessage(Properties.Resources.DatabaseInstallType_PrepareSQLServers);
            SetControlsState();
            LoadResources();
            textBoxExistingServerName.TextChanged += textBoxExistingServerName_TextChanged;
            WizardPage.ShowFromNext += new EventHandler(WizardPage_ShowFromNext);
            _isInitializing = false;
        }

		/// <summary>
		/// Each time the page is reached with Next, the default radio choice is recomputed from the
		/// installer parameters.
		/// </summary>
		void WizardPage_ShowFromNext(object sender, EventArgs e)
		{
			SetInitButtonsState();
		}

        void WizardPage_PageActivated(object sender, PageEventArgs e)
        {
            Wizard.ShowNavigationButtons();
            Wizard.NextButton.Show();
            Wizard.CancelButton.Text = Properties.Resources.btn_Cancel;

            // Ensures that it fits wiht other wizard pages
            if (Wizard.BackButton.Location == Wizard.NextButton.Location)
            {
                // Moves Back one button width plus 2 pixels to the left so it no longer sits on
                // top of Next.
                Wizard.BackButton.Location = new Point(Wizard.BackButton.Location.X - Wizard.BackButton.Width - 2, Wizard.BackButton.Location.Y);
            }

            // First place _wizard is assigned. Until now, Next-button logic elsewhere is skipped.
            _wizard = Page.Parent as Wizard;

            // If the install-new option is disabled and no server is selected yet, the page starts
            // with Next disabled.
            if (!radioButtonInstallNewServer.Enabled && comboBoxExistServerName.SelectedIndex == -1)
            {
                _wizard.NextEnabled = false;
            }

            // Discovery runs automatically only when no servers are known yet. After that, only
            // the refresh button repeats it.
            if (_availableServers == null || _availableServers.Length == 0)
            {
                GetServersList();
            }

            // The configuration can forbid installing SQL Server, which forces the existing-server
            // option and locks out the install choice.
            if (InstallerManager.Instance.InstallerConfig.InstallerSettings.DisableInstallSqlServer)
            {
                LogManager.Write("Installation of SQL disabled from the InstallerConfig.xml");
                radioButtonUseExistingServer.Checked = true;
                radioButtonInstallNewServer.Enabled = false;
            }
        }

        /// <summary>
        /// Calling this also resets the address text box to its placeholder, so a culture reload
        /// discards a typed address.
        /// </summary>
        private void LoadResources()
        {
            labelHeadline.Text = Properties.Resources.DatabaseInstall_HeadLine;
            labelSubHeading.Text = Properties.Resources.DatabaseInstall_SubLine;
            radioButtonInstallNewServer.Text = Properties.Resources.DatabaseInstall_InstallNew;
            radioButtonUseExistingServer.Text = Properties.Resources.DatabaseInstall_UseExisting;
            radioButtonManuallyAddExistingServer.Text = Properties.Resources.DatabaseInstall_ManualSelectServer;
            labelExistingServerConnectError.Text = Properties.Resources.DatabaseInstall_UserRightsError;
            labelManualServerConnectError.Text = Properties.Resources.DatabaseInstall_ServerNotFoundError;
            SetTextBoxExistingServerNameDefaultText();
        }

        public override void ReloadResources(System.Globalization.CultureInfo culture)
        {
            base.ReloadResources(culture);
            LoadResources();
        }

        /// <summary>
        /// These two lines can only hide the error labels, never show them. Showing them happens
        /// only in OnBeforeContinue after a failed probe.
        /// </summary>
        private void SetControlsState()
        {
            comboBoxExistServerName.Enabled = radioButtonUseExistingServer.Checked && !_retrievingServersList;
            refreshServersListButton.Enabled = radioButtonUseExistingServer.Checked && !_retrievingServersList;
            textBoxExistingServerName.Enabled = radioButtonManuallyAddExistingServer.Checked;
            labelExistingServerConnectError.Visible = radioButtonUseExistingServer.Checked && labelExistingServerConnectError.Visible;
            labelManualServerConnectError.Visible = radioButtonManuallyAddExistingServer.Checked && labelManualServerConnectError.Visible;

            // The Next decision is applied only after construction and only while this page is the
            // wizard's current page.
            if (!_isInitializing && _wizard != null && _wizard.Page == Page)
            {
                // Next is allowed for install-new. For the server list it needs a selected item,
                // the combo box in DropDownList mode (a real list is loaded rather than a status
                // message), and no error shown. For a typed address it needs a valid path that is
                // not the placeholder and no error shown.
                if (radioButtonInstallNewServer.Checked ||
                    (radioButtonUseExistingServer.Checked &&
                        comboBoxExistServerName.SelectedIndex != -1 &&
                        comboBoxExistServerName.DropDownStyle == ComboBoxStyle.DropDownList &&
                        !labelExistingServerConnectError.Visible) ||
                    (radioButtonManuallyAddExistingServer.Checked &&
                        CommonHelper.IsValidSqlServerPath(textBoxExistingServerName.Text) &&
                        !textBoxExistingServerName.Text.Equals(Properties.Resources.DatabaseInstallType_InsertServerAddress) &&
                        !labelManualServerConnectError.Visible))
                {
                    _wizard.NextEnabled = true;
                }
                else
                {
                    _wizard.NextEnabled = false;
                }
            }
        }

		/// <summary>
		/// Sets the initial radio choice: reuse or prefill on upgrade, otherwise install new. It
		/// also clears any connection errors left from an earlier visit.
		/// </summary>
		private void SetInitButtonsState()
		{
            // The flag counts only when the value is exactly "true". Any other text, or a missing
            // key, means a non-corporate install.
            bool isCorporateInstaller = InstallerManager.Instance.Parameters.ContainsKey("ISCORPORATEINSTALLER") &&
                InstallerManager.Instance.Parameters["ISCORPORATEINSTALLER"] == "true";			

            if (isCorporateInstaller)
            {
                _instanceName = new DatabaseConnectionInfo(InstallerManager.Instance.Parameters["SQL_CONNECTION_STRING_MS"]).ServerName;                
            }
            else if (!isCorporateInstaller && InstallerManager.Instance.Parameters.ContainsKey("SQL_CONNECTION_STRING_LOG"))
			{
                _instanceName = new DatabaseConnectionInfo(InstallerManager.Instance.Parameters["SQL_CONNECTION_STRING_LOG"]).ServerName;                
            }
			else
			{
				// With neither parameter present, _instanceName keeps its previous value, which is
				// null on the first visit, so IsUpgrade is false.
				LogManager.Write("Specify the default SQL Server instance.", TraceEventType.Error);
			}
			
			// On upgrade, an existing default instance is offered as "use installed". Otherwise
			// the manual option is selected with the old server name typed in.
			if (IsUpgrade())
			{
				if (DatabaseCommon.IsDefaultInstancePresent())
				{
					radioButtonInstallNewServer.Enabled = true;
					radioButtonInstallNewServer.Text = Properties.Resources.DatabaseInstall_UseInstalled;
					radioButtonInstallNewServer.Checked = true;
					SetTextBoxExistingServerNameDefaultText();
				}
				else
				{
					textBoxExistingServerName.Text = _instanceName;
					radioButtonManuallyAddExistingServer.Checked = true;
				}
			}
			else
			{
				radioButtonInstallNewServer.Enabled = true;
				radioButtonInstallNewServer.Text = Properties.Resources.DatabaseInstall_InstallNew;
				radioButtonInstallNewServer.Checked = true;
			}
			
			// Set after the radio changes above, because SetControlsState only keeps these labels
			// hidden and does not clear them.
			labelExistingServerConnectError.Visible = false;
			labelManualServerConnectError.Visible = false;
		}

        /// <summary>
        /// Shows the status text and spinner, then starts discovery. The UI is restored in
        /// EndGetSQLServers.
        /// </summary>
        private void GetServersList()
        {
            SetComboboxStatusMessage(Properties.Resources.DatabaseInstallType_PrepareSQLServers);
            ShowSpinner();
            BeginGetSQLServer(GetSQLServerEnded, null);
        }

        /// <summary>
        /// Sets the busy flag and refreshes controls on the calling UI thread before the work
        /// starts, so the list and refresh button are disabled right away.
        /// </summary>
        public IAsyncResult BeginGetSQLServer(AsyncCallback callback, Object asyncState)
        {
            _retrievingServersList = true;
            SetControlsState();
            var invoker = new BeginGetSQLServersDelegate(GetSQLServers);
            return invoker.BeginInvoke(callback, invoker);
        }

        /// <summary>
        /// Runs on a worker thread and touches no controls. It performs the same browse twice and
        /// merges the results, so a server that answers in only one pass still appears.
        /// </summary>
        public void GetSQLServers()
        {
            int _scope;
            var resultsList = new List<string>();

            for (_scope = 0; _scope < 2; _scope++)
            {
                string[] serversArray = null;
                string retCStr = String.Empty;

                IntPtr envHandle = IntPtr.Zero;
                IntPtr connHandle = IntPtr.Zero;

                StringBuilder inStr = new StringBuilder(Native.SQL_DRIVER_STR);
                StringBuilder outStr = new StringBuilder(Native.DEFAULT_RESULT_SIZE);

                short inStrLength = (short)inStr.Length;
                short lengthNeeded = 0;

                try
                {
                    // Each ODBC step runs only if the previous one returned SQL_SUCCESS. Any
                    // failure leaves retCStr empty for this pass.
                    if (Native.SQLAllocHandle(Native.SQL_HANDLE_ENV, envHandle, out envHandle) == Native.SQL_SUCCESS)
                    {
                        // ODBC requires the version attribute to be set on the environment before
                        // a connection handle can be allocated from it.
                        if (Native.SQLSetEnvAttr(envHandle, Native.SQL_ATTR_ODBC_VERSION, (IntPtr)Native.SQL_OV_ODBC3, 0) == Native.SQL_SUCCESS)
                        {
                            if (Native.SQLAllocHandle(Native.SQL_HANDLE_DBC, envHandle, out connHandle) == Native.SQL_SUCCESS)
                            {
                                if (Native.SQL_NEED_DATA == Native.SQLBrowseConnect(connHandle, inStr, inStrLength, outStr, Native.DEFAULT_RESULT_SIZE, out lengthNeeded))
                                {
                                    // If 1024 characters were too few, the buffer grows to the
                                    // reported length and the browse repeats. If the second call
                                    // does not return SQL_NEED_DATA, the thrown exception is
                                    // caught below and this pass yields nothing.
                                    if (Native.DEFAULT_RESULT_SIZE < lengthNeeded)
                                    {
                                        outStr.Capacity = lengthNeeded;
                                        if (Native.SQL_NEED_DATA != Native.SQLBrowseConnect(connHandle, inStr, inStrLength, outStr, lengthNeeded, out lengthNeeded))
                                        {
                                            throw new UIFrameworkErrorException("Unabled to aquire SQL Servers from ODBC driver.");
                                        }
                                    }

                                    retCStr = outStr.ToString();

                                    // Takes the text between the first "{" and the first "}". For
                                    // example, "Server={A,B\\X};UID:..." gives "A,B\\X". No "{"
                                    // gives startIndex 0, and a "}" at or before it gives len ≤ 0;
                                    // both leave the result empty.
                                    int startIndex = retCStr.IndexOf("{") + 1;
                                    int len = retCStr.IndexOf("}") - startIndex;

                                    if ((startIndex > 0) && (len > 0))
                                    {
                                        retCStr = retCStr.Substring(startIndex, len);
                                    }
                                    else
                                    {
                                        retCStr = String.Empty;
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception internalEx)
                {
                    internalEx.GetType();
                    // Any exception, including the buffer-resize failure, discards this pass's
                    // result instead of aborting discovery.
                    retCStr = String.Empty;
                }
                finally
                {
                    // The connection handle is freed before its environment, as ODBC requires. The
                    // literals 2 and 1 equal SQL_HANDLE_DBC and SQL_HANDLE_ENV.
                    if (connHandle != IntPtr.Zero)
                    {
                        Native.SQLFreeHandle(2, connHandle);
                    }

                    if (envHandle != IntPtr.Zero)
                    {
                        Native.SQLFreeHandle(1, envHandle);
                    }
                }

                if (retCStr.Length > 0)
                {
                    // Names are split on commas as-is, without trimming.
                    serversArray = retCStr.Split(',');
                }

                if (serversArray != null)
                {
                    resultsList.AddRange(serversArray);
                }                
            }

            // Assigned once after both passes. If every pass fails, the array is empty, which
            // FillAvailableSQLServers treats as a failure.
            _availableServers = resultsList.Distinct().ToArray();
        }

        /// <summary>
        /// Runs on a thread-pool thread. EndInvoke completes the delegate call, and the UI update
        /// is posted to the page's thread because controls may only be changed there.
        /// </summary>
        private void GetSQLServerEnded(IAsyncResult ar)
        {
            var del = (BeginGetSQLServersDelegate)ar.AsyncState;
            del.EndInvoke(ar);

            WizardPage.BeginInvoke(new GetAvailableSQLServerEndedDelegate(EndGetSQLServers));
        }

        /// <summary>
        /// The busy flag must be cleared before SetControlsState, or the list and refresh button
        /// would stay disabled.
        /// </summary>
        public void EndGetSQLServers()
        {
            _retrievingServersList = false;
            FillAvailableSQLServers();
            SetControlsState();
            HideSpinner();
        }

        /// <summary>
        /// Loads the discovered names and picks a default. For example, with _instanceName
        /// "SQLEXPRESS" and items "H1\\SQLEXPRESS" and "H2\\SQLEXPRESS", the loop ends on H2,
        /// because the last case-insensitive suffix match wins over the first-item default.
        /// </summary>
        public void FillAvailableSQLServers()
        {
            if (_availableServers != null && _availableServers.Length != 0)
            {
                comboBoxExistServerName.Items.Clear();

                comboBoxExistServerName.Items.AddRange(_availableServers);
                if ((comboBoxExistServerName.SelectedIndex == -1) && (comboBoxExistServerName.Items.Count > 0))
                {
                    comboBoxExistServerName.SelectedIndex = 0;
                }

                LogManager.Write("Instance name: " + _instanceName);

                foreach (string serverName in comboBoxExistServerName.Items)
                {
                    if (!string.IsNullOrEmpty(_instanceName) && 
                        serverName.EndsWith(_instanceName, StringComparison.InvariantCultureIgnoreCase))
                    {                        
                        comboBoxExistServerName.SelectedItem = serverName;
                    }
                }
                
                // Switching to DropDownList makes the list read-only and, through
                // SetControlsState, lets the existing-server option enable Next.
                SetComboboxToDropDownList();
            }
            else
            {
                // Only show message if page is activated - prevent showing "cancel dialog"
                if (_wizard.Page == Page)
                {
                    // The failure text leaves the combo box in editable DropDown mode, so the
                    // existing-server option cannot enable Next.
                    SetComboboxStatusMessage(Properties.Resources.DatabaseExistType_FailedLoadServers);
                }
            }
        }

        /// <summary>
        /// Depends on _instanceName from SetInitButtonsState, so it returns false before that
        /// method has run.
        /// </summary>
        private bool IsUpgrade()
        {
            return !string.IsNullOrEmpty(_instanceName) && 
                InstallerManager.Instance.Parameters.ContainsKey("IS_UPGRADE") && 
                InstallerManager.Instance.Parameters["IS_UPGRADE"] == "true";
        }

        /// <summary>
        /// CheckedChanged fires for the button being cleared and the one being set. Reacting only
        /// to the checked one recomputes the state once per switch.
        /// </summary>
        private void radioButtons_CheckedChanged(object sender, EventArgs e)
        {
            var rBtn = sender as RadioButton;
            if (rBtn != null && rBtn.Checked)
            {
                SetControlsState();
            }
        }

        /// <summary>
        /// Only ever enables Next. Disabling is left to SetControlsState.
        /// </summary>
        private void comboBoxExistDBName_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBoxExistServerName.SelectedIndex != -1 && radioButtonUseExistingServer.Checked)
            {
                _wizard.NextEnabled = true;
            }
        }

        /// <summary>
        /// Italic marks status text, no selection, or a running discovery. Any text change also
        /// hides the stale connection error.
        /// </summary>
        private void comboBoxExistDBName_TextChanged(object sender, EventArgs e)
        {
            if (comboBoxExistServerName.SelectedIndex == -1 || _retrievingServersList)
            {
                comboBoxExistServerName.Font = new Font(comboBoxExistServerName.Font, FontStyle.Italic);
            }
            else
            {
                comboBoxExistServerName.Font = new Font(comboBoxExistServerName.Font, FontStyle.Regular);
            }

            labelExistingServerConnectError.Visible = false;
        }

        /// <summary>
        /// Also runs when code sets the text, for example the placeholder or the prefilled upgrade
        /// name. Italic marks the placeholder, and any edit hides the stale server-not-found error.
        /// </summary>
        private void textBoxExistingServerName_TextChanged(object sender, EventArgs e)
        {
            if (_wizard != null)
            {
                _wizard.NextEnabled =
                    radioButtonManuallyAddExistingServer.Checked &&
                    CommonHelper.IsValidSqlServerPath(textBoxExistingServerName.Text);
            }

            if (textBoxExistingServerName.Text.Equals(Properties.Resources.DatabaseInstallType_InsertServerAddress))
            {
                textBoxExistingServerName.Font = new Font(textBoxExistingServerName.Font, FontStyle.Italic);
            }
            else
            {
                textBoxExistingServerName.Font = new Font(textBoxExistingServerName.Font, FontStyle.Regular);
            }

            labelManualServerConnectError.Visible = false;
        }

        /// <summary>
        /// Clears the placeholder on focus so the user types into an empty box.
        /// </summary>
        private void textBoxExistingServerName_Enter(object sender, EventArgs e)
        {
            if (textBoxExistingServerName.Text.Equals(Properties.Resources.DatabaseInstallType_InsertServerAddress))
            {
                textBoxExistingServerName.Text = "";
            }
        }

        /// <summary>
        /// Restores the placeholder when the box is left blank or whitespace-only.
        /// </summary>
        private void textBoxExistingServerName_Leave(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(textBoxExistingServerName.Text))
            {
                SetTextBoxExistingServerNameDefaultText();
            }
        }

        /// <summary>
        /// Ignores clicks while a discovery is already running, so two workers never write
        /// _availableServers at once.
        /// </summary>
        private void refreshServersListButton_Clicked(object sender, EventArgs e)
        {
            if (_retrievingServersList)
            {
                return;
            }
            GetServersList();
        }

        /// <summary>
        /// The spinner is placed over the refresh button's spot, so the button is hidden while it
        /// spins.
        /// </summary>
        private void ShowSpinner()
        {
            refreshServersListButton.Visible = false;
            userControlProgressSpinner.Visible = true;
            userControlProgressSpinner.Start();
        }

        private void HideSpinner()
        {
            userControlProgressSpinner.Stop();
            userControlProgressSpinner.Visible = false;
            refreshServersListButton.Visible = true;
        }

        /// <summary>
        /// DropDown style is needed first, because a DropDownList combo box cannot display
        /// arbitrary text.
        /// </summary>
        private void SetComboboxStatusMessage(String message)
        {
            SetComboboxToDropDown();
            comboBoxExistServerName.Text = message;
        }

        private void SetComboboxToDropDown()
        {
            comboBoxExistServerName.DropDownStyle = ComboBoxStyle.DropDown;
            SetControlsState();
        }

        /// <summary>
        /// Both style setters call SetControlsState because the combo style is part of the Next
        /// rule.
        /// </summary>
        private void SetComboboxToDropDownList()
        {
            comboBoxExistServerName.DropDownStyle = ComboBoxStyle.DropDownList;
            SetControlsState();
        }

        private void SetTextBoxExistingServerNameDefaultText()
        {
            textBoxExistingServerName.Text = Properties.Resources.DatabaseInstallType_InsertServerAddress;
        }

        /// <summary>
        /// This page passes its results through GlobalData in OnBeforeContinue rather than through
        /// returned parameters.
        /// </summary>
        public override Dictionary<String, String> CollectParameters()
        {
            return null;
        }

        /// <summary>
        /// Returns false to keep the wizard on this page.
        /// </summary>
        public override bool OnBeforeContinue()
        {
            // False when a default instance already exists, even with the first radio checked (the
            // upgrade "use installed" case).
            bool newInstallationChecked = radioButtonInstallNewServer.Checked && !DatabaseCommon.IsDefaultInstancePresent();
            bool isLocalSqlServer = radioButtonInstallNewServer.Checked || IsLocalServerSelected();
            // For example, "(local)\\SQLExpress" from the list becomes "localhost\\SQLEXPRESS". A
            // typed address is only trimmed, and install-new always uses "localhost".
            string sqlServerLocation =
                radioButtonUseExistingServer.Checked ? comboBoxExistServerName.Text.Trim().ToUpperInvariant().Replace("(LOCAL)", "localhost") :
                radioButtonManuallyAddExistingServer.Checked ? textBoxExistingServerName.Text.Trim() :
                "localhost";
            bool isCorporateInstaller = InstallerManager.Instance.Parameters.ContainsKey("ISCORPORATEINSTALLER") &&
                InstallerManager.Instance.Parameters["ISCORPORATEINSTALLER"] == "true";
            
            // The third argument labels where the value was set.
            GlobalData.SetValue("InstallNewServerChecked", newInstallationChecked ? "1" : "0", "dbInstallPage.OnBeforeContinue()");
            GlobalData.SetValue("SQL-SERVER-LOCAL", isLocalSqlServer ? "yes" : "no", "dbInstallPage.OnBeforeContinue()");

            string sqlConnectionString;

            if (isCorporateInstaller)
            {
                // Corporate installs regenerate all five connection strings on the chosen server,
                // keeping the master database name.
                DatabaseConnectionInfo masterConnectionInfo = new DatabaseConnectionInfo(InstallerManager.Instance.Parameters["SQL_CONNECTION_STRING_MS"]);
                string logServerDatabaseName = "SurveillanceLogServerV2";
                // A new installation forces SQL Server authentication; otherwise the original
                // authentication type is kept.
                AuthenticationType authenticationType = newInstallationChecked ? AuthenticationType.SQLServerAuthentication : masterConnectionInfo.AuthenticationType;
                TemporaryGenerateConnectionStringsByConvention(sqlServerLocation, masterConnectionInfo.DatabaseName, authenticationType, logServerDatabaseName)
                    .ToList().ForEach(x => GlobalData.SetValue(x.propertyName, x.connectionString, "dbInstallPage. OnBeforeContinue()"));

                // Reads back the SQL_CONNECTION_STRING_MS value just written so the probe below
                // uses it.
                GlobalData.TryGetValue("SQL_CONNECTION_STRING_MS", out sqlConnectionString);
            }
            else if (InstallerManager.Instance.Parameters.ContainsKey("SQL_CONNECTION_STRING_LOG"))
            {
                DatabaseConnectionInfo logServerConnectionInfo = new DatabaseConnectionInfo(InstallerManager.Instance.Parameters["SQL_CONNECTION_STRING_LOG"]);
                AuthenticationType authenticationType = newInstallationChecked ? AuthenticationType.SQLServerAuthentication : logServerConnectionInfo.AuthenticationType;
                // Keeps the log database name and authentication rule, changing only the server.
                string sqlConnString = new DatabaseConnectionInfo(sqlServerLocation, logServerConnectionInfo.DatabaseName, authenticationType).ConnectionString;                
                GlobalData.SetValue("SQL_CONNECTION_STRING_LOG", sqlConnString, "dbInstallPage. OnBeforeContinue()");

                sqlConnectionString = sqlConnString;                          
            }
            else
            {
                // Reached when neither a corporate flag nor a log connection string is present.
                throw new UIFrameworkErrorException(Properties.Resources.DatabaseInstallType_UnsupportedComponent);
            }

            // The probe connects to the master database on the chosen server, so it tests the
            // server and login rather than the target database.
            IDatabaseConnectionInfo dbInfo = new DatabaseConnectionInfo(sqlConnectionString).CloneWithMasterDatabaseName();            
            
            using (new ShowWaitCursor())
            {
                ISqlConnectionManager conn = new SqlConnectionManager(dbInfo);
                LogManager.Write("Check OnBeforeContinue() Data Server:" + conn.ServerName + " Database Name:" + conn.DatabaseName);

                DataBaseErrorString error = DatabaseErrorCheckHelper.CheckSelectedDB(conn);
                // NotOwner passes along with NoError; every other result blocks navigation.
                if (error != DataBaseErrorString.NoError && error != DataBaseErrorString.NotOwner)
                {
                    LogManager.Write(string.Format("OnBeforeContinue(): Connection failed, database error: {0}", error), TraceEventType.Error);

                    // A too-old SQL Server version gets a message box. Other errors show the
                    // inline label for whichever server option is checked, and install-new shows
                    // neither.
                    if (error == DataBaseErrorString.SQLVersionBelow2012)
                    {
                        MessageHelper.ShowInstallerMessageBox(
                            string.Format(Properties.Resources.DatabaseInstall_InstalledVersionNotSupportedHeadLine),
                            string.Format(Properties.Resources.DatabaseInstall_InstalledVersionNotSupported, DatabaseErrorCheckHelper.MinimumSupportedSqlVersionYear),
                            InstallerMessageBoxIcon.Error);
                    }
                    else
                    {
                        labelExistingServerConnectError.Visible = radioButtonUseExistingServer.Checked;
                        labelManualServerConnectError.Visible = radioButtonManuallyAddExistingServer.Checked;
                    }

                    // With an error label now visible, this call disables Next until the user
                    // changes the server text.
                    SetControlsState();
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// "(local)" is recognised only for the list choice, while "localhost" and the machine-name
        /// prefix also apply to a typed address. For example, on machine H1, "H1\\SQLEXPRESS"
        /// counts as local.
        /// </summary>
        private bool IsLocalServerSelected()
        {
            string location = comboBoxExistServerName.Text.Trim();

            if (radioButtonUseExistingServer.Checked)
            {
                if (location.Equals("(local)", StringComparison.InvariantCultureIgnoreCase) ||
                    location.StartsWith("(local)\\", StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }

                if (location.Equals("localhost", StringComparison.InvariantCultureIgnoreCase) ||
                    location.StartsWith("localhost\\", StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            else if (radioButtonManuallyAddExistingServer.Checked)
            {
                location = textBoxExistingServerName.Text.Trim();
                if (location.Equals("localhost", StringComparison.InvariantCultureIgnoreCase) ||
                    location.StartsWith("localhost\\", StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            if (location.StartsWith(Environment.MachineName, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// MS and ES share databaseName, IDP and IM append a suffix (for example "X" gives
        /// "X_IDP"), and LOG uses logServerDatabaseName. All five use the same server and
        /// authentication.
        /// </summary>
        private static IList<(string propertyName, string connectionString)> TemporaryGenerateConnectionStringsByConvention(
            string dataSource,
            string databaseName,
            AuthenticationType authenticationType,
            string logServerDatabaseName)
        {
            return new[]
            {
                ("SQL_CONNECTION_STRING_MS", new DatabaseConnectionInfo(dataSource, databaseName, authenticationType).ConnectionString),
                ("SQL_CONNECTION_STRING_IDP", new DatabaseConnectionInfo(dataSource, databaseName + "_IDP", authenticationType).ConnectionString),
                ("SQL_CONNECTION_STRING_IM", new DatabaseConnectionInfo(dataSource, databaseName + "_IM", authenticationType).ConnectionString),
                ("SQL_CONNECTION_STRING_ES", new DatabaseConnectionInfo(dataSource, databaseName, authenticationType).ConnectionString),
                ("SQL_CONNECTION_STRING_LOG", new DatabaseConnectionInfo(dataSource, logServerDatabaseName, authenticationType).ConnectionString)
            };
        }

        /// <summary>
        /// Disposes designer components before the base class cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.comboBoxExistServerName = new System.Windows.Forms.ComboBox();
            this.radioButtonUseExistingServer = new System.Windows.Forms.RadioButton();
            this.radioButtonInstallNewServer = new System.Windows.Forms.RadioButton();
            this.labelHeadline = new System.Windows.Forms.Label();
            this.labelSubHeading = new System.Windows.Forms.Label();
            this.refreshServersListButton = new System.Windows.Forms.Button();
            this.radioButtonManuallyAddExistingServer = new System.Windows.Forms.RadioButton();
            this.textBoxExistingServerName = new System.Windows.Forms.TextBox();
            this.labelExistingServerConnectError = new System.Windows.Forms.Label();
            this.labelManualServerConnectError = new System.Windows.Forms.Label();
            this.userControlProgressSpinner = new VideoOS.Installer.UI.UserControlProgressSpinner();
            this.WizardPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // WizardPage
            // 
            this.WizardPage.AutoScaleDimensions = new System.Drawing.SizeF(0F, 0F);
            this.WizardPage.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.WizardPage.BackColor = System.Drawing.Color.Transparent;
            this.WizardPage.Controls.Add(this.comboBoxExistServerName);
            this.WizardPage.Controls.Add(this.radioButtonUseExistingServer);
            this.WizardPage.Controls.Add(this.radioButtonInstallNewServer);
            this.WizardPage.Controls.Add(this.labelHeadline);
            this.WizardPage.Controls.Add(this.labelSubHeading);
            this.WizardPage.Controls.Add(this.refreshServersListButton);
            this.WizardPage.Controls.Add(this.userControlProgressSpinner);
            this.WizardPage.Controls.Add(this.radioButtonManuallyAddExistingServer);
            this.WizardPage.Controls.Add(this.textBoxExistingServerName);
            this.WizardPage.Controls.Add(this.labelExistingServerConnectError);
            this.WizardPage.Controls.Add(this.labelManualServerConnectError);
            this.WizardPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.WizardPage.FinishPage = false;
            this.WizardPage.FlowId = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.WizardPage.Location = new System.Drawing.Point(0, 0);
            this.WizardPage.Name = "WizardPage";
            this.WizardPage.Size = new System.Drawing.Size(634, 492);
            this.WizardPage.TabIndex = 0;
            this.WizardPage.PageActivated += new VideoOS.Installer.UI.Framework.PageEventHandler(this.WizardPage_PageActivated);
            // 
            // comboBoxExistServerName
            // 
            this.comboBoxExistServerName.BackColor = System.Drawing.SystemColors.Menu;
            this.comboBoxExistServerName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.comboBoxExistServerName.FormattingEnabled = true;
            this.comboBoxExistServerName.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.comboBoxExistServerName.Location = new System.Drawing.Point(70, 235);
            this.comboBoxExistServerName.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.comboBoxExistServerName.Name = "comboBoxExistServerName";
            this.comboBoxExistServerName.Size = new System.Drawing.Size(406, 24);
            this.comboBoxExistServerName.TabIndex = 6;
            this.comboBoxExistServerName.SelectedIndexChanged += new System.EventHandler(this.comboBoxExistDBName_SelectedIndexChanged);
            this.comboBoxExistServerName.TextChanged += new System.EventHandler(this.comboBoxExistDBName_TextChanged);
            // 
            // radioButtonUseExistingServer
            // 
            this.radioButtonUseExistingServer.AutoSize = true;
            this.radioButtonUseExistingServer.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioButtonUseExistingServer.Location = new System.Drawing.Point(50, 210);
            this.radioButtonUseExistingServer.Name = "radioButtonUseExistingServer";
            this.radioButtonUseExistingServer.Size = new System.Drawing.Size(164, 18);
            this.radioButtonUseExistingServer.TabIndex = 5;
            this.radioButtonUseExistingServer.Text = "&Using existing SQL Server";
            this.radioButtonUseExistingServer.UseVisualStyleBackColor = true;
            this.radioButtonUseExistingServer.CheckedChanged += new System.EventHandler(this.radioButtons_CheckedChanged);
            // 
            // radioButtonInstallNewServer
            // 
            this.radioButtonInstallNewServer.AutoSize = true;
            this.radioButtonInstallNewServer.Checked = true;
            this.radioButtonInstallNewServer.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioButtonInstallNewServer.Location = new System.Drawing.Point(50, 171);
            this.radioButtonInstallNewServer.Name = "radioButtonInstallNewServer";
            this.radioButtonInstallNewServer.Size = new System.Drawing.Size(324, 18);
            this.radioButtonInstallNewServer.TabIndex = 4;
            this.radioButtonInstallNewServer.TabStop = true;
            this.radioButtonInstallNewServer.Text = "&Install new SQL Server 2008 Express on this computer";
            this.radioButtonInstallNewServer.UseVisualStyleBackColor = true;
            this.radioButtonInstallNewServer.CheckedChanged += new System.EventHandler(this.radioButtons_CheckedChanged);
            // 
            // labelHeadline
            // 
            this.labelHeadline.Font = new System.Drawing.Font("Arial", 16F);
            this.labelHeadline.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelHeadline.Location = new System.Drawing.Point(44, 40);
            this.labelHeadline.Name = "labelHeadline";
            this.labelHeadline.Size = new System.Drawing.Size(539, 50);
            this.labelHeadline.TabIndex = 0;
            this.labelHeadline.Text = "Select MS SQL Server";
            // 
            // labelSubHeading
            // 
            this.labelSubHeading.Font = new System.Drawing.Font("Arial", 9F);
            this.labelSubHeading.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelSubHeading.Location = new System.Drawing.Point(47, 93);
            this.labelSubHeading.Name = "labelSubHeading";
            this.labelSubHeading.Size = new System.Drawing.Size(524, 46);
            this.labelSubHeading.TabIndex = 1;
            this.labelSubHeading.Text = "Select the type of database you wish to use. You can either choose to use a new, l" +
    "ocal MS SQL Server Express database or select existing SQL Server on the network" +
    ".";
            // 
            // refreshServersListButton
            // 
            this.refreshServersListButton.Image = global::VideoOS.Installer.UI.Properties.Resources.refresharrow_3_16x16;
            this.refreshServersListButton.Location = new System.Drawing.Point(486, 234);
            this.refreshServersListButton.Name = "refreshServersListButton";
            this.refreshServersListButton.Size = new System.Drawing.Size(26, 26);
            this.refreshServersListButton.TabIndex = 7;
            this.refreshServersListButton.UseVisualStyleBackColor = true;
            this.refreshServersListButton.Click += new System.EventHandler(refreshServersListButton_Clicked);
            // 
            // radioButtonManuallyAddExistingServer
            // 
            this.radioButtonManuallyAddExistingServer.AutoSize = true;
            this.radioButtonManuallyAddExistingServer.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioButtonManuallyAddExistingServer.Location = new System.Drawing.Point(50, 282);
            this.radioButtonManuallyAddExistingServer.Name = "radioButtonManuallyAddExistingServer";
            this.radioButtonManuallyAddExistingServer.Size = new System.Drawing.Size(157, 18);
            this.radioButtonManuallyAddExistingServer.TabIndex = 8;
            this.radioButtonManuallyAddExistingServer.Text = "&Select via direct address";
            this.radioButtonManuallyAddExistingServer.UseVisualStyleBackColor = true;
            this.radioButtonManuallyAddExistingServer.CheckedChanged += new System.EventHandler(this.radioButtons_CheckedChanged);
            // 
            // textBoxExistingServerName
            // 
            this.textBoxExistingServerName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxExistingServerName.Location = new System.Drawing.Point(70, 307);
            this.textBoxExistingServerName.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.textBoxExistingServerName.MinimumSize = new System.Drawing.Size(406, 24);
            this.textBoxExistingServerName.Name = "textBoxExistingServerName";
            this.textBoxExistingServerName.Size = new System.Drawing.Size(406, 22);
            this.textBoxExistingServerName.TabIndex = 9;
            this.textBoxExistingServerName.Text = "Type server address";
            this.textBoxExistingServerName.Enter += new System.EventHandler(this.textBoxExistingServerName_Enter);
            this.textBoxExistingServerName.Leave += new System.EventHandler(this.textBoxExistingServerName_Leave);
            // 
            // labelExistingServerConnectError
            // 
            this.labelExistingServerConnectError.AutoSize = true;
            this.labelExistingServerConnectError.BackColor = System.Drawing.Color.Transparent;
            this.labelExistingServerConnectError.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelExistingServerConnectError.ForeColor = System.Drawing.Color.Red;
            this.labelExistingServerConnectError.Location = new System.Drawing.Point(70, 262);
            this.labelExistingServerConnectError.Name = "labelExistingServerConnectError";
            this.labelExistingServerConnectError.Size = new System.Drawing.Size(81, 15);
            this.labelExistingServerConnectError.TabIndex = 2;
            this.labelExistingServerConnectError.Visible = false;
            // 
            // labelManualServerConnectError
            // 
            this.labelManualServerConnectError.AutoSize = true;
            this.labelManualServerConnectError.BackColor = System.Drawing.Color.Transparent;
            this.labelManualServerConnectError.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelManualServerConnectError.ForeColor = System.Drawing.Color.Red;
            this.labelManualServerConnectError.Location = new System.Drawing.Point(70, 334);
            this.labelManualServerConnectError.Name = "labelManualServerConnectError";
            this.labelManualServerConnectError.Size = new System.Drawing.Size(81, 15);
            this.labelManualServerConnectError.TabIndex = 1;
            this.labelManualServerConnectError.Visible = false;
            // 
            // userControlProgressSpinner
            // 
            this.userControlProgressSpinner.BackColor = System.Drawing.Color.Transparent;
            this.userControlProgressSpinner.Location = new System.Drawing.Point(482, 230);
            this.userControlProgressSpinner.Name = "userControlProgressSpinner";
            this.userControlProgressSpinner.Size = new System.Drawing.Size(34, 34);
            this.userControlProgressSpinner.TabIndex = 1;
            // 
            // WizardPageDatabaseInstallType
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "WizardPageDatabaseInstallType";
            this.PageName = "DatabaseInstallTypePage";
            this.WizardPage.ResumeLayout(false);
            this.WizardPage.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

    }
}
