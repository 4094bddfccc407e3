/*
 * Runs the log server MSI install and then configures the installed service. Install must be
 * called before the task runs, because it stores the parameters as a dictionary keyed by Target.
 * DoRun then writes the SQL connection string and points the three endpoints from
 * ServerConfiguratorData at the install folder. It then applies certificates to the two server
 * endpoints and registers the client endpoint. Any failure after the MSI step is logged and
 * rethrown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using VideoOS.Installer.Interfaces;
using VideoOS.Installer.Logging;
using VideoOS.Installer.MSI;
using VideoOS.Installer.ServerConfigurator;
using VideoOS.ServerConfigurator.Interfaces;
using VideoOS.Utilities.Database;

namespace VideoOS.Installer.LogServerPlugins
{
    public class LogServerInstallTask : MSIInstallerTask, IInstallationAdapter
    {
        /// <summary>
        /// Keys looked up in _installParameters; each must be present when DoRun reads it, or the
        /// dictionary indexer throws KeyNotFoundException.
        /// </summary>
        private const string InstallDirParamName = "INSTALLDIR";
        private const string SqlDatabaseName = "SQLDATABASENAME";
        private const string SqlInstanceName = "SQLINSTANCENAME";

        private Dictionary<string, string> _installParameters;

        /// <summary>
        /// Always reports false; the Initialize, Finalize and Uninstall adapter members here do
        /// nothing.
        /// </summary>
        public bool CheckPrequisite(string fileName, List<IPackageParameter> installParameters)
        {
            return false;
        }

        public void Finalize(List<IPackageParameter> installParameters)
        {
        }

        public void Initialize(List<IPackageParameter> installParameters)
        {
        }

        public void Install(string fileName, List<IPackageParameter> installParameters)
        {
            if (installParameters != null)
            {
                // The copy goes into the inherited _parameters list; when installParameters is
                // null, whatever list that field already holds is kept.
                _parameters = new List<IPackageParameter>(installParameters);
            }
            // Two parameters with the same Target make ToDictionary throw ArgumentException. If
            // _parameters is still null, the dictionary stays null and DoRun later throws
            // InvalidOperationException.
            _installParameters = _parameters?.ToDictionary(item => item.Target, item => item.Value);
        }

        public void Uninstall(string fileName, List<IPackageParameter> installParameters)
        {
        }

        protected override void DoRun()
        {
            LogManager.Write("LogServerInstallTask::DoRun(): Configuration task installation started");

            // With RunOnlyPlugin set, the MSI run is skipped and the result is forced to Success,
            // so only the configuration below runs.
            if (!RunOnlyPlugin)
                base.DoRun();
            else
                _result = VideoOS.Installer.Core.Task.TaskResult.Success;

            // If the MSI step did not succeed, its LastError is thrown and no configuration is
            // attempted.
            if (Result == VideoOS.Installer.Core.Task.TaskResult.Success)
            {
                Message = DefaultMessage;
                NotifyObservers();

                try
                {
                    if (_installParameters == null)
                        throw new InvalidOperationException("Improper use of class, install parameters have not been set.");

                    ISqlConnectionStorageConfigurator sqlConnectionStorageConfigurator = new SqlConnectionStorageConfigurator(SqlConnectionServerType.LogServer);

                    System.Data.SqlClient.SqlConnectionStringBuilder connectionStringBuilder;

                    // A null or empty SQL_CONNECTION_STRING_LOG value means a connection string is
                    // built from SQLINSTANCENAME and SQLDATABASENAME. Otherwise the supplied
                    // string is parsed as given. The key itself must exist either way.
                    if (string.IsNullOrEmpty(_installParameters["SQL_CONNECTION_STRING_LOG"]))
                    {
                        connectionStringBuilder = SqlConnectionUtilities.GenerateConnectionString(_installParameters[SqlInstanceName],
                            _installParameters[SqlDatabaseName], null, null);
                        
                        LogManager.Write("Connection String generated.", System.Diagnostics.TraceEventType.Information);
                    } else {
                        connectionStringBuilder = new System.Data.SqlClient.SqlConnectionStringBuilder(_installParameters["SQL_CONNECTION_STRING_LOG"]);
                    }
                    sqlConnectionStorageConfigurator.WriteConnectionString(connectionStringBuilder);

                    // All three endpoints get the same INSTALLDIR location before the apply and
                    // configure calls below act on the endpoints to be installed.
                    ServerConfigurationDataModelProvider.Instance.CertificateCmdModel.SetLocationOnEndpointToBeInstalled(ServerConfiguratorData.LogServerId, _installParameters[InstallDirParamName]);
                    ServerConfigurationDataModelProvider.Instance.CertificateCmdModel.SetLocationOnEndpointToBeInstalled(ServerConfiguratorData.LegacyLogServerId, _installParameters[InstallDirParamName]);
                    ServerConfigurationDataModelProvider.Instance.CertificateCmdModel.SetLocationOnEndpointToBeInstalled(ServerConfiguratorData.LogServerClientId, _installParameters[InstallDirParamName]);

                    // Only the two server endpoints receive certificates; the client endpoint is
                    // handled by the separate ConfigureClientEndpointsToBeInstalled call.
                    var applyStatus = ServerConfigurationDataModelProvider.Instance.CertificateCmdModel
                        .ApplyCertificatesForEndpointsToBeInstalled(
                            new[] { ServerConfiguratorData.LogServerId, ServerConfiguratorData.LegacyLogServerId });
                    // Any result type other than Success stops the task, and the status value is
                    // written into the exception message.
                    if (applyStatus.ResultType() != RegistrationResultType.Success)
                    {
                        throw new LogServerCertificateRegistrationException(FormattableString.Invariant($"Failed while applying certificates, error status code: {applyStatus}"));
                    }

                    var registered = ServerConfigurationDataModelProvider.Instance.CertificateCmdModel.ConfigureClientEndpointsToBeInstalled(
                        new[] { ServerConfiguratorData.LogServerClientId }, false);
                    if (registered.ResultType != RegistrationResultType.Success)
                    {
                        throw new LogServerCertificateRegistrationException(FormattableString.Invariant($"Failed while registering client, error status code: {registered}"));
                    }
                }
                catch (Exception ex)
                {
                    // Logs the full exception text, then rethrows so the installer still sees the
                    // failure. The same path covers a missing key, a bad connection string or a
                    // failed registration.
                    LogManager.Write("An error has occured while running the LogServerInstallTask (InstallerWizard) plugin during installation", ex.ToString(),
                        TraceEventType.Error);
                    throw;
                }
            }
            else
                throw LastError;
        }

        /// <summary>
        /// Explicit interface implementation that forwards DisplayName to the base task, so both
        /// views share one value.
        /// </summary>
        string IInstallationAdapter.DisplayName
        {
            get { return (base.DisplayName); }
            set { base.DisplayName = value; }
        }
    }
}
