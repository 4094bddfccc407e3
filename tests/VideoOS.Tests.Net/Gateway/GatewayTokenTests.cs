/*
 * Runs VmsTokenProvider and VmsAddressResolver against a ManagementServerStub on loopback. Both
 * are built, as in Provider and Resolver, from an in-memory configuration holding only the
 * management server address and the client registration id. The provider finds the identity
 * provider through the stub's well-known uris and takes its client secret from files in a fresh
 * temporary folder, read through PlainFileSecretProvider. It also watches that folder for a
 * temporary secret written later. The tests drive it by writing such files and by setting the
 * client id and secret the stub expects. The resolver tests feed the stub a service list and check
 * the addresses and HTTP statuses that come back.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IdentityModel.Tokens.Jwt;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.AccessControl;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using VideoOS.Common.Crypto;
using VideoOS.Common.EnvironmentServices.Web;
using VideoOS.GatewayService.Common.Token;
using VideoOS.IdentityServer.Common.Exceptions;
using Xunit;

namespace VideoOS.Tests.Gateway
{
	public class GatewayTokenTests
	{
		/// <summary>
		/// Braced GUID form. The stub's token echoes it back as client_id, which the first test
		/// compares against.
		/// </summary>
		private const string RegistrationId = "{6f0c2e1a-3b57-4d7e-9a42-0c1d2e3f4a5b}";

		[Fact]
		public async Task TokenProviderFindsTheIdpThroughTheManagementServerAndHandsOutTokensOnceTheRegistrationSecretArrives()
		{
			// With UrisFailures at 1, the first well-known uris answer names no identity provider,
			// which forces one retry.
			using var server = new ManagementServerStub { UrisFailures = 1, ClientId = RegistrationId, Secret = "gateway-secret" };
			var folder = Directory.CreateTempSubdirectory().FullName;
			var secrets = new PlainFileSecretProvider(folder);
			await using var provider = Provider(Configuration(server.Address, RegistrationId), secrets, folder);

			await provider.Start();

			// Not registered yet; the management server named no identity provider at first, so
			// the address was asked for again.
			var refused = await Assert.ThrowsAsync<VmsTokenProviderException>(() => provider.GetTokenAsync(true));
			Assert.Equal("IDP secret is invalid. Registration of API Gateway may be required", refused.Message);
			// Two requests are expected: the answer without an identity provider, then the retry
			// that named one.
			Assert.Equal(2, server.Requests.Count(r => r.StartsWith("GET /managementserver/.Well-known/uris")));

			// The registration writes the temporary secret, which the provider's watcher picks up.
			new SecretHandler(secrets).WriteSecret(Encoding.UTF8.GetBytes("gateway-secret"));
			JwtSecurityToken token = null;
			var watch = Stopwatch.StartNew();
			// The watcher reacts asynchronously, so the token is retried every 100 ms for up to 20
			// s. Every attempt before the secret is picked up throws VmsTokenProviderException.
			while (token == null && watch.Elapsed < TimeSpan.FromSeconds(20))
			{
				try
				{
					token = await provider.GetTokenAsync(true);
				}
				catch (VmsTokenProviderException)
				{
					await Task.Delay(100);
				}
			}

			Assert.NotNull(token);
			// The token is the one the stub issued for the configured registration id.
			Assert.Equal(RegistrationId, token.Claims.First(c => c.Type == "client_id").Value);
			Assert.Contains(server.Requests, r => r.StartsWith("POST /IDP/connect/token"));
			// After pickup, idp.tmp is gone and the secret sits in idp.sec as plain text, because
			// PlainFileSecretProvider does not encrypt.
			Assert.False(File.Exists(Path.Combine(folder, "idp.tmp")));
			Assert.Equal("gateway-secret", File.ReadAllText(Path.Combine(folder, "idp.sec")));
		}

		[Fact]
		public async Task AnIdpThatRefusesTheStoredSecretGivesTheProvidersNotAuthorizedError()
		{
			using var server = new ManagementServerStub { ClientId = RegistrationId, Secret = "gateway-secret" };
			var folder = Directory.CreateTempSubdirectory().FullName;
			// A stale permanent secret is written directly, so the stub's token endpoint answers
			// it with invalid_client and HTTP 400.
			File.WriteAllText(Path.Combine(folder, "idp.sec"), "an-old-secret");
			var log = new ListLogger();
			await using var provider = Provider(Configuration(server.Address, RegistrationId), new PlainFileSecretProvider(folder), folder, log);

			// The start validates the secret with a first token request and logs its refusal.
			await provider.Start();

			// The logged line must contain both the provider's exception with its message and the
			// UnauthorizedException type name.
			Assert.Contains(log.Lines, l => l.Contains("GetToken failed with exception:" + typeof(VmsTokenProviderException).FullName +
				": Failed to get a token from the authorization server. API Gatway is not authorized") &&
				l.Contains(typeof(UnauthorizedException).FullName));
		}

		[Fact]
		public async Task ClientRegistrationIdIsReadAsConfiguredAndAnEmptyOrMalformedIdGivesNone()
		{
			var folder = Directory.CreateTempSubdirectory().FullName;
			// Each read builds a provider with a null management server address, since only the
			// configured id is read.
			async Task<string> Read(string value)
			{
				await using var provider = Provider(Configuration(null, value), new PlainFileSecretProvider(folder), folder);
				return await provider.GetClientRegistrationId();
			}

			Assert.Equal(RegistrationId, await Read(RegistrationId));
			// Guid.Empty and a string that does not parse as a GUID both give null.
			Assert.Null(await Read(Guid.Empty.ToString()));
			Assert.Null(await Read("not-a-guid"));
		}

		[Fact]
		public async Task EventServerIsReachedOnThePortAboveItsRegistrationOverRestAndWebSockets()
		{
			using var server = new ManagementServerStub
			{
				ServicesXml = ManagementServerStub.Service(Guid.NewGuid(), "http://127.0.0.1:7563/") +
							  ManagementServerStub.Service(new Guid("08AB8F23-9AEF-4298-9CAA-F39259FE7CDA"), "http://127.0.0.1:22331/")
			};
			using var resolver = Resolver(server.Address);
			var token = IdentityToken();

			// The expected port is the registered 22331 plus one, 22332. The WebSocket address
			// keeps that host and port, switches the scheme to ws and appends /ws/events/v1.
			Assert.Equal(new Uri("http://127.0.0.1:22332/"), await resolver.ResolveEventServerAddressAsync(token, CancellationToken.None));
			Assert.Equal(new Uri("ws://127.0.0.1:22332/ws/events/v1"), await resolver.ResolveEventServerWebSocketAddressAsync(token, CancellationToken.None));
			// The service list is fetched by a POST to the OAuth service registration endpoint,
			// sending the identity token's raw JWT as Bearer.
			Assert.Contains("POST /ManagementServer/ServiceRegistrationServiceOAuth.svc Bearer " + token.RawData, server.Requests);
		}

		[Fact]
		public async Task EventServerAddressFailuresCarryTheirHttpStatus()
		{
			// Only a service of random type is listed, so no event server is registered.
			using var server = new ManagementServerStub { ServicesXml = ManagementServerStub.Service(Guid.NewGuid(), "http://127.0.0.1:7563/") };
			using var resolver = Resolver(server.Address);
			var notInstalled = await Assert.ThrowsAsync<HttpResponseException>(() => resolver.ResolveEventServerAddressAsync(IdentityToken(), CancellationToken.None));
			// A missing registration maps to 502 Bad Gateway.
			Assert.Equal(HttpStatusCode.BadGateway, notInstalled.HttpStatusCode);

			// Port 1 on loopback has no listener, so the request itself fails.
			using var closed = Resolver(new Uri("http://127.0.0.1:1/"));
			var unavailable = await Assert.ThrowsAsync<HttpResponseException>(() => closed.ResolveEventServerAddressAsync(IdentityToken(), CancellationToken.None));
			// An unreachable management server maps to 503 Service Unavailable.
			Assert.Equal(HttpStatusCode.ServiceUnavailable, unavailable.HttpStatusCode);
		}

		/// <summary>
		/// Uses the keys the gateway reads. A null URI leaves the address key null.
		/// </summary>
		private static IConfiguration Configuration(Uri managementServer, string registrationId) =>
			new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
			{
				["ReverseProxy:Clusters:managementserver:Destinations:hostname:Address"] = managementServer?.ToString(),
				["ClientRegistration:RegistrationId"] = registrationId
			}).Build();

		private static VmsAddressResolver Resolver(Uri managementServer) =>
			new VmsAddressResolver(NullLogger<VmsAddressResolver>.Instance, Configuration(managementServer, null), new HttpClientFactory());

		// As the gateway's Startup joins them, with the secret folder given by the test.
		private static VmsTokenProvider Provider(IConfiguration configuration, ISecretProvider secrets, string folder, ILogger<VmsTokenProvider> log = null) =>
			new VmsTokenProvider(configuration, new SecretHandlerCheckExt(secrets), new Folder(folder), new TokenCacheFactory(),
				new VmsAddressResolver(NullLogger<VmsAddressResolver>.Instance, configuration, new HttpClientFactory()),
				new VideoOS.Common.EnvironmentServices.FileSystemWatcher(), log ?? NullLogger<VmsTokenProvider>.Instance);

		/// <summary>
		/// Has no signing credentials. It is written and read back so that RawData holds the
		/// compact form the resolver sends as Bearer.
		/// </summary>
		private static JwtSecurityToken IdentityToken()
		{
			var handler = new JwtSecurityTokenHandler();
			return handler.ReadJwtToken(handler.WriteToken(new JwtSecurityToken("idp", "managementserver", new[] { new Claim("name", "gateway") })));
		}

		/// <summary>
		/// Keeps every formatted message in a concurrent queue, whatever thread logs it, so the
		/// test can search them after Start returns.
		/// </summary>
		private sealed class ListLogger : ILogger<VmsTokenProvider>
		{
			public ConcurrentQueue<string> Lines { get; } = new ConcurrentQueue<string>();

			public IDisposable BeginScope<TState>(TState state) => null;

			public bool IsEnabled(LogLevel logLevel) => true;

			public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter) =>
				Lines.Enqueue(formatter(state, exception));
		}

		/// <summary>
		/// Points the provider's data location at the test's temporary folder.
		/// </summary>
		private sealed class Folder : IDataLocation
		{
			public Folder(string path) => AbsolutePath = path;

			public string AbsolutePath { get; }
		}

		/// <summary>
		/// The secret files of <see cref="FileSecretProvider"/>, unencrypted: DPAPI
		/// (ProtectedData), which it encrypts them with, exists in .NET only on Windows.
		/// </summary>
		private sealed class PlainFileSecretProvider : ISecretProvider
		{
			private readonly FileSecretProvider _files;

			/// <summary>
			/// idp.tmp holds a secret waiting for pickup and idp.sec holds the permanent one, as
			/// the first test's file checks show.
			/// </summary>
			public PlainFileSecretProvider(string folder) => _files = new FileSecretProvider(folder, "idp.tmp", "idp.sec");

			public byte[] ReadSecret() => _files.ReadSecret();
			public byte[] ReadTempSecret() => _files.ReadTempSecret();
			public void WriteSecret(byte[] secret) => _files.WriteSecret(secret);
			public void WriteSecret(byte[] secret, FileSystemAccessRule rule) => _files.WriteSecret(secret, rule);
			public void DeletePermSecret() => _files.DeletePermSecret();
			public void WriteTempSecret(byte[] secret) => _files.WriteTempSecret(secret);
			public void WriteTempSecret(byte[] secret, FileSystemAccessRule rule) => _files.WriteTempSecret(secret, rule);
			public void DeleteTempSecret() => _files.DeleteTempSecret();
			/// <summary>
			/// Decrypt and encrypt return their input unchanged, so the files hold plain bytes that
			/// the tests write and read with File methods.
			/// </summary>
			public byte[] DecryptSecret(byte[] secret, DataProtectionScope scope) => secret;
			public byte[] EncryptSecret(byte[] secret, DataProtectionScope scope) => secret;
		}
	}
}
