/*
 * Stores and reads client registration data in a JSON config file. Reading parameters combines a
 * client id from the file with the client name and scopes fixed at construction. The id is created
 * and saved to the file on first use. Writing sets the client id and authorization server address
 * as top-level keys. Every call re-reads the file from disk, so no parsed state is kept between
 * calls.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using VideoOS.CertificateRegistration.Common;

namespace VideoOS.DataCollector.CertificateRegistration
{
    internal class JsonParametersHandler : IRegistrationParametersHandler
    {
        private const string ClientRegistrationKeyName = "ClientRegistrationId";
        private const string AuthorizationServerKeyName = "AuthorizationServerUri";

        private readonly string _configFileName;
        private readonly string _clientName;
        private readonly IReadOnlyCollection<string> _scopes;

        /// <summary>
        /// All three arguments are required, and a null throws ArgumentNullException.
        /// </summary>
        public JsonParametersHandler(string configFileName, string clientName, IReadOnlyCollection<string> scopes)
        {
            _configFileName = configFileName ?? throw new ArgumentNullException(nameof(configFileName));
            _clientName = clientName ?? throw new ArgumentNullException(nameof(clientName));
            _scopes = scopes ?? throw new ArgumentNullException(nameof(scopes));
        }
        /// <summary>
        /// May write the config file, because GetClientId generates and saves an id when none is
        /// stored.
        /// </summary>
        public RegistrationParameters ReadRegistrationParameters(Uri authorizationServerAddress)
        {
            return new RegistrationParameters(GetClientId(), _clientName, _scopes, authorizationServerAddress);
        }

        public bool WriteRegistrationParameters(RegistrationParameters parameters)
        {
            var jAppSettings = JObject.Parse(FileReadAllText(_configFileName));

            void AddOrUpdateSetting(string keyName, string value)
            {
                if (jAppSettings[keyName] == null)
                    jAppSettings.Add(keyName, value);
                else
                    jAppSettings[keyName] = value;
            }

            AddOrUpdateSetting(ClientRegistrationKeyName, parameters.ClientId.ToString());
            AddOrUpdateSetting(AuthorizationServerKeyName, parameters.AuthorizationServerAddress.ToString());
            FileWriteAllText(_configFileName, jAppSettings.ToString(Formatting.Indented));

            // Always returns true, while read, parse or write failures propagate as exceptions.
            return true;
        }

        private Guid GetClientId()
        {
            // Load the entire file as a JSON Object
            var jAppSettings = JObject.Parse(FileReadAllText(_configFileName));

            // If Key = ClientRegistrationId does not exist, add it with en empty value to the JSON Object
            if (jAppSettings[ClientRegistrationKeyName] == null)
            {
                // A missing key is added as empty so that the next check treats missing and empty
                // alike.
                jAppSettings.Add(new JProperty(ClientRegistrationKeyName, string.Empty));
            }

            // If the value of Key = ClientRegistrationId is empty, set it to a new GUID and write it to the file
            if (string.IsNullOrEmpty(jAppSettings[ClientRegistrationKeyName]?.Value<string>()))
            {
                // The id is generated once and written back, so later calls read the same id.
                jAppSettings[ClientRegistrationKeyName] = Guid.NewGuid().ToString();
                FileWriteAllText(_configFileName, jAppSettings.ToString(Formatting.Indented));
            }

            // Get the value of Key = ClientRegistrationId and verify it is a GUID
            if (Guid.TryParse(jAppSettings[ClientRegistrationKeyName]?.Value<string>(), out var clientId))
            {
                return clientId;
            }

            // Reached when the stored value is present but not a GUID, for example "abc", and the
            // file is left unchanged.
            throw new InvalidOperationException($"The value {jAppSettings[ClientRegistrationKeyName]?.Value<string>()} in {_configFileName} is not a valid client registration id.");
        }

        /// <summary>
        /// Virtual so that a derived class can replace file access.
        /// </summary>
        internal virtual string FileReadAllText(string file)
        {
            return File.ReadAllText(file);
        }

        internal virtual void FileWriteAllText(string file, string content)
        {
            File.WriteAllText(file, content);
        }
    }
}
