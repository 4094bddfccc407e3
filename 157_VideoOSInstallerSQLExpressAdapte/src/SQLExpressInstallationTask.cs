/*
 * Installs or checks a local SQL Server Express instance as one step of a larger installer task.
 * CheckPrequisite and Install read package parameters into fields. When a local install was
 * requested, DoRun then unpacks the setup package into a fresh machine TEMP folder, runs setup
 * through SqlServerInstaller, and verifies the instance by querying master. PostRun writes a
 * registry marker. Progress is reported in two phases, first the unpacked size watched on disk and
 * then lines of setup output; failures surface as exceptions from DoRun.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using Microsoft.Win32;

using VideoOS.Installer.Interfaces;
using VideoOS.Installer.Logging;
using VideoOS.Installer.Common;
using VideoOS.Installer.Common.Utilities;

namespace VideoOS.Installer.SQLExpressAdapter
{
    public class SQLExpressInstallationTask : InstallerTask, IInstallationAdapter, IDisposable
    {
        #region Private properties
        /// <summary>
        /// Setup exit code that DoRun, together with 3010, treats as requiring a reboot.
        /// </summary>
        private const int _needRebootError = -2067919934;
        /// <summary>
        /// Instance name from SQL-INSTANCE-NAME; verification connects to localhost\&lt;name&gt;.
        /// </summary>
        private string _InstanceName = string.Empty;
        private bool _LocalSQLOnly = false;
        
        //Registry ref for finding SQL
        private const string _RegistrySQLInstance = @"software\microsoft\microsoft sql server\instance names\sql";

        //Registry ref to be added after installation to detect and use correct instance name
        private const string _primaryRegistryKey = @"software\videoos\installation\server";
        /// <summary>
        /// Value name under _primaryRegistryKey that PostRun sets to 1.
        /// </summary>
        private const string _primaryRegistryKeyName = "database";
        Boolean _installLocal = false;
        #endregion
        #region Private data

        /// <summary>
        /// Runs the unpack and setup processes; its OnProgress lines drive progress through
        /// installer_OnProgress.
        /// </summary>
        private SqlServerInstaller _installer = new SqlServerInstaller();
        private string _sqlName;
        private string _configFileName;
        /// <summary>
        /// Expected number of setup output lines, used as MaximumProgress for the install phase
        /// because each line adds one.
        /// </summary>
        private int _maxLineCount;
        /// <summary>
        /// Expected unpacked size, used as MaximumProgress while the directory watcher reports
        /// unpacking progress.
        /// </summary>
        private long _installerSize;
        private string _keepExisting;
        private string _databaseName;

        #endregion
        #region Public static properties

        /// <summary>
        /// Format templates: {0} is the server or instance and {1} the catalog; the SQL-auth form
        /// adds {2} user and {3} password. VerifySQLServer formats ConnectionStringTrusted.
        /// </summary>
        public static string ConnectionString = "Data Source={0};initial catalog='{1}';Trusted_Connection=Yes";
        public static string ConnectionStringSQLAuth = "Data Source={0};initial catalog='{1}';user id='{2}';password='{3}'";
        public static string ConnectionStringTrusted = "Data Source={0};initial catalog='{1}';Integrated Security=SSPI";

        #endregion
        #region Constructor/Destructor
        public SQLExpressInstallationTask()
        {
            // Dispose removes this handler again.
            _installer.OnProgress += installer_OnProgress;

            //NB! Culture
            CultureManager.Instance.CultureChanged += Instance_CultureChanged;
        }
        void Instance_CultureChanged(object sender, CultureChangedEventArgs e)
        {
            // Switches the culture used for Properties.Resources lookups, so later log and Message
            // texts follow the new culture.
            Properties.Resources.Culture = e.Culture;
        }
        public void Dispose()
        {
            _installer.OnProgress -= installer_OnProgress;
        }
        #endregion
        #region Private delegate event handlers
        /// <summary>
        /// Runs once for each non-empty output line of the unpack or setup process, so during setup
        /// CurrentProgress counts lines against _maxLineCount.
        /// </summary>
        private void installer_OnProgress(string info)
        {
            CurrentProgress += 1;
            LogManager.Write(info);
            NotifyObservers();
        }

        private void Watcher_OnProgress(long currentSize, long maxSize)
        {
            // Sets progress to the watcher's reported size plus one; e.g. a reported size of 500
            // gives 501.
            CurrentProgress = (int) currentSize + 1;
            NotifyObservers();
        }  
       
        #endregion
        #region Public interface methods

        /// <summary>
        /// Returns true when no local SQL is required, or when the named instance is registered and
        /// either answers a query or has its service started. Returns false when the instance is
        /// not registered or a parameter is missing.
        /// </summary>
        public bool CheckPrequisite(string fileName, List<IPackageParameter> installParameters)
        {
            Dictionary<string, string> map = new Dictionary<string, string>();

            foreach (IPackageParameter par in installParameters)
            {
                // Add throws ArgumentException on a duplicate Target, and because this loop sits
                // outside the try, that exception reaches the caller.
                map.Add(par.Target, par.Value);
            }

            try
            {
                // A missing key throws KeyNotFoundException, which the general catch below logs,
                // so the method returns false.
                _InstanceName = map["SQL-INSTANCE-NAME"];
                // The comparison is case-sensitive: only exactly "yes" triggers the local check,
                // and any other value returns true at once.
                _LocalSQLOnly = map["SQL-SERVER-LOCAL"] == "yes";
                if (_LocalSQLOnly)
                {

                    // Value names under this key are instance names. The value read below must be
                    // a string; otherwise the cast throws and the general catch returns false.
                    RegistryKey subkey = Registry.LocalMachine.OpenSubKey(_RegistrySQLInstance);
                    if (subkey != null)
                    {
                        LogManager.Write("SQLSERVER: Found a sql-server instance in registry", TraceEventType.Information);
                        string sqlVersion = (string)subkey.GetValue(_InstanceName);
                        // A missing key or a missing value skips to the final return false.
                        if (sqlVersion != null)
                        {
                            LogManager.Write(string.Format("SQLSERVER: Found sql-server instance {0}", _InstanceName), TraceEventType.Information);
                            try
                            {
                                VerifySQLServer(@"localhost\" + _InstanceName);
                                LogManager.Write(string.Format("SQLSERVER: Verified sql-server {0}", @"localhost\" + _InstanceName), TraceEventType.Information);
                                return true;
                            }
                            catch (SqlException sqlexception)
                            { //ERROR 18456
                                LogManager.Write(string.Format("SQLSERVER: Error {0}", sqlexception.Message), TraceEventType.Critical);

                                /* Service does not start immediately  after installation/reboot ?*/
                                /* Workaround: Force a start, check status... and retry */
                                LogManager.Write("SQLSERVER: Attempt to start MSSQL$VIDEOOSDB...");
                                // A failed start throws SqlExpressAdapterException, which the
                                // outer catch rethrows; otherwise the check passes without
                                // verifying again.
                                TryStartSqlServerService();
                                return true;
                            }
                        }
                    }
                }
                else
                {
                    return true;
                }
            }
            catch (SqlExpressAdapterException)
            {
                // Keeps service-start failures from being swallowed by the general catch below.
                throw;
            }
            catch (Exception ex)
            {
                LogManager.Write(string.Format("SQLSERVER: Error {0}", ex.Message), TraceEventType.Error);
            }
            return false;
        }
        /// <summary>
        /// The service name is fixed here and does not follow _InstanceName.
        /// </summary>
        private void TryStartSqlServerService()
        {
            string serviceName = @"MSSQL$VIDEOOSDB";
            try
            {
                ServiceController sc = new ServiceController(serviceName);
                // Running or StartPending returns without waiting for Running.
                if (sc.Status == ServiceControllerStatus.Running || sc.Status == ServiceControllerStatus.StartPending)
                {
                    LogManager.Write(string.Format("Service {0} is already running", serviceName));
                    return;
                }
                // TimeSpan(days, hours, minutes, seconds, milliseconds) gives 15 ms here. If the
                // service is not Stopped within that time, WaitForStatus throws TimeoutException,
                // which is wrapped below.
                sc.WaitForStatus(ServiceControllerStatus.Stopped, new TimeSpan(0, 0, 0, 0, 15));
                sc.Start();
                sc.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(0, 0, 0, 30, 0));  // wait max 30 sek.
                // If Running is not reached within the wait above, that wait throws before this
                // line logs anything.
                LogManager.Write(string.Format("Starting service {0} called, result: {1}", serviceName, sc.Status == ServiceControllerStatus.Running || sc.Status == ServiceControllerStatus.StartPending));
            }
            catch (InvalidOperationException ex)
            {
                LogManager.Write(ex);
                // Every failure path wraps the error into SqlExpressAdapterException, which
                // CheckPrequisite rethrows.
                throw new SqlExpressAdapterException(ex);
            }
            catch (System.ServiceProcess.TimeoutException ex)
            {
                LogManager.Write(ex);
                throw new SqlExpressAdapterException(ex);
            }
            catch (Exception ex)
            {
                LogManager.Write(ex);
                throw new SqlExpressAdapterException(ex);
            }
        }

        public void Initialize(List<IPackageParameter> installParameters)
        {

        }

        public void Finalize(List<IPackageParameter> installParameters)
        {

        }

        /// <summary>
        /// Only reads parameters into fields for DoRun; nothing is installed here. Missing required
        /// keys throw KeyNotFoundException and non-numeric counts throw FormatException, both to
        /// the caller.
        /// </summary>
        public void Install(string fileName, List<IPackageParameter> installParameters)
        {
            Dictionary<string, string> map = new Dictionary<string, string>();

            foreach (IPackageParameter par in installParameters)
            {
                map.Add(par.Target, par.Value);
            }
            // Unlike CheckPrequisite, a missing SQL-SERVER-LOCAL key counts as "no" here.
            _LocalSQLOnly = map.ContainsKey("SQL-SERVER-LOCAL") && map["SQL-SERVER-LOCAL"] == "yes";

            // Picks the X64 or X86 pair of setup and config names; both are resolved against
            // TargetDir.
            if (_installer.Is64BitOS())
            {
                _sqlName = Path.Combine(TargetDir, map["SQL-SETUP-NAME-X64"]);
                _configFileName = Path.Combine(TargetDir, map["SQL-SETUP-CONFIG-X64"]);
            }
            else
            {
                _sqlName = Path.Combine(TargetDir, map["SQL-SETUP-NAME-X86"]);
                _configFileName = Path.Combine(TargetDir, map["SQL-SETUP-CONFIG-X86"]);
            }
            _maxLineCount = int.Parse(map["SQL-LOG-LINECOUNT"]);
            _installerSize = long.Parse(map["SQL-INSTALLER-SIZE"]);

            // Configured account name and its SID; SqlServerInstaller compares the name resolved
            // from the SID with this name before it edits the setup config.
            _installer.NtAuthorityName = map["SQL-AUTHORITY-NAME"];
            _installer.NtAuthoritySid = map["SQL-AUTHORITY-SID"];

            _InstanceName = map["SQL-INSTANCE-NAME"];
            _keepExisting = map.ContainsKey("SQL-KEEP-DATA") ? map["SQL-KEEP-DATA"] : null;
            _databaseName = map.ContainsKey("SQL-DATABASE-NAME") ? map["SQL-DATABASE-NAME"] : null;
            // Set only when the key exists and is "yes", so DoRun unpacks and installs only then.
            _installLocal = _LocalSQLOnly;
        }

        /// <summary>
        /// Succeeds only if a trusted connection to master opens and sp_databases can be read to
        /// the end; any SqlException goes to the caller. E.g. localhost\ABC gives Data
        /// Source=localhost\ABC;initial catalog='master';Integrated Security=SSPI.
        /// </summary>
        private void VerifySQLServer(string instanceName)
        {

            string ConnString = string.Format(ConnectionStringTrusted, instanceName, "master");
            using (SqlConnection Conn = new SqlConnection(ConnString))
            {
                Conn.Open();

                SqlCommand Command = new SqlCommand();
                Command.Connection = Conn;
                Command.CommandType = CommandType.StoredProcedure;
                Command.CommandText = "sp_databases";

                // The rows are drained without being used; being able to read them is the check.
                SqlDataReader Reader = Command.ExecuteReader();
                while (Reader.Read()) { } ;
                Conn.Close();
                LogManager.Write("SQLSERVER: server is verified OK", TraceEventType.Information);

            }
        }
        #endregion
        #region thread overrides

        /// <summary>
        /// Depends on Install having set the fields.
        /// </summary>
        protected override void DoRun()
        {
            // Machine-level TEMP plus a new GUID gives a fresh folder for each run. When
            // _installLocal is false the folder is never created, so the delete below is skipped.
            string workingTempFolder = Path.Combine(Environment.GetEnvironmentVariable("TEMP", EnvironmentVariableTarget.Machine),
                "SQL_temp_" + Guid.NewGuid().ToString());
            LogManager.Write(string.Format(Properties.Resources.SQL_UnpackInfo, _sqlName), TraceEventType.Information);

            // Unpack phase: progress runs from 0 up to the expected installer size.
            MaximumProgress = (int)_installerSize;
            CurrentProgress = 0;
            NotifyObservers();
            int exitCode;


            if (_installLocal)
            {
                Message = string.Format(Properties.Resources.SQL_UnpackInfo, DisplayName);

                using (DirectoryPropergationWatcher watcher = new DirectoryPropergationWatcher(workingTempFolder, MaximumProgress, 2000))
                {
                    watcher.OnProgress += Watcher_OnProgress;
                    watcher.Start();
                    LogManager.Write(string.Format("Unpacking {0} to {1}", _sqlName, workingTempFolder), TraceEventType.Information);
                    exitCode = _installer.Unpack(_sqlName, workingTempFolder);
                    // Unsubscribed before the exit-code check, so further watcher reports no
                    // longer move progress.
                    watcher.OnProgress -= Watcher_OnProgress;
                    if (exitCode != 0)
                    {
                        LogManager.Write(string.Format(Properties.Resources.SQL_UnpackError, _sqlName, exitCode), TraceEventType.Error);
                        if (Directory.Exists(workingTempFolder))
                        {
                            // The partly unpacked folder is removed before failing.
                            Directory.Delete(workingTempFolder, true);
                        }

                        // A bare Exception; the details exist only in the log line above.
                        throw new Exception();
                    }
                    LogManager.Write(string.Format(Properties.Resources.SQL_UnpackOK, _sqlName), TraceEventType.Information);
                }
                LogManager.Write(Properties.Resources.SQL_StartInstallInfo, TraceEventType.Information);
                Message = string.Format(Properties.Resources.SQL_StartInstallInfo, DisplayName);
                CurrentProgress = 0;
                // Install phase: the maximum becomes the expected line count, since
                // installer_OnProgress adds one for each output line.
                MaximumProgress = _maxLineCount;
                NotifyObservers();
                // SqlServerInstaller returns -1 when the config cannot be prepared or setup cannot
                // start, and that fails the nonzero check below.
                exitCode = _installer.Install(_configFileName, workingTempFolder);
                LogManager.Write(string.Format("SQL: Error Code received {0}", exitCode));

                // The code treats these two exit codes as reboot-required. Both are nonzero, so
                // the check below still throws after the flags are set.
                if (exitCode == _needRebootError || exitCode == 3010)
                {
                    LogManager.Write("SQL: Need to reboot before continue installation");
                    this.NeedsReinstall = true;
                    this.NeedsReboot = true;
                }

                if (exitCode != 0)
                {
                    LogManager.Write(string.Format(Properties.Resources.SQL_InstallError, DisplayName, exitCode), TraceEventType.Error);
                    throw new Exception();
                }
                LogManager.Write(Properties.Resources.SQL_InstallOK, TraceEventType.Information);
            }
            // Reached after a successful install, or directly when no local install was requested.
            if (Directory.Exists(workingTempFolder))
            {
                Directory.Delete(workingTempFolder, true);
            }
            try
            {
                LogManager.Write(@"Veryfing localhost\" + _InstanceName, TraceEventType.Information);

                // Verification runs in both cases, so a run without a local install still requires
                // localhost\_InstanceName to answer.
                VerifySQLServer(@"localhost\" + _InstanceName);
                LogManager.Write(Properties.Resources.SQL_Running, TraceEventType.Information);
            }
            catch (SqlException ex)
            { //ERROR 18456
                LogManager.Write(string.Format("SQL ERROR: {0}", ex.Message), TraceEventType.Error);
                // SqlException details go only to the log, and callers see a bare Exception; other
                // exceptions from verification are not caught here.
                throw new Exception();
            }
        }

        protected override void PostRun()
        {
            // CreateSubKey opens the key under HKLM or creates it; the marker value is stored as
            // the integer 1.
            RegistryKey subkey = Registry.LocalMachine.CreateSubKey(_primaryRegistryKey);
            subkey.SetValue(_primaryRegistryKeyName, 1);
            subkey.Close();

        }

        protected override void PreRun()
        {
        }

        #endregion
        #region IInstallationTask Members


        public void Uninstall(string fileName, List<IPackageParameter> installParameters)
        {

        }
        #endregion
        #region IInstallationAdapter Members

        /// <summary>
        /// Explicit interface property that forwards to the inherited DisplayName, which DoRun uses
        /// in its Message texts.
        /// </summary>
        string IInstallationAdapter.DisplayName
        {
            get
            {
                return DisplayName;
            }
            set
            {
                DisplayName = value;
            }
        }

        #endregion
        
    }


}
