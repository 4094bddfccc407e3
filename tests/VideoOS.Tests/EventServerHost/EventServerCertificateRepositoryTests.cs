using System;
using System.IO;
using VideoOS.Common.EnvironmentServices;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.ServiceHost.EventServer;
using Xunit;

namespace VideoOS.Tests.EventServerHost
{
    public class EventServerCertificateRepositoryTests
    {
        // The event server's endpoints use https only when its endpoint configuration enables a
        // certificate; with no configuration they are plain http, and a configuration that cannot
        // be read stops the start with its error.
        [Fact]
        public void CertificateIsReadFromTheEndpointConfigurationOfTheDataDirectory()
        {
            var dataDirectory = Path.Combine(Path.GetTempPath(), "eshost-" + Guid.NewGuid());
            var repository = new CertificateRepository(dataDirectory, new FileService(), new EventServerCommunicationServiceHostLog());
            Assert.False(repository.HasServerCertificate);

            var config = Path.Combine(dataDirectory, "config");
            Directory.CreateDirectory(config);
            try
            {
                File.WriteAllText(Path.Combine(config, "ServiceEndpoints.xml"), "<eventserverconfig><CertificateEnabled>true</CertificateEnabled></eventserverconfig>");
                Assert.True(repository.HasServerCertificate);
                Assert.True(repository.HasCertificate);

                File.WriteAllText(Path.Combine(config, "ServiceEndpoints.xml"), "<eventserverconfig />");
                Assert.ThrowsAny<Exception>(() => repository.HasServerCertificate);
            }
            finally
            {
                Directory.Delete(dataDirectory, true);
            }
        }
    }
}
