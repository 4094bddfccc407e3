/*
 * Points the log server at a new management server. Execute stores the server's URL in the
 * product's registry key under HKEY_LOCAL_MACHINE. It then publishes the log server's certificate
 * to that server's service registry, using the certificate search held in the log server's WCF
 * configuration. ExecuteCleanup removes the stored URL before running the base cleanup. The
 * Windows service name, time span and both factories are handed to the base class, and failures
 * come back as logged statuses rather than exceptions.
 */
namespace VideoOS.LogServer.Registrars
{
    using System;
    using System.IO;
    using Microsoft.Win32;
    using VideoOS.CertificateRegistration.Common;
    using VideoOS.Common.EnvironmentServices;
    using VideoOS.Common.EnvironmentServices.Web;
    using VideoOS.LogServer.Utilities.Oem;
    using VideoOS.ServerConfigurator.CertificateRegistration;
    using VideoOS.Utilities.OemResource;
    using IServiceControllerFactory = VideoOS.Common.EnvironmentServices.IServiceControllerFactory;

    public partial class LogServerSetManagementServerRegistrar : SetManagementServerRegistrarBase
    {
        /// <summary>
        /// Registry value name for the management server URL; Execute writes it and ExecuteCleanup
        /// deletes it.
        /// </summary>
        public const string ManagementServerUrlRegistryKey = "ManagementServerUrl";

        private IRegistryService _registryTools;
        private ILogServerOemResources _logServerOemResources;
        private ICustomDataUpdater _customDataUpdater;
        private ILogServerConfigHelper _logServerConfigHelper;

        /// <summary>
        /// Default wiring passes a three minute time span to the base class.
        /// </summary>
        public LogServerSetManagementServerRegistrar()
            : this(
                new LogServerConfigHelper(new RegistryService(), new LogServerOemResources(new ResourcesFolderLocator())),
                new CustomDataUpdater(),
                new TimeSpan(0, 3, 0),
                new ServiceControllerFactory(),
                new WebRequestFactory())
        {
        }

        /// <summary>
        /// Cannot be null.
        /// </summary>
        public LogServerSetManagementServerRegistrar(
            ILogServerConfigHelper logServerConfigHelper,
            ICustomDataUpdater customDataUpdater,
            TimeSpan timeSpan,
            IServiceControllerFactory serviceControllerFactory,
            IWebRequestFactory webRequestFactory)
            : this(
                logServerConfigHelper ?? throw new ArgumentNullException(nameof(logServerConfigHelper)),
                customDataUpdater,
                logServerConfigHelper.LogServerOemResources,
                timeSpan,
                logServerConfigHelper.RegistryService,
                serviceControllerFactory,
                webRequestFactory)
        {
        }

        /// <summary>
        /// Reached after the public constructor's null check, whose throw runs before later
        /// arguments read the helper's properties. The other dependencies are not checked. Taking
        /// the OEM resources and registry service from the helper makes this registrar and the
        /// helper share one service name and registry.
        /// </summary>
        private LogServerSetManagementServerRegistrar(
            ILogServerConfigHelper logServerConfigHelper,
            ICustomDataUpdater customDataUpdater,
            ILogServerOemResources logServerOemResources,
            TimeSpan timeSpan,
            IRegistryService registryTools,
            IServiceControllerFactory serviceControllerFactory,
            IWebRequestFactory webRequestFactory)
            : base(logServerOemResources.LogServerServiceName, timeSpan, serviceControllerFactory, webRequestFactory)
        {
            _logServerConfigHelper = logServerConfigHelper;
            _customDataUpdater = customDataUpdater;
            _logServerOemResources = logServerOemResources;
            _registryTools = registryTools;
        }

