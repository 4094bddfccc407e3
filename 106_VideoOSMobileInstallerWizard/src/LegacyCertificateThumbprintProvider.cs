/*
 * Finds the thumbprint of the HTTPS certificate that a previous mobile server installation used,
 * so the certificate page can offer it as legacy encryption. The constructor does all of the work.
 * It first reads the registry, decrypts any stored certificate hash, and keeps it only if a
 * matching certificate is in the local machine's personal store. If that yields nothing, it looks
 * up the certificate bound to the secured port on all addresses, taking the port from the
 * installation's config file and falling back to the registry value.
 * GetMobileServerLegacyEncryption then turns the cached hash into a LegacyEncryption value.
 */
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using VideoOS.Installer.Interfaces.Content;
using VideoOS.Mobile.Configuration;
using VideoOS.Mobile.Configuration.Group;
using VideoOS.Mobile.Helpers;
using VideoOS.Mobile.Helpers.Certificates;
using VideoOS.Mobile.InstallerWizard.Utilities;
using VideoOS.Mobile.Utilities;
using PortHelper = VideoOS.Installer.Common.Utilities.PortHelper;
using VideoOS.Utilities.EnvironmentServices;

using VideoOS.Common.EnvironmentServices;

namespace VideoOS.Mobile.InstallerWizard
{
    public class LegacyCertificateThumbprintProvider
    {
        private readonly IFileService _configFileService;

        private ILogManager _installerLogger;

        private string _installationPath;

        private string _certHash;

        private IRegistryHelper _registryInstance;

        private const X509KeyStorageFlags DefaultX509KeyStorageFlags = X509KeyStorageFlags.MachineKeySet | X509KeyStorageFlags.PersistKeySet;

        public LegacyCertificateThumbprintProvider(IFileService configFileService, IRegistryProvider registryHelper, ILogManager logManager)
        {
            _installerLogger = logManager;
            _configFileService = configFileService;
            _registryInstance = registryHelper.GetRegistryInstance();
            
            // The registry is read first because a hash found there skips the port-based lookup
            // below.
            ReadInitialValuesFromRegistry();

            // Null here means the registry gave nothing usable: either no value was stored, or no
            // certificate in the store matched the decrypted hash.
            if(_certHash == null)
            {
                string securedPortFromConfig = GetSecuredPortFromConfig();
                // This result may still be null or empty, and GetMobileServerLegacyEncryption
                // treats both as no legacy encryption.
                _certHash = Certificate.GetSslCertificateHashBindedOnPort(IPAddress.Any.ToString(), securedPortFromConfig);
            }
        }

        internal LegacyEncryption GetMobileServerLegacyEncryption()
        {
            LegacyEncryption legacyEncryption = LegacyEncryption.Empty;
            // A null or empty hash gives LegacyEncryption.Empty; any other value is wrapped by
            // Encrypted, which carries the thumbprint.
            if (!string.IsNullOrEmpty(_certHash))
            {
                legacyEncryption = LegacyEncryption.Encrypted(_certHash);
            }
            return legacyEncryption;
        }

        private void ReadInitialValuesFromRegistry()
        {
            if (_registryInstance.HasValue<string>("InstallationFolder", new RegistryHelperBase.CheckValue<string>(File.Exists)))
            {
                _installationPath = _registryInstance.Read("InstallationFolder");
            }

            // The validator treats a blank or whitespace-only registry value as absent, so no
            // decryption is attempted on it.
            if (_registryInstance.HasValue<string>("Certificate", new RegistryHelperBase.CheckValue<string>(hash => !string.IsNullOrWhiteSpace(hash))))
            {
                _certHash = _registryInstance.Read("Certificate");
                // The registry holds the hash in encrypted form, so it must be decrypted before
                // the certificate store can be searched with it.
                _certHash = Encryption.GetValue(_certHash, Encryption.Operation.Decrypt);
                // Only the thumbprint of a certificate actually present in LocalMachine\My is
                // kept; when the lookup returns null, _certHash becomes null and the constructor
                // falls back to the port binding.
                _certHash = Certificate.TryFindCertificateByHash(StoreName.My, StoreLocation.LocalMachine, _certHash)?.Thumbprint;
            }
        }

        private string GetSecuredPortFromConfig()
        {
            // The registry port is read up front so that every early return below can fall back to
            // it; it is an empty string when that port is missing or invalid.
            string securePortFromRegistry = GetSecuredPortFromRegistry();
            _installerLogger.Write("Trying to find secured port in Config file...");

            // Each check below that fails logs a warning or error and returns the registry port
            // instead.
            string installationPath = _registryInstance.Read("InstallationFolder");
            if (string.IsNullOrEmpty(installationPath))
            {
                _installerLogger.Write("Unable to retrieve installation path from registry!", TraceEventType.Warning);
                return securePortFromRegistry;
            }

            if (!File.Exists(installationPath))
            {
                _installerLogger.Write("Unable to find the installation folder in the file system!", TraceEventType.Warning);
                return securePortFromRegistry;
            }

            InternalConfigBase internalConfigBase = new InternalConfigBase(installationPath);
            internalConfigBase.InitFromConfigurationFile();
            // The port is taken from the address of the secure HTTP channel in the parsed config
            // and turned into a string for validation.
            string port = ((CommonChannelConfigGroup)internalConfigBase.HttpSecureMetaChannel).Address.Port.ToString();
            if (!PortHelper.IsPortValid(port))
            {
                _installerLogger.Write("Port from config is invalid!", TraceEventType.Error);
                return securePortFromRegistry;
            }
            return port;
        }

        private string GetSecuredPortFromRegistry()
        {
            _installerLogger.Write("Trying to find secured port in registry...");

            string securedPort = _registryInstance.Read("PortHttpSecured");
            // A missing value and an invalid one are handled the same way, and the empty string
            // tells the caller that no port was found.
            if (string.IsNullOrEmpty(securedPort) || !PortHelper.IsPortValid(securedPort))
            {
                _installerLogger.Write("Unable to find secured port in registry.", TraceEventType.Warning);
                return string.Empty;
            }
            return securedPort;
        }
    }
}
