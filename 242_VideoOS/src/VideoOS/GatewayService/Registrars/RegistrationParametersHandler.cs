/*
 * Keeps the gateway's client registration id in appsettings.json, with a service name and scopes
 * fixed at construction. Reading returns the stored id, or a new Guid when none is stored, paired
 * with the given authorization server address. Writing stores the id only when it differs from the
 * stored one.
 */
using System;
using System.Collections.Generic;
using VideoOS.CertificateRegistration.Common;
using VideoOS.GatewayService.Utilities;

namespace VideoOS.GatewayService.Registrars
{
    internal class RegistrationParametersHandler : IRegistrationParametersHandler
    {
        private readonly string _serviceName;
        private readonly IConfigFileHelper _configFileHelper;
        private readonly string _appConfigPath;
        private readonly IReadOnlyCollection<string> _scopes;

        public RegistrationParametersHandler(string serviceName, IConfigFileHelper configFileHelper, string appConfigPath, IReadOnlyCollection<string> scopes)
        {
            _serviceName = serviceName;
            _configFileHelper = configFileHelper;
            _appConfigPath = appConfigPath;
            _scopes = scopes;
        }

        public RegistrationParameters ReadRegistrationParameters(Uri authorizationServerAddress)
        {
            var currentRegistrationId = _configFileHelper.GetClientRegistrationId(_appConfigPath);
            // A generated Guid is not saved here; it reaches the file only through
            // WriteRegistrationParameters, and each read without a stored id yields a different
            // Guid.
            return new RegistrationParameters(currentRegistrationId ?? Guid.NewGuid(), _serviceName, _scopes, authorizationServerAddress);
        }

        public bool WriteRegistrationParameters(RegistrationParameters parameters)
        {
            var currentRegistrationId = _configFileHelper.GetClientRegistrationId(_appConfigPath);

            // A missing stored id compares unequal, so the id is written.
            if (currentRegistrationId != parameters.ClientId)
            {
                _configFileHelper.SetClientRegistrationId(_appConfigPath, parameters.ClientId);
            }

            // Every path that completes returns true; exceptions from the helper propagate.
            return true;
        }
    }
}
