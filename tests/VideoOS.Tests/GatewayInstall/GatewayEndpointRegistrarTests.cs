/*
 * Checks how GatewayServiceEndpointRegistrar.ApplyCertificate behaves over an IIS configuration of
 * two sites, where the gateway is site 2 with only an http binding. Apply runs the registrar
 * inside SetupIisTaskTests.RunInIis. It uses a registry that answers only WebsiteId and an SSL
 * helper that records calls instead of acting on them, and returns the status together with the
 * recorded calls. A null thumbprint disables SSL on site 2's API directory. A thumbprint with no
 * https binding fails and makes no SSL call. The collection attribute runs these tests one after
 * another with SetupIisTaskTests.
 */
using System.Collections.Generic;
using Microsoft.Extensions.Logging.Abstractions;
using VideoOS.GatewayService.Registrars;
using VideoOS.GatewayService.Utilities;
using VideoOS.ServerConfigurator.CertificateRegistration;
using VideoOS.Tests.ServerAdmin;
using Xunit;

namespace VideoOS.Tests.GatewayInstall
{
    /// <summary>
    /// The gateway's certificate registrar, as the server configurator applies a certificate, over
    /// the IIS sites of applicationHost.config.
    /// </summary>
    [Collection(nameof(SetupIisTaskTests))]
    public class GatewayEndpointRegistrarTests
    {
        private sealed class Registry : IRegistryHelper
        {
            /// <summary>
            /// Set on each Apply call to the site id that the registrar reads.
            /// </summary>
            public string WebsiteId;

            public void CleanUpRegistry()
            {
            }

            /// <summary>
            /// Only the WebsiteId key has a value; every other key reads as null.
            /// </summary>
            public string ReadKey(RegistryKeys key) => key == RegistryKeys.WebsiteId ? WebsiteId : null;

            public void WriteKey(RegistryKeys key, string value)
            {
            }
        }

        private sealed class Ssl : ISslHelperWrapper
        {
            /// <summary>
            /// Calls are kept in order, each as "enable" or "disable" followed by the site id and
            /// the directory name.
            /// </summary>
            public readonly List<string> Calls = new List<string>();

            public void EnableSsl(string websiteId, string virtualDirectoryName) => Calls.Add("enable " + websiteId + " " + virtualDirectoryName);

            public void DisableSsl(string websiteId, string virtualDirectoryName) => Calls.Add("disable " + websiteId + " " + virtualDirectoryName);
        }

        private const string Sites =
            "<configuration><system.applicationHost><sites>" +
            "<site name='Default Web Site' id='1'><bindings><binding protocol='http' bindingInformation='*:80:' /></bindings></site>" +
            "<site name='Gateway Site' id='2'><bindings><binding protocol='http' bindingInformation='*:8081:' /></bindings></site>" +
            "</sites></system.applicationHost></configuration>";

        private static (Status, List<string>) Apply(string websiteId, string thumbprint)
        {
            // Assigned inside the callback, so it stays null unless RunInIis runs that callback.
            Status status = null;
            var ssl = new Ssl();
            SetupIisTaskTests.RunInIis(Sites, _ =>
            {
                var logger = NullLogger.Instance;
                status = new GatewayServiceEndpointRegistrar(new Registry { WebsiteId = websiteId }, logger, new IisHelperWrapper(logger), ssl).ApplyCertificate(thumbprint);
            });
            return (status, ssl.Calls);
        }

        [Fact]
        public void NoCertificateTurnsSslOffForTheGateway()
        {
            // With no thumbprint, the only call is to disable SSL on the API directory of site 2.
            var (status, calls) = Apply("2", null);

            Assert.Equal(StatusCode.Success, status.StatusCode);
            Assert.Equal(new[] { "disable 2 API" }, calls);
        }

        [Fact]
        public void ACertificateIsRefusedOnAnotherSiteWithoutAnHttpsBinding()
        {
            // The status carries the gateway-specific failure code, and the empty call list shows
            // that nothing was enabled or disabled.
            var (status, calls) = Apply("2", "AB12");

            Assert.Equal(StatusCode.SetCertificateForGatewayServiceFailedError, status.StatusCode);
            Assert.Empty(calls);
        }
    }
}
