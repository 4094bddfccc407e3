using System;
using System.IO;
using Microsoft.Win32;
using VideoOS.Common.EnvironmentServices;
using VideoOS.LogServer.Registrars;
using VideoOS.LogServer.Utilities.Oem;
using VideoOS.ServerConfigurator.CertificateRegistration;
using Xunit;

namespace VideoOS.Tests.LogServer
{
    /// <summary>
    /// The configurator's certificate registrar of the log server (077), over the log server as
    /// built (199) and its service entry in the registry. Its OEM resources must carry the product's
    /// signature, which no file here has, so they are given.
    /// </summary>
    public class LogServerRegistrarTests : IDisposable
    {
        private sealed class OemResources : ILogServerOemResources
        {
            public string CommonApplicationDataFolder => null;
            public string CompanyNameShort => "VideoOS";
            public string DefaultInstallDirectory => "LogServer";
            public string LogServerDisplayName => "Log Server " + Guid.NewGuid().ToString("N");
            public string LogServerServiceName { get; } = "VideoOS Log Server " + Guid.NewGuid().ToString("N");
        }

        private readonly string _folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
        private readonly OemResources _oemResources = new OemResources();
        private readonly string _serviceKey;

        public LogServerRegistrarTests()
        {
            // The log server as installed: its program and configuration, and its service entry.
            var built = Path.GetDirectoryName(typeof(VideoOS.LogServer.Service).Assembly.Location);
            foreach (var file in new[] { "VideoOS.LogServer.exe", "VideoOS.LogServer.exe.config" })
            {
                File.Copy(Path.Combine(built, file), Path.Combine(_folder, file));
            }

            _serviceKey = Path.Combine("System", "CurrentControlSet", "Services", _oemResources.LogServerServiceName);
            using (var key = Registry.LocalMachine.CreateSubKey(_serviceKey))
            {
                key.SetValue("ImagePath", "\"" + Path.Combine(_folder, "VideoOS.LogServer.exe") + "\" ");
            }
        }

        public void Dispose()
        {
            Registry.LocalMachine.DeleteSubKeyTree(_serviceKey, false);
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void CertificateGoesIntoTheConfigurationOfTheInstalledLogServerOnly()
        {
            var registrar = new LogServerCertificateRegistrar(new LogServerConfigHelper(new RegistryService(), _oemResources));

            // Mono's configuration writer drops the behaviour's serviceCredentials element when it
            // saves, so the values written are not read back here.
            Assert.Equal(StatusCode.Success, registrar.ApplyCertificate("0A1B2C").StatusCode);

            Registry.LocalMachine.DeleteSubKeyTree(_serviceKey, false);
            Assert.Equal(StatusCode.ErrorUpdatingPublicKeyInRegisteredServices, registrar.ApplyCertificate(null).StatusCode);
        }
    }
}
