/*
 * Tests the gateway's install utilities. UriHelper builds the gateway's address from a site's
 * bindings in the IIS configuration that RunInIis sets up. ConfigFileHelper writes that address
 * into appsettings.json under the reverse proxy's cluster destination. When a plain value sits on
 * that path, the write returns false and leaves the file as it was.
 */
using System;
using System.IO;
using Newtonsoft.Json.Linq;
using VideoOS.GatewayService.Utilities;
using VideoOS.Tests.ServerAdmin;
using Xunit;

namespace VideoOS.Tests.GatewayInstall
{
    /// <summary>
    /// The gateway's install utilities: its address from the IIS site's bindings, written into the
    /// gateway's configuration file as the registrars do.
    /// </summary>
    [Collection(nameof(SetupIisTaskTests))]
    public class GatewayUtilitiesTests
    {
        /// <summary>
        /// Wraps the given bindings in a single site with id 1, the id the tests ask for.
        /// </summary>
        private static string Site(string bindings) =>
            "<configuration><system.applicationHost><sites><site name='Default Web Site' id='1'><bindings>" + bindings +
            "</bindings></site></sites></system.applicationHost></configuration>";

        [Fact]
        public void TheGatewayAddressOfTheSiteIsWrittenIntoItsConfiguration()
        {
            SetupIisTaskTests.RunInIis(Site("<binding protocol='http' bindingInformation='*:8080:' />"), folder =>
            {
                var configFile = Path.Combine(folder, "appsettings.json");
                // The file starts with no Clusters section, so the write must create the whole
                // path to the destination address.
                File.WriteAllText(configFile, "{ \"ReverseProxy\": { \"Routes\": {} } }");

                var uri = new UriHelper().GetGatewayServiceUri("1", false, "vms");
                Assert.True(new ConfigFileHelper().UpdateGatewayServiceUri(configFile, uri));

                Assert.Equal("http://vms:8080/API/", (string)JObject.Parse(File.ReadAllText(configFile))
                    .SelectToken("ReverseProxy.Clusters.apigateway.Destinations.hostname.Address"));
            });
        }

        [Fact]
        public void ASecureAddressNeedsAnHttpsBindingWithACertificate()
        {
            // A secure address is requested but the site has only http on port 80. The result
            // stays http, and the default port is left out.
            SetupIisTaskTests.RunInIis(Site("<binding protocol='http' bindingInformation='*:80:' />"), _ =>
                Assert.Equal("http://vms/API/", new UriHelper().GetGatewayServiceUri("1", true, "vms").ToString()));
        }

        [Fact]
        public void AValueOnThePathIsNotReplacedByAnObject()
        {
            var configFile = Path.GetTempFileName();
            try
            {
                // Clusters holds a string here. The update returns false and that string remains,
                // with no object written in its place.
                File.WriteAllText(configFile, "{ \"ReverseProxy\": { \"Clusters\": \"none\" } }");
                Assert.False(new ConfigFileHelper().UpdateManagementServerUri(configFile, new Uri("http://ms/")));
                Assert.Equal("none", (string)JObject.Parse(File.ReadAllText(configFile)).SelectToken("ReverseProxy.Clusters"));
            }
            finally
            {
                File.Delete(configFile);
            }
        }
    }
}
