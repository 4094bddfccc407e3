using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using System.Security;
using System.Text;
using VideoOS.Failover.CertificateRegistration;
using VideoOS.ServerConfigurator.CertificateRegistration;
using VideoOS.ServerConfigurator.RegistrationProxy;
using Xunit;
using static VideoOS.Tests.UserAuthentication.UserAuthenticationTests;

namespace VideoOS.Tests.ServerConfigurator
{
    /// <summary>
    /// The configurator hands a registrar's assembly-qualified name and folder to the proxy, which
    /// runs the registration container in a new AppDomain; the container checks that the registrar
    /// carries its own public key (the project's videoos.snk) and a valid signature before it loads
    /// it.
    /// </summary>
    public class RegistrationContainerTests : IDisposable
    {
        // The proxy and the container lie in this output.
        private static readonly string Folder = Path.GetDirectoryName(new Uri(typeof(ProxyActivator).Assembly.CodeBase).LocalPath);

        private readonly string _folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void RegistrarAsBuiltRunsInItsOwnDomainAndReportsTheClosedManagementServer()
        {
            // The failover registrar (179) as built, in a folder of its own (the container names the
            // file "<assembly>.DLL"). Its OEM resource package here is not signed with the product's
            // key, so the resources run in demo mode; the company name (an absolute folder) places
            // the failover server's config in this test's folder.
            var plugin = Directory.CreateDirectory(Path.Combine(_folder, "Registrar")).FullName;
            var built = Path.Combine(TreeFolder(), "179_VideoOSFailoverCertificateRegist", "bin", new DirectoryInfo(Folder).Parent.Name, "net48");
            foreach (var file in Directory.GetFiles(built))
                File.Copy(file, Path.Combine(plugin, Path.GetFileName(file).Replace("CertificateRegistration.dll", "CertificateRegistration.DLL")));
            File.WriteAllText(Path.Combine(plugin, "resources.xml"), "<OemResourcePackage><ResourceItems>" + Item("CompanyName", _folder) + Item("FailoverInstallDir", "Failover")
                + Item("FailoverServiceName", "FailoverService") + "</ResourceItems><Signature><SignedInfo><SignatureMethod Algorithm=\"http://www.w3.org/2001/04/xmldsig-more#rsa-sha256\" /></SignedInfo></Signature></OemResourcePackage>");
            File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(_folder, "Failover")).FullName, "FailoverServerConfig.xml"), "<recorderfailoverconfig />");
            var logger = new Logger();
            var closed = new Uri("http://127.0.0.1:" + ClosedPort() + "/");

            var registrar = ProxyActivator.Instance.CreateInstance<IClientRegistrationV2>(
                "VideoOS.Failover.CertificateRegistration.FailoverClientEndpointRegistrar, VideoOS.Failover.CertificateRegistration",
                plugin, null, out _, null);
            Assert.Equal(StatusCode.Success, registrar.Initialize(logger).StatusCode);
            var status = registrar.RegisterClient(null, closed);

            // Under Mono the refused connection stands straight under the HttpRequestException (on
            // .NET Framework a WebException stands between, which the registrar reports as
            // NoConnection), so the registrar gives its general FatalError.
            Assert.Equal(StatusCode.FatalError, status.StatusCode);
            Assert.Contains(logger.Entries, entry => entry.StartsWith("Register Client to " + closed));
            Assert.Contains(logger.Entries, entry => entry.StartsWith("'FailoverClientEndpointRegistrar.RegisterClient' Status = FatalError")
                && entry.Contains("Registration Failed. Exception = System.Net.Http.HttpRequestException: Connection refused"));
        }

        [Fact]
        public void RegistrarSignedWithAnotherKeyIsRefusedByTheContainer()
        {
            // A registrar over the failover one, signed with a key made now.
            var key = Path.Combine(_folder, "other.snk");
            Process.Start(new ProcessStartInfo("sn", "-q -k \"" + key + "\"") { UseShellExecute = false }).WaitForExit();
            var name = new AssemblyName("VideoOS.Other.CertificateRegistration") { KeyPair = new StrongNameKeyPair(File.ReadAllBytes(key)) };
            var assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(name, AssemblyBuilderAccess.Save, _folder);
            assembly.DefineDynamicModule(name.Name, name.Name + ".DLL")
                .DefineType("VideoOS.Other.CertificateRegistration.Registrar", TypeAttributes.Public, typeof(FailoverServerEndpointRegistrar))
                .CreateType();
            assembly.Save(name.Name + ".DLL");

            var refusal = Assert.Throws<SecurityException>(() => ProxyActivator.Instance.CreateInstance<IApplyCertificate>(
                "VideoOS.Other.CertificateRegistration.Registrar, VideoOS.Other.CertificateRegistration", _folder, null, out _, null));

            Assert.Contains(Path.Combine(_folder, name.Name + ".DLL"), refusal.Message);
            Assert.Contains("is not strongnamed with the correct Strongname Key", refusal.Message);
        }

        [Fact]
        public void RegistrarWithOneByteOfItsCodeChangedIsNotVerified()
        {
            // A copy of the failover registrar (179) as built, with one byte of a method's IL changed.
            var registrar = Path.Combine(_folder, "VideoOS.Failover.CertificateRegistration.DLL");
            var image = File.ReadAllBytes(typeof(FailoverSetManagementServerRegistrar).Assembly.Location);
            var il = typeof(FailoverSetManagementServerRegistrar).GetMethod("Execute", BindingFlags.Instance | BindingFlags.NonPublic).GetMethodBody().GetILAsByteArray();
            var at = Enumerable.Range(0, image.Length - il.Length).First(i => !il.Where((b, j) => image[i + j] != b).Any());
            image[at + il.Length / 2] ^= 0xFF;
            File.WriteAllBytes(registrar, image);

            var refusal = Assert.Throws<SecurityException>(() => ProxyActivator.Instance.CreateInstance<IApplyCertificate>(
                "VideoOS.Failover.CertificateRegistration.FailoverServerEndpointRegistrar, VideoOS.Failover.CertificateRegistration",
                _folder, null, out _, null));

            Assert.Equal(FormattableString.Invariant($"The Strongnaming of the Assembly {registrar} Could not be verified! It seems like this assembly is corrupt"), refusal.Message);
        }

        [Fact]
        public void MissingRegistrarIsReportedWithItsPath()
        {
            var missing = Assert.Throws<FileNotFoundException>(() => ProxyActivator.Instance.CreateInstance<IApplyCertificate>(
                "VideoOS.Missing.CertificateRegistration.Registrar, VideoOS.Missing.CertificateRegistration",
                Folder, null, out _, null));

            Assert.Equal("Specified Path = " + Path.Combine(Folder, "VideoOS.Missing.CertificateRegistration.DLL"), missing.Message);
        }

        private static string Item(string name, string value)
        {
            return "<ResourceItem Type=\"System.String\" Name=\"" + name + "\" Locked=\"True\"><Description /><Value>" + Convert.ToBase64String(Encoding.UTF8.GetBytes(value)) + "</Value></ResourceItem>";
        }

        private static string TreeFolder([CallerFilePath] string path = null)
        {
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(path), "..", "..", ".."));
        }

        /// <summary>
        /// The registrar logs into the test's domain through the container.
        /// </summary>
        private class Logger : MarshalByRefObject, ILogger
        {
            public List<string> Entries { get; } = new List<string>();
            public void LogDebug(string entry) => Entries.Add(entry);
            public void LogError(string entry) => Entries.Add(entry);
            public void LogInfo(string entry) => Entries.Add(entry);
            public void LogWarning(string entry) => Entries.Add(entry);
        }
    }
}
