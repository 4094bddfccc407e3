/*
 * Immutable set of values describing a client registration: its id, display name, requested scopes
 * and authorization server address. The values are stored as given, without validation, so null
 * scopes or a null address pass through.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.CertificateRegistration.Common
{
    public class RegistrationParameters
    {
        public RegistrationParameters(Guid clientId, string clientName, IReadOnlyCollection<string> scopes, System.Uri authorizationServerAddress)
        {
            ClientId = clientId;
            ClientName = clientName;
            Scopes = scopes;
            AuthorizationServerAddress = authorizationServerAddress;
        }

        public Uri AuthorizationServerAddress { get; }
        public Guid ClientId { get; }
        public IReadOnlyCollection<string> Scopes { get; }
        public string ClientName { get; }
    }
}
