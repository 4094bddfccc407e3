using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using VideoOS.Tests.IdentityServer;

namespace VideoOS.Tests.WebService
{
    /// <summary>
    /// A management server on 127.0.0.1 for the tests: a request to a path that the answers name
    /// gets that answer, inside a SOAP 1.1 envelope when the request is a SOAP call; any other path
    /// gets 404. Each request is kept as its path and query, Authorization header and body.
    /// </summary>
    internal sealed class ManagementServerResponder : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly IDictionary<string, string> _answers;

        public ManagementServerResponder(IDictionary<string, string> answers)
        {
            _answers = answers;
            Address = new Uri("http://127.0.0.1:" + IdpStub.FreePort() + "/");
            _listener.Prefixes.Add(Address.ToString());
            _listener.Start();
            _listener.BeginGetContext(OnRequest, null);
        }

        public Uri Address { get; }

        public ConcurrentQueue<string> Requests { get; } = new ConcurrentQueue<string>();

        private void OnRequest(IAsyncResult result)
        {
            HttpListenerContext context;
            try
            {
                context = _listener.EndGetContext(result);
                _listener.BeginGetContext(OnRequest, null);
            }
            catch (Exception)
            {
                return; // stopped
            }

            string path = context.Request.Url.AbsolutePath;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                Requests.Enqueue(context.Request.RawUrl + " " + context.Request.Headers["Authorization"] + " " + reader.ReadToEnd());
            }
            if (!_answers.TryGetValue(path, out string answer))
            {
                context.Response.StatusCode = 404;
                context.Response.Close();
                return;
            }
            if (context.Request.Headers["SOAPAction"] != null)
            {
                answer = "<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body>" + answer + "</s:Body></s:Envelope>";
            }
            byte[] body = Encoding.UTF8.GetBytes(answer);
            context.Response.ContentType = "text/xml; charset=utf-8";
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
