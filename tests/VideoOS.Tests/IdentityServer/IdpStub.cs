/*
 * Runs a token endpoint on a free loopback port for the tests. The constructor starts an
 * HttpListener and queues one asynchronous accept. Each callback queues the next accept before it
 * answers, so exactly one accept is pending at a time. Every request, on any path, increments a
 * shared counter and stores its body. The reply is JSON holding a fresh token, token_type Bearer,
 * and expires_in taken from Lifetime. Dispose closes the listener, which makes the pending accept
 * fail and ends the chain.
 */
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Net;
using System.Net.Sockets;
using System.Security.Claims;
using System.Text;
using System.Threading;

namespace VideoOS.Tests.IdentityServer
{
    /// <summary>
    /// A token endpoint on 127.0.0.1 for the tests: each POST to /connect/token answers a new
    /// unsigned JWT for "tester" that expires after <see cref="Lifetime"/>.
    /// </summary>
    internal sealed class IdpStub : IDisposable
    {
        /// <summary>
        /// Owned by the stub and closed only in Dispose.
        /// </summary>
        private readonly HttpListener _listener = new HttpListener();
        /// <summary>
        /// Incremented on listener callback threads with Interlocked and read through Volatile, so
        /// a test polling from its own thread sees the current count.
        /// </summary>
        private int _requests;

        public IdpStub()
        {
            // Uri.ToString keeps the trailing slash, which an HttpListener prefix must end with.
            Address = new Uri("http://127.0.0.1:" + FreePort() + "/");
            _listener.Prefixes.Add(Address.ToString());
            _listener.Start();
            // Only this first accept is queued here; OnRequest queues each later one.
            _listener.BeginGetContext(OnRequest, null);
        }

        public Uri Address { get; }

        /// <summary>
        /// Read on every request, so a change affects only tokens issued after it.
        /// </summary>
        public TimeSpan Lifetime { get; set; } = TimeSpan.FromHours(1);

        public int Requests => Volatile.Read(ref _requests);

        /// <summary>The form body of the latest request.</summary>
        public string LastRequest { get; private set; }

        /// <summary>
        /// Binding to port 0 makes the OS pick an unused loopback port; stopping the listener
        /// releases it for the caller to bind.
        /// </summary>
        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private void OnRequest(IAsyncResult result)
        {
            HttpListenerContext context;
            try
            {
                context = _listener.EndGetContext(result);
                // Queuing the next accept before handling this request lets a second request be
                // accepted while this one is answered.
                _listener.BeginGetContext(OnRequest, null);
            }
            catch (Exception)
            {
                // Any exception here, not only closing, ends accepting for good, because no
                // further accept is queued.
                return; // stopped
            }

            // With concurrent requests, the body kept is the one whose read finished last.
            LastRequest = new System.IO.StreamReader(context.Request.InputStream).ReadToEnd();
            // The count becomes the jti claim, so tokens issued in the same second still differ;
            // the third request gets jti "3".
            int count = Interlocked.Increment(ref _requests);
            var now = DateTime.UtcNow;
            // Backdating notBefore by a minute keeps the token valid for a reader whose clock runs
            // slightly behind.
            var token = new JwtSecurityToken("idp", "managementserver",
                new[] { new Claim("name", "tester"), new Claim("jti", count.ToString()) },
                now.AddMinutes(-1), now + Lifetime);
            // expires_in is truncated to whole seconds: a 1.5 s lifetime gives 1.
            string json = "{\"access_token\":\"" + new JwtSecurityTokenHandler().WriteToken(token) +
                          "\",\"token_type\":\"Bearer\",\"expires_in\":" + (int)Lifetime.TotalSeconds + "}";
            byte[] body = Encoding.UTF8.GetBytes(json);
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
