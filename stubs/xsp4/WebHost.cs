// Stand-in for xsp4 (Mono's ASP.NET host, which does not start under Mono 6.8 here): System.Web's own
// hosting (ApplicationHost, HttpRuntime) over an HttpListener, for one web application folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace Mono.WebServer
{
    public class WebHost : MarshalByRefObject
    {
        /// <summary>
        /// xsp4's form: --port N --root folder (defaults 9000 and the current folder). System.Web loads
        /// this class in the application's domain, so this assembly must stand in the folder's bin/.
        /// </summary>
        public static void Main(string[] args)
        {
            int port = 9000;
            string root = ".";
            // Only --port and --root are read here; xsp4's other options, such as --address or
            // --applications, are skipped. A flag in last position, with no value after it, is
            // ignored, and a port that is not a number makes int.Parse throw.
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--port") port = int.Parse(args[++i]);
                else if (args[i] == "--root") root = args[++i];
            }
            root = Path.GetFullPath(root);
            var host = (WebHost)ApplicationHost.CreateApplicationHost(typeof(WebHost), "/", root);
            host.Run(port, root);
        }

        public override object InitializeLifetimeService() { return null; }

        public void Run(int port, string root)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add("http://*:" + port + "/");
            listener.Start();
            Console.WriteLine("Listening on port " + port + ", root " + root);
            // There is no stop path: the loop runs until the process ends, whereas xsp4 by default
            // stops when Return is pressed.
            while (true)
            {
                var context = listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    try { HttpRuntime.ProcessRequest(new ListenerWorkerRequest(context, root)); }
                    catch (Exception e) { Console.WriteLine(e); try { context.Response.Abort(); } catch { } }
                });
            }
        }
    }

    class ListenerWorkerRequest : HttpWorkerRequest
    {
        private readonly HttpListenerContext _context;
        private readonly string _root;
        private byte[] _body;

        public ListenerWorkerRequest(HttpListenerContext context, string root)
        {
            _context = context;
            _root = root;
            using (var ms = new MemoryStream())
            {
                context.Request.InputStream.CopyTo(ms);
                _body = ms.ToArray();
            }
        }

        public override string GetUriPath() { return _context.Request.Url.AbsolutePath; }
        public override string GetQueryString() { var q = _context.Request.Url.Query; return q.Length > 0 ? q.Substring(1) : string.Empty; }
        public override string GetRawUrl() { return _context.Request.RawUrl; }
        public override string GetHttpVerbName() { return _context.Request.HttpMethod; }
        public override string GetHttpVersion() { return "HTTP/" + _context.Request.ProtocolVersion; }
        public override string GetRemoteAddress() { return _context.Request.RemoteEndPoint.Address.ToString(); }
        public override int GetRemotePort() { return _context.Request.RemoteEndPoint.Port; }
        public override string GetLocalAddress() { return _context.Request.LocalEndPoint.Address.ToString(); }
        public override int GetLocalPort() { return _context.Request.LocalEndPoint.Port; }
        public override string GetServerName() { return _context.Request.Url.Host; }
        public override string GetAppPath() { return "/"; }
        public override string GetAppPathTranslated() { return _root + Path.DirectorySeparatorChar; }
        public override string GetFilePath() { return GetUriPath(); }
        public override string GetFilePathTranslated() { return MapPath(GetUriPath()); }
        public override string GetPathInfo() { return string.Empty; }
        public override string MapPath(string virtualPath) { return Path.Combine(_root, virtualPath.TrimStart('/').Replace('/', Path.DirectorySeparatorChar)); }
        public override string GetKnownRequestHeader(int index) { return _context.Request.Headers[GetKnownRequestHeaderName(index)]; }
        public override string GetUnknownRequestHeader(string name) { return _context.Request.Headers[name]; }
        public override string[][] GetUnknownRequestHeaders()
        {
            var headers = new List<string[]>();
            foreach (string key in _context.Request.Headers.AllKeys)
                if (GetKnownRequestHeaderIndex(key) < 0)
                    headers.Add(new[] { key, _context.Request.Headers[key] });
            return headers.ToArray();
        }
        public override byte[] GetPreloadedEntityBody() { return _body; }
        public override bool IsEntireEntityBodyIsPreloaded() { return true; }
        public override int GetPreloadedEntityBodyLength() { return _body.Length; }
        public override int GetTotalEntityBodyLength() { return _body.Length; }
        /// <summary>
        /// Always returns 0, because the constructor already read the whole body into _body and
        /// IsEntireEntityBodyIsPreloaded reports it as fully preloaded.
        /// </summary>
        public override int ReadEntityBody(byte[] buffer, int size) { return 0; }
        public override void SendStatus(int statusCode, string statusDescription) { _context.Response.StatusCode = statusCode; _context.Response.StatusDescription = statusDescription; }
        public override void SendKnownResponseHeader(int index, string value) { SendUnknownResponseHeader(GetKnownResponseHeaderName(index), value); }
        public override void SendUnknownResponseHeader(string name, string value)
        {
            if (string.Equals(name, "Content-Length", StringComparison.OrdinalIgnoreCase)) { _context.Response.ContentLength64 = long.Parse(value); return; }
            if (string.Equals(name, "Content-Type", StringComparison.OrdinalIgnoreCase)) { _context.Response.ContentType = value; return; }
            if (string.Equals(name, "Transfer-Encoding", StringComparison.OrdinalIgnoreCase) || string.Equals(name, "Connection", StringComparison.OrdinalIgnoreCase)) return;
            _context.Response.AddHeader(name, value);
        }
        public override void SendResponseFromMemory(byte[] data, int length) { _context.Response.OutputStream.Write(data, 0, length); }
        public override void SendResponseFromFile(string filename, long offset, long length)
        {
            using (var f = File.OpenRead(filename)) { f.Seek(offset, SeekOrigin.Begin); var b = new byte[length]; int n = f.Read(b, 0, b.Length); SendResponseFromMemory(b, n); }
        }
        /// <summary>
        /// Sending a file by handle is refused with NotSupportedException; only the file-name
        /// overload above writes a response.
        /// </summary>
        public override void SendResponseFromFile(IntPtr handle, long offset, long length) { throw new NotSupportedException(); }
        public override void FlushResponse(bool finalFlush) { _context.Response.OutputStream.Flush(); }
        public override void EndOfRequest() { _context.Response.OutputStream.Close(); _context.Response.Close(); }
    }
}
