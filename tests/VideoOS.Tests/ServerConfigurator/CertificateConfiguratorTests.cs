using System;
using System.IO;
using VideoOS.Common.EnvironmentServices;
using VideoOS.ServerConfigurator.CertificateConfigurator;
using VideoOS.ServerConfigurator.Interfaces;
using Xunit;
using static VideoOS.Tests.ServerConfigurator.ConfigurationProviderTests;

namespace VideoOS.Tests.ServerConfigurator
{
    public class CertificateConfiguratorTests
    {
        [Fact]
        public void EndpointToBeInstalledIsListedFromTheConfigurationAndApplyingWithoutACertificateIsRefused()
        {
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            var store = new VideoOS.ServerConfigurator.ConfigurationProvider.CommonConfigurationProvider(new Logger(), new FileService(), new DirectoryService(), new Resources(folder));
            // The installer's configuration: an encrypted group with no certificate selected, and a
            // server to be installed in it, whose registrar lies beside the tests.
            var installer = new ServerConfiguratorDataModel(new Logger(), new EmptyStore(), new DnsService());
            var group = new CertificateGroup(Guid.NewGuid(), "FailoverTitle", "FailoverSubtitle", true, null, null, new string[0]);
            installer.AddCertificateGroup(group);
            var endpoint = new ServerEndpointConfiguration(Guid.NewGuid(), "Failover server", group.Id,
                "VideoOS.Failover.CertificateRegistration.FailoverServerEndpointRegistrar, VideoOS.Failover.CertificateRegistration, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null", null, null);
            installer.SetServerEndpointsToBeInstalled(new[] { endpoint });
            installer.SetLocationOnEndpointToBeInstalled(endpoint.Id, Path.GetDirectoryName(new Uri(typeof(CertificateConfiguratorTests).Assembly.CodeBase).LocalPath));
            try
            {
                store.PersistCertificateConfiguration(installer, null, true);
                var model = new ServerConfiguratorDataModel(new Logger(), new EmptyStore(), new DnsService());
                store.LoadEntireModel(model, null);

                var pending = Assert.Single(model.ServerEndpointsToBeInstalled);
                Assert.Equal(endpoint.Id, pending.Id);
                Assert.Equal(endpoint.CertificateRegistrar.AssemblyQualifiedName, pending.CertificateRegistrar.AssemblyQualifiedName);
                var loadedGroup = Assert.Single(model.CertificateGroups);
                Assert.True(loadedGroup.UseEncryption);
                Assert.Null(loadedGroup.SelectedCertificate);
                Assert.False(loadedGroup.SelectedCertificateIsValid);

                // The group's status tells that it has no certificate to apply; the registrar that
                // would apply it is verified and loaded, but stops at its OEM resource package, which
                // is not beside it here, so the engine refuses the apply and the server stays to be
                // installed.
                Assert.Throws<InvalidOperationException>(() => model.ApplyCertificatesForEndpointsToBeInstalled(new[] { pending.Id }));
                Assert.Single(model.ServerEndpointsToBeInstalled);
                Assert.Empty(model.ServerEndpointsInstalled);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
