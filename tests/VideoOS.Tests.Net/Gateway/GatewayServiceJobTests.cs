/*
 * Runs the gateway's real host, with in-memory settings and a few replaced services, and drives it
 * over HTTP and WebSockets. StartAsync is shared by two callers. InitializeAsync uses it to start
 * one host per test, pointed at a management server that does not answer. The relay test starts a
 * second host against a ManagementServerStub, with a token provider that already holds a gateway
 * token. Address reads back the port the server actually bound, because UseUrls asks for port 0.
 * Bearer tokens come from GatewaySessionTests.Token, and the WebRTC tests first reinitialize the
 * SDK's static multi-user environment.
 */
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
using VideoOS.GatewayService.Common.Token;
using VideoOS.IdentityServer.Common.Handlers;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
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
	// One collection with GatewaySessionTests: both set up the SDK's static multi-user environment.
	[Collection("SDK multi-user environment")]
	public sealed class GatewayServiceJobTests : IAsyncLifetime
	{
		/// <summary>
		/// Supplies the OEM resource the host needs in place of a signed branding package; the
		/// install folder is the temp folder.
		/// </summary>
		private class Branding : IGatewayServiceOemResource
		{
			public string CompanyNameShort => "Company";
			public string ApiGatewayDisplayName => "API Gateway";
			public string ApiGatewayInstallDir => System.IO.Path.GetTempPath();
		}

		/// <summary>An environment logged in at the start whose user logins succeed, with no configuration.</summary>
		private class LoggedInEnvironment : IMultiUserEnvironmentWrapper
		{
			/// <summary>
			/// Creates real SDK user contexts, but login and logout do nothing and IsLoggedIn is
			/// always true. A session request therefore fails only at later steps, such as the
			/// device lookup the WebRTC tests expect to fail.
			/// </summary>
			public UserContext CreateUserContext(IDrarivelTokenCache drarivelToken) => VideoOS.Platform.SDK.MultiUserEnvironment.CreateUserContext(drarivelToken, "External");
			public void LoginUserContext(UserContext userContext) { }
			public void Logout(UserContext userContext) { }
			public bool IsLoggedIn(UserContext userContext, Uri managementServerUri) => true;
			public bool InitializeLoggedIn => true;
		}

		/// <summary>
		/// xUnit builds a new instance for each test, so InitializeAsync and DisposeAsync start and
		/// stop one host per test.
		/// </summary>
		private IHost _host;
		private Uri _address;

		public async Task InitializeAsync()
		{
			// Port 1 on loopback has nothing listening, so every call the gateway makes to its
			// management server fails.
			_host = await StartAsync(new Uri("http://127.0.0.1:1/"), s => { });
			_address = Address(_host);
		}

		private static async Task<IHost> StartAsync(Uri managementServer, Action<IServiceCollection> services)
		{
			// Points the reverse proxy's management-server destination at the given address.
			// Turning off the HTTPS redirect lets the plain-http client reach the controllers, and
			// CORS is turned off as well.
			var settings = new Dictionary<string, string>
			{
				["ReverseProxy:Clusters:managementserver:Destinations:hostname:Address"] = managementServer.ToString(),
				["ApiGateway:UseHttpsRedirect"] = "false",
				["CORS:Enabled"] = "false"
			};
			// The in-memory collection is added after Program's own sources, so its keys override
			// theirs.
			var host = Program.CreateHostBuilder(Array.Empty<string>())
				.ConfigureAppConfiguration((_, c) => c.AddInMemoryCollection(settings))
				.ConfigureWebHost(w => w.UseUrls("http://127.0.0.1:0").ConfigureServices(s =>
				{
					s.AddSingleton<IGatewayServiceOemResource, Branding>();
					// SessionHandler is built by hand so that LoggedInEnvironment and a
					// ManualDrarivelTokenCacheFactory replace the defaults; its other dependencies
					// still come from the container.
					s.AddSingleton<ISessionHandler>(x => new SessionHandler(x.GetRequiredService<VideoOS.WebRTC.Helpers.IConfigurationProvider>(),
						x.GetRequiredService<ISIPSorcerySourceFactory>(), x.GetRequiredService<ICodecCache>(), x.GetRequiredService<ILoggerFactory>(),
						new LoggedInEnvironment(), new ManualDrarivelTokenCacheFactory()));
					// Runs after the registrations above, so a test's own registration of a
					// service type is the one GetRequiredService resolves.
					services(s);
				}))
				.Build();
			// After this the server has bound its port, which Address needs.
			await host.StartAsync();
			return host;
		}

		private static Uri Address(IHost host) =>
			new Uri(host.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First());

		public async Task DisposeAsync()
		{
			await _host.StopAsync();
			_host.Dispose();
		}

		[Fact]
		public async Task ACameraCommandWithoutABearerTokenIsRefusedByTheControllersOwnCheck()
		{
			using var client = new HttpClient { BaseAddress = _address };
			// Random camera and PTZ ids: the expected 401 must come from the token check, before
			// any lookup.
			var url = "/REST/v1/Internal/CameraCommands/PtzPresets?cameraId=" + Guid.NewGuid() + "&ptzId=" + Guid.NewGuid() + "&task=goto";

			var withoutToken = await client.PostAsync(url, null);
			var request = new HttpRequestMessage(HttpMethod.Post, url);
			// An Authorization header of a scheme other than Bearer, which must be refused like a
			// missing one.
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
			// Keeps the status code of the refused handshake, so it can be read after ConnectAsync
			// throws.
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

			// A camera the user cannot see gives 400, with the handler's message naming the camera
			// id.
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
			// Only the "chat" sub-protocol is offered, which the signaling socket refuses with
			// 426, as checked below.
			otherProtocol.Options.AddSubProtocol("chat");
			await Assert.ThrowsAsync<WebSocketException>(() => otherProtocol.ConnectAsync(uri, CancellationToken.None));

			using var onvif = new ClientWebSocket();
			onvif.Options.AddSubProtocol("webrtc.onvif.org");
			await onvif.ConnectAsync(uri, CancellationToken.None);
			var camera = Guid.NewGuid();
			// A JSON-RPC connect with id "7" for a random camera; the user's token travels inside
			// params rather than as a header.
			var connect = "{\"jsonrpc\":\"2.0\",\"method\":\"connect\",\"id\":\"7\",\"params\":{\"peer\":\"" + camera
				+ "\",\"includeAudio\":false,\"authorization\":\"" + GatewaySessionTests.Token("user", "3") + "\"}}";
			await onvif.SendAsync(System.Text.Encoding.UTF8.GetBytes(connect), WebSocketMessageType.Text, true, CancellationToken.None);
			var buffer = new byte[8192];
			// The reply is read with one ReceiveAsync of up to 8192 bytes and parsed as a single
			// JSON document.
			var received = await onvif.ReceiveAsync(buffer, CancellationToken.None);
			var reply = System.Text.Json.JsonDocument.Parse(System.Text.Encoding.UTF8.GetString(buffer, 0, received.Count)).RootElement;

			Assert.Equal((HttpStatusCode)426, otherProtocol.HttpStatusCode);
			Assert.Equal("webrtc.onvif.org", onvif.SubProtocol);
			Assert.Equal("7", reply.GetProperty("id").GetString());
			// The session error is returned as a JSON-RPC error on the open socket, with the same
			// id and the handler's message prefixed.
			Assert.Equal("Error initiating session: Could not find device with id: " + camera, reply.GetProperty("error").GetProperty("message").GetString());
		}

		/// <summary>The gateway's own token, as its token provider hands it out once registered.</summary>
		private class RegisteredGateway : IVmsTokenProvider
		{
			public Task Start() => Task.CompletedTask;
			/// <summary>
			/// An unsigned token with issuer "idp", audience "managementserver" and a name claim,
			/// returned at once whether or not initialization was requested.
			/// </summary>
			public Task<JwtSecurityToken> GetTokenAsync(bool waitForInitialization) =>
				Task.FromResult(new JwtSecurityToken("idp", "managementserver", new[] { new Claim("name", "gateway") }));
			public ITokenCache GetTokenCache() => null;
			public ValueTask DisposeAsync() => ValueTask.CompletedTask;
		}

		[Fact]
		public async Task AnEventsWebSocketWithATokenIsRelayedToTheEventServerThatTheManagementServerNames()
		{
			// The event server's events socket: it echoes each message and keeps the handshake's token.
			var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			using var eventServer = new HttpListener();
			// The prefix includes the path, so this listener takes only /ws/events/v1/ requests.
			eventServer.Prefixes.Add("http://127.0.0.1:" + port + "/ws/events/v1/");
			eventServer.Start();
			// Written by the echo task and read only after awaiting it below.
			string seenToken = null;
			var echo = Task.Run(async () =>
			{
				var context = await eventServer.GetContextAsync();
				seenToken = context.Request.Headers["Authorization"];
				var socket = (await context.AcceptWebSocketAsync(null)).WebSocket;
				var buffer = new byte[1024];
				var message = await socket.ReceiveAsync(buffer, CancellationToken.None);
				var reply = System.Text.Encoding.UTF8.GetBytes("echo:" + System.Text.Encoding.UTF8.GetString(buffer, 0, message.Count));
				// One receive and one echo, after which the task ends.
				await socket.SendAsync(reply, WebSocketMessageType.Text, true, CancellationToken.None);
			});
			// Registered one port below its REST and WebSocket port.
			using var managementServer = new ManagementServerStub
			{
				ServicesXml = ManagementServerStub.Service(new Guid("08AB8F23-9AEF-4298-9CAA-F39259FE7CDA"), "http://127.0.0.1:" + (port - 1) + "/")
			};
			// RegisteredGateway gives the gateway a token of its own, so it can ask the stub for
			// the event server, which it could not do in the test above.
			using var host = await StartAsync(managementServer.Address, s => s.AddSingleton<IVmsTokenProvider, RegisteredGateway>());
			var uri = new UriBuilder(Address(host)) { Scheme = "ws", Path = "/ws/events/v1" }.Uri;
			var token = "Bearer " + GatewaySessionTests.Token("user", "4");

			using var client = new ClientWebSocket();
			client.Options.SetRequestHeader("Authorization", token);
			// Caps the connect, the receive, the wait for the echo task and the close at 20
			// seconds in total.
			using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(20));
			await client.ConnectAsync(uri, timeout.Token);
			await client.SendAsync(System.Text.Encoding.UTF8.GetBytes("{\"command\":\"startSession\"}"), WebSocketMessageType.Text, true, CancellationToken.None);
			var received = new byte[1024];
			var answer = await client.ReceiveAsync(received, timeout.Token);
			// Waiting for the echo task guarantees seenToken has been set before it is asserted.
			await echo.WaitAsync(timeout.Token);
			await client.CloseAsync(WebSocketCloseStatus.NormalClosure, null, timeout.Token);
			await host.StopAsync();

			// The gateway forwards the client's Authorization header to the event server
			// unchanged.
			Assert.Equal(token, seenToken);
			// The message went through the gateway to the event server and the echo came back
			// through it.
			Assert.Equal("echo:{\"command\":\"startSession\"}", System.Text.Encoding.UTF8.GetString(received, 0, answer.Count));
		}
	}
}
