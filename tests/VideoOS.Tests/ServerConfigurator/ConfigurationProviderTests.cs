using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Net;
using VideoOS.Common.EnvironmentServices;
using VideoOS.ServerConfigurator.Interfaces;
using Xunit;

namespace VideoOS.Tests.ServerConfigurator
{
    public class ConfigurationProviderTests
    {
        [Fact]
        public void ServerEndpointWrittenToTheStoreIsReadBack()
        {
            // The company name places the store: an absolute folder keeps it in the temp folder.
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            var provider = new VideoOS.ServerConfigurator.ConfigurationProvider.CommonConfigurationProvider(new Logger(), new FileService(), new DirectoryService(), new Resources(folder));
            var endpoint = new ServerEndpointConfiguration(Guid.NewGuid(), "Recording server", Guid.NewGuid(), "Apply.Registrar, Recording", "Register.Registrar, Recording", null);
            endpoint.SetRegistrarFileLocation("Registrars/Recording.dll");
            var written = new Model();
            written.ServerEndpoints.Add(endpoint);
            try
            {
                provider.PersistCertificateConfiguration(written);
                var read = new Model();
                provider.LoadCertificateConfiguration(read);

                var loaded = Assert.Single(read.ServerEndpoints);
                Assert.Equal(endpoint.Id, loaded.Id);
                Assert.Equal("Recording server", loaded.DisplayName);
                Assert.Equal(endpoint.CertificateGroupId, loaded.CertificateGroupId);
                Assert.Equal("Apply.Registrar, Recording", loaded.CertificateRegistrar.AssemblyQualifiedName);
                Assert.Equal("Register.Registrar, Recording", loaded.ThisServerRegistrar.AssemblyQualifiedName);
                Assert.Equal("Registrars/Recording.dll", loaded.ThisServerRegistrar.FileLocation);
                Assert.Null(loaded.SqlServerRegistrar);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        private class Logger : ILogger
        {
            public string LogFilePath => null;
            public void LogDebug(string entry) { }
            public void LogError(string entry) { }
            public void LogInfo(string entry) { }
            public void LogWarning(string entry) { }
        }

        private class Resources : IApplicationResources
        {
            public Resources(string companyName) { CompanyName = companyName; }
            public string CompanyName { get; }
            public string ProductNameWithoutCompany => throw new NotSupportedException();
            public string ServerConfiguratorInstallFolder => throw new NotSupportedException();
            public string ServerConfiguratorApplicationName => throw new NotSupportedException();
            public Icon ServerConfiguratorIcon => throw new NotSupportedException();
            public string CertificateGuideUri => throw new NotSupportedException();
            public string RegisterTabLearnMoreLink => throw new NotSupportedException();
        }

        /// <summary>The server endpoint side of the data model, as the store writes and loads it.</summary>
        private class Model : IServerCertificateQueryModel, ICertificateCmdModel
        {
            public List<ServerEndpointConfiguration> ServerEndpoints { get; } = new List<ServerEndpointConfiguration>();

            public IEnumerable<ServerEndpointConfiguration> ServerEndpointsInstalled => ServerEndpoints;
            public IEnumerable<CertificateGroup> CertificateGroups => new CertificateGroup[0];
            public IEnumerable<ServerEndpointConfiguration> ServerEndpointsToBeInstalled => throw new NotSupportedException();
            public event EventHandler<EventArgs> CertificateGroupsModified { add { } remove { } }
            public event EventHandler<EventArgs> ServerEndpointsModified { add { } remove { } }
            public bool IsValidThumbprint(string thumbprint, Guid certificateGroupId) => throw new NotSupportedException();

            public void AddServerEndpointInstalled(ServerEndpointConfiguration serverEndpoint) => ServerEndpoints.Add(serverEndpoint);
            public void SetApplicationUICulture(CultureInfo cultureInfo) { }
            public void SetPersistedHostName(string persistedHostName) { }
            public void SetOverrideLocalManagementServer(bool value) { }
            public void SetPreferredSecureState(bool secure) { }
            public void AddClientEndpointInstalled(ClientEndpointConfiguration clientEndpoint) => throw new NotSupportedException();
            public void AddConfigurationElementInstalled(SystemConfigurationElement configurationElement) => throw new NotSupportedException();
            public void SetServerEndpointsToBeInstalled(IEnumerable<ServerEndpointConfiguration> serverEndpoints) => throw new NotSupportedException();
            public void SetClientEndpointsToBeInstalled(IEnumerable<ClientEndpointConfiguration> clientEndpoints) => throw new NotSupportedException();
            public void SetConfigurationElementsToBeInstalled(IEnumerable<SystemConfigurationElement> configurationElements) => throw new NotSupportedException();
            public void RemoveServerEndpointInstalled(Guid id) => throw new NotSupportedException();
            public void RemoveClientEndpointInstalled(Guid id) => throw new NotSupportedException();
            public void RemoveConfigurationElementInstalled(Guid id) => throw new NotSupportedException();
            public void SetLocationOnEndpointToBeInstalled(Guid endpointId, string location) => throw new NotSupportedException();
            public void SetGroupPresenterLocation(Guid certificateGroupId, string location) => throw new NotSupportedException();
            public RegistrationResult ApplyCertificatesAndRegisterAllEndpointsInstalled(NetworkCredential credentials) => throw new NotSupportedException();
            public RegistrationResult ApplyCertificatesAndRegisterAllEndpointsRelatedToGroup(Guid groupId, NetworkCredential credentials) => throw new NotSupportedException();
            public RegistrationResult RegisterAllEndpointsInstalled(NetworkCredential credentials) => throw new NotSupportedException();
            public ApplyStatus ApplyCertificatesForEndpointsToBeInstalled(IEnumerable<Guid> serverEndpointIds) => throw new NotSupportedException();
            public RegistrationResult ConfigureClientEndpointsToBeInstalled(IEnumerable<Guid> clientEndpointIds, bool offlineRegistration) => throw new NotSupportedException();
            public SystemConfigurationStatus CommitConfigurationElementsToBeInstalled(IEnumerable<Guid> configurationElementIds) => throw new NotSupportedException();
            public void SetManagementServer(Uri managementServer) => throw new NotSupportedException();
            public void SetManagementServer(Uri managementServer, bool secureState) => throw new NotSupportedException();
            public void SetAuthorizationServer(Uri managementServer) => throw new NotSupportedException();
            public void SetAuthorizationServer(DnsEndPoint managementServer, bool secureState) => throw new NotSupportedException();
            public void AddCertificateGroup(CertificateGroup certificateGroup) => throw new NotSupportedException();
            public void SetUseEncryption(bool newValue, Guid certificateGroupId) => throw new NotSupportedException();
            public void SetLockEncryption(bool encryptionValue, bool lockValue, Guid certificateGroupId) => throw new NotSupportedException();
            public void RemoveCertificateGroup(Guid id) => throw new NotSupportedException();
            public void SetCertificate(string thumbprint, Guid certificateGroupId) => throw new NotSupportedException();
        }
    }
}
