/*
 * Reads the identity server's discovery document from an in-memory host. It checks the token
 * endpoint, the custom grant types listed next to password, the write:client scope, and the
 * server_version and external_providers_uri entries added beyond the standard fields.
 */
using System.Linq;
using System.Net;
using System.Text.Json;
using System.Threading.Tasks;
using Xunit;

namespace VideoOS.Tests.IdentityServer
{
	public class IdentityServerJobTests
	{
		[Fact]
		public async Task DiscoveryDocumentListsTheServersEndpointsGrantsAndScopes()
		{
			using var host = new IdentityServerHost();

			var response = await host.Client.GetAsync("/.well-known/openid-configuration");

			Assert.Equal(HttpStatusCode.OK, response.StatusCode);
			var document = JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;
			Assert.Equal("http://localhost/connect/token", document.GetProperty("token_endpoint").GetString());
			var grants = document.GetProperty("grant_types_supported").EnumerateArray().Select(g => g.GetString()).ToList();
			Assert.Contains("windows_auth", grants);
			Assert.Contains("windows_credentials", grants);
			Assert.Contains("password", grants);
			Assert.Contains("write:client", document.GetProperty("scopes_supported").EnumerateArray().Select(s => s.GetString()));
			Assert.Equal("23.2.1", document.GetProperty("server_version").GetString());
			// The external providers list is advertised under the discovery path itself.
			Assert.Equal("http://localhost/.well-known/openid-configuration/externalproviders", document.GetProperty("external_providers_uri").GetString());
		}
	}
}
