/*
 * Checks that an installed server endpoint survives a round trip through
 * CommonConfigurationProvider's store. The test fills a data model with one certificate group and
 * one endpoint, persists it, loads it into a fresh model and compares each field. Logger discards
 * every entry, Resources supplies only CompanyName and throws from every other member, and
 * EmptyStore offers no certificates.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using VideoOS.Common.EnvironmentServices;
using VideoOS.ServerConfigurator.CertificateConfigurator;
using VideoOS.ServerConfigurator.CertificateUtilities;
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
            // The two registrars are given as assembly-qualified names. The last argument is null,
            // and SqlServerRegistrar is expected to be null after loading.
            var endpoint = new ServerEndpointConfiguration(Guid.NewGuid(), "Recording server", Guid.NewGuid(), "Apply.Registrar, Recording", "Register.Registrar, Recording", null);
            // The file location appears on ThisServerRegistrar after loading.
            endpoint.SetRegistrarFileLocation("Registrars/Recording.dll");
            var written = new ServerConfiguratorDataModel(new Logger(), new EmptyStore(), new DnsService());
            // The group uses the endpoint's CertificateGroupId, so the endpoint refers to a group
            // that exists.
            written.AddCertificateGroup(new CertificateGroup(endpoint.CertificateGroupId, "Title", "Subtitle", false, null, null, new string[0]));
            written.AddServerEndpointInstalled(endpoint);
            try
            {
                provider.PersistCertificateConfiguration((ICertificateQueryModel)written);
                // A fresh model, so everything asserted below comes from what was persisted.
                var read = new ServerConfiguratorDataModel(new Logger(), new EmptyStore(), new DnsService());
                provider.LoadCertificateConfiguration(read);

                var loaded = Assert.Single(read.ServerEndpointsInstalled);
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

        internal class Logger : ILogger
        {
            public string LogFilePath => null;
            public void LogDebug(string entry) { }
            public void LogError(string entry) { }
            public void LogInfo(string entry) { }
            public void LogWarning(string entry) { }
        }

        internal class Resources : IApplicationResources
        {
            public Resources(string companyName) { CompanyName = companyName; }
            public string CompanyName { get; }
            /// <summary>
            /// Any use of these members throws, so the test would fail if persisting or loading
            /// depended on them.
            /// </summary>
            public string ProductNameWithoutCompany => throw new NotSupportedException();
            public string ServerConfiguratorInstallFolder => throw new NotSupportedException();
            public string ServerConfiguratorApplicationName => throw new NotSupportedException();
            public Icon ServerConfiguratorIcon => throw new NotSupportedException();
            public string CertificateGuideUri => throw new NotSupportedException();
            public string RegisterTabLearnMoreLink => throw new NotSupportedException();
        }

        /// <summary>The machine's certificate store, empty (Mono has no local machine store).</summary>
        internal class EmptyStore : ICertificateProvider
        {
            public ICertificate GetCertificate(string thumbprint) => null;
            public IEnumerable<ICertificate> GetValidCertificates(IEnumerable<Func<ICertificate, bool>> validatorFunctions) => new ICertificate[0];
            public IEnumerable<ICertificate> GetValidCertificates(StoreName storeName, StoreLocation storeLocation, IEnumerable<Func<ICertificate, bool>> validatorFunctions) => new ICertificate[0];
        }
    }
}
