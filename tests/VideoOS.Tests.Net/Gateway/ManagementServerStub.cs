/*
 * Serves fake management-server and identity-provider answers through HttpListener on a free
 * loopback port. For each request, OnRequest logs the method, path and Authorization header into
 * Requests, picks an answer by the lower-cased path, and writes it with an explicit length. The
 * public properties are read on each request, and UrisFailures counts down as answers go out.
 * Tests therefore set them in the object initializer before the first call.
 */
using System;
using System.Collections.Concurrent;
using System.IdentityModel.Tokens.Jwt;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Claims;
using System.Text;

namespace VideoOS.Tests.Gateway
{
	/// <summary>
	/// The management server and identity provider of the gateway's tests, on 127.0.0.1: the
	/// well-known uris (after <see cref="UrisFailures"/> answers without an identity provider), the
	/// token endpoint under /IDP/ for <see cref="ClientId"/> and <see cref="Secret"/>, and the
	/// service registration service answering <see cref="ServicesXml"/>. Each request is logged.
	/// </summary>
	internal sealed class ManagementServerStub : IDisposable
	{
		private readonly HttpListener _listener = new HttpListener();

		public ManagementServerStub()
		{
			// A TcpListener on port 0 holds a free port only long enough to learn its number for
			// the HttpListener prefix.
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			Address = new Uri("http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/");
			probe.Stop();
			_listener.Prefixes.Add(Address.ToString());
			_listener.Start();
			// Starts accepting. Each callback arms the next accept before handling its own
			// request.
			_listener.BeginGetContext(OnRequest, null);
		}

		public Uri Address { get; }

		public int UrisFailures { get; set; }

		public string ClientId { get; set; }

		public string Secret { get; set; }

		public string ServicesXml { get; set; } = "";

		public ConcurrentQueue<string> Requests { get; } = new ConcurrentQueue<string>();

		private void OnRequest(IAsyncResult result)
		{
			HttpListenerContext context;
			try
			{
				context = _listener.EndGetContext(result);
				// Arming the next accept first keeps the listener taking requests while this one
				// is answered.
				_listener.BeginGetContext(OnRequest, null);
			}
			catch (Exception)
			{
				// EndGetContext throws once Dispose has closed the listener, which ends the accept
				// chain.
				return; // stopped
			}

			var request = context.Request;
			// A request without Authorization adds an empty string here, so its entry ends in a
			// space.
			Requests.Enqueue(request.HttpMethod + " " + request.Url.AbsolutePath + " " + request.Headers["Authorization"]);
			string body;
			context.Response.ContentType = "application/json";
			// The comparison is on the lower-cased path, so /ManagementServer/.Well-known/uris and
			// /IDP/connect/token, as clients send them, both match.
			var path = request.Url.AbsolutePath.ToLowerInvariant();
			if (path == "/managementserver/.well-known/uris")
			{
				// Post-decrement: with UrisFailures at 1, the first answer omits IdentityProvider
				// and the counter drops to 0. Every later answer names Address followed by IDP/.
				body = UrisFailures-- > 0 ? "{\"ProductVersion\":\"23.2\"}"
					: "{\"ProductVersion\":\"23.2\",\"IdentityProvider\":\"" + Address + "IDP/\"}";
			}
			else if (path == "/idp/connect/token")
			{
				// Client id and secret come URL-encoded in the Basic header, as OAuth has it.
				var basic = Convert.ToBase64String(Encoding.UTF8.GetBytes(Uri.EscapeDataString(ClientId) + ":" + Uri.EscapeDataString(Secret)));
				// The escaping shows with a braced client id: '{' and '}' are sent as %7B and %7D
				// before Base64.
				if (request.Headers["Authorization"] != "Basic " + basic)
				{
					// A rejected client gets OAuth's invalid_client error, which the provider
					// reports as not authorized.
					context.Response.StatusCode = 400;
					body = "{\"error\":\"invalid_client\"}";
				}
				else
				{
					var now = DateTime.UtcNow;
					// The token is unsigned, valid from one minute ago to one hour ahead, and
					// carries only client_id.
					var token = new JwtSecurityToken("idp", "managementserver", new[] { new Claim("client_id", ClientId) },
						now.AddMinutes(-1), now.AddHours(1));
					body = "{\"access_token\":\"" + new JwtSecurityTokenHandler().WriteToken(token) +
						   "\",\"token_type\":\"Bearer\",\"expires_in\":3600}";
				}
			}
			else
			{
				// Every other path, the service registration service among them, gets the SOAP
				// envelope around ServicesXml.
				context.Response.ContentType = "text/xml; charset=utf-8";
				body = "<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body>" +
					   "<GetServicesResponse xmlns=\"http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01\">" +
					   "<GetServicesResult xmlns:a=\"http://videoos.net/2/MeltaLioCSServiceRegistration\" " +
					   "xmlns:b=\"http://schemas.microsoft.com/2003/10/Serialization/Arrays\">" + ServicesXml +
					   "</GetServicesResult></GetServicesResponse></s:Body></s:Envelope>";
			}

			var bytes = Encoding.UTF8.GetBytes(body);
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}

		/// <summary>
		/// Builds one ServiceInfo entry in the a: and b: namespaces the envelope declares. Several
		/// entries are concatenated to form ServicesXml.
		/// </summary>
		public static string Service(Guid type, string uri) =>
			"<a:ServiceInfo><a:type>" + type + "</a:type><a:uri><b:string>" + uri + "</b:string></a:uri></a:ServiceInfo>";

		public void Dispose()
		{
			_listener.Close();
		}
	}
}
