/*
 * Serves diagnostics pages over the recorder's web connection, for GET requests only.
 * HandleRequest validates the request line, parses the path, reads headers and any body, chooses
 * JSON or HTML from the Accept header, and dispatches to a page looked up by path in a dictionary
 * filled by the constructor. The index page lists every other registered page, reading the
 * dictionary through a callback so that pages registered later also appear. The transfer buffer
 * page asks a diagnostics provider for statistics as JSON, then either returns them or renders
 * them as a text table inside an embedded HTML template. HTTP errors raised during handling are
 * written back in the chosen format, and the connection is then signalled to close.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using VideoOS.Utilities.Formatting;
using VideoOS.Vms.Utilities.Diagnostics;

namespace VideoOS.Recorder.WebServer
{
    internal class DiagnosticsHttpRequestHandler : IRequestHandler
    {
        #region Fields

        /// <summary>
        /// The connection responses are written to, shared with the pages through ProcessRequest.
        /// </summary>
        private IWebConnection _connection;
        /// <summary>
        /// Source of the diagnostics provider repository used by the transfer buffer page.
        /// </summary>
        private IRecorderEnvironment _recorderEnvironment;

        /// <summary>
        /// Set by Stop and read by HandleRequest; volatile so the value is seen without locking. A
        /// request already in progress is not interrupted.
        /// </summary>
        private volatile bool _stopped;

        /// <summary>
        /// Paths are compared ignoring case, so /Diagnostics/INDEX.html matches; one page may be
        /// stored under several keys.
        /// </summary>
        private Dictionary<string, IDiagnosticsHtmlPage> _pages = new Dictionary<string, IDiagnosticsHtmlPage>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Upper bound for the body read buffer; smaller bodies get a buffer of exactly their
        /// length.
        /// </summary>
        private const int ContentReadBlockSize = 81920;

        #endregion

        #region Constructor

        public DiagnosticsHttpRequestHandler(IWebConnection connection, IRecorderEnvironment recorderEnvironment)
        {
            _connection = connection;
            _recorderEnvironment = recorderEnvironment;

            // The callback reads _pages at request time, so the index also lists pages registered
            // after it.
            var index = new IndexHtmlPage(() => _pages.Values);

            // Aliases so that the bare folder path, with or without a trailing slash, also serves
            // the index.
            _pages.Add("/diagnostics", index);
            _pages.Add("/diagnostics/", index);

            RegisterPage(index);
            RegisterPage(new TransferBufferHtmlPage(_recorderEnvironment));
        }

        #endregion

        // For testing purpose
        internal void RegisterPage(IDiagnosticsHtmlPage page)
        {
            // Dictionary.Add throws ArgumentException when the path is already present (ignoring
            // case), so each page path must be unique.
            _pages.Add(page.Path, page);
        }

        #region IRequestHandler Members

        public void HandleRequest(IWebRequestReader requestReader)
        {
            if (requestReader == null)
                throw new ArgumentNullException("requestReader");
            if (_stopped)
                throw new InvalidOperationException("Request handler has been stopped");

            // Forced before any parsing, so error responses below are also sent on a kept-alive
            // connection.
            _connection.ForceKeepAlive();

            // These defaults stay in effect if parsing fails before the Accept header is read, so
            // early errors are reported as HTML.
            ResponseType responseType = ResponseType.Html;
            string contentType = "text/html";

            try
            {
                // check HTTP request line
                string[] methodPathProtocol = requestReader.RequestLine.Split(new char[] { ' ' });

                // Splitting on single spaces means a doubled space or a space in the path yields
                // more than three parts and a 400.
                if (methodPathProtocol.Length != 3)
                    throw new WebHttpException(400, "Bad Request");

                // Ordinal comparison: only upper-case GET is accepted; any other method, including
                // "get", gets 405.
                if (!String.Equals("GET", methodPathProtocol[0], StringComparison.Ordinal))
                    throw new WebHttpException(405, WebConnection.ResolveHttpReasonPhrase(405));
                // Only HTTP/1.1 is accepted; HTTP/1.0 gets 505.
                if (!String.Equals("HTTP/1.1", methodPathProtocol[2], StringComparison.Ordinal))
                    throw new WebHttpException(505, WebConnection.ResolveHttpReasonPhrase(505));

                UriBuilder uri;
                try
                {
                    // Prefixing a fixed host makes the raw target an absolute URI so UriBuilder
                    // can separate the path; a query string goes to Query and is ignored by the
                    // lookup, so "/diagnostics/?x=1" finds the index.
                    uri = new UriBuilder("http://localhost" + methodPathProtocol[1]);
                }
                catch (UriFormatException)
                {
                    throw new WebHttpException(400, "Bad Request");
                }

                // check HTTP headers
                requestReader.ReadMessageHeaders();
                // Headers must be read before the 100-continue check and before the body, which
                // follows them on the wire.
                _connection.CheckAndWrite100Continue(requestReader.MessageHeaders);

                string accept = requestReader.MessageHeaders["accept"];
                // Exact ordinal match only: "Application/JSON" or "application/json, text/plain"
                // falls back to HTML.
                if (String.Equals("application/json", accept, StringComparison.Ordinal))
                {
                    responseType = ResponseType.Json;
                    contentType = "application/json";
                }
                else
                {
                    responseType = ResponseType.Html;
                    contentType = "text/html";
                }

                int contentLength = 0;
                // Reading the body consumes it from the connection before the response is written.
                byte[] requestContent = ReadContentData(requestReader, ref contentLength);

                if (_pages.TryGetValue(uri.Path, out IDiagnosticsHtmlPage page))
                {
                    page.ProcessRequest(responseType, contentType, requestContent, requestReader, _connection);
                }
                else
                {
                    throw new WebHttpException(404, "Not Found");
                }
            }
            catch (OutOfMemoryException)
            {
                // Out-of-memory is rethrown instead of being turned into a 400.
                throw;
            }
            catch (WebHttpException e)
            {
                // The status line uses the standard reason phrase, while the body uses the
                // exception's own message.
                string errPhrase = WebConnection.ResolveHttpReasonPhrase(e.HttpCode);

                string message;
                if(responseType == ResponseType.Json)
                {
                    // For example a 404 produces { "Error": 404, "Message": "Not Found" }.
                    message = "{ \"Error\": " + e.HttpCode.ToString(CultureInfo.InvariantCulture) + ", \"Message\": \"" + e.Message +"\" }";
                }
                else
                {
                    message = String.Format(CultureInfo.InvariantCulture,
                        "<html><head><title>Error {0}</title></head><body><h2>{0} - {1}</h2></body></html>", e.HttpCode, e.Message);
                }

                _connection.WriteHttpResult(e.HttpCode, errPhrase, contentType, message, false);
                _connection.SignalClose();
            }
            catch (Exception)
            {
                // Any other failure, such as a non-numeric Content-Length rejected by
                // Convert.ToInt32, is rethrown to the caller as a 400 instead of being written
                // here.
                throw new WebHttpException(400, "Bad Request");
            }
        }

        /// <summary>
        /// Returns null when there is no Content-Length header, an empty array for a length of
        /// zero, and otherwise exactly contentLength bytes, read in blocks.
        /// </summary>
        private static byte[] ReadContentData(IWebRequestReader requestReader, ref int contentLength)
        {
            byte[] content = null;
            if (requestReader.MessageHeaders.ContainsKey("Content-Length"))
            {
                contentLength = Convert.ToInt32(requestReader.MessageHeaders["Content-Length"], CultureInfo.InvariantCulture);

                if (contentLength < 0)
                    throw new WebHttpException(400, "Content-Length is not valid");

                if (contentLength > 0)
                {
                    // Example: a Content-Length of 200000 uses an 81920-byte buffer and needs at
                    // least three reads, of at most 81920, 81920 and 36160 bytes.
                    var buffer = new byte[Math.Min(contentLength, ContentReadBlockSize)];
                    using (var received = new MemoryStream(buffer.Length))
                    {
                        int totalBytesRead = 0;
                        do
                        {
                            // Never asks for more than the bytes still outstanding, so no data
                            // past this body is consumed.
                            int bytesRead = requestReader.ReadBytes(buffer, 0, Math.Min(buffer.Length, contentLength - totalBytesRead));

                            // A zero-byte read means the stream ended before the declared length;
                            // this is reported as 400.
                            if (bytesRead == 0)
                                throw new WebHttpException(400, "Content-Length is not valid");

                            received.Write(buffer, 0, bytesRead);
                            totalBytesRead += bytesRead;

                        } while (totalBytesRead < contentLength);

                        content = received.ToArray();
                    }
                }
                else
                {
                    content = new byte[0];
                }
            }

            return content;
        }

        public void Stop(bool waitForTermination)
        {
            // Only flags the handler; later HandleRequest calls throw InvalidOperationException.
            _stopped = true;
        }

        public void Close()
        {
        }

        public bool IsHandlerForDevice(Guid idDevice)
        {
            // Request handler is used for all devices belonging to this recorder. The device id is
            // not used for any selection
            return false;
        }

        #endregion

        #region Internal, support types
        internal enum ResponseType
        {
            Html,
            Json
        }

        /// <summary>
        /// A diagnostics page: Path is its dictionary key and link target, Name its link text and
        /// sort key in the index.
        /// </summary>
        internal interface IDiagnosticsHtmlPage
        {
            string Name { get;  }
            string Path { get; }

            void ProcessRequest(DiagnosticsHttpRequestHandler.ResponseType responseType, string contentType, byte[] requestContent, IWebRequestReader requestReader, IWebConnection connection);
        }

        internal sealed class IndexHtmlPage : IDiagnosticsHtmlPage
        {
            #region Properties

            public string Name { get; } = "Diagnostics pages";
            public string Path { get; } = "/diagnostics/index.html";

            #endregion

            #region Fields

            /// <summary>
            /// Invoked on each request, so the listing reflects the dictionary as it is at that
            /// moment.
            /// </summary>
            private Func<IEnumerable<IDiagnosticsHtmlPage>> _pagesFunc;
            #endregion

            #region Constructor

            public IndexHtmlPage(Func<IEnumerable<IDiagnosticsHtmlPage>> pagesFunc)
            {
                _pagesFunc = pagesFunc;
            }

            #endregion

            public void ProcessRequest(ResponseType responseType, string contentType, byte[] requestContent, IWebRequestReader requestReader, IWebConnection connection)
            {
                string content;
                if (responseType == ResponseType.Json)
                {
                    // Removes the index itself, which appears under three keys, and sorts the rest
                    // by name.
                    var pages = _pagesFunc.Invoke()
                        .Where(p => p != this)
                        .Select(p => new PageJson() { Name = p.Name, Path = p.Path })
                        .OrderBy(p => p.Name);

                    var pagesJson = new PagesJson() { Pages = pages.ToArray() };

                    // Serialized as {"Pages":[{"Name":...,"Path":...}]}, with property names as
                    // declared below.
                    content = JsonConvert.SerializeObject(pagesJson);
                }
                else
                {                    
                    var sb = new StringBuilder();

                    sb.AppendLine(@"<!DOCTYPE html>");
                    sb.AppendLine(@"<html lang=""en"" xmlns=""http://www.w3.org/1999/xhtml"">");
                    sb.AppendLine(@"  <head>");
                    sb.AppendLine(@"    <meta charset=""utf - 8"" />");
                    sb.AppendLine(@"    <title>Diagnostics pages</title>");
                    sb.AppendLine(@"  </head>");
                    sb.AppendLine(@"  <body>");
                    sb.AppendLine(@"    <h2>Diagnostics pages</h2>");

                    // Sorted first, then filtered; the index is skipped however many times it
                    // appears.
                    foreach (var page in _pagesFunc.Invoke().OrderBy(p => p.Name))
                    {
                        if (page != this)
                            sb.AppendLine(@"    <a href=""" + page.Path + @""">" + page.Name + @"</a><br/>");
                    }

                    sb.AppendLine(@"  </body>");
                    sb.AppendLine(@"</html>");

                    content = sb.ToString();
                }

                // Every index response is a 200, after which the connection is signalled to close.
                connection.WriteHttpResult(200, "OK", contentType, content, false);
                connection.SignalClose();
            }

            internal sealed class PagesJson
            {
                public PageJson[] Pages { get; set; }
            }
            internal sealed class PageJson
            {
                public string Name { get; set; }
                public string Path { get; set; }
            }
        }

        internal sealed class TransferBufferHtmlPage : IDiagnosticsHtmlPage
        {                       
            #region Properties
            /// <summary>
            /// Evaluated on first access, so the embedded resource is read at most once per
            /// process.
            /// </summary>
            static private string DiagnosticsHtmlTemplate { get { return diagnosticsHtmlTemplate.Value; } }
            public string Name { get; } = "Transfer buffer memory info";
            public string Path { get; } = "/diagnostics/transferbufferpool.html";
            #endregion

            #region Fields
            private IRecorderEnvironment _recorderEnvironment;
            /// <summary>
            /// Lazy&lt;T&gt; in its default mode runs the loader once even under concurrent access,
            /// and an exception thrown by it is cached and rethrown on later accesses.
            /// </summary>
            private static Lazy<string> diagnosticsHtmlTemplate = new Lazy<string>(() => {
                Stream stream = null;
                try
                {
                    // The overload with a type prefixes the resource name with that type's
                    // namespace.
                    stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(typeof(TransferBufferHtmlPage), "Diagnostics.html");
                    using (var reader = new StreamReader(stream))
                    {
                        // Nulling the local hands ownership to the reader, which disposes the
                        // stream; the finally block then disposes only when the reader was never
                        // created.
                        stream = null;
                        return reader.ReadToEnd();
                    }
                }
                finally
                {
                    if (stream != null)
                        stream.Dispose();
                }
            });
            #endregion

            #region Constructor

            public TransferBufferHtmlPage(IRecorderEnvironment recorderEnvironment)
            {
                _recorderEnvironment = recorderEnvironment;
            }

            #endregion

            public void ProcessRequest(ResponseType responseType, string contentType, byte[] requestContent, IWebRequestReader requestReader, IWebConnection connection)
            {
                // Looked up by name on each request; when none is registered, the 503 is caught by
                // HandleRequest and written back as an error response.
                var diagnosticsProvider = _recorderEnvironment.DiagnosticsProviderRepository.QueryProvider("InteropTransferBufferPool");
                if (diagnosticsProvider == null)
                {
                    throw new WebHttpException(503, "Service unavailable");
                }

                // The provider's JSON is returned unchanged for JSON requests and parsed into a
                // table only for HTML.
                var jsonContent = diagnosticsProvider.CollectStatistics();
                string content;
                if (responseType == ResponseType.Json)
                {
                    content = jsonContent;
                }
                else
                {
                    var textTable = ConvertJsonToTextTable(jsonContent);
                    // The template must contain the {TITLE} and {CONTENT} placeholders; the table
                    // text is inserted as-is.
                    content = DiagnosticsHtmlTemplate.Replace("{TITLE}", "VMS diagnostics - Transfer buffer pool").Replace("{CONTENT}", textTable);
                }

                connection.WriteHttpResult(200, "OK", contentType, content, false);
                connection.SignalClose();
            }


            /// <summary>
            /// Pools are grouped by block size in ascending order, and within each group sorted by
            /// name.
            /// </summary>
            private static string ConvertJsonToTextTable(string json)
            {
                var bufferPoolStats = JsonConvert.DeserializeObject<BufferStatsJson>(json);

                var sb = new StringBuilder();
                sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "Number of pools: {0}", bufferPoolStats.TransferBufferPools.Length));
                sb.AppendLine();
                // Fixed-width columns; the unnamed third column holds the capacity formatted as a
                // readable byte size.
                var headline = string.Format(CultureInfo.InvariantCulture, "{0,-45}   {1,10} {2,-8} {3,12}   {4,10} {5,10} {6,10}",
                    "Name", "Capacity", "", "Block size", "Total", "Available", "Used");
                sb.AppendLine(headline);
                foreach (var g in bufferPoolStats.TransferBufferPools.GroupBy(b => b.AllocSize).OrderBy(g => g.Key))
                {
                    foreach (var b in g.OrderBy(b => b.Name))
                    {
                        var count = b.AvailableBlocks + b.UsedBlocks;
                        // Integer arithmetic truncates: 1 used of 3 gives 33; a pool with no
                        // blocks shows 0 rather than dividing by zero.
                        var percent = count > 0 ? b.UsedBlocks * 100 / count : 0;
                        // Capacity in bytes is block size times total blocks, for example 4096 ×
                        // 10 = 40960.
                        var capacity = b.AllocSize * count;
                        var capacityString = "(" + StringFormatting.FormatByteSizeStringExact(capacity, CultureInfo.InvariantCulture) + ")";

                        var line = string.Format(CultureInfo.InvariantCulture, "{0,-45}   {1,10} {2,-8} {3,12}   {4,10} {5,10} {6,10} {7,4}%",
                            b.Name, capacity, capacityString, b.AllocSize, count, b.AvailableBlocks, b.UsedBlocks, percent);
                        sb.AppendLine(line);
                    }
                }
                return sb.ToString();
            }

            /// <summary>
            /// Shapes the provider's JSON is read into; the property names must match the keys in
            /// that JSON.
            /// </summary>
            internal sealed class BufferStatsJson
            {
                public BufferPoolJson[] TransferBufferPools { get; set; }
            }
            internal sealed class BufferPoolJson
            {
                public string Name { get; set; }
                public long AllocSize { get; set; }
                public int UsedBlocks { get; set; }
                public int AvailableBlocks { get; set; }
            }
        }
        #endregion
    }
}
