using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;

namespace VideoOS.CertificateRegistration.Common
{
    /// <summary>
    /// Configuration handler reading from and writing to an exe configuration
    /// </summary>
    public class ExeConfigurationRegistrationParametersHandler : IRegistrationParametersHandler
    {
        /// <summary>
        /// Path to the .exe.config file; the constructor checks that it exists.
        /// </summary>
        private readonly string _configFileName;
        private readonly IReadOnlyCollection<string> _scopes;
        private readonly string _clientName;
        private const string ClientRegistrationKeyName = "ClientRegistrationId";
        private const string AuthorizationServerKeyName = "AuthorizationServerUri";

        ///<param name="configFileName">
        ///Configuration file (.exe).
        ///</param>
        ///<param name="clientName">
        ///The client name.
        ///</param>
        ///<param name="scopes">
        ///The scopes.
        ///</param>
        /// <exception cref="ArgumentNullException">Value cannot be null.</exception>
        /// <exception cref="ArgumentException">Value cannot be null or empty.
        /// or
        /// Could not find the configuration file.</exception>
        public ExeConfigurationRegistrationParametersHandler(string configFileName, string clientName, IEnumerable<string> scopes)
        {
            if (scopes == null)
            {
                throw new ArgumentNullException(nameof(scopes));
            }
            if (string.IsNullOrEmpty(configFileName))
            {
                throw new ArgumentException("Value cannot be null or empty.", nameof(configFileName));
            }

            if (!File.Exists(configFileName))
            {
                throw new ArgumentException("Could not find " + configFileName + ".");
            }
            _configFileName = configFileName;
            // Copies the scopes into a read-only list, so later changes to the caller's sequence
            // have no effect.
            _scopes = scopes.ToList().AsReadOnly();
            // The client name is not validated and may be null.
            _clientName = clientName;
        }

        ///<summary>
        /// Returns parameters with a new client id if empty.
        ///</summary>
        ///<param name="authorizationServerAddress">
        ///New authorization server address.
        ///</param>
        ///<return>
        ///Client parameters.
        ///</return>
        public RegistrationParameters ReadRegistrationParameters(Uri authorizationServerAddress)
        {
            return new RegistrationParameters(EnsureClientRegistrationId(), _clientName, _scopes, authorizationServerAddress);
        }

        ///<param name="parameters">
        ///Client parameters.
        ///</param>
        ///<return>
        /// Always true.
        ///</return>
        public bool WriteRegistrationParameters(RegistrationParameters parameters)
        {
            AddOrUpdateAppSettings(ClientRegistrationKeyName, parameters.ClientId.ToString());
            AddOrUpdateAppSettings(AuthorizationServerKeyName, parameters.AuthorizationServerAddress.ToString());
            return true;
        }

        /// <summary>
        /// Returns the client reg id - generates a new client registration ID if empty.
        /// </summary>
        private Guid EnsureClientRegistrationId()
        {
            // If the key is missing, an empty record is saved first so that the file has the key
            // before an id is generated.
            var guidSetting = GetAppSetting(ClientRegistrationKeyName);

            // Create the registration key record if it doesn't already exist.
            if (guidSetting == null)
            {
                AddOrUpdateAppSettings(ClientRegistrationKeyName, "");
                guidSetting = GetAppSetting(ClientRegistrationKeyName);
            }
            // A GUID is generated on every call, but it is saved only when the stored value is
            // empty; an existing id is never replaced.
            var newGuid = Guid.NewGuid();
            if (string.IsNullOrEmpty(guidSetting.Value))
            {
                AddOrUpdateAppSettings(ClientRegistrationKeyName, newGuid.ToString());
                guidSetting = GetAppSetting(ClientRegistrationKeyName);
            }

            // Any stored text that is not a GUID causes an exception rather than being
            // regenerated.
            if (Guid.TryParse(guidSetting.Value, out Guid guid))
            {
                return guid;
            }
            throw new InvalidOperationException("The value " + guidSetting.Value + " in " + _configFileName + " is not a valid client registration id.");
        }

        private KeyValueConfigurationElement GetAppSetting(string settingKey)
        {
            var fileMap = new ExeConfigurationFileMap
            {
                ExeConfigFilename = _configFileName
            };
            var config = ConfigurationManager.OpenMappedExeConfiguration(fileMap, ConfigurationUserLevel.None).AppSettings.Settings;
            // Reads the client-registration key whatever settingKey is passed.
            var setting = config[ClientRegistrationKeyName];
            return setting;
        }

        private void AddOrUpdateAppSettings(string key, string value)
        {
            var fileMap = new ExeConfigurationFileMap
            {
                ExeConfigFilename = _configFileName
            };
            // Each call reopens the file, so every update is saved on its own and sees earlier
            // saves.
            var configFile = ConfigurationManager.OpenMappedExeConfiguration(fileMap, ConfigurationUserLevel.None);
            var settings = configFile.AppSettings.Settings;
            if (settings[key] == null)
            {
                settings.Add(key, value);
            }
            else
            {
                settings[key].Value = value;
            }
            // Writes only changed sections back to the file.
            configFile.Save(ConfigurationSaveMode.Modified);
        }
    }
}