        /// <inheritdoc />
        protected override Status Execute(Uri newManagementServerAddress)
        {
            // Key name is SOFTWARE\<CompanyNameShort>\<DefaultInstallDirectory>, the same key
            // ExecuteCleanup opens.
            var registryKeyName = Path.Combine(
                    "SOFTWARE",
                    _logServerOemResources.CompanyNameShort,
                    _logServerOemResources.DefaultInstallDirectory);

            // Opens the key, or creates it if absent; a null result ends Execute with
            // ErrorUpdatingRegistryKeys before anything is written.
            using (var key = _registryTools.LocalMachine.CreateSubKey(registryKeyName, RegistryKeyPermissionCheck.ReadWriteSubTree))
            {
                if (key is null)
                {
                    var errorMessage = FormattableString.Invariant($"Could not create or open registry key {registryKeyName}");
                    return LoggedStatus(Status.ErrorStatus(StatusCode.ErrorUpdatingRegistryKeys), errorMessage, "OpenSubKey");
                }

                try
                {
                    key.SetValue(ManagementServerUrlRegistryKey, newManagementServerAddress.AbsoluteUri, RegistryValueKind.String);
                    try
                    {
                        // Uses the find type and value currently in the log server's config, so
                        // the published certificate is the one the service is configured with;
                        // each ServiceCredentials access rereads the file.
                        _customDataUpdater.UpdatePublicKeyInRegisteredServices(
                            newManagementServerAddress,
                            _logServerConfigHelper.ServiceCredentials.ServiceCertificate.X509FindType,
                            _logServerConfigHelper.ServiceCredentials.ServiceCertificate.FindValue);
                        Logger?.LogInfo(FormattableString.Invariant($"[{nameof(LogServerSetManagementServerRegistrar)}] Updated custom data for the log server in registered services: FindValue = {_logServerConfigHelper.ServiceCredentials.ServiceCertificate.FindValue}"));
                    }
                    catch (Exception ex)
                    {
                        // Catches any exception from reading the config or from the remote update
                        // and reports it with the public key error code.
                        var errorMessage = FormattableString.Invariant($"Could not update public key in registered services, Exception = {ex}");
                        return LoggedStatus(Status.ErrorStatus(StatusCode.ErrorUpdatingPublicKeyInRegisteredServices), errorMessage, "UpdatePublicKeyInRegisteredServices");
                    }
                }
                catch (Exception ex) when (ex is UnauthorizedAccessException || ex is System.Security.SecurityException || ex is IOException)
                {
                    // Only SetValue failures reach this filter, because the inner block handles
                    // its own exceptions; other exception types from SetValue propagate.
                    var errorMessage = FormattableString.Invariant($"Could not write to registry key {registryKeyName}, Exception = {ex}");
                    return LoggedStatus(Status.ErrorStatus(StatusCode.ErrorUpdatingRegistryKeys), errorMessage, "SetValue");
                }
            }

            return LoggedStatus(Status.ErrorStatus(StatusCode.OK), FormattableString.Invariant($"Registry successfully updated"), "Execute");
        }

        /// <inheritdoc />
        protected override Status ExecuteCleanup()
        {
            // Same key as in Execute, but opened without creating it.
            var registryKeyName = Path.Combine(
                    "SOFTWARE",
                    _logServerOemResources.CompanyNameShort,
                    _logServerOemResources.DefaultInstallDirectory);

            using (var key = _registryTools.LocalMachine.OpenSubKey(registryKeyName, RegistryKeyPermissionCheck.ReadWriteSubTree))
            {
                try
                {
                    // A missing key yields null and the delete is skipped; a registry access error
                    // returns early, and the base cleanup is then not run.
                    key?.DeleteValue(ManagementServerUrlRegistryKey);
                }
                catch (Exception ex) when (ex is UnauthorizedAccessException || ex is System.Security.SecurityException || ex is IOException)
                {
                    var errorMessage = FormattableString.Invariant($"Could not delete value from registry key {registryKeyName}, Exception = {ex}");
                    return LoggedStatus(Status.ErrorStatus(StatusCode.ErrorUpdatingRegistryKeys), errorMessage, "DeleteValue");
                }
            }

            return base.ExecuteCleanup();
        }
    }
}
