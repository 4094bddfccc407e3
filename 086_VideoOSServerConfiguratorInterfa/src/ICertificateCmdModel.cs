using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;

namespace VideoOS.ServerConfigurator.Interfaces
{
    /// <summary>
    /// Write side of the configuration model. Endpoints move from to-be-installed to installed
    /// through these calls.
    /// </summary>
    public interface ICertificateCmdModel
    {
        void AddServerEndpointInstalled(ServerEndpointConfiguration serverEndpoint);
        void AddClientEndpointInstalled(ClientEndpointConfiguration clientEndpoint);
        void AddConfigurationElementInstalled(SystemConfigurationElement configurationElement);
        void SetServerEndpointsToBeInstalled(IEnumerable<ServerEndpointConfiguration> serverEndpoints);
        void SetClientEndpointsToBeInstalled(IEnumerable<ClientEndpointConfiguration> clientEndpoints);
        void SetConfigurationElementsToBeInstalled(IEnumerable<SystemConfigurationElement> configurationElements);
        void RemoveServerEndpointInstalled(Guid id);
        void RemoveClientEndpointInstalled(Guid id);
        void RemoveConfigurationElementInstalled(Guid id);
        /// <summary>
        /// The endpoint's implementation locations can be set only once each.
        /// </summary>
        void SetLocationOnEndpointToBeInstalled(Guid endpointId, string location);
        /// <summary>
        /// The presenter location can be set only once per group.
        /// </summary>
        void SetGroupPresenterLocation(Guid certificateGroupId, string location);
        /// <summary>
        /// Applies certificates and registers every installed endpoint. The result grades each
        /// status type involved.
        /// </summary>
        RegistrationResult ApplyCertificatesAndRegisterAllEndpointsInstalled(NetworkCredential credentials);
        /// <summary>
        /// Like the call above, but limited to endpoints of one certificate group.
        /// </summary>
        RegistrationResult ApplyCertificatesAndRegisterAllEndpointsRelatedToGroup(Guid groupId, NetworkCredential credentials);
        RegistrationResult RegisterAllEndpointsInstalled(NetworkCredential credentials);
        /// <summary>
        /// Returns a single ApplyStatus rather than a combined result.
        /// </summary>
        ApplyStatus ApplyCertificatesForEndpointsToBeInstalled(IEnumerable<Guid> serverEndpointIds);

        /// <summary>
        /// The result carries client registration outcomes, which encode with the other status
        /// types.
        /// </summary>
        RegistrationResult ConfigureClientEndpointsToBeInstalled(IEnumerable<Guid> clientEndpointIds,
            bool offlineRegistration);

        SystemConfigurationStatus CommitConfigurationElementsToBeInstalled(IEnumerable<Guid> configurationElementIds);
        void SetManagementServer(Uri managementServer);
        /// <summary>
        /// The secure state selects which address of the management server is set.
        /// </summary>
        void SetManagementServer(Uri managementServer, bool secureState);
        void SetOverrideLocalManagementServer(bool value);
        void SetPreferredSecureState(bool secure);
        void SetAuthorizationServer(Uri managementServer);
        void SetAuthorizationServer(DnsEndPoint managementServer, bool secureState);

        /// <summary>
        /// Sets a new Application UI language. If the new language is different than the current value
        /// then the event ApplicationUICultureChanged is triggered.
        /// </summary>
        /// <param name="cultureInfo">The new language to be set up</param>
        void SetApplicationUICulture(CultureInfo cultureInfo);
        void AddCertificateGroup(CertificateGroup certificateGroup);
        /// <summary>
        /// A locked group throws if the value actually changes.
        /// </summary>
        void SetUseEncryption(bool newValue, Guid certificateGroupId);

        /// <summary>
        /// Sets up the locking of the UseEncryption flag
        /// </summary>
        /// <param name="encryptionValue">A value to lock the UseEncryption flag to if the flag has not been locked before.</param>
        /// <param name="lockValue">True sets the lock. False removes the lock.</param>
        /// <param name="certificateGroupId"></param>
        void SetLockEncryption(bool encryptionValue, bool lockValue, Guid certificateGroupId);

        void RemoveCertificateGroup(Guid id);
        /// <summary>
        /// The thumbprint is matched ignoring case in the lookup helpers.
        /// </summary>
        void SetCertificate(string thumbprint, Guid certificateGroupId);
        void SetPersistedHostName(string persistedHostName);
    }
}
