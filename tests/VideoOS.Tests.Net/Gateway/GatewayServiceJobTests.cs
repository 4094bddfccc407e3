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
using VideoOS.Platform;
using VideoOS.Platform.OAuth;
using VideoOS.Platform.SDK.OAuth;
using VideoOS.WebRTC;
using VideoOS.WebRTC.Helpers;
using Microsoft.Extensions.Logging;
using Xunit;

namespace VideoOS.Tests.Gateway
{
	/// <summary>
	/// The gateway program's own host (Program.CreateHostBuilder with its Startup) on a free port of
	/// this machine.
	/// It begins behind the signed OEM branding (no signed package is in the tree); the management
	/// server it points at is a closed port of this machine; the SDK's multi-user environment of its
	/// WebRTC sessions is one whose logins succeed.
	/// </summary>
	public sealed class GatewayServiceJobTests : IAsyncLifetime
	{
		private class Branding : IGatewayServiceOemResource
		{
			public string CompanyNameShort => "Company";
			public string ApiGatewayDisplayName => "API Gateway";
			public string ApiGatewayInstallDir => System.IO.Path.GetTempPath();
		}

		/// <summary>An environment logged in at the start whose user logins succeed, with no configuration.</summary>
		private class LoggedInEnvironment : IMultiUserEnvironmentWrapper
		{
			public UserContext CreateUserContext(IDrarivelTokenCache drarivelToken) => VideoOS.Platform.SDK.MultiUserEnvironment.CreateUserContext(drarivelToken);
			public void LoginUserContext(UserContext userContext) { }
			public void Logout(UserContext userContext) { }
			public bool IsLoggedIn(UserContext userContext, Uri managementServerUri) => true;
			public bool InitializeLoggedIn => true;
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
				.ConfigureWebHost(w => w.UseUrls("http://127.0.0.1:0").ConfigureServices(s =>
				{
					s.AddSingleton<IGatewayServiceOemResource, Branding>();
					s.AddSingleton<ISessionHandler>(x => new SessionHandler(x.GetRequiredService<VideoOS.WebRTC.Helpers.IConfigurationProvider>(),
						x.GetRequiredService<ISIPSorcerySourceFactory>(), x.GetRequiredService<ICodecCache>(), x.GetRequiredService<ILoggerFactory>(),
						new LoggedInEnvironment(), new ManualDrarivelTokenCacheFactory()));
				}))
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

		[Fact]
		public async Task AWebRTCSessionForACameraTheUserCannotSeeIsRefusedWithTheHandlersError()
		{
			// The SDK environment as the gateway's start sets it up, over its management server.
			VideoOS.Platform.SDK.MultiUserEnvironment.InitializeUsingUserContext(false, new Uri("http://127.0.0.1:1/"),
				new ManualDrarivelTokenCache(GatewaySessionTests.Token("gateway", "1")), "Gateway", true);
			using var client = new HttpClient { BaseAddress = _address };
			var camera = Guid.NewGuid();
			var request = new HttpRequestMessage(HttpMethod.Post, "/REST/v1/webRTC/Session")
			{
				Content = new StringContent("{\"deviceId\":\"" + camera + "\",\"includeAudio\":false}", System.Text.Encoding.UTF8, "application/json")
			};
			request.Headers.TryAddWithoutValidation("Authorization", "Bearer " + GatewaySessionTests.Token("user", "2"));

			var response = await client.SendAsync(request);

			Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
			Assert.Contains("Could not find device with id: " + camera, await response.Content.ReadAsStringAsync());
		}

		[Fact]
		public async Task TheSignalingWebSocketTakesOnlyTheOnvifSubProtocolAndAnswersAConnectForAnUnseenCameraWithItsError()
		{
			VideoOS.Platform.SDK.MultiUserEnvironment.InitializeUsingUserContext(false, new Uri("http://127.0.0.1:1/"),
				new ManualDrarivelTokenCache(GatewaySessionTests.Token("gateway", "1")), "Gateway", true);
			var uri = new UriBuilder(_address) { Scheme = "ws", Path = "/ws/webrtc/v1" }.Uri;

			using var otherProtocol = new ClientWebSocket();
			otherProtocol.Options.CollectHttpResponseDetails = true;
			otherProtocol.Options.AddSubProtocol("chat");
			await Assert.ThrowsAsync<WebSocketException>(() => otherProtocol.ConnectAsync(uri, CancellationToken.None));

			using var onvif = new ClientWebSocket();
			onvif.Options.AddSubProtocol("webrtc.onvif.org");
			await onvif.ConnectAsync(uri, CancellationToken.None);
			var camera = Guid.NewGuid();
			var connect = "{\"jsonrpc\":\"2.0\",\"method\":\"connect\",\"id\":\"7\",\"params\":{\"peer\":\"" + camera
				+ "\",\"includeAudio\":false,\"authorization\":\"" + GatewaySessionTests.Token("user", "3") + "\"}}";
			await onvif.SendAsync(System.Text.Encoding.UTF8.GetBytes(connect), WebSocketMessageType.Text, true, CancellationToken.None);
			var buffer = new byte[8192];
			var received = await onvif.ReceiveAsync(buffer, CancellationToken.None);
			var reply = System.Text.Json.JsonDocument.Parse(System.Text.Encoding.UTF8.GetString(buffer, 0, received.Count)).RootElement;

			Assert.Equal((HttpStatusCode)426, otherProtocol.HttpStatusCode);
			Assert.Equal("webrtc.onvif.org", onvif.SubProtocol);
			Assert.Equal("7", reply.GetProperty("id").GetString());
			Assert.Equal("Error initiating session: Could not find device with id: " + camera, reply.GetProperty("error").GetProperty("message").GetString());
		}
	}
}
