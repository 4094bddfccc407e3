/*
 * Reads and edits the log server's WCF service credentials. It finds the executable through the
 * Windows service's registry entry, then opens that executable's .config file. Each read or update
 * starts from GetLogServiceExecutablePath and then moves to the credentials of the behavior named
 * by ServiceBehaviourName. Nothing is cached: every access reopens the configuration, so the next
 * read sees values saved by UpdateCertificateValues.
 */
namespace VideoOS.LogServer.Registrars
{
    using System;
    using System.Configuration;
    using System.IO;
    using System.Linq;
    using System.ServiceModel.Configuration;
    using System.Security.Cryptography.X509Certificates;

    using VideoOS.Common.EnvironmentServices;
    using VideoOS.LogServer.Utilities.Oem;

    /// <inheritdoc cref="ILogServerConfigHelper"/>
    public class LogServerConfigHelper : ILogServerConfigHelper
    {
        private const string ServiceImagePathRegistryKey = "ImagePath";
        private const string ServiceBehaviourName = "DefaultBehavior";

        private IRegistryService _registryService;
        private ILogServerOemResources _logServerOemResources;


        /// <inheritdoc/>
        public ILogServerOemResources LogServerOemResources
        {
            get { return _logServerOemResources; }
        }

        /// <inheritdoc/>
        public IRegistryService RegistryService
        {
            get { return _registryService; }
        }

        /// <inheritdoc/>
        public ServiceCredentialsElement ServiceCredentials
        {
            get
            {
                return GetServiceCredentialsElement(ConfigurationManager.OpenExeConfiguration(GetLogServiceExecutablePath()));
            }
        }

        public LogServerConfigHelper(IRegistryService registryTools, ILogServerOemResources logServerOemResources)
        {
            _registryService = registryTools ?? throw new ArgumentNullException(nameof(registryTools));
            _logServerOemResources = logServerOemResources ?? throw new ArgumentNullException(nameof(logServerOemResources));
        }

        /// <inheritdoc/>
        public void UpdateCertificateValues(X509FindType x509FindType, string value)
        {
            // Find type and value are set on the same element and written by a single Save to the
            // executable's .config file.
            var configuration = ConfigurationManager.OpenExeConfiguration(GetLogServiceExecutablePath());
            var serviceCredentialsSection = GetServiceCredentialsElement(configuration);

            serviceCredentialsSection.ServiceCertificate.X509FindType = x509FindType;
            serviceCredentialsSection.ServiceCertificate.FindValue = value;

            configuration.Save();
        }

        public static ServiceCredentialsElement GetServiceCredentialsElement(System.Configuration.Configuration configuration)
        {
            // Walks to the system.serviceModel group, then to the service behavior named
            // DefaultBehavior, then to the first service credentials element in it. First throws
            // InvalidOperationException if that behavior has no such element.
            return ServiceModelSectionGroup
                    .GetSectionGroup(configuration)
                    .Behaviors
                    .ServiceBehaviors[ServiceBehaviourName]
                    .OfType<ServiceCredentialsElement>()
                    .First();
        }

        private string GetLogServiceExecutablePath()
        {
            // On Windows this gives System\CurrentControlSet\Services\<service name> under
            // HKEY_LOCAL_MACHINE, where the service control manager keeps each service's settings.
            var registryKeyName = Path.Combine("System", "CurrentControlSet", "Services", _logServerOemResources.LogServerServiceName);
            using (var registryKey = _registryService.LocalMachine.OpenSubKey(registryKeyName, Microsoft.Win32.RegistryKeyPermissionCheck.ReadSubTree))
            {
                if (registryKey is null)
                {
                    throw new InvalidOperationException(FormattableString.Invariant($"Could not open registry key {registryKeyName}"));
                }

                try
                {
                    // Trimming whitespace and double quotes turns "C:\Program
                    // Files\Log\Server.exe" into C:\Program Files\Log\Server.exe, to which
                    // OpenExeConfiguration appends .config.
                    return (registryKey.GetValue(ServiceImagePathRegistryKey) as string).Trim(new[] { ' ', '\t', '\n', '\v', '\f', '\r', '\"' });
                }
                catch (Exception ex) when (ex is UnauthorizedAccessException || ex is System.Security.SecurityException || ex is IOException)
                {
                    // Registry access errors are rewrapped as InvalidOperationException naming the
                    // key; other exception types pass through unchanged.
                    throw new InvalidOperationException(FormattableString.Invariant($"Could not read registry key {registryKeyName}, Exception = {ex}"), ex);
                }
            }
        }
    }
}
