using System;
using System.IO;
using System.Security;
using VideoOS.ServerConfigurator.CertificateRegistration;
using VideoOS.ServerConfigurator.RegistrationProxy;
using Xunit;

namespace VideoOS.Tests.ServerConfigurator
{
    /// <summary>
    /// The configurator hands a registrar's assembly-qualified name and folder to the proxy, which
    /// runs the registration container in a new AppDomain; the container checks the registrar's
    /// strong name before it loads it. The registrars here are not signed with the container's key
    /// (no key is in the tree), so the container refuses them and the load-and-call path cannot run.
    /// </summary>
    public class RegistrationContainerTests
    {
        // The registrars lie beside the proxy, as the failover registrar (179) lies in this output.
        private static readonly string Folder = Path.GetDirectoryName(new Uri(typeof(ProxyActivator).Assembly.CodeBase).LocalPath);

        [Fact]
        public void UnverifiedRegistrarIsRefusedByTheContainer()
        {
            // The container names the file "<assembly>.DLL"; on a case-sensitive file system the
            // built registrar is given that name.
            var registrar = Path.Combine(Folder, "VideoOS.Failover.CertificateRegistration.DLL");
            if (!File.Exists(registrar))
                File.Copy(Path.Combine(Folder, "VideoOS.Failover.CertificateRegistration.dll"), registrar);

            var refusal = Assert.Throws<SecurityException>(() => ProxyActivator.Instance.CreateInstance<IApplyCertificate>(
                "VideoOS.Failover.CertificateRegistration.FailoverServerEndpointRegistrar, VideoOS.Failover.CertificateRegistration",
                Folder, null, out _, null));

            Assert.Contains(registrar, refusal.Message);
            Assert.Contains("is not strongnamed with the correct Strongname Key", refusal.Message);
        }

        [Fact]
        public void MissingRegistrarIsReportedWithItsPath()
        {
            var missing = Assert.Throws<FileNotFoundException>(() => ProxyActivator.Instance.CreateInstance<IApplyCertificate>(
                "VideoOS.Missing.CertificateRegistration.Registrar, VideoOS.Missing.CertificateRegistration",
                Folder, null, out _, null));

            Assert.Equal("Specified Path = " + Path.Combine(Folder, "VideoOS.Missing.CertificateRegistration.DLL"), missing.Message);
        }
    }
}
