/*
 * Runs a three-page wizard that moves either the Management Server and Event Server pair, or the
 * Log Server, to another SQL Server and database. On load it resolves the service and app-pool
 * account SIDs and reads each component's current connection details from the registry or from XML
 * files. It records the results in detection flags and existing-value fields that the later pages
 * read. The Service page checks those flags. The server page searches for SQL Server instances in
 * the background and tests the typed name by opening a connection. That connection string feeds
 * the database listing and test, so the pages must be passed in order. Accepting the last page
 * runs ExecuteSqlChanges, which creates logins and users, stops services, rewrites the stored
 * settings and restarts them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using Utils = VideoOS.UI.Common.Forms.Utils;

namespace VideoOS.Server.ChangeSqlAddress
{
    public partial class ChangeSqlAddressForm : Form
    {
        /// <summary>
        /// Signature of GetSqlServers, so that method can be started with the delegate's
        /// BeginInvoke on a thread-pool thread and finished through EndInvoke in EndGetSqlServers.
        /// </summary>
        delegate void BeginGetSQLServersDelegate();

        /// <summary>
        /// Used by FillAvailableSqlServers to re-post itself to the UI thread when it is reached
        /// from the thread-pool callback.
        /// </summary>
        delegate void FillAvailableSQLServersDelegate();

        /// <summary>
        /// Signature of GetSQLDatabases for the same BeginInvoke/EndInvoke pattern as the server
        /// search; the delegate instance itself travels as the async state.
        /// </summary>
        delegate void BeginGetSQLDatabasesDelegate();

        /// <summary>
        /// Used by FillAvailableSQLDatabases to re-post itself onto the thread that owns
        /// cboSqlDatabase.
        /// </summary>
        delegate void FillAvailableSQLDatabasesDelegate();

        /// <summary>
        /// Matches GiveNextButtonFocus so it can call itself through Invoke when the OnNextFocus
        /// event is raised off the UI thread.
        /// </summary>
        delegate void GiveNextButtonFocusInvoke(object sender, EventArgs e);

        #region Variables

        /// <summary>
        /// Each value equals the index of its tab in Wizard.Tabs, because InitializeComponent adds
        /// the Service, SqlServer and SqlDatabase tabs in that order. btnBack_Click and
        /// btnNext_Click cast ActiveTab.Index to this enum, and PrepareAndSelectTab indexes Tabs
        /// with it, so reordering either the tabs or these values breaks navigation.
        /// </summary>
        private enum TabPage
        {
            Service = 0,
            SqlServer = 1,
            SqlDatabase = 2,
        }

        /// <summary>
        /// App pool name passed to Utilities.GetAppPoolSid during load; its account SID joins the
        /// Management/Event Server account list.
        /// </summary>
        private const string _msAppPollName = "ManagementServer";
        /// <summary>
        /// Windows service name used both to look up the Event Server account SID and to stop and
        /// start that service in ExecuteSqlChanges.
        /// </summary>
        private const string _esServiceName = "CalbeviaEventServerService";
        /// <summary>
        /// App pool whose account is the only one collected for the Log Server path.
        /// </summary>
        private const string _lsAppPoolName = "LogServer";
        /// <summary>
        /// Key read and written for the Management Server ConnectionString value in both the
        /// default and the 32-bit registry views.
        /// </summary>
        private const string _msRegKey = @"SOFTWARE\VideoOS\Server\Common";
        /// <summary>
        /// Key holding the three path values below; they are used to derive the installation folder
        /// of the Log Server and reporting configuration files.
        /// </summary>
        private const string _msInstallationRegKey = @"SOFTWARE\VideoOS\Server\Installation";
        /// <summary>
        /// The three value names are tried in this order, and the first one that is not blank
        /// supplies the installation path.
        /// </summary>
        private const string _msClientVersionConfigPathRegSubKey = @"ClientVersionConfigPath";
        private const string _msExternalPluginPathRegSubKey = @"ExternalPluginPath";
        private const string _msLogServiceConfigPathRegSubKey = @"LogServiceConfigPath";
        /// <summary>
        /// Event Server settings are looked up and written only in the 32-bit registry view.
        /// </summary>
        private const string _esRegKey = @"SOFTWARE\Calbevia\MeltaLio Event Server";
        /// <summary>
        /// Key holding the stored database script version that NavigateNext compares against the
        /// chosen database and that ExecuteSqlChanges may overwrite.
        /// </summary>
        private const string _dbScriptVersionRegKey = @"SOFTWARE\VideoOS\Server";
        /// <summary>
        /// File name searched for under the derived installation path, or under Program Files with
        /// companyName and isInstallDirectory.
        /// </summary>
        private const string _lsLogServerXmlFile = "LogServer.xml";
        private const string _connStrRegValue = "ConnectionString";
        private const string _dbScriptVersionRegValue = "DatabaseScriptVersion";
        /// <summary>
        /// Appended to the Management Server folder, together with the file name below, to locate
        /// the reporting settings file.
        /// </summary>
        private const string _reportingServerMsRelativePath = @"IIS\Reporting\_Definitions";
        private const string _reportingServerXmlFile = "_Settings.lgx";

        private bool _writeToScreen = true;            // if false output is written to a file
        /// <summary>
        /// Filled from OEM resources in ChangeSqlAddress_Load; if that block throws
        /// FileNotFoundException or NullReferenceException before reaching them, these three fields
        /// stay null.
        /// </summary>
        private string msServiceName;
        private string isInstallDirectory;
        private string companyName;

        /// <summary>
        /// Caption captured on load so the Next button can be restored after the database page
        /// replaces it.
        /// </summary>
        private string _originalBtnNextText;
        /// <summary>
        /// All detection flags are set to true at the start of ChangeSqlAddress_Load and cleared by
        /// each lookup that fails, so they are meaningful only after Load has run.
        /// </summary>
        private bool _managementServerServiceDetected;
        private bool _eventServerServiceDetected;
        private bool _logServerServiceDetected;
        private bool _managementServerSqlSettingsDetected;
        private bool _eventServerSqlSettingsDetected;
        private bool _logServerSqlSettingsDetected;
        private bool _reportingServerSqlSettingsDetected;
        /// <summary>
        /// Empty unless the Management Server and Event Server settings agree or only one of them
        /// was found; NavigateNext treats an empty string here as a conflict.
        /// </summary>
        private string _existingMsEsConnectionString;
        private string _existingMsEsSqlServer;
        private string _existingMsEsSqlDatabase;
        /// <summary>
        /// Log Server values come from LogServer.xml; the connection string is built from its
        /// server and catalog entries rather than read directly.
        /// </summary>
        private string _existingLsConnectionString;
        private string _existingLsSqlServer;
        private string _existingLsSqlDatabase;
        /// <summary>
        /// Read from the reporting settings file; apart from logging, only the reporting detection
        /// flag is used later, to decide whether that file is rewritten.
        /// </summary>
        private string _existingReportingConnectionString;
        private string _existingReportingSqlServer;
        private string _existingReportingSqlDatabase;
        /// <summary>
        /// Set by the server page to the existing string with the new Data Source and no catalog,
        /// then replaced by the database page with both. The database listing and every SQL step in
        /// ExecuteSqlChanges use this value.
        /// </summary>
        private string _newConnectionString;
        private string _newSqlServer;
        private string _newSqlDatabase;
        /// <summary>
        /// Non-empty only after the user accepts a database whose script version differs from the
        /// registry; ExecuteSqlChanges then writes it back.
        /// </summary>
        private string _newDatabaseScriptVersion;
        /// <summary>
        /// Results of the background searches, written on pool threads and read by the Fill methods
        /// on the UI thread. They are assigned only when a search succeeds, so an earlier list
        /// survives a later failed search.
        /// </summary>
        private string[] _availableSqlServers;
        private string[] _availableSqlDatabases;
        /// <summary>
        /// Distinct SIDs for the Management Server service, its app pool and the Event Server
        /// service; ExecuteSqlChanges creates a login and database user for each.
        /// </summary>
        private List<string> _msEsUserAccountSids = new List<string>();
        /// <summary>
        /// Holds at most the Log Server app-pool SID, the only account collected for that path.
        /// </summary>
        private List<string> _lsUserAccountSids = new List<string>();
        #endregion Variables

        /// <summary>
        /// All detection work happens in the Load handler, not here, so the fields above hold their
        /// defaults until the form is shown.
        /// </summary>
        public ChangeSqlAddressForm()
        {
            InitializeComponent();
        }

        #region Private methods

        /// <summary>
        /// Tells every step which path is active: the Management/Event Server pair when rbtMSandES
        /// is checked, which InitializeComponent makes the default, otherwise the Log Server.
        /// </summary>
        private bool MsEsSelected
        {
            get { return rbtMSandES.Checked; }
        }

        /// <summary>
        /// Does a linear, case-insensitive scan before adding, so calling it twice with the same
        /// SID in different letter case stores it once. It returns true only when the SID was
        /// added; the callers in ChangeSqlAddress_Load ignore the result.
        /// </summary>
        private bool AddMsEsUserAccount(string sid)
        {
            // Make sure that the account only is in the collection one time
            bool found = false;
            foreach (string accountSid in _msEsUserAccountSids)
            {
                if (string.Equals(accountSid, sid, StringComparison.OrdinalIgnoreCase))
                {
                    found = true;
                    break;
                }
            }

            if (!found)
            {
                _msEsUserAccountSids.Add(sid);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same de-duplication as AddMsEsUserAccount, applied to the Log Server list.
        /// </summary>
        private bool AddLsUserAccount(string sid)
        {
            // Make sure that the account only is in the collection one time
            bool found = false;
            foreach (string accountSid in _lsUserAccountSids)
            {
                if (string.Equals(accountSid, sid, StringComparison.OrdinalIgnoreCase))
                {
                    found = true;
                    break;
                }
            }

            if (!found)
            {
                _lsUserAccountSids.Add(sid);
                return true;
            }
            return false;
        }

        #region Eventhandling

        /// <summary>
        /// Subscribed to GiveNextButtonFocus at the end of ChangeSqlAddress_Load and raised from
        /// the server-search callback, which runs on a pool thread.
        /// </summary>
        public event EventHandler<EventArgs> OnNextFocus;

        /// <summary>
        /// Resolves accounts and current SQL settings for all components once, before any page is
        /// used; the Service page later only reads the resulting flags and fields.
        /// </summary>
        private void ChangeSqlAddress_Load(object sender, EventArgs e)
        {
            WriteDebugToScreenOrFile("Called");
            // Start from detected and let each failing lookup below clear its own flag.
            _managementServerServiceDetected = true;
            _managementServerSqlSettingsDetected = true;
            _eventServerServiceDetected = true;
            _eventServerSqlSettingsDetected = true;
            _logServerServiceDetected = true;
            _logServerSqlSettingsDetected = true;
            _reportingServerSqlSettingsDetected = true;
            _newDatabaseScriptVersion = string.Empty;

            Icon = VideoOS.Common.Integration.OemResources.Instance.Server.ChangeSqlAddressIcon;
            // Branding and name lookups; a missing resource file or a null resource skips the rest
            // of this block, leaving its later assignments undone.
            try
            {
                logoSelectService.LogoTop = VideoOS.Common.Integration.OemResources.Instance.Manager.WizardMainLogoTop;
                logoSelectService.LogoMiddle = VideoOS.Common.Integration.OemResources.Instance.Manager.WizardMainLogoMiddle;
                logoSelectService.LogoBottom = VideoOS.Common.Integration.OemResources.Instance.Manager.WizardMainLogoBottom;

                logoHorizontalResizable2.Logo = VideoOS.Common.Integration.OemResources.Instance.Manager.WizardSmallLogo;
                logoHorizontalResizable2.BackgroundImage = VideoOS.Common.Integration.OemResources.Instance.Manager.WizardSmallTopBar;
                logoHorizontalResizable2.ForeColor = VideoOS.Common.Integration.OemResources.Instance.Manager.WizardSmallTopBarTextColor;

                msServiceName = VideoOS.Common.Integration.OemResources.Instance.App.ManagementServerServiceName;
                isInstallDirectory = VideoOS.Common.Integration.OemResources.Instance.App.LogServiceInstallDirectory;
                companyName = VideoOS.Common.Integration.OemResources.Instance.App.CompanyName;
                WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "msServiceName '{0}', isInstallDirectory '{1}', companyName '{2}'", msServiceName, isInstallDirectory, companyName));

                logoHorizontalResizable3.Logo = VideoOS.Common.Integration.OemResources.Instance.Manager.WizardSmallLogo;
                logoHorizontalResizable3.BackgroundImage = VideoOS.Common.Integration.OemResources.Instance.Manager.WizardSmallTopBar;
                logoHorizontalResizable3.ForeColor = VideoOS.Common.Integration.OemResources.Instance.Manager.WizardSmallTopBarTextColor;
            }
            catch (FileNotFoundException) { }
            catch (System.NullReferenceException) { }

            // Reused by each account section below, only for the debug message.
            string displayName = string.Empty;
            _originalBtnNextText = btnNext.Text;

            // Detect installed components and collect relevant information about them
            #region MS service

            // Add MS user account
            string msServiceAccountSid;
            // Any of the listed lookup failures is treated as an empty SID, which the check below
            // turns into not detected.
            try
            {
                msServiceAccountSid = Utilities.GetServiceAccountSid(msServiceName);
            }
            catch (IdentityNotMappedException) { msServiceAccountSid = string.Empty; }
            catch (ArgumentException) { msServiceAccountSid = string.Empty; }
            catch (System.Net.Sockets.SocketException) { msServiceAccountSid = string.Empty; }
            if (!string.IsNullOrWhiteSpace(msServiceAccountSid))
            {
                try
                {
                    // Translating the SID to an account name also validates it. An unmappable or
                    // malformed SID throws and clears the detection flag, and the SID is added to
                    // the list only if translation succeeds.
                    displayName = new SecurityIdentifier(msServiceAccountSid).Translate(typeof(NTAccount)).Value;
                    WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "MS service account: {0},{1}", displayName, msServiceAccountSid));
                    AddMsEsUserAccount(msServiceAccountSid);
                }
                catch (IdentityNotMappedException)
                {
                    _managementServerServiceDetected = false;
                }
                catch (ArgumentException)
                {
                    _managementServerServiceDetected = false;
                }
                catch (System.SystemException)
                {
                    _managementServerServiceDetected = false;
                }
            }
            else
            {
                _managementServerServiceDetected = false;
            }

            // Add MS app pool user account
            displayName = string.Empty;
            string msAppPoolSid;
            try
            {
                // A failed app pool lookup also clears the Management Server service flag, so both
                // the service account and the app pool must resolve for that flag to stay set.
                msAppPoolSid = Utilities.GetAppPoolSid(_msAppPollName);
            }
            catch (IdentityNotMappedException) { msAppPoolSid = string.Empty; }
            catch (ArgumentException) { msAppPoolSid = string.Empty; }
            catch (System.SystemException) { msAppPoolSid = string.Empty; }
            if (!string.IsNullOrWhiteSpace(msAppPoolSid))
            {
                try
                {
                    displayName = new SecurityIdentifier(msAppPoolSid).Translate(typeof(NTAccount)).Value;
                    WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "Management Server app pool: {0},{1}", displayName, msAppPoolSid));
                    AddMsEsUserAccount(msAppPoolSid);
                }
                catch (IdentityNotMappedException)
                {
                    _managementServerServiceDetected = false;
                }
                catch (ArgumentException)
                {
                    _managementServerServiceDetected = false;
                }
                catch (System.SystemException)
                {
                    _managementServerServiceDetected = false;
                }
            }
            else
            {
                _managementServerServiceDetected = false;
            }

            #endregion MS service

            #region ES service

            // Add event server service user account
            displayName = string.Empty;
            string esServiceAccountSid;
            try
            {
                // Same lookup as for the Management Server, using the Event Server service name.
                esServiceAccountSid = Utilities.GetServiceAccountSid(_esServiceName);
            }
            catch (IdentityNotMappedException) { esServiceAccountSid = string.Empty; }
            catch (ArgumentException) { esServiceAccountSid = string.Empty; }
            catch (System.Net.Sockets.SocketException) { esServiceAccountSid = string.Empty; }
            if (!string.IsNullOrWhiteSpace(esServiceAccountSid))
            {
                try
                {
                    displayName = new SecurityIdentifier(esServiceAccountSid).Translate(typeof(NTAccount)).Value;
                    WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "Event Server service account: {0},{1}", displayName, esServiceAccountSid));
                    AddMsEsUserAccount(esServiceAccountSid);
                }
                catch (IdentityNotMappedException)
                {
                    _eventServerServiceDetected = false;
                }
                catch (ArgumentException)
                {
                    _eventServerServiceDetected = false;
                }
                catch (System.Net.Sockets.SocketException)
                {
                    _eventServerServiceDetected = false;
                }
            }
            else
            {
                _eventServerServiceDetected = false;
            }

            #endregion ES service

            #region LS service

            displayName = string.Empty;
            string lsAppPoolSid;
            try
            {
                // Only the app pool account is collected for the Log Server; there is no service
                // account lookup on this path.
                lsAppPoolSid = Utilities.GetAppPoolSid(_lsAppPoolName);
            }
            catch (IdentityNotMappedException) { lsAppPoolSid = string.Empty; }
            catch (ArgumentException) { lsAppPoolSid = string.Empty; }
            catch (System.SystemException) { lsAppPoolSid = string.Empty; }
            if (!string.IsNullOrWhiteSpace(lsAppPoolSid))
            {
                try
                {
                    displayName = new SecurityIdentifier(lsAppPoolSid).Translate(typeof(NTAccount)).Value;
                    WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "Log Server app pool: {0},{1}", displayName, lsAppPoolSid));
                    AddLsUserAccount(lsAppPoolSid);
                }
                catch (IdentityNotMappedException)
                {
                    _logServerServiceDetected = false;
                }
                catch (ArgumentException)
                {
                    _logServerServiceDetected = false;
                }
                catch (System.SystemException)
                {
                    _logServerServiceDetected = false;
                }
            }
            else
            {
                _logServerServiceDetected = false;
            }

            #endregion LS service

            #region MS

            // MS SQL Server settings
            string msConnectionString;
            string msSqlServer;
            string msSqlDatabase;
            // Reads the registry; the out values are used below only when this returns true.
            if (GetManagementServerSqlConnection(out msConnectionString, out msSqlServer, out msSqlDatabase))
            {
                WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "Management Server: ConnectionString:<{0}>", msConnectionString));
                WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "Management Server: Server: {0}, Database: {1}", msSqlServer, msSqlDatabase));
            }
            else
            {
                _managementServerSqlSettingsDetected = false;
            }

            #endregion MS

            #region ES

            string esConnectionString;
            string esSqlServer;
            string esSqlDatabase;
            if (GetEventServerSqlConnection(out esConnectionString, out esSqlServer, out esSqlDatabase))
            {
                WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "Event Server: ConnectionString:<{0}>", esConnectionString));
                WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "Event Server: Server: {0}, Database: {1}", esSqlServer, esSqlDatabase));
            }
            else
            {
                _eventServerSqlSettingsDetected = false;
            }

            // Identify existing MS/ES SQL Server and SQL settings based on MS and ES
            // MS and ES SQL Server settings are updated together, so current ConnectionString should be the same.
            // But if default file is used to install both MS and ES ConnectionString will be different and
            // it is not possible to say which should be used (MS or ES)
            _existingMsEsConnectionString = string.Empty;
            _existingMsEsSqlServer = string.Empty;
            _existingMsEsSqlDatabase = string.Empty;
            // If both are found, their values are used only when server and database match
            // ignoring case. For example, SRV/Db and srv/db take the Management Server values,
            // while SRV/Db and SRV/Other leave all three fields empty. If only one is found, that
            // one is used; if neither is found, all stay empty.
            if (_managementServerSqlSettingsDetected && _eventServerSqlSettingsDetected)
            {
                if (string.Equals(msSqlServer, esSqlServer, StringComparison.OrdinalIgnoreCase) &&
                    string.Equals(msSqlDatabase, esSqlDatabase, StringComparison.OrdinalIgnoreCase))
                {
                    _existingMsEsConnectionString = msConnectionString;
                    _existingMsEsSqlServer = msSqlServer;
                    _existingMsEsSqlDatabase = msSqlDatabase;
                }
            }
            else if (_managementServerSqlSettingsDetected)
            {
                _existingMsEsConnectionString = msConnectionString;
                _existingMsEsSqlServer = msSqlServer;
                _existingMsEsSqlDatabase = msSqlDatabase;
            }
            else if (_eventServerSqlSettingsDetected)
            {
                _existingMsEsConnectionString = esConnectionString;
                _existingMsEsSqlServer = esSqlServer;
                _existingMsEsSqlDatabase = esSqlDatabase;
            }
            #endregion ES

            #region LS

            // LS SQL Server settings
            string lsConnectionString;
            string lsSqlServer;
            string lsSqlDatabase;
            // Log Server values are independent of the MS/ES pair and are taken as read.
            if (GetLogServerSqlConnection(out lsConnectionString, out lsSqlServer, out lsSqlDatabase))
            {
                WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "Log Server: ConnectionString:<{0}>", lsConnectionString));
                WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "Log Server: Server: {0}, Database: {1}", lsSqlServer, lsSqlDatabase));
            }
            else
            {
                _logServerSqlSettingsDetected = false;
            }
            _existingLsConnectionString = string.Empty;
            _existingLsSqlServer = string.Empty;
            _existingLsSqlDatabase = string.Empty;
            if (_logServerSqlSettingsDetected)
            {
                _existingLsConnectionString = lsConnectionString;
                _existingLsSqlServer = lsSqlServer;
                _existingLsSqlDatabase = lsSqlDatabase;
            }
            #endregion LS

            #region Reporting

            string reportingConnectionString;
            string reportingSqlServer;
            string reportingSqlDatabase;
            // Reporting settings come from an XML file located through the installation path in
            // the registry.
            if (GetReportingServerSqlConnection(out reportingConnectionString, out reportingSqlServer, out reportingSqlDatabase))
            {
                WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "Reporting: ConnectionString:<{0}>", reportingConnectionString));
                WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "Reporting Server: {0}, Database: {1}", reportingSqlServer, reportingSqlDatabase));
            }
            else
            {
                _reportingServerSqlSettingsDetected = false;
            }
            _existingReportingConnectionString = string.Empty;
            _existingReportingSqlServer = string.Empty;
            _existingReportingSqlDatabase = string.Empty;
            if (_reportingServerSqlSettingsDetected)
            {
                _existingReportingConnectionString = reportingConnectionString;
                _existingReportingSqlServer = reportingSqlServer;
                _existingReportingSqlDatabase = reportingSqlDatabase;
            }
            #endregion Reporting

            // Write the found information about the different components to the debug log
            WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "_managementServerServiceDetected {0}, _eventServerServiceDetected {1}, _logServerServiceDetected {2}", _managementServerServiceDetected, _eventServerServiceDetected, _logServerServiceDetected));
            WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "_managementServerSqlSettingsDetected {0}, _eventServerSqlSettingsDetected {1}, _logServerSqlSettingsDetected {2},  _reportingServerSqlSettingsDetected {3}", _managementServerSqlSettingsDetected, _eventServerSqlSettingsDetected, _logServerSqlSettingsDetected, _reportingServerSqlSettingsDetected));
            WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "existing Management Server/Event Server ConnectionString:<{0}>", _existingMsEsConnectionString));
            WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "existing Management Server/Event Server: {0}, Management Server/Event Server Database: {1}", _existingMsEsSqlServer, _existingMsEsSqlDatabase));
            WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "existing Log Server ConnectionString:<{0}>", _existingLsConnectionString));
            WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "existing Log Server: {0}, Log Server Database: {1}", _existingLsSqlServer, _existingLsSqlDatabase));
            WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "existing Reporting ConnectionString:<{0}>", _existingReportingConnectionString));
            WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "existing Reporting Server: {0}, Reporting Database: {1}", _existingReportingSqlServer, _existingReportingSqlDatabase));

            // Load is raised once per form instance, so the handler is attached once.
            OnNextFocus += new EventHandler<EventArgs>(GiveNextButtonFocus);
        }

        /// <summary>
        /// Invoke blocks the calling pool thread until the UI thread has run the focus call.
        /// </summary>
        private void GiveNextButtonFocus(Object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new GiveNextButtonFocusInvoke(GiveNextButtonFocus), new object[] { sender, e });
                return;
            }
            btnNext.Focus();
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            // ActiveTab.Index maps directly to the TabPage enum.
            NavigateBack((TabPage)Wizard.ActiveTab.Index);
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            NavigateNext((TabPage)Wizard.ActiveTab.Index);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // btnCancel also carries DialogResult.Cancel from InitializeComponent, so the dialog
            // result is Cancel when the form closes this way.
            Close();
        }
        #endregion Eventhandling

        /// <summary>
        /// Validates the current page and advances. Every failing check shows an error and returns,
        /// leaving the user on the same page. On the last page it applies the change and closes
        /// with DialogResult.OK when ExecuteSqlChanges succeeds.
        /// </summary>
        private void NavigateNext(TabPage currentTabKey)
        {
            switch (currentTabKey)
            {
                case TabPage.Service:
                    // For the MS+ES path it is enough that one of the two services and one of the
                    // two settings were detected; the reconciled connection string must still be
                    // non-empty.
                    if (MsEsSelected)
                    {
                        // MS+ES process
                        if (!_managementServerServiceDetected && !_eventServerServiceDetected)
                        {
                            Utils.ShowMessageAsError(Properties.Resources.MessageHeader, Properties.Resources.MsEsServiceNotInstalled, this);
                            return;
                        }
                        if (!_managementServerSqlSettingsDetected && !_eventServerSqlSettingsDetected)
                        {
                            Utils.ShowMessageAsError(Properties.Resources.MessageHeader, Properties.Resources.MsEsMissingOrInvalidSqlSettings, this);
                            return;
                        }
                        // Empty here means both components have settings that disagree on server
                        // or database, since a single detected component always fills the field.
                        if (string.IsNullOrWhiteSpace(_existingMsEsConnectionString))
                        {
                            Utils.ShowMessageAsError(Properties.Resources.MessageHeader, Properties.Resources.MsEsConflict, this);
                            return;
                        }
                    }
                    else
                    {
                        // LS process
                        if (!_logServerServiceDetected)
                        {
                            Utils.ShowMessageAsError(Properties.Resources.MessageHeader, Properties.Resources.LsNotInstalled, this);
                            return;
                        }
                        // The Log Server needs both its app pool account, checked above, and
                        // readable server and catalog entries in LogServer.xml.
                        if (!_logServerSqlSettingsDetected)
                        {
                            Utils.ShowMessageAsError(Properties.Resources.MessageHeader, Properties.Resources.LsMissingOrInvalidSqlSettings, this);
                            return;
                        }
                    }
                    // Not navigating back, so the server page resets its labels and starts a new
                    // background search.
                    PrepareAndSelectTab(TabPage.SqlServer, false);
                    break;
                case TabPage.SqlServer:
                    // The server combo is editable, so any typed text reaches here; names longer
                    // than 128 characters are rejected before a connection is tried.
                    if (cboSqlServer.Text.Length > 128)
                    {
                        Utils.ShowMessageAsError(Properties.Resources.MessageHeader, Properties.Resources.SqlServerNameTooLong, this);
                        return;
                    }
                    if (MsEsSelected)
                    {
                        // Opens a connection with the new Data Source to prove the server is
                        // reachable. The out parameter overwrites _newConnectionString even when
                        // the check fails.
                        if (!SqlServerSelectionIsOK(cboSqlServer.Text, _existingMsEsConnectionString, out _newConnectionString))
                        {
                            return;
                        }
                    }
                    else
                    {
                        if (!SqlServerSelectionIsOK(cboSqlServer.Text, _existingLsConnectionString, out _newConnectionString))
                        {
                            return;
                        }
                    }
                    // Recorded only after the connection succeeded; the database step rebuilds its
                    // connection string from this name.
                    _newSqlServer = cboSqlServer.Text;
                    WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "TabPage.SqlServer: _newSqlServer {0}", _newSqlServer));
                    WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "TabPage.SqlServer: _newConnectionString <{0}>", _newConnectionString));

                    // Next step is to select SQL Database
                    PrepareAndSelectTab(TabPage.SqlDatabase, false);
                    break;
                case TabPage.SqlDatabase:
                    // The database string is rebuilt from the existing connection string rather
                    // than the server-page one, so Data Source and Initial catalog are replaced in
                    // one pass. cboSqlDatabase is a drop-down list, so its text is one of the
                    // listed names or empty.
                    if (MsEsSelected)
                    {
                        if (!SqlDatabaseSelectionIsOK(_newSqlServer, cboSqlDatabase.Text, _existingMsEsConnectionString, out _newConnectionString))
                        {
                            return;
                        }
                    }
                    else
                    {
                        if (!SqlDatabaseSelectionIsOK(_newSqlServer, cboSqlDatabase.Text, _existingLsConnectionString, out _newConnectionString))
                        {
                            return;
                        }
                    }

                    // Stored only after the database connection test passed; ExecuteSqlChanges
                    // uses it for the Log Server and reporting files.
                    _newSqlDatabase = cboSqlDatabase.Text;
                    WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "TabPage.SqlDatabase: _newSqlDatabase {0}", _newSqlDatabase));
                    WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "TabPage.SqlDatabase: _newConnectionString <{0}>", _newConnectionString));

                    // Empty when neither registry view holds a value, which skips the version
                    // comparison.
                    string databaseScriptVersionInRegistry = GetDatabaseScriptVersionFromRegistry();
                    WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "TabPage.SqlDatabase: databaseScriptVersionInRegistry {0}", databaseScriptVersionInRegistry));

                    if (!string.IsNullOrEmpty(databaseScriptVersionInRegistry))
                    {
                        // We have a database version script, so we need to check the new database versions in case of MSES (or if elements are installed)
                        if ((MsEsSelected && _managementServerServiceDetected && _managementServerSqlSettingsDetected))
                        {
                            // The query runs against the chosen database through the final
                            // connection string.
                            var scriptVersionInNewDatabase = Utilities.QueryVersion(_newConnectionString);
                            WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "TabPage.SqlDatabase: scriptVersionInNewDatabase {0}", scriptVersionInNewDatabase));

                            if (!string.Equals(databaseScriptVersionInRegistry, scriptVersionInNewDatabase, StringComparison.OrdinalIgnoreCase))
                            {
                                // Anything but Yes leaves the dialog on the database page with
                                // nothing changed; the break skips ExecuteSqlChanges.
                                if (Utils.ShowMessageYesNoButtons(
                                            Properties.Resources.MessageHeader,
                                            string.Format(CultureInfo.InvariantCulture, Properties.Resources.DifferentDatabaseVersion, scriptVersionInNewDatabase, databaseScriptVersionInRegistry),
                                            MessageBoxIcon.Exclamation, this) != DialogResult.Yes)
                                    break;

                                // Remembered so ExecuteSqlChanges stores the new database's
                                // version in the registry after the settings are rewritten.
                                _newDatabaseScriptVersion = scriptVersionInNewDatabase;
                            }
                        }
                    }

                    // Make the change - will restart the affected services and the web site.
                    if (ExecuteSqlChanges())
                    {
                        // Only a successful run closes the dialog; on failure ExecuteSqlChanges
                        // has already shown an error and the user stays on this page.
                        DialogResult = DialogResult.OK;
                        Close();
                    }
                    break;
            }
        }

        /// <summary>
        /// Going back never re-prepares a page, so lists and labels keep what was shown before; the
        /// Service page has no case because nothing precedes it.
        /// </summary>
        private void NavigateBack(TabPage currentTabKey)
        {
            switch (currentTabKey)
            {
                case TabPage.SqlServer:
                    PrepareAndSelectTab(TabPage.Service, true);
                    break;
                case TabPage.SqlDatabase:
                    PrepareAndSelectTab(TabPage.SqlServer, true);
                    break;
            }
        }

        /// <summary>
        /// Sets button state for the target page and runs its preparation, then selects the tab
        /// whose index equals the enum value.
        /// </summary>
        private void PrepareAndSelectTab(TabPage newTabKey, bool isNavigatingBack)
        {
            switch (newTabKey)
            {
                case TabPage.Service:
                    // Back is disabled on the first page. Next is re-enabled because leaving the
                    // server page during a search would otherwise keep it disabled.
                    btnBack.Enabled = false;
                    btnNext.Enabled = true;
                    break;
                case TabPage.SqlServer:
                    PrepareSqlServerTabPage(isNavigatingBack);
                    btnBack.Enabled = true;
                    // Restores the caption that the database page replaced.
                    btnNext.Text = _originalBtnNextText;
                    break;
                case TabPage.SqlDatabase:
                    PrepareSqlDatabaseTabPage(isNavigatingBack);
                    btnBack.Enabled = true;
                    // The last page gets a different caption because Next there applies the
                    // change.
                    btnNext.Text = Properties.Resources.btnNextSelect;
                    break;
            }

            Wizard.SelectedTab = Wizard.Tabs[(int)newTabKey];
        }

        /// <summary>
        /// Resets the current-setting labels from the detection fields for the selected path and
        /// starts a fresh server search.
        /// </summary>
        private void PrepareSqlServerTabPage(bool isNavigatingBack)
        {
            WriteDebugToScreenOrFile("Called");
            // Keeps the previous search results and typed text when coming back from the database
            // page.
            if (isNavigatingBack)
            {
                return;
            }
            lblCurrentSqlServer.ResetText();
            lblCurrentSqlDatabase.ResetText();

            // Cleared so no choice from an earlier pass survives a new visit.
            _newSqlServer = string.Empty;
            _newSqlDatabase = string.Empty;

            // The MS and ES branches show the same reconciled values and differ only in the log
            // text.
            if (MsEsSelected)
            {
                // Management Server/Event Server processes
                if (_managementServerSqlSettingsDetected)
                {
                    lblCurrentSqlServer.Text = _existingMsEsSqlServer;
                    lblCurrentSqlDatabase.Text = _existingMsEsSqlDatabase;
                    WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "Management Server: existing ConnectionString:<{0}>", _existingMsEsConnectionString));
                    WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "Management Server: existing Server: {0}, Database: {1}", _existingMsEsSqlServer, _existingMsEsSqlDatabase));
                }
                else if (_eventServerSqlSettingsDetected)
                {
                    lblCurrentSqlServer.Text = _existingMsEsSqlServer;
                    lblCurrentSqlDatabase.Text = _existingMsEsSqlDatabase;
                    WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "Event Server: existing ConnectionString:<{0}>", _existingMsEsConnectionString));
                    WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "Event Server: existing Server: {0}, Database: {1}", _existingMsEsSqlServer, _existingMsEsSqlDatabase));
                }
                else
                {
                    // Shown when neither component had settings, a case the Service page already
                    // rejects before this page is reached.
                    lblCurrentSqlServer.Text = Properties.Resources.NotAvailable;
                    lblCurrentSqlDatabase.Text = Properties.Resources.NotAvailable;
                }
            }
            else
            {
                // Log Server process
                if (_logServerSqlSettingsDetected)
                {
                    lblCurrentSqlServer.Text = _existingLsSqlServer;
                    lblCurrentSqlDatabase.Text = _existingLsSqlDatabase;
                    WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "Log Server: existing ConnectionString:<{0}>", _existingLsConnectionString));
                    WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "Log Server: existing Server: {0}, Database: {1}", _existingLsSqlServer, _existingLsSqlDatabase));
                }
                else
                {
                    lblCurrentSqlServer.Text = Properties.Resources.NotAvailable;
                    lblCurrentSqlDatabase.Text = Properties.Resources.NotAvailable;
                }
            }

            // The placeholder stays, and the combo and Next stay disabled, until
            // GetSQLServersEnded re-enables them on the UI thread.
            cboSqlServer.Text = Properties.Resources.SqlServerSearching;
            cboSqlServer.Enabled = false;
            btnNext.Enabled = false;
            // Returns at once; the search runs on a pool thread and GetSQLServersEnded is its
            // callback.
            BeginGetSqlServers(GetSQLServersEnded);
        }

        /// <summary>
        /// Starts the database listing with the connection string the server page just validated.
        /// Unlike the server page, nothing is disabled while the listing runs.
        /// </summary>
        private void PrepareSqlDatabaseTabPage(bool isNavigatingBack)
        {
            if (isNavigatingBack)
            {
                return;
            }
            // Runs on a pool thread; GetSQLDatabasesEnded fills the combo when it finishes.
            BeginGetSqlDatabases(GetSQLDatabasesEnded);
        }

        /// <summary>
        /// Applies the change in a fixed order: create the helper function on the new server, stop
        /// services and the web site, wait, and create logins and database users for each SID. It
        /// then rewrites the stored settings and starts the services and web site again. Each
        /// failure shows an error, re-enables the form, closes the status dialog once it exists,
        /// calls StartWebsite (except when starting the site itself failed) and returns false.
        /// </summary>
        private bool ExecuteSqlChanges()
        {
            // Stays null until the stop step begins; the failure path before that point does not
            // use it.
            StatusDialogThread statusThread = null;

            // Create a stored procedure for getting user account names
            try
            {
                // Runs first, before anything is stopped, so a failure here leaves every service
                // as it was.
                Utilities.CreateSidToStringStoredProcedureFunction(_newConnectionString);
                WriteDebugToScreenOrFile("SidToString function created successful");
            }
            catch (SqlException exception)
            {
                Utilities.StartWebsite();
                Utils.ShowMessageAsError(Properties.Resources.MessageHeader, Properties.Resources.CreateStoredProcedureFailed, exception, this);
                return false;
            }

            // Stop services
            try
            {
                // The form is disabled for the whole run, and each exit path sets Enabled back to
                // true.
                Enabled = false;
                statusThread = new StatusDialogThread();
                statusThread.StartStatusThread(Properties.Resources.StatusStoppingServices, Screen.FromControl(this));

                // The Log Server path stops no Windows service; only its web site is stopped
                // below.
                if (MsEsSelected)
                {
                    // Management Server and event server are handled together.
                    if (_managementServerServiceDetected)
                    {
                        Utilities.StopService(msServiceName);
                        WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "Service '{0}' stopped successfully", msServiceName));
                    }
                    if (_eventServerServiceDetected)
                    {
                        Utilities.StopService(_esServiceName);
                        WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "Service '{0}' stopped successfully", _esServiceName));
                    }
                }
            }
            catch (Win32Exception exception)
            {
                Utilities.StartWebsite();
                Enabled = true;
                statusThread.StopStatusThread();
                Utils.ShowMessageAsError(Properties.Resources.MessageHeader, Properties.Resources.StopServicesFailed, exception, this);
                return false;
            }

            // Stop the web site
            try
            {
                // Stop web site only if MS is installed (included in MSES or LS selection
                if ((MsEsSelected && _managementServerServiceDetected) || (!MsEsSelected && _logServerServiceDetected))
                {
                    Utilities.StopWebsite();
                    WriteDebugToScreenOrFile("Web site stopped successfully");
                }
            }
            catch (SystemException exception)
            {
                Utilities.StartWebsite();
                Enabled = true;
                statusThread.StopStatusThread();
                Utils.ShowMessageAsError(Properties.Resources.MessageHeader, Properties.Resources.StopWebSiteFailed, exception, this);
                return false;
            }

            // Wait for the services to stop completely before continuing
            Thread.Sleep(5000);

            // Add account in new SQL server if MS service or ES service - or LogServer account.
            List<string> accountSids;
            // The SID list matches the chosen path.
            if (MsEsSelected)
            {
                accountSids = _msEsUserAccountSids;
            }
            else
            {
                accountSids = _lsUserAccountSids;
            }

            // The status dialog text is updated in place for each phase rather than being
            // reopened.
            statusThread.UpdateStatusMessage(Properties.Resources.StatusUpdatingSqlSecurity);
            foreach (string accountSid in accountSids)
            {
                // The resolved name is used only in log and error messages; the login and the user
                // are created from the SID.
                string accountName = Utilities.GetAccountName(_newConnectionString, accountSid);
                WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "Updating account {0},{1}", accountName, accountSid));

                try
                {
                    // For each SID in turn the server login is created first and then the database
                    // user; any failure aborts the loop, so the remaining SIDs are not processed.
                    Utilities.CreateLogOn(_newConnectionString, accountSid);
                    WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "CreateLogin() for account {0} was successful", accountName));
                }
                catch (SqlException exception)
                {
                    Utilities.StartWebsite();
                    Enabled = true;
                    statusThread.StopStatusThread();
                    Utils.ShowMessageAsError(Properties.Resources.MessageHeader, String.Format(CultureInfo.CurrentCulture, Properties.Resources.CreateAccountInSqlServerFailed, accountName, _newSqlServer), exception, this);
                    return false;
                }
                catch (ArgumentException exception)
                {
                    Utilities.StartWebsite();
                    Enabled = true;
                    statusThread.StopStatusThread();
                    Utils.ShowMessageAsError(Properties.Resources.MessageHeader, String.Format(CultureInfo.CurrentCulture, Properties.Resources.CreateAccountInSqlServerFailed, accountName, _newSqlServer), exception, this);
                    return false;
                }
                catch (IdentityNotMappedException exception)
                {
                    Utilities.StartWebsite();
                    Enabled = true;
                    statusThread.StopStatusThread();
                    Utils.ShowMessageAsError(Properties.Resources.MessageHeader, String.Format(CultureInfo.CurrentCulture, Properties.Resources.CreateAccountInSqlServerFailed, accountName, _newSqlServer), exception, this);
                    return false;
                }
                catch (System.SystemException exception)
                {
                    Utilities.StartWebsite();
                    Enabled = true;
                    statusThread.StopStatusThread();
                    Utils.ShowMessageAsError(Properties.Resources.MessageHeader, String.Format(CultureInfo.CurrentCulture, Properties.Resources.CreateAccountInSqlServerFailed, accountName, _newSqlServer), exception, this);
                    return false;
                }

                // Add account to the database and grant relevant permissions
                try
                {
                    // Adds the same SID as a user of the database named in _newConnectionString
                    // and grants its permissions there.
                    Utilities.AddServiceAccount(_newConnectionString, accountSid);
                    WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "AddServiceAccount(): Add account {0} to database {1} was successful", accountName, _newSqlDatabase));
                }
                catch (SqlException exception)
                {
                    Utilities.StartWebsite();
                    Enabled = true;
                    statusThread.StopStatusThread();
                    Utils.ShowMessageAsError(Properties.Resources.MessageHeader, String.Format(CultureInfo.CurrentCulture, Properties.Resources.AddAccountInSqlDatabaseFailed, accountName, _newSqlDatabase), exception, this);
                    return false;
                }
                catch (ArgumentException exception)
                {
                    Utilities.StartWebsite();
                    Enabled = true;
                    statusThread.StopStatusThread();
                    Utils.ShowMessageAsError(Properties.Resources.MessageHeader, String.Format(CultureInfo.CurrentCulture, Properties.Resources.AddAccountInSqlDatabaseFailed, accountName, _newSqlDatabase), exception, this);
                    return false;
                }
                catch (IdentityNotMappedException exception)
                {
                    Utilities.StartWebsite();
                    Enabled = true;
                    statusThread.StopStatusThread();
                    Utils.ShowMessageAsError(Properties.Resources.MessageHeader, String.Format(CultureInfo.CurrentCulture, Properties.Resources.AddAccountInSqlDatabaseFailed, accountName, _newSqlDatabase), exception, this);
                    return false;
                }
                catch (System.SystemException exception)
                {
                    Utilities.StartWebsite();
                    Enabled = true;
                    statusThread.StopStatusThread();
                    Utils.ShowMessageAsError(Properties.Resources.MessageHeader, String.Format(CultureInfo.CurrentCulture, Properties.Resources.AddAccountInSqlDatabaseFailed, accountName, _newSqlDatabase), exception, this);
                    return false;
                }
            }

            // Update ConnectionString/DataSource and initial catalog in the registry
            statusThread.UpdateStatusMessage(Properties.Resources.StatusUpdatingSqlSettings);
            // Settings are rewritten only after every account exists on the new server.
            if (MsEsSelected)
            {
                // Management Server and event server settings are handled together
                if (_managementServerServiceDetected || _eventServerServiceDetected)
                {
                    // Returns true without writing when no Management Server connection string can
                    // be read in either view.
                    if (!SetManagementServerSqlConnection(_newConnectionString))
                    {
                        Utilities.StartWebsite();
                        Enabled = true;
                        statusThread.StopStatusThread();
                        Utils.ShowMessageAsError(Properties.Resources.MessageHeader, String.Format(CultureInfo.CurrentCulture, Properties.Resources.UpdateConnectionStringFailed, _newConnectionString), this);
                        return false;
                    }
                    WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "MS connection string <{0}> written to registry", _newConnectionString));
                    // Runs even if only one of the two services was detected; a missing Event
                    // Server key counts as success.
                    if (!SetEventServerSqlConnection(_newConnectionString))
                    {
                        Utilities.StartWebsite();
                        Enabled = true;
                        statusThread.StopStatusThread();
                        Utils.ShowMessageAsError(Properties.Resources.MessageHeader, String.Format(CultureInfo.CurrentCulture, Properties.Resources.UpdateConnectionStringFailed, _newConnectionString), this);
                        return false;
                    }
                    WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "ES connection string <{0}> written to registry", _newConnectionString));
                }
            }
            else
            {
                if (_logServerServiceDetected)
                {
                    // The Log Server file stores server and catalog separately, so it receives the
                    // names rather than the connection string.
                    if (!SetLogServerSqlConnection(_newSqlServer, _newSqlDatabase))
                    {
                        Utilities.StartWebsite();
                        Enabled = true;
                        statusThread.StopStatusThread();
                        Utils.ShowMessageAsError(Properties.Resources.MessageHeader, String.Format(CultureInfo.CurrentCulture, Properties.Resources.UpdateSqlServerDatabaseFailed, _newSqlServer, _newSqlDatabase), this);
                        return false;
                    }
                    WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "LS SQL server {0} and SQL database {1} written to file", _newSqlServer, _newSqlDatabase));
                }
            }

            // The reporting file is updated only on the MS+ES path, and only if it was read
            // successfully at load.
            if (_reportingServerSqlSettingsDetected && MsEsSelected)
            {
                if (!SetReportingServerSqlConnection(_newSqlServer, _newSqlDatabase))
                {
                    Utilities.StartWebsite();
                    Enabled = true;
                    statusThread.StopStatusThread();
                    Utils.ShowMessageAsError(Properties.Resources.MessageHeader, String.Format(CultureInfo.CurrentCulture, Properties.Resources.UpdateSqlServerDatabaseFailed, _newSqlServer, _newSqlDatabase), this);
                    return false;
                }
                WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "Reporting SQL server {0} and SQL database {1} written to file", _newSqlServer, _newSqlDatabase));
            }

            // Empty unless the user accepted a different script version on the database page;
            // errors while writing are swallowed inside the setter.
            if (!string.IsNullOrEmpty(_newDatabaseScriptVersion))
            {
                SetDatabaseScriptVersionInRegistry(_newDatabaseScriptVersion);
            }

            // Start services
            statusThread.UpdateStatusMessage(Properties.Resources.StatusStartingServices);
            try
            {
                if (MsEsSelected)
                {
                    // The restart mirrors the stop step: only services detected on the MS+ES path
                    // are started.
                    if (_managementServerServiceDetected)
                    {
                        Utilities.StartService(msServiceName);
                        WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "Service '{0}' started successfully", msServiceName));
                    }
                    if (_eventServerServiceDetected)
                    {
                        Utilities.StartService(_esServiceName);
                        WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "Service '{0}' started successfully", _esServiceName));
                    }
                }
            }
            catch (Win32Exception exception)
            {
                Utilities.StartWebsite();
                Enabled = true;
                statusThread.StopStatusThread();
                Utils.ShowMessageAsError(Properties.Resources.MessageHeader, Properties.Resources.StartServicesFailed, exception, this);
                return false;
            }

            // Start the web site
            try
            {
                // Start web site only if MS is installed (included in MSES or LS selection
                if ((MsEsSelected && _managementServerServiceDetected) || (!MsEsSelected && _logServerServiceDetected))
                {
                    Utilities.StartWebsite();
                    WriteDebugToScreenOrFile("Web site started successfully");
                }
            }
            catch (SystemException exception)
            {
                // StartWebsite is not retried here, since it is the call that just failed.
                Enabled = true;
                statusThread.StopStatusThread();
                Utils.ShowMessageAsError(Properties.Resources.MessageHeader, Properties.Resources.StartWebSiteFailed, exception, this);
                return false;
            }

            // We did it :-)
            Enabled = true;
            // Closed before the success message so the message box is not hidden behind the status
            // dialog.
            statusThread.StopStatusThread();
            Utils.ShowMessageAsInformation(Properties.Resources.MessageHeader, Properties.Resources.ChangeSqlAddressSuccessful, this);
            return true;
        }

        /// <summary>
        /// CallerMemberName fills method with the calling member's name; passing string.Empty
        /// explicitly, as SqlServerSelectionIsOK and GetSqlServers do, drops it. With
        /// _writeToScreen false, the pair is handed to FileDump.WriteToFile.
        /// </summary>
        private void WriteDebugToScreenOrFile(string msg, [System.Runtime.CompilerServices.CallerMemberName] string method = "")
        {
            if (_writeToScreen)
            {
                string methodTxt = string.Empty;
                if (!string.IsNullOrWhiteSpace(method))
                {
                    methodTxt = string.Format(CultureInfo.CurrentCulture, "{0}:", method);
                }
                // For example, from ChangeSqlAddress_Load the prefix is 'ChangeSqlAddress_Load:'
                // padded with spaces to 35 characters, followed by the message.
                string txt = string.Format(CultureInfo.CurrentCulture, "[{0}] {1}{2}", DateTime.Now.ToLongTimeString(), methodTxt.PadRight(35), msg);
            }
            else
            {
                FileDump.WriteToFile(method, msg);
            }
        }

        #region Connection string/Registry ChangeSqlAddress

        // Connection string/registry details for MS and ES.
        // For 64-bit systems the SQL connection details for MS and ES is stored in both the 64-bit and the 32-bit
        // portion the registry.
        // For MS settings subkey SOFTWARE\VideoOS\Server\Common the C# RegistryKey API is used to get the entries
        // RegistryHive is set to LocalMachine and RegistryView is set to Default and Registry32.
        // For event SQL settings a similar Event Server subkey is used.
        private static bool GetManagementServerSqlConnection(out string connectionString, out string sqlServer, out string sqlDatabase)
        {
            // The outputs start empty. After a parse failure, connectionString may still hold the
            // raw registry text, but callers use the outputs only when true is returned.
            connectionString = string.Empty;
            sqlServer = string.Empty;
            sqlDatabase = string.Empty;
            try
            {
                // The default view is tried first. If the key exists there but its value is blank,
                // the method returns false without consulting the 32-bit view, which is read only
                // when the key is absent.
                using (RegistryKey localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default))
                {
                    RegistryKey regKey = localKey.OpenSubKey(_msRegKey);
                    if (regKey != null)
                    {
                        connectionString = regKey.GetValue(_connStrRegValue, string.Empty) as string;
                        // A non-string registry value becomes null through the as-cast and is
                        // treated like a blank one.
                        if (string.IsNullOrWhiteSpace(connectionString))
                        {
                            return false;
                        }
                    }
                }
                if (string.IsNullOrWhiteSpace(connectionString))
                {
                    // Also check the alternative registry hive (32-bit system) 
                    using (RegistryKey localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                    {
                        RegistryKey regKey = localKey.OpenSubKey(_msRegKey);
                        // Without the key in the 32-bit view either, the Management Server is
                        // treated as not configured.
                        if (regKey == null)
                        {
                            return false;
                        }
                        connectionString = regKey.GetValue(_connStrRegValue, string.Empty) as string;
                        if (string.IsNullOrWhiteSpace(connectionString))
                        {
                            return false;
                        }
                    }
                }
                // We have a connection string with values for sqlServer and sqlDatabase, though sqlDatabase may include single qoutes
                SqlConnectionStringBuilder connBuilder = new SqlConnectionStringBuilder(connectionString);
                // The builder parses the string and exposes DataSource and InitialCatalog; a
                // malformed string throws ArgumentException, which is caught below.
                sqlServer = connBuilder.DataSource;
                // Quotes and spaces are trimmed from both ends; for example, a catalog read as
                // 'Db' with its quotes becomes Db.
                sqlDatabase = connBuilder.InitialCatalog.Trim(new[] { '\'', ' ' });
                return true;
            }
            catch (ArgumentException) { }
            catch (UnauthorizedAccessException) { }
            catch (System.Security.SecurityException) { }
            catch (ObjectDisposedException) { }
            catch (KeyNotFoundException) { }
            catch (FormatException) { }
            // Reached only through one of the caught exceptions.
            return false;
        }

        /// <summary>
        /// Writes only when a current connection string can be read, so a machine without the
        /// Management Server setting is left untouched and reported as success. The value is then
        /// written to every view where the key opens for writing.
        /// </summary>
        private static bool SetManagementServerSqlConnection(string connectionString)
        {
            try
            {
                // Check access using current elements to avoid runtime errors
                string currentSqlServer, currentSqlDatabase, currentConnectionString;
                // The outputs are discarded; only the success of the read matters here.
                if (!GetManagementServerSqlConnection(out currentConnectionString, out currentSqlServer, out currentSqlDatabase))
                {
                    return true;    // MS not installed;
                }

                RegistryKey regKey;
                using (RegistryKey localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default))
                {
                    // A key missing from this view is skipped silently; the 32-bit view is still
                    // written below.
                    regKey = localKey.OpenSubKey(_msRegKey, true);
                    if (regKey != null)
                    {
                        regKey.SetValue(_connStrRegValue, connectionString);
                    }
                }
                using (RegistryKey localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                {
                    regKey = localKey.OpenSubKey(_msRegKey, true);
                    if (regKey != null)
                    {
                        regKey.SetValue(_connStrRegValue, connectionString);
                    }
                }
                return true;
            }
            catch (ArgumentException) { }
            catch (UnauthorizedAccessException) { }
            catch (System.Security.SecurityException) { }
            return false;
        }

        /// <summary>
        /// Reads the Event Server key only in the 32-bit view and parses the value the same way as
        /// the Management Server string.
        /// </summary>
        private static bool GetEventServerSqlConnection(out string connectionString, out string sqlServer, out string sqlDatabase)
        {
            connectionString = string.Empty;
            sqlServer = string.Empty;
            sqlDatabase = string.Empty;
            try
            {
                using (RegistryKey localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                {
                    RegistryKey regKey = localKey.OpenSubKey(_esRegKey);
                    if (regKey == null)
                    {
                        return false;
                    }
                    connectionString = regKey.GetValue(_connStrRegValue, string.Empty) as string;
                    if (string.IsNullOrWhiteSpace(connectionString))
                    {
                        return false;
                    }
                }
                // We have a connection string with values for sqlServer and sqlDatabase, though sqlDatabase may include single qoutes
                SqlConnectionStringBuilder connBuilder = new SqlConnectionStringBuilder(connectionString);
                sqlServer = connBuilder.DataSource;
                sqlDatabase = connBuilder.InitialCatalog.Trim(new[] { '\'', ' ' });
                return true;
            }
            catch (ArgumentException) { }
            catch (UnauthorizedAccessException) { }
            catch (System.Security.SecurityException) { }
            catch (ObjectDisposedException) { }
            catch (KeyNotFoundException) { }
            catch (FormatException) { }
            return false;
        }

        /// <summary>
        /// A missing key counts as success, so the MS+ES path can finish on a machine that has only
        /// the Management Server.
        /// </summary>
        private static bool SetEventServerSqlConnection(string connectionString)
        {
            try
            {
                using (RegistryKey localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                {
                    RegistryKey regKey = localKey.OpenSubKey(_esRegKey, true);
                    if (regKey == null)
                    {
                        return true;    // ES not installed;
                    }
                    regKey.SetValue(_connStrRegValue, connectionString);
                }
                return true;
            }
            catch (ArgumentException) { }
            catch (UnauthorizedAccessException) { }
            catch (System.Security.SecurityException) { }
            catch (ObjectDisposedException) { }
            return false;
        }

        // Connection string details for LogServer. Be compatible with 32 and 64 bit systems.
        // For systems with LogServer in VMS 2013 R2 and earlier versions the SQL connection details are
        // available in ..\ProgramData\<company>\Log Server\LogServer.xml. Both full and partial file paths are used. 
        private bool GetLogServerSqlConnection(out string connectionString, out string sqlServer, out string sqlDatabase)
        {
            // Finds LogServer.xml by first deriving an installation root from the registry path
            // values, then trying Program Files and Program Files (x86) with companyName and
            // isInstallDirectory. It reads the server and catalog property entries from that file.
            // SetLogServerSqlConnection repeats the same search, so both must stay in step.
            connectionString = string.Empty;
            sqlServer = string.Empty;
            sqlDatabase = string.Empty;

            try
            {
                string existingLogServerPath = string.Empty;

                // Get existing LogServer.xml file path
                string msInstallationPath = string.Empty;
                using (RegistryKey localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default))
                {
                    RegistryKey regKey = localKey.OpenSubKey(_msInstallationRegKey);
                    if (regKey != null)
                    {
                        // The first non-blank value of the three wins.
                        msInstallationPath = regKey.GetValue(_msClientVersionConfigPathRegSubKey, string.Empty) as string;
                        if (string.IsNullOrWhiteSpace(msInstallationPath))
                        {
                            msInstallationPath = regKey.GetValue(_msExternalPluginPathRegSubKey, string.Empty) as string;
                            if (string.IsNullOrWhiteSpace(msInstallationPath))
                            {
                                msInstallationPath = regKey.GetValue(_msLogServiceConfigPathRegSubKey, string.Empty) as string;
                            }
                        }
                    }
                }
                WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "RegistryDefault msInstallationPath: {0}", msInstallationPath));
                // The second view is consulted only when the default view produced no usable path.
                if (string.IsNullOrWhiteSpace(msInstallationPath))
                {
                    // Also check the alternative registry hive (32-bit system) 
                    using (RegistryKey localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                    {
                        RegistryKey regKey = localKey.OpenSubKey(_msRegKey);
                        if (regKey != null)
                        {
                            msInstallationPath = regKey.GetValue(_msClientVersionConfigPathRegSubKey, string.Empty) as string;
                            if (string.IsNullOrWhiteSpace(msInstallationPath))
                            {
                                msInstallationPath = regKey.GetValue(_msExternalPluginPathRegSubKey, string.Empty) as string;
                                if (string.IsNullOrWhiteSpace(msInstallationPath))
                                {
                                    msInstallationPath = regKey.GetValue(_msLogServiceConfigPathRegSubKey, string.Empty) as string;
                                }
                            }
                        }
                    }
                    WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "Registry32 msInstallationPath: {0}", msInstallationPath));
                }

                if (!string.IsNullOrWhiteSpace(msInstallationPath))
                {
                    // The _msClientVersionConfigPathRegSubKey, _msExternalPluginPathRegSubKey and _msLogServiceConfigPathRegSubKey entries are likely to
                    // have a structure similar to: 'c:\Program files\<company>\QuadaRo\DRARIVELVersionConfig.xml'
                    // In some cases they may be similar to: 'C:\Program Files\<company>\MeltaLio Management Server\\QuadaRo\'
                    // Use only the 3rd part of the splitted string in both cases, eignoring the directory name used for structures
                    string[] msInstallationPathParts = msInstallationPath.Split('\\');
                    // Drops the last two path segments: 'c:\Program files\Co\App\Config.xml'
                    // splits into five parts, and the loop appends parts 1 and 2, giving
                    // c:\Program files\Co.
                    msInstallationPath = msInstallationPathParts[0] + "\\";
                    for (int i = 1; i < msInstallationPathParts.Length - 2; i++)
                    {
                        msInstallationPath = Path.Combine(msInstallationPath, msInstallationPathParts[i]);
                    }
                    WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "New real msInstallationPath: {0}", msInstallationPath));
                }

                if (!string.IsNullOrWhiteSpace(msInstallationPath))
                {
                    // Looks for the file at root\isInstallDirectory\LogServer.xml.
                    string logServerConfigFilePath = Path.Combine(msInstallationPath, isInstallDirectory, _lsLogServerXmlFile);
                    WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "logServerConfigFilePath {0}", logServerConfigFilePath));
                    // A derived path that does not exist leaves existingLogServerPath empty, which
                    // triggers the Program Files fallback below.
                    if (File.Exists(logServerConfigFilePath))
                    {
                        existingLogServerPath = logServerConfigFilePath;
                    }
                    WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "existingLogServerPath {0} based on msInstallationPath {1}", existingLogServerPath, msInstallationPath));
                }

                // Check to see if config file is installed based on special folders - check both 32-bit and 64-bit systems!
                if (string.IsNullOrWhiteSpace(existingLogServerPath))
                {
                    // Program Files is checked first and Program Files (x86) second; the first
                    // existing file is used.
                    string specialFolderNamex64 = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
                    string logServerConfigFilePathPF = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), companyName, isInstallDirectory, _lsLogServerXmlFile);
                    string logServerConfigFilePathPFx86 = Path.Combine(specialFolderNamex64, companyName, isInstallDirectory, _lsLogServerXmlFile);
                    WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "logServerConfigFilePathBasedOnProgramFiles {0}", logServerConfigFilePathPF));
                    WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "logServerConfigFilePathBasedOnProgramFilesX86 {0}", logServerConfigFilePathPFx86));
                    if (File.Exists(logServerConfigFilePathPF))
                    {
                        existingLogServerPath = logServerConfigFilePathPF;
                    }
                    else if (File.Exists(logServerConfigFilePathPFx86))
                    {
                        existingLogServerPath = logServerConfigFilePathPFx86;
                    }
                    WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "existingLogServerPath {0} based on programFiles", existingLogServerPath));
                }

                // Without any existing file the Log Server is reported as having no SQL settings.
                if (string.IsNullOrWhiteSpace(existingLogServerPath))
                {
                    WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "existingLogServerPath does not exist"));
                    return false;
                }
                else
                {
                    WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "working existingLogServerPath {0}", existingLogServerPath));
                }

                // Parse the configure file existingLogServerFile to find the SQL element
                string server = null;
                string catalog = null;
                XmlDocument configDocument = new XmlDocument();
                configDocument.Load(existingLogServerPath);
                // Each child of this node is expected to carry name and value attributes; a
                // missing node means the file has no readable SQL settings.
                XmlNode node = configDocument.SelectSingleNode("/settings/storage/dll/properties");
                if (node == null)
                {
                    return false;
                }
                // Attribute names are matched case-insensitively, and if several children share a
                // name, the last one wins.
                foreach (XmlNode childNode in node.ChildNodes)
                {
                    string nameAttribute = null;
                    string valueAttribute = null;
                    foreach (XmlNode childNodeAttribute in childNode.Attributes)
                    {
                        if (string.Equals(childNodeAttribute.Name, "name", StringComparison.OrdinalIgnoreCase))
                        {
                            nameAttribute = childNodeAttribute.Value;
                        }
                        if (string.Equals(childNodeAttribute.Name, "value", StringComparison.OrdinalIgnoreCase))
                        {
                            valueAttribute = childNodeAttribute.Value;
                        }
                    }

                    if (string.Equals(nameAttribute, "server", StringComparison.OrdinalIgnoreCase))
                    {
                        server = valueAttribute;
                    }
                    else if (string.Equals(nameAttribute, "catalog", StringComparison.OrdinalIgnoreCase))
                    {
                        catalog = valueAttribute;
                    }
                }
                // Both entries are required; one without the other counts as not detected.
                if (string.IsNullOrWhiteSpace(server) || string.IsNullOrWhiteSpace(catalog))
                {
                    return false;
                }
                sqlServer = server;
                sqlDatabase = catalog.Trim(new[] { '\'', ' ' });
                // For example, server SRV\INST and catalog Db give Data Source=SRV\INST;Initial
                // catalog='Db';Integrated Security=SSPI;Max Pool Size=1000, which the wizard pages
                // later rewrite and test.
                connectionString = string.Format(CultureInfo.InvariantCulture, "Data Source={0};Initial catalog='{1}';Integrated Security=SSPI;Max Pool Size=1000", sqlServer, sqlDatabase);
                return true;
            }
            catch (XmlException) { }
            catch (IOException) { }
            catch (UnauthorizedAccessException) { }
            catch (System.Security.SecurityException) { }

            return false;
        }

        /// <summary>
        /// Locates LogServer.xml exactly as GetLogServerSqlConnection does and replaces the value
        /// attribute of the server and catalog entries. The file is rewritten only when both were
        /// found, and the document is serialised to a string first, so the file is not touched if
        /// an earlier step fails.
        /// </summary>
        private bool SetLogServerSqlConnection(string sqlServer, string sqlDatabase)
        {
            // Connection string details for LogServer. Be compatible with 32 and 64 bit systems.
            // For systems with LogServer in VMS 2013 R2 and earlier versions the SQL connection details are
            // available in ..\ProgramData\<company>\Log Server\LogServer.xml. Both full and partial file paths are used. 
            try
            {
                string existingLogServerPath = string.Empty;

                // Get existing LogServer.xml file path
                string msInstallationPath = string.Empty;
                using (RegistryKey localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default))
                {
                    RegistryKey regKey = localKey.OpenSubKey(_msInstallationRegKey);
                    if (regKey != null)
                    {
                        msInstallationPath = regKey.GetValue(_msClientVersionConfigPathRegSubKey, string.Empty) as string;
                        if (string.IsNullOrWhiteSpace(msInstallationPath))
                        {
                            msInstallationPath = regKey.GetValue(_msExternalPluginPathRegSubKey, string.Empty) as string;
                            if (string.IsNullOrWhiteSpace(msInstallationPath))
                            {
                                msInstallationPath = regKey.GetValue(_msLogServiceConfigPathRegSubKey, string.Empty) as string;
                            }
                        }
                    }
                }
                WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "RegistryDefault msInstallationPath: {0}", msInstallationPath));
                if (string.IsNullOrWhiteSpace(msInstallationPath))
                {
                    // Also check the alternative registry hive (32-bit system) 
                    using (RegistryKey localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                    {
                        RegistryKey regKey = localKey.OpenSubKey(_msRegKey);
                        if (regKey != null)
                        {
                            msInstallationPath = regKey.GetValue(_msClientVersionConfigPathRegSubKey, string.Empty) as string;
                            if (string.IsNullOrWhiteSpace(msInstallationPath))
                            {
                                msInstallationPath = regKey.GetValue(_msExternalPluginPathRegSubKey, string.Empty) as string;
                                if (string.IsNullOrWhiteSpace(msInstallationPath))
                                {
                                    msInstallationPath = regKey.GetValue(_msLogServiceConfigPathRegSubKey, string.Empty) as string;
                                }
                            }
                        }
                    }
                    WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "Registry32 msInstallationPath: {0}", msInstallationPath));
                }

                if (!string.IsNullOrWhiteSpace(msInstallationPath))
                {
                    // The _msClientVersionConfigPathRegSubKey, _msExternalPluginPathRegSubKey and _msLogServiceConfigPathRegSubKey entries are likely to
                    // have a structure similar to: 'c:\Program files\<company>\QuadaRo\DRARIVELVersionConfig.xml'
                    // In some cases they may be similar to: 'C:\Program Files\<company>\MeltaLio Management Server\\QuadaRo\'
                    // Use only the 3rd part of the splitted string in both cases, eignoring the directory name used for structures
                    string[] msInstallationPathParts = msInstallationPath.Split('\\');
                    msInstallationPath = msInstallationPathParts[0] + "\\";
                    for (int i = 1; i < msInstallationPathParts.Length - 2; i++)
                    {
                        msInstallationPath = Path.Combine(msInstallationPath, msInstallationPathParts[i]);
                    }
                    WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "New real msInstallationPath: {0}", msInstallationPath));
                }

                if (!string.IsNullOrWhiteSpace(msInstallationPath))
                {
                    string logServerConfigFilePath = Path.Combine(msInstallationPath, isInstallDirectory, _lsLogServerXmlFile);
                    WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "logServerConfigFilePath {0}", logServerConfigFilePath));
                    if (File.Exists(logServerConfigFilePath))
                    {
                        existingLogServerPath = logServerConfigFilePath;
                    }
                    WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "existingLogServerPath {0} based on msInstallationPath {1}", existingLogServerPath, msInstallationPath));
                }

                // Check to see if config file is installed based on special folders - check both 32-bit and 64-bit systems!
                if (string.IsNullOrWhiteSpace(existingLogServerPath))
                {
                    string specialFolderNamex64 = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
                    string logServerConfigFilePathPF = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), companyName, isInstallDirectory, _lsLogServerXmlFile);
                    string logServerConfigFilePathPFx86 = Path.Combine(specialFolderNamex64, companyName, isInstallDirectory, _lsLogServerXmlFile);
                    WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "logServerConfigFilePathBasedOnProgramFiles {0}", logServerConfigFilePathPF));
                    WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "logServerConfigFilePathBasedOnProgramFilesX86 {0}", logServerConfigFilePathPFx86));
                    if (File.Exists(logServerConfigFilePathPF))
                    {
                        existingLogServerPath = logServerConfigFilePathPF;
                    }
                    else if (File.Exists(logServerConfigFilePathPFx86))
                    {
                        existingLogServerPath = logServerConfigFilePathPFx86;
                    }
                    WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "existingLogServerPath {0} based on programFiles", existingLogServerPath));
                }

                if (string.IsNullOrWhiteSpace(existingLogServerPath))
                {
                    WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "existingLogServerPath does not exist"));
                    return false;
                }
                else
                {
                    WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "working existingLogServerPath {0}", existingLogServerPath));
                }

                // Parse the configure file to replace the SQL element
                bool updatedServer = false;
                // Both flags must end up true; otherwise the file stays unmodified and false is
                // returned.
                bool updatedCatalog = false;
                XmlDocument configDocument = new XmlDocument();
                configDocument.Load(existingLogServerPath);
                XmlNode node = configDocument.SelectSingleNode("/settings/storage/dll/properties");
                if (node == null)
                {
                    return false;
                }
                foreach (XmlNode childNode in node.ChildNodes)
                {
                    string nameAttribute = null;
                    foreach (XmlNode childNodeAttribute in childNode.Attributes)
                    {
                        if (string.Equals(childNodeAttribute.Name, "name", StringComparison.OrdinalIgnoreCase))
                        {
                            nameAttribute = childNodeAttribute.Value;
                        }
                    }
                    // Every entry named server or catalog has its value replaced, so duplicate
                    // entries all receive the new names.
                    if (string.Equals(nameAttribute, "server", StringComparison.OrdinalIgnoreCase))
                    {
                        foreach (XmlNode childNodeAttribute in childNode.Attributes)
                        {
                            if (string.Equals(childNodeAttribute.Name, "value", StringComparison.OrdinalIgnoreCase))
                            {
                                childNodeAttribute.Value = sqlServer;
                                updatedServer = true;
                            }
                        }
                    }
                    else if (string.Equals(nameAttribute, "catalog", StringComparison.OrdinalIgnoreCase))
                    {
                        foreach (XmlNode childNodeAttribute in childNode.Attributes)
                        {
                            if (string.Equals(childNodeAttribute.Name, "value", StringComparison.OrdinalIgnoreCase))
                            {
                                childNodeAttribute.Value = sqlDatabase;
                                updatedCatalog = true;
                            }
                        }
                    }
                }
                if (!updatedServer || !updatedCatalog)
                {
                    return false;
                }

                // The whole document is rendered into memory before the file is opened for
                // writing.
                StringBuilder stringBuilder = new StringBuilder();
                using (XmlWriter xmlWriter = XmlWriter.Create(stringBuilder))
                {
                    configDocument.WriteTo(xmlWriter);
                    xmlWriter.Flush();
                }
                // The file is overwritten in a single call with the serialised document.
                File.WriteAllText(existingLogServerPath, stringBuilder.ToString());

                return true;
            }
            catch (XmlException) { }
            catch (IOException) { }
            catch (UnauthorizedAccessException) { }
            catch (System.Security.SecurityException) { }

            return false;
        }

        // This method retreives the installation path and the management server name from the registry
        private void GetInstallationPathes(out string companyInstallationPath, out string msDirectoryName)
        {
            // Unlike the other readers, this method has no try/catch, so registry exceptions reach
            // its caller. Both outputs stay null when no path value is found.
            companyInstallationPath = null;
            msDirectoryName = null;

            string regInstallationPath = null;
            using (RegistryKey localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default))
            {
                RegistryKey regKey = localKey.OpenSubKey(_msInstallationRegKey);
                if (regKey != null)
                {
                    regInstallationPath = regKey.GetValue(_msClientVersionConfigPathRegSubKey, string.Empty) as string;
                    if (string.IsNullOrWhiteSpace(regInstallationPath))
                    {
                        regInstallationPath = regKey.GetValue(_msExternalPluginPathRegSubKey, string.Empty) as string;
                        if (string.IsNullOrWhiteSpace(regInstallationPath))
                        {
                            regInstallationPath = regKey.GetValue(_msLogServiceConfigPathRegSubKey, string.Empty) as string;
                        }
                    }
                }
            }
            WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "RegistryDefault regInstallationPath: '{0}'", regInstallationPath));

            // The 32-bit view is consulted only when the default view gave no path.
            if (string.IsNullOrWhiteSpace(regInstallationPath))
            {
                // Also check the alternative registry hive (32-bit system) 
                using (RegistryKey localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                {
                    RegistryKey regKey = localKey.OpenSubKey(_msRegKey);
                    if (regKey != null)
                    {
                        regInstallationPath = regKey.GetValue(_msClientVersionConfigPathRegSubKey, string.Empty) as string;
                        if (string.IsNullOrWhiteSpace(regInstallationPath))
                        {
                            regInstallationPath = regKey.GetValue(_msExternalPluginPathRegSubKey, string.Empty) as string;
                            if (string.IsNullOrWhiteSpace(regInstallationPath))
                            {
                                regInstallationPath = regKey.GetValue(_msLogServiceConfigPathRegSubKey, string.Empty) as string;
                            }
                        }
                    }
                }
                WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "Registry32 regInstallationPath: '{0}'", regInstallationPath));
            }

            if (!string.IsNullOrWhiteSpace(regInstallationPath))
            {
                // The _msClientVersionConfigPathRegSubKey, _msExternalPluginPathRegSubKey and _msLogServiceConfigPathRegSubKey entries are likely to
                // have a structure similar to: 'c:\Program files\<company>\QuadaRo\DRARIVELVersionConfig.xml'
                // In some cases they may be similar to: 'C:\Program Files\<company>\MeltaLio Management Server\\QuadaRo\'
                // Use only the 3rd part of the splitted string and "QuadaRo" for the start menu entry
                string[] regInstallationPathParts = regInstallationPath.Split('\\');
                // For example, 'c:\Program files\Co\App\Config.xml' gives companyInstallationPath
                // c:\Program files\Co and msDirectoryName App, the second-to-last part.
                companyInstallationPath = regInstallationPathParts[0] + "\\";
                for (int i = 1; i < regInstallationPathParts.Length - 2; i++)
                {
                    companyInstallationPath = Path.Combine(companyInstallationPath, regInstallationPathParts[i]);
                }

                // Current existing associated directory name is used later
                msDirectoryName = regInstallationPathParts[regInstallationPathParts.Length - 2];
                WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "companyInstallationPath: '{0}', msDirectoryName: '{1}'", companyInstallationPath, msDirectoryName));
            }
        }

        /// <summary>
        /// Returns the reporting settings file path, or an empty string when no candidate exists.
        /// It tries the registry-derived Management Server folder first and then the Program Files
        /// folders.
        /// </summary>
        private string GetExistingReportingServerPath()
        {
            string existingReportingServerPath = string.Empty;

            // Get existing Reporting Server _Settings.lgx file path
            string msInstallationPath = string.Empty;
            string companyInstallationPath;
            string msDirectoryName;
            GetInstallationPathes(out companyInstallationPath, out msDirectoryName);

            // Both parts are required; with the example above, the folder is c:\Program
            // files\Co\App.
            if (!string.IsNullOrWhiteSpace(companyInstallationPath) && !string.IsNullOrWhiteSpace(msDirectoryName))
            {
                msInstallationPath = Path.Combine(companyInstallationPath, msDirectoryName);
            }

            if (!string.IsNullOrWhiteSpace(msInstallationPath))
            {
                // Builds folder\IIS\Reporting\_Definitions\_Settings.lgx.
                string reportingServerConfigFilePath = Path.Combine(msInstallationPath, _reportingServerMsRelativePath, _reportingServerXmlFile);
                WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "reportingServerConfigFilePath '{0}'", reportingServerConfigFilePath));
                // A path that does not exist leaves the result empty, so the fallback below runs.
                if (File.Exists(reportingServerConfigFilePath))
                {
                    existingReportingServerPath = reportingServerConfigFilePath;
                }
                WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "existingReportingServerPath '{0}' based on msInstallationPath '{1}'", existingReportingServerPath, msInstallationPath));
            }

            // Check to see if config file is installed based on special folders - check both 32-bit and 64-bit systems!
            if (string.IsNullOrWhiteSpace(existingReportingServerPath) && !string.IsNullOrWhiteSpace(msDirectoryName))
            {
                // The fallback also needs the directory name, so without any registry path value
                // nothing is searched.
                string specialFolderNamex64 = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
                string specialFolderName = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                string reportingServerConfigFilePathPF = Path.Combine(specialFolderName, companyName, msDirectoryName, _reportingServerMsRelativePath, _reportingServerXmlFile);
                string reportingServerConfigFilePathPFx86 = Path.Combine(specialFolderNamex64, companyName, msDirectoryName, _reportingServerMsRelativePath, _reportingServerXmlFile);
                WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "reportingServerConfigFilePathBasedOnProgramFiles '{0}'", reportingServerConfigFilePathPF));
                WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "reportingServerConfigFilePathBasedOnProgramFilesX86 '{0}'", reportingServerConfigFilePathPFx86));
                // Program Files wins over Program Files (x86) when both hold the file.
                if (File.Exists(reportingServerConfigFilePathPF))
                {
                    existingReportingServerPath = reportingServerConfigFilePathPF;
                }
                else if (File.Exists(reportingServerConfigFilePathPFx86))
                {
                    existingReportingServerPath = reportingServerConfigFilePathPFx86;
                }
                WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "existingReportingServerPath '{0}' based on programFiles", existingReportingServerPath));
            }

            // An empty string tells both reporting readers and writers that no file was found.
            return existingReportingServerPath;
        }

        /// <summary>
        /// Reads the Connection element with Type=SqlServer under /Setting/Connections and takes
        /// its SqlServerConnectionString, SqlServer and SqlServerDatabase attributes. All three
        /// must be non-blank for success.
        /// </summary>
        private bool GetReportingServerSqlConnection(out string connectionString, out string sqlServer, out string sqlDatabase)
        {
            connectionString = string.Empty;
            sqlServer = string.Empty;
            sqlDatabase = string.Empty;

            try
            {
                // Get path and filename to Reporting Server config file (if a full or explicit installation)
                string existingReportingServerPath = GetExistingReportingServerPath();

                // Without a settings file, reporting is treated as not installed, and
                // ExecuteSqlChanges will not rewrite it.
                if (string.IsNullOrWhiteSpace(existingReportingServerPath))
                {
                    WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "existingLogServerPath does not exist"));
                    return false;
                }
                else
                {
                    WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "working existingLogServerPath '{0}'", existingReportingServerPath));
                }

                // Parse the config file to find the SQL element
                XmlDocument configDocument = new XmlDocument();
                configDocument.Load(existingReportingServerPath);
                // A file without this node yields no settings.
                XmlNode node = configDocument.SelectSingleNode("/Setting/Connections");
                if (node == null)
                {
                    return false;
                }
                foreach (XmlNode childNode in node.ChildNodes)
                {
                    // Element names and the Type value are compared case-insensitively; later
                    // matching elements overwrite values taken from earlier ones.
                    if (string.Equals(childNode.Name, "Connection", StringComparison.OrdinalIgnoreCase))
                    {
                        bool sqlServerConnection = false;
                        foreach (XmlNode childNodeAttribute in childNode.Attributes)
                        {
                            if (string.Equals(childNodeAttribute.Name, "Type", StringComparison.OrdinalIgnoreCase) && string.Equals(childNodeAttribute.Value, "SqlServer", StringComparison.OrdinalIgnoreCase))
                            {
                                sqlServerConnection = true;
                                break;
                            }
                        }
                        // Connection elements of any other type are skipped entirely.
                        if (sqlServerConnection)
                        {
                            foreach (XmlNode childNodeAttribute in childNode.Attributes)
                            {
                                if (string.Equals(childNodeAttribute.Name, "SqlServerConnectionString", StringComparison.OrdinalIgnoreCase))
                                {
                                    connectionString = childNodeAttribute.Value;
                                    WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "connectionString '{0}'", connectionString));
                                }
                                if (string.Equals(childNodeAttribute.Name, "SqlServer", StringComparison.OrdinalIgnoreCase))
                                {
                                    sqlServer = childNodeAttribute.Value;
                                    WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "sqlServer '{0}'", sqlServer));
                                }
                                if (string.Equals(childNodeAttribute.Name, "SqlServerDatabase", StringComparison.OrdinalIgnoreCase))
                                {
                                    sqlDatabase = childNodeAttribute.Value;
                                    WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "sqlDatabase '{0}'", sqlDatabase));
                                }
                            }
                        }
                    }
                }

                // A partial set of attributes counts as no reporting settings.
                if (string.IsNullOrWhiteSpace(connectionString) || string.IsNullOrWhiteSpace(sqlServer) || string.IsNullOrWhiteSpace(sqlDatabase))
                {
                    return false;
                }

                return true;
            }
            catch (XmlException) { }
            catch (IOException) { }
            catch (UnauthorizedAccessException) { }
            catch (System.Security.SecurityException) { }

            return false;
        }

        /// <summary>
        /// Rewrites the same three attributes on each Type=SqlServer Connection element and saves
        /// the file only when all three were found at least once.
        /// </summary>
        private bool SetReportingServerSqlConnection(string sqlServer, string sqlDatabase)
        {
            try
            {
                // Get path and filename to Reporting Server config file (if a full or explicit installation)
                string existingReportingServerPath = GetExistingReportingServerPath();

                if (string.IsNullOrWhiteSpace(existingReportingServerPath))
                {
                    WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "existingReportingServerPath does not exist"));
                    return false;
                }
                else
                {
                    WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "working existingReportingServerPath '{0}'", existingReportingServerPath));
                }

                // Parse the configure file to replace the SQL element
                bool updatedServer = false;
                bool updatedDatabase = false;
                bool updatedConnection = false;
                XmlDocument configDocument = new XmlDocument();
                configDocument.Load(existingReportingServerPath);
                // The same structure is required as when reading; without it, nothing is written.
                XmlNode node = configDocument.SelectSingleNode("/Setting/Connections");
                if (node == null)
                {
                    return false;
                }
                foreach (XmlNode childNode in node.ChildNodes)
                {
                    if (string.Equals(childNode.Name, "Connection", StringComparison.OrdinalIgnoreCase))
                    {
                        bool sqlServerConnection = false;
                        foreach (XmlNode childNodeAttribute in childNode.Attributes)
                        {
                            if (string.Equals(childNodeAttribute.Name, "Type", StringComparison.OrdinalIgnoreCase) && string.Equals(childNodeAttribute.Value, "SqlServer", StringComparison.OrdinalIgnoreCase))
                            {
                                sqlServerConnection = true;
                                break;
                            }
                        }
                        if (sqlServerConnection)
                        {
                            foreach (XmlNode childNodeAttribute in childNode.Attributes)
                            {
                                if (string.Equals(childNodeAttribute.Name, "SqlServerConnectionString", StringComparison.OrdinalIgnoreCase))
                                {
                                    WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "old connectionString '{0}'", childNodeAttribute.Value));
                                    string newConnectionString = childNodeAttribute.Value;
                                    // SqlConnectionStringBuilder keeps the other keywords and
                                    // replaces only server and catalog. For example, Data
                                    // Source=A;Initial Catalog=Old;Integrated Security=True with B
                                    // and New yields Data Source=B and Initial Catalog=New, with
                                    // Integrated Security unchanged.
                                    newConnectionString = new System.Data.SqlClient.SqlConnectionStringBuilder(newConnectionString)
                                    {
                                        DataSource = sqlServer,
                                        InitialCatalog = sqlDatabase,
                                    }.ToString();
                                    childNodeAttribute.Value = newConnectionString;
                                    updatedConnection = true;
                                    WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "new connectionString '{0}'", newConnectionString));
                                }
                                if (string.Equals(childNodeAttribute.Name, "SqlServer", StringComparison.OrdinalIgnoreCase))
                                {
                                    WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "old sqlServer '{0}'", childNodeAttribute.Value));
                                    // The separate server and database attributes are kept equal
                                    // to the values inside the connection string.
                                    childNodeAttribute.Value = sqlServer;
                                    updatedServer = true;
                                    WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "new sqlServer '{0}'", sqlServer));
                                }
                                if (string.Equals(childNodeAttribute.Name, "SqlServerDatabase", StringComparison.OrdinalIgnoreCase))
                                {
                                    WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "old sqlDatabase '{0}'", childNodeAttribute.Value));
                                    childNodeAttribute.Value = sqlDatabase;
                                    updatedDatabase = true;
                                    WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "new sqlDatabase '{0}'", sqlDatabase));
                                }
                            }
                        }
                    }
                }
                // All three must have been replaced somewhere; otherwise the file is left as it
                // was.
                if (!updatedConnection || !updatedServer || !updatedDatabase)
                {
                    return false;
                }

                StringBuilder stringBuilder = new StringBuilder();
                using (XmlWriter xmlWriter = XmlWriter.Create(stringBuilder))
                {
                    configDocument.WriteTo(xmlWriter);
                    xmlWriter.Flush();
                }
                // Written only after the whole document has been serialised to a string.
                File.WriteAllText(existingReportingServerPath, stringBuilder.ToString());

                return true;
            }
            catch (XmlException) { }
            catch (IOException) { }
            catch (UnauthorizedAccessException) { }
            catch (System.Security.SecurityException) { }

            return false;
        }

        /// <summary>
        /// Returns the trimmed version from the default view, else from the 32-bit view, else an
        /// empty string; lookup errors also yield an empty string.
        /// </summary>
        private static string GetDatabaseScriptVersionFromRegistry()
        {
            try
            {
                string value;
                using (RegistryKey localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default))
                {
                    RegistryKey regKey = localKey.OpenSubKey(_dbScriptVersionRegKey);
                    if (regKey != null)
                    {
                        value = regKey.GetValue(_dbScriptVersionRegValue, string.Empty) as string;
                        // A blank value in the default view falls through to the 32-bit view
                        // instead of returning.
                        if (!string.IsNullOrEmpty(value.Trim()))
                            return value.Trim();
                    }
                }

                using (RegistryKey localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                {
                    RegistryKey regKey = localKey.OpenSubKey(_dbScriptVersionRegKey);
                    if (regKey != null)
                    {
                        value = regKey.GetValue(_dbScriptVersionRegValue, string.Empty) as string;
                        if (!string.IsNullOrEmpty(value.Trim()))
                            return value.Trim();
                    }
                }
            }
            catch (ArgumentException) { }
            catch (UnauthorizedAccessException) { }
            catch (System.Security.SecurityException) { }
            catch (ObjectDisposedException) { }
            catch (KeyNotFoundException) { }
            catch (FormatException) { }

            return string.Empty;
        }

        /// <summary>
        /// Writes to each view where the key can be opened for writing; missing keys are skipped
        /// and errors are swallowed, so the caller cannot tell whether anything was stored.
        /// </summary>
        private static void SetDatabaseScriptVersionInRegistry(string databaseScriptVersion)
        {
            try
            {
                using (RegistryKey localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default))
                {
                    RegistryKey regKey = localKey.OpenSubKey(_dbScriptVersionRegKey, true);
                    if (regKey != null)
                    {
                        regKey.SetValue(_dbScriptVersionRegValue, databaseScriptVersion);
                    }
                }
                using (RegistryKey localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                {
                    RegistryKey regKey = localKey.OpenSubKey(_dbScriptVersionRegKey, true);
                    if (regKey != null)
                    {
                        regKey.SetValue(_dbScriptVersionRegValue, databaseScriptVersion);
                    }
                }
                return;
            }
            catch (ArgumentException) { }
            catch (UnauthorizedAccessException) { }
            catch (System.Security.SecurityException) { }
        }

        #endregion Connection string/Registry ChangeSqlAddress

        #region SQL Validation

        /// <summary>
        /// Turns key=value pairs into a dictionary with trimmed keys and values. Blank segments are
        /// skipped, so 'A=1;;B=2;' gives A=1 and B=2. A segment that does not split into exactly
        /// two parts at '=', such as 'Password=a=b', makes the whole result null. A repeated key
        /// makes Dictionary.Add throw ArgumentException.
        /// </summary>
        private static Dictionary<string, string> SplitConnectionString(string connectionString)
        {
            // Split the input string into its constituents using ';' as the separator
            Dictionary<string, string> connectionStringElements = new Dictionary<string, string>();
            string[] sqlConnectionStringElements = connectionString.Split(';');
            foreach (string param in sqlConnectionStringElements)
            {
                if (string.IsNullOrWhiteSpace(param))
                {
                    continue;
                }
                string[] elements = param.Split('=');
                // One bad segment rejects the whole string rather than being dropped.
                if (elements.Length != 2)
                {
                    return null;
                }
                connectionStringElements.Add(elements[0].Trim(), elements[1].Trim());
            }
            return connectionStringElements;
        }

        /// <summary>
        /// Rebuilds the string with Data Source set to sqlServer and any Initial catalog removed,
        /// so the connection opens the login's default database. For example, Data Source=A;Initial
        /// catalog='Db';Integrated Security=SSPI with B becomes Data Source=B;Integrated
        /// Security=SSPI. Keys match case-insensitively but need the space, so other spellings pass
        /// through unchanged.
        /// </summary>
        private static string ConnectionStringWithNewSqlServer(string connectionString, string sqlServer)
        {
            Dictionary<string, string> connectionStringElements = SplitConnectionString(connectionString);
            if (connectionStringElements != null)
            {
                // Parameters are case insensitive
                bool sqlServerFound = false;
                StringBuilder newConnectionString = new StringBuilder();
                foreach (string param in connectionStringElements.Keys)
                {
                    // Handle Data Source = x (SQL Server name) special - change existing name to the user provided
                    if (string.Equals(param, "Data Source", StringComparison.OrdinalIgnoreCase))
                    {
                        // Each pair after the first gets a leading ';', so the output never starts
                        // with a separator.
                        newConnectionString.Append(string.Format(CultureInfo.InvariantCulture, "{0}{1}={2}", newConnectionString.Length > 0 ? ";" : string.Empty, param, sqlServer));
                        sqlServerFound = true;
                    }
                    else if (string.Equals(param, "Initial catalog", StringComparison.OrdinalIgnoreCase))
                    {
                        // Skip parameter (it may be empty and a new one will be added below)
                    }
                    else
                    {
                        // leave parameter value unchanged
                        newConnectionString.Append(string.Format(CultureInfo.InvariantCulture, "{0}{1}={2}", newConnectionString.Length > 0 ? ";" : string.Empty, param, connectionStringElements[param]));
                    }
                }
                // A missing Data Source is appended at the end.
                if (!sqlServerFound)
                {
                    newConnectionString.Append(string.Format(CultureInfo.InvariantCulture, "{0}{1}={2}", newConnectionString.Length > 0 ? ";" : string.Empty, "Data Source", sqlServer));
                }
                return newConnectionString.ToString();
            }
            // Returned when the split failed; opening a connection with it then fails in the
            // caller.
            return string.Empty;
        }

        /// <summary>
        /// Same rebuild as ConnectionStringWithNewSqlServer, but Initial catalog is set to the
        /// quoted sqlDatabase. For example, Data Source=A;Integrated Security=SSPI with B and X
        /// becomes Data Source=B;Integrated Security=SSPI;Initial catalog='X', with the catalog
        /// appended because none was present.
        /// </summary>
        private static string ConnectionStringWithNewSqlDatabase(string connectionString, string sqlServer, string sqlDatabase)
        {
            Dictionary<string, string> connectionStringElements = SplitConnectionString(connectionString);
            if (connectionStringElements != null)
            {
                // Parameters are case insensitive
                bool sqlServerFound = false;
                bool sqlDatabaseFound = false;
                StringBuilder newConnectionString = new StringBuilder();
                foreach (string param in connectionStringElements.Keys)
                {
                    // Handle Data Source = x (SQL Server name) special - change existing name to the user provided
                    if (string.Equals(param, "Data Source", StringComparison.OrdinalIgnoreCase))
                    {
                        // The server is replaced here too, so the result does not depend on which
                        // server the input string named.
                        newConnectionString.Append(string.Format(CultureInfo.InvariantCulture, "{0}{1}={2}", newConnectionString.Length > 0 ? ";" : string.Empty, param, sqlServer));
                        sqlServerFound = true;
                    }
                    else if (string.Equals(param, "Initial catalog", StringComparison.OrdinalIgnoreCase))
                    {
                        // Handle Initial catalog = x (Database name) - change existing name to the user provided
                        newConnectionString.Append(string.Format(CultureInfo.InvariantCulture, "{0}{1}='{2}'", newConnectionString.Length > 0 ? ";" : string.Empty, param, sqlDatabase));
                        sqlDatabaseFound = true;
                    }
                    else
                    {
                        // leave parameter value unchanged
                        newConnectionString.Append(string.Format(CultureInfo.InvariantCulture, "{0}{1}={2}", newConnectionString.Length > 0 ? ";" : string.Empty, param, connectionStringElements[param]));
                    }
                }
                if (!sqlServerFound)
                {
                    newConnectionString.Append(string.Format(CultureInfo.InvariantCulture, "{0}{1}={2}", newConnectionString.Length > 0 ? ";" : string.Empty, "Data Source", sqlServer));
                }
                if (!sqlDatabaseFound)
                {
                    // The database name is wrapped in single quotes here and in the replacement
                    // branch; the readers trim quotes from catalog values they read back.
                    newConnectionString.Append(string.Format(CultureInfo.InvariantCulture, "{0}{1}='{2}'", newConnectionString.Length > 0 ? ";" : string.Empty, "Initial catalog", sqlDatabase));
                }
                return newConnectionString.ToString();
            }
            return string.Empty;
        }

        /// <summary>
        /// Builds the server-only string and proves it by opening a connection; any
        /// InvalidOperationException or SqlException shows the InvalidSqlServer message and returns
        /// false. An empty built string, from an unparsable existing string, fails at Open with
        /// InvalidOperationException.
        /// </summary>
        private bool SqlServerSelectionIsOK(string sqlServer, string existingConnectionString, out string newConnectionString)
        {
            // The explicit empty second argument replaces the caller name, so this log line
            // carries no method prefix.
            WriteDebugToScreenOrFile("SqlServerSelectionIsOK:", string.Empty);
            newConnectionString = string.Empty;
            try
            {
                WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "ConnectionString before: <{0}>", existingConnectionString));
                newConnectionString = ConnectionStringWithNewSqlServer(existingConnectionString, sqlServer);
                WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "ConnectionString after: <{0}>", newConnectionString));
                using (SqlConnection conn = new SqlConnection(newConnectionString))
                {
                    // The connection is opened only to test it, and it is closed when the using
                    // block disposes it.
                    conn.Open();
                    return true;
                }
            }
            catch (InvalidOperationException exception)
            {
                Utils.ShowMessageAsError(Properties.Resources.MessageHeader, String.Format(CultureInfo.CurrentCulture, Properties.Resources.InvalidSqlServer, sqlServer), exception, this);
            }
            catch (SqlException exception)
            {
                Utils.ShowMessageAsError(Properties.Resources.MessageHeader, String.Format(CultureInfo.CurrentCulture, Properties.Resources.InvalidSqlServer, sqlServer), exception, this);
            }
            return false;
        }

        /// <summary>
        /// Same check as SqlServerSelectionIsOK for the database page, using the server chosen
        /// earlier and the InvalidSqlDatabase message.
        /// </summary>
        private bool SqlDatabaseSelectionIsOK(string sqlServer, string sqlDatabase, string existingConnectionString, out string newConnectionString)
        {
            WriteDebugToScreenOrFile("SqlDatabaseSelectionIsOK:", string.Empty);
            newConnectionString = string.Empty;
            try
            {
                WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "ConnectionString before: <{0}>", existingConnectionString));
                newConnectionString = ConnectionStringWithNewSqlDatabase(existingConnectionString, sqlServer, sqlDatabase);
                WriteDebugToScreenOrFile(string.Format(CultureInfo.CurrentCulture, "ConnectionString after: <{0}>", newConnectionString));
                using (SqlConnection conn = new SqlConnection(newConnectionString))
                {
                    // Success means the login can reach that specific database, not just the
                    // server.
                    conn.Open();
                    return true;
                }
            }
            catch (InvalidOperationException exception)
            {
                Utils.ShowMessageAsError(Properties.Resources.MessageHeader, String.Format(CultureInfo.CurrentCulture, Properties.Resources.InvalidSqlDatabase, sqlDatabase), exception, this);
            }
            catch (SqlException exception)
            {
                Utils.ShowMessageAsError(Properties.Resources.MessageHeader, String.Format(CultureInfo.CurrentCulture, Properties.Resources.InvalidSqlDatabase, sqlDatabase), exception, this);
            }
            return false;
        }
        #endregion SQL Validation

        #region Get SQL Info
        #region Get SQL Servers
        /// <summary>
        /// The delegate's BeginInvoke queues GetSqlServers on the thread pool and passes the
        /// delegate as the async state, which EndGetSqlServers needs in order to call EndInvoke.
        /// </summary>
        public IAsyncResult BeginGetSqlServers(AsyncCallback callback)
        {
            BeginGetSQLServersDelegate execute = GetSqlServers;
            return execute.BeginInvoke(callback, execute);
        }

        /// <summary>
        /// Asks SqlDataSourceEnumerator for visible instances, joins them into a comma-separated
        /// string, then splits and sorts that string.
        /// </summary>
        private void GetSqlServers()
        {
            WriteDebugToScreenOrFile("GetSQLServers", string.Empty);
            try
            {
                // Retrieve the enumerator instance and then the data.
                DataTable dataTable = System.Data.Sql.SqlDataSourceEnumerator.Instance.GetDataSources();
                string newSqlServerText = null;
                foreach (DataRow row in dataTable.Rows)
                {
                    if (!string.IsNullOrEmpty(newSqlServerText))
                    {
                        newSqlServerText += ",";
                    }
                    // A named instance becomes server\instance, while a null or DBNull instance
                    // name leaves just the server name. For example, rows (SRV1, SQLEXPRESS) and
                    // (SRV2, no instance) build SRV1\SQLEXPRESS,SRV2.
                    if (row["InstanceName"] is string && !string.IsNullOrEmpty(row["InstanceName"] as string))
                    {
                        newSqlServerText += row["ServerName"] + "\\" + row["InstanceName"];
                    }
                    else
                    {
                        newSqlServerText += row["ServerName"];
                    }
                }
                // With no rows nothing is assigned, so _availableSqlServers keeps its previous
                // value or stays null.
                if (!string.IsNullOrEmpty(newSqlServerText))
                {
                    List<string> sortedSqlServers = new List<string>(newSqlServerText.Split(','));
                    // Uses the default string sort of the current culture, so the list appears in
                    // alphabetical order.
                    sortedSqlServers.Sort();
                    StringBuilder sqlBuilder = new StringBuilder();
                    foreach (string sqlServer in sortedSqlServers)
                    {
                        sqlBuilder.AppendLine("  " + sqlServer);
                    }
                    WriteDebugToScreenOrFile(sqlBuilder.ToString());
                    // The field is replaced as a whole, and the fill reads it only after this
                    // thread has ended.
                    _availableSqlServers = sortedSqlServers.ToArray();
                }
            }
            catch (SqlException) { }
        }

        /// <summary>
        /// Runs on the pool thread that finished the search; EndGetSqlServers rethrows any
        /// exception that GetSqlServers did not catch.
        /// </summary>
        private void GetSQLServersEnded(IAsyncResult ar)
        {
            EndGetSqlServers(ar);
            // Shown once the search ends, whether or not servers were found. It is queued before
            // the fill, so a preselected existing server replaces it.
            BeginInvoke((MethodInvoker)delegate
            {
                cboSqlServer.Text = Properties.Resources.SqlServerSelectOrEnter;
                cboSqlServer.Enabled = true;
                btnNext.Enabled = true;
            });
            // Skipped when no search has ever produced a list; the combo then keeps the
            // select-or-enter prompt.
            if (_availableSqlServers != null)
            {
                FillAvailableSqlServers();
            }
            // Raises the focus event from this pool thread; GiveNextButtonFocus marshals it to the
            // UI thread.
            if (OnNextFocus != null)
            {
                OnNextFocus(this, null);
            }
        }

        /// <summary>
        /// Called from the pool callback, so it first re-posts itself to the UI thread, then
        /// replaces the items and selects the currently configured server if it is among them.
        /// </summary>
        public void FillAvailableSqlServers()
        {
            if (cboSqlServer.InvokeRequired)
            {
                cboSqlServer.BeginInvoke(new FillAvailableSQLServersDelegate(FillAvailableSqlServers));
                return;
            }
            cboSqlServer.Items.Clear();
            // AddRange needs a non-null array, which is why both callers check
            // _availableSqlServers first.
            cboSqlServer.Items.AddRange(_availableSqlServers);

            // Find and mark the existing SQL Server (normally the first item)
            string existingSqlServer;
            if (MsEsSelected)
            {
                existingSqlServer = _existingMsEsSqlServer;
            }
            else
            {
                existingSqlServer = _existingLsSqlServer;
            }
            // With no existing server, as on a conflict, nothing is preselected and the prompt
            // text stays.
            if (!string.IsNullOrWhiteSpace(existingSqlServer))
            {
                for (int index = 0; index < cboSqlServer.Items.Count; index++)
                {
                    string sqlServer = (string)cboSqlServer.Items[index];
                    if (string.Equals(existingSqlServer, sqlServer, StringComparison.OrdinalIgnoreCase))
                    {
                        // Selecting the item also sets the combo text, replacing the prompt queued
                        // earlier by GetSQLServersEnded.
                        cboSqlServer.SelectedIndex = index;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// asyncResult.AsyncState must be the delegate passed by BeginGetSqlServers; any other
        /// state fails the cast.
        /// </summary>
        public static void EndGetSqlServers(IAsyncResult asyncResult)
        {
            if (asyncResult == null)
                throw new ArgumentNullException("asyncResult");
            BeginGetSQLServersDelegate execute = (BeginGetSQLServersDelegate)asyncResult.AsyncState;
            execute.EndInvoke(asyncResult);
        }
        #endregion Get SQL Servers

        #region Get SQL Databases
        public IAsyncResult BeginGetSqlDatabases(AsyncCallback callback)
        {
            // Same pattern as BeginGetSqlServers: the delegate is its own async state.
            BeginGetSQLDatabasesDelegate execute = GetSQLDatabases;
            return execute.BeginInvoke(callback, execute);
        }

        public static void EndGetSqlDatabases(IAsyncResult asyncResult)
        {
            if (asyncResult == null)
                throw new ArgumentNullException("asyncResult");
            // EndInvoke rethrows any exception from GetSQLDatabases other than the SqlException it
            // catches.
            BeginGetSQLDatabasesDelegate execute = (BeginGetSQLDatabasesDelegate)asyncResult.AsyncState;
            execute.EndInvoke(asyncResult);
        }

        /// <summary>
        /// Lists databases through the connection string validated on the server page; when that
        /// string is empty nothing runs, and _availableSqlDatabases keeps its previous value.
        /// </summary>
        private void GetSQLDatabases()
        {
            WriteDebugToScreenOrFile("GetSQLDatabases", string.Empty);
            if (!string.IsNullOrWhiteSpace(_newConnectionString))
            {
                try
                {
                    using (SqlConnection conn = new SqlConnection(_newConnectionString))
                    {
                        conn.Open();
                        // GetSchema("Databases") returns one row per database, with its name in
                        // the database_name column.
                        DataTable databases = conn.GetSchema("Databases");
                        string newSqlDatabaseText = "";
                        foreach (DataRow database in databases.Rows)
                        {
                            if (newSqlDatabaseText.Length > 0)
                            {
                                newSqlDatabaseText += ",";
                            }
                            newSqlDatabaseText += database["database_name"];
                        }
                        // With zero rows the joined text is empty and the split produces one empty
                        // entry, so the list is never empty once the query succeeds.
                        List<string> sortedSqlDatabases = new List<string>(newSqlDatabaseText.Split(','));
                        sortedSqlDatabases.Sort();
                        StringBuilder sqlBuilder = new StringBuilder();
                        foreach (string sqlDatabase in sortedSqlDatabases)
                        {
                            sqlBuilder.AppendLine("  " + sqlDatabase);
                        }
                        WriteDebugToScreenOrFile(sqlBuilder.ToString());
                        _availableSqlDatabases = sortedSqlDatabases.ToArray();
                    }
                }
                catch (SqlException) { }
            }
        }

        /// <summary>
        /// Unlike the server callback, this one changes no button state and raises no focus event.
        /// </summary>
        private void GetSQLDatabasesEnded(IAsyncResult ar)
        {
            EndGetSqlDatabases(ar);
            if (_availableSqlDatabases != null)
            {
                FillAvailableSQLDatabases();
            }
        }

        private void FillAvailableSQLDatabases()
        {
            if (cboSqlDatabase.InvokeRequired)
            {
                cboSqlDatabase.BeginInvoke(new FillAvailableSQLDatabasesDelegate(FillAvailableSQLDatabases));
                return;
            }
            // Items are replaced on each visit, then the configured database is preselected if it
            // is listed.
            cboSqlDatabase.Items.Clear();
            cboSqlDatabase.Items.AddRange(_availableSqlDatabases);

            // Find and mark the existing SQL Database (normally the first item)
            string existingSqlDatabase;
            // The preselection uses the database detected at load for the chosen path, even if a
            // different server was picked.
            if (MsEsSelected)
            {
                existingSqlDatabase = _existingMsEsSqlDatabase;
            }
            else
            {
                existingSqlDatabase = _existingLsSqlDatabase;
            }
            if (!string.IsNullOrWhiteSpace(existingSqlDatabase))
            {
                for (int index = 0; index < cboSqlDatabase.Items.Count; index++)
                {
                    string sqlDatabase = (string)cboSqlDatabase.Items[index];
                    if (string.Equals(existingSqlDatabase, sqlDatabase, StringComparison.OrdinalIgnoreCase))
                    {
                        cboSqlDatabase.SelectedIndex = index;
                        return;
                    }
                }
            }
        }
        #endregion Get SQL Databases
        #endregion Get SQL Info

        #endregion Private methods

    }
}
