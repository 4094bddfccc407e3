/*
 * Performs the DataCollector's post-copy configuration and uninstall cleanup. An install creates a
 * secured data folder, makes sure a registry app id exists, and carries old appsettings values
 * into the new file. It then applies the server certificate and registers the client endpoint,
 * both rooted at the Registrar subfolder of INSTALLDIR. Uninstall removes both endpoint
 * registrations and logs, rather than rethrows, any failure. The parameter dictionary comes from
 * the install or uninstall task and must contain INSTALLDIR and ACCOUNTNAME for an install.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using VideoOS.Installer.Common;
using VideoOS.Installer.Logging;
using VideoOS.Installer.ServerConfigurator;
using VideoOS.ServerConfigurator.Interfaces;
using VideoOS.Utilities.Security;

namespace VideoOS.DataCollector.Plugin
{
    /// <summary>
    /// Raised only when the registry app id check fails. It wraps the original exception and keeps
    /// its type and message in the text.
    /// </summary>
    [Serializable]
    public class DataCollectorConfiguratorFailedException : Exception
    {
        public DataCollectorConfiguratorFailedException() { }

        public DataCollectorConfiguratorFailedException(string message) : base(message) { }

        public DataCollectorConfiguratorFailedException(string message, Exception inner) : base(message, inner) { }

        protected DataCollectorConfiguratorFailedException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }
    public class DataCollectorConfigurator
    {
        /// <summary>
        /// Install parameters keyed by target name. Indexing it throws KeyNotFoundException when a
        /// required key is missing.
        /// </summary>
        private Dictionary<string, string> _installParameters;

        public DataCollectorConfigurator(Dictionary<string, string> installParameters)
        {
            _installParameters = installParameters;
        }

        /// <summary>
        /// Secures the folder built from the OEM resources under CommonApplicationData for the
        /// configured account. Reading the OEM resources can throw when resources.xml is missing or
        /// its signature is invalid.
        /// </summary>
        private void CreateSecureFolder()
        {
            var oemResourcesHandler = new OemResourcesHandler();
            var folderPath = oemResourcesHandler.CommonApplicationDataFolder;

            var secure = new SecureFolder();
            secure.CreateSecureFolder(folderPath, _installParameters[InstallerParameters.AccountName]);
        }

        /// <summary>
        /// The steps run in a fixed order: folder, registry id, appsettings merge, server
        /// certificate, then client registration. Any exception stops the remaining steps.
        /// </summary>
        internal void RunInstall(bool isHWMM, JObject oldFile)
        {
            // Hardware-manufacturer mode skips all configuration, including the certificates.
            if (isHWMM)
            {
                return;
            }

            CreateSecureFolder();
            CheckDataCollectorAppIdRegistryEntry();

            // A null oldFile means that no readable appsettings.json existed before the upgrade,
            // so there is nothing to carry over.
            if (oldFile != null)
            {
                DataCollectorUpdater.EnsureOldDataCollectorAppSettingsValues(_installParameters["INSTALLDIR"], oldFile);
            }

            // The endpoint location must be set before applying, so the certificate step targets
            // INSTALLDIR\Registrar.
            ServerConfigurationDataModelProvider.Instance.CertificateCmdModel.SetLocationOnEndpointToBeInstalled(DataCollectorData.DataCollectorServerId, Path.Combine(_installParameters["INSTALLDIR"], "Registrar"));
            var applyStatus = ServerConfigurationDataModelProvider.Instance.CertificateCmdModel.ApplyCertificatesForEndpointsToBeInstalled(new[] { DataCollectorData.DataCollectorServerId });
            // Any result other than Success aborts the install with a plain Exception, which the
            // task's DoRun wraps.
            if (applyStatus.ResultType() != RegistrationResultType.Success)
            {
                throw new Exception($"Failed to apply certificate for DataCollector. The status was {applyStatus}.");
            }

            // Evaluates to true only when CONNECTEDTOSERVER is present and reads as false. A
            // missing parameter gives false.
            var isConnectedToServer = GlobalData.HasParameter("CONNECTEDTOSERVER") && !GlobalData.GetValueAsBoolean("CONNECTEDTOSERVER");
            ServerConfigurationDataModelProvider.Instance.CertificateCmdModel.SetLocationOnEndpointToBeInstalled(DataCollectorData.DataCollectorClientId, Path.Combine(_installParameters["INSTALLDIR"], "Registrar"));
            var applyStatusOnDataCollector = ServerConfigurationDataModelProvider.Instance.CertificateCmdModel.ConfigureClientEndpointsToBeInstalled(new List<Guid>{DataCollectorData.DataCollectorClientId }, isConnectedToServer).GetResult<RegisterClientStatus>();
            // Only the two impersonation failures abort the install. Every other client status,
            // including other non-success values, lets the install continue.
            if (applyStatusOnDataCollector == RegisterClientStatus.ImpersonationFailed || applyStatusOnDataCollector == RegisterClientStatus.ImpersonationOfExplorerApplicationUserFailed)
            {
                throw new Exception($"Failed to register client for DataCollector. The status was {applyStatusOnDataCollector}.");
            }
        }

        /// <summary>
        /// Gives the DataCollector a persistent app id. An existing string value is kept, so
        /// reinstalls and upgrades reuse the same id.
        /// </summary>
        private static void CheckDataCollectorAppIdRegistryEntry()
        {
            //Ensure that there is a DataCollectorAppId saved
            try
            {
                // Registry32 view: on 64-bit Windows this resolves to the WOW6432Node branch of
                // HKLM.
                using (var localMachineKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                {
                    var pathToKey = $@"SOFTWARE\VideoOS\Installation\DataCollector";
                    using (var key = localMachineKey.OpenSubKey(pathToKey, true))
                    {
                        if (key != null)
                        {
                            LogManager.Write($"CheckDataCollectorAppIdRegistryEntry() Found {key.Name}...");
                            var data = key.GetValue("DataCollectorAppId") as string;
                            // Equivalent to a null check, because "as string" yields null both for
                            // a missing value and for a non-string value such as a DWORD. Either
                            // case gets a fresh id written over it.
                            if (!(data is string))
                            {
                                var newGuid = Guid.NewGuid();
                                // The "B" format writes the Guid in braces, e.g.
                                // {00000000-0000-0000-0000-000000000000} layout.
                                key.SetValue("DataCollectorAppId", newGuid.ToString("B"));
                                LogManager.Write($"CheckDataCollectorAppIdRegistryEntry() inserted DataCollectorAppId {newGuid:B}");
                            }
                            else
                            {
                                LogManager.Write($"CheckDataCollectorAppIdRegistryEntry() DataCollectorAppId allready exists");
                            }
                        }
                        else
                        {
                            LogManager.Write($"CheckDataCollectorAppIdRegistryEntry() Could not find entry point, creating new...");
                            using (var keyNew = localMachineKey.CreateSubKey(pathToKey))
                            {
                                LogManager.Write($"CheckDataCollectorAppIdRegistryEntry() Created new entry");
                                var newGuid = Guid.NewGuid();
                                keyNew.SetValue("DataCollectorAppId", newGuid.ToString("B"));
                                LogManager.Write($"CheckDataCollectorAppIdRegistryEntry() Created new DataCollectorAppId {newGuid:B}");
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Any registry failure, such as access denied, is rethrown wrapped, so RunInstall
                // stops before the certificate steps.
                throw new DataCollectorConfiguratorFailedException($"CheckDataCollectorAppIdRegistryEntry() Error occured: {ex.GetType().ToString()}, {ex.Message}", ex);
            }

        }

        public void RunUninstall()
        {
            RemoveCertificateRegistrationAndPersistData();
        }

        /// <summary>
        /// The client endpoint is removed before the server endpoint. If the client removal throws,
        /// the server removal is skipped and only a log line records it, so uninstall still
        /// proceeds.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Installer should not crash during configuration or uninstall")]
        internal static void RemoveCertificateRegistrationAndPersistData()
        {
            try
            {
                // Client part
                ServerConfigurationDataModelProvider.Instance.CertificateCmdModel.RemoveClientEndpointInstalled(DataCollectorData.DataCollectorClientId);

                // Server part
                ServerConfigurationDataModelProvider.Instance.CertificateCmdModel.RemoveServerEndpointInstalled(DataCollectorData.DataCollectorServerId);
            }
            catch (Exception e)
            {
                LogManager.Write($"RemoveCertificateRegistration(). " +
                                 $"Error occurred. {Environment.NewLine}{e}");
            }
        }
    }
}
