using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using System.Net.WebSockets;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using VideoOS.GatewayService;
using VideoOS.GatewayService.Utilities.Oem;
using Xunit;

namespace VideoOS.Tests.Gateway
{
	/// <summary>
	/// The gateway program's own host (Program.CreateHostBuilder with its Startup) on a free port of
	/// this machine.
	/// It begins behind the signed OEM branding (no signed package is in the tree); the management
	/// server it points at is a closed port of this machine.
	/// </summary>
	public sealed class GatewayServiceJobTests : IAsyncLifetime
	{
		private class Branding : IGatewayServiceOemResource
		{
			public string CompanyNameShort => "Company";
			public string ApiGatewayDisplayName => "API Gateway";
			public string ApiGatewayInstallDir => System.IO.Path.GetTempPath();
		}

		private IHost _host;
		private Uri _address;

		public async Task InitializeAsync()
		{
			var settings = new Dictionary<string, string>
			{
				["ReverseProxy:Clusters:managementserver:Destinations:hostname:Address"] = "http://127.0.0.1:1/",
				["ApiGateway:UseHttpsRedirect"] = "false",
				["CORS:Enabled"] = "false"
			};
			_host = Program.CreateHostBuilder(Array.Empty<string>())
				.ConfigureAppConfiguration((_, c) => c.AddInMemoryCollection(settings))
				.ConfigureWebHost(w => w.UseUrls("http://127.0.0.1:0").ConfigureServices(s => s.AddSingleton<IGatewayServiceOemResource, Branding>()))
				.Build();
			await _host.StartAsync();
			_address = new Uri(_host.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First());
		}

		public async Task DisposeAsync()
		{
			await _host.StopAsync();
			_host.Dispose();
		}

		[Fact]
		public async Task ACameraCommandWithoutABearerTokenIsRefusedByTheControllersOwnCheck()
		{
			using var client = new HttpClient { BaseAddress = _address };
			var url = "/REST/v1/Internal/CameraCommands/PtzPresets?cameraId=" + Guid.NewGuid() + "&ptzId=" + Guid.NewGuid() + "&task=goto";

			var withoutToken = await client.PostAsync(url, null);
			var request = new HttpRequestMessage(HttpMethod.Post, url);
			request.Headers.TryAddWithoutValidation("Authorization", "Basic dXNlcjpwYXNz");
			var otherScheme = await client.SendAsync(request);

			Assert.Equal(HttpStatusCode.Unauthorized, withoutToken.StatusCode);
			Assert.Equal(HttpStatusCode.Unauthorized, otherScheme.StatusCode);
		}

		[Fact]
		public async Task AnEventsWebSocketUpgradeNeedsABearerTokenAndAnEventServerItCanReach()
		{
			var uri = new UriBuilder(_address) { Scheme = "ws", Path = "/ws/events/v1" }.Uri;

			using var withoutToken = new ClientWebSocket();
			withoutToken.Options.CollectHttpResponseDetails = true;
			await Assert.ThrowsAsync<WebSocketException>(() => withoutToken.ConnectAsync(uri, CancellationToken.None));

			// With a token, the gateway has no token of its own yet (no registration secret), so
			// it cannot look up the event server.
			using var withToken = new ClientWebSocket();
			withToken.Options.CollectHttpResponseDetails = true;
			withToken.Options.SetRequestHeader("Authorization", "Bearer " + GatewaySessionTests.Token("user", "1"));
			await Assert.ThrowsAsync<WebSocketException>(() => withToken.ConnectAsync(uri, CancellationToken.None));

			Assert.Equal(HttpStatusCode.Unauthorized, withoutToken.HttpStatusCode);
			Assert.Equal(HttpStatusCode.BadGateway, withToken.HttpStatusCode);
		}
	}
}
