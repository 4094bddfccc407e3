using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.Remoting;
using System.Text;
using System.Web;
using VideoOS.Mobile.Http.FileSystem;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.Http;
using VideoOS.Mobile.Portable.Net;
using VideoOS.Mobile.Portable.Utilities;
using Math = System.Math;

namespace VideoOS.Mobile.Http
{
    /// <summary>
    /// Class for handling requests for files.
    /// This includes the web client files, plugins content, internal images, etc.
    /// </summary>
    public static class HttpFileHandler
    {
        #region Private fields and constants
        public static readonly CultureInfo CultureInfoEnUs = CultureInfo.CreateSpecificCulture("en-US");
        /// <summary>
        /// 5 days, which is sent as max-age=432000 for cached images.
        /// </summary>
        public static readonly TimeSpan ExpirationTimeout = new TimeSpan(5, 0, 0, 0);
        public static readonly string GmtString = " GMT";
        public static readonly string HttpDateFormat = "ddd, dd MMM yyyy HH:mm:ss";
        private static readonly Dictionary<string, string> _extensionToContentType = new Dictionary<string, string>
        {
            {".svg", "image/svg+xml"},
            {".png", "image/png"},
            {".htm", "text/html"},
            {".html", "text/html"},
            {".xml", "text/xml"},
            {".json", "text/json"},
            {".css", "text/css"},
            {".js", "text/javascript"},
            {".less", "text/plain"},
            {".ico", "image/x-icon"}

        };

        #endregion

        #region Public Static Methods
        /// <summary>
        /// Method for parsing a DateTime into a Http-date header as defined in RFC-2068.
        /// The DateTime is converted to Universal Time.
        /// </summary>
        /// <param name="dateTime">The DateTime to parse.</param>
        /// <returns></returns>
        public static string GetHttpDate(DateTime dateTime)
        {
            // The value is converted to UTC before formatting, so the fixed " GMT" suffix is
            // correct. For example 2:00 at +02:00 is written as 00:00:00 GMT.
            return dateTime.ToUniversalTime().ToString(HttpDateFormat, CultureInfoEnUs) + GmtString;
        }

        /// <summary>
        /// Method for requests for files. ContentTypes are guessed from the file extension.
        /// </summary>
        /// <param name="relativePath">The relative path of the resource to retrieve.</param>
        /// <param name="httpContext">The HttpListenerContext.</param>
        /// <param name="root">The file system root.</param>
        /// <returns>HttpStatuses requested status.</returns>
        public static HttpStatuses ProcessFileRequest(string relativePath, HttpListenerContext httpContext, IFolder root)
        {
            var status = HttpStatuses.OK;
            var request = httpContext.Request;
            var response = httpContext.Response;
            var splitPath = HttpServerHelper.SplitRelativePath(relativePath);
            var file = GetFileEntry(root, splitPath.ToList());
            // Entries marked NoDownload are answered as 404, the same as a missing file.
            if (file != null && file.NoDownload)
                file = null;
            if (file != null)
            {
                // A request that resolved to a folder index, or that differs from the file name,
                // is redirected to the file's own URL so that relative links resolve against the
                // file.
                if (splitPath.Count == 0 || splitPath.Last() != file.Name)
                {
                    var folderPath = splitPath.Count > 0 ? String.Join("/", splitPath) + "/" : String.Empty;
                    return HttpServerHelper.RedirectToAddress(httpContext, GetUrlFilePath(request, folderPath + file.Name));
                }

                var extension = Path.GetExtension(file.Name);
                if (extension != null)
                    extension = extension.ToLower();

                if (file.Download)
                {
                    string c = Path.GetFileName(file.Name);
                    if (c == null) 
                        c = Guid.NewGuid().ToString(); // should not happen...
                    string headerValue = HttpUtility.UrlPathEncode(c);
                    // Commas are percent-encoded as well, because UrlPathEncode leaves them and
                    // the header value would otherwise be ambiguous.
                    if (headerValue.Contains(","))
                    {
                        headerValue = headerValue.Replace(",", HttpUtility.UrlEncode(","));
                    }
                    response.AddHeaderExt("Content-Disposition", "attachment; filename*=UTF-8''" + headerValue);
                }

                if (!String.IsNullOrWhiteSpace(extension) && _extensionToContentType.ContainsKey(extension))
                {
                    response.ContentType = _extensionToContentType[extension];
                    response.AddHeaderExt("Cache-Control", "no-cache");
                    response.AddHeaderExt("X-Content-Type-Options", "nosniff");
                }

                // This runs after the generic headers, so images get caching headers as well as
                // the no-cache header added above.
                if (String.Equals(extension, ".png", StringComparison.OrdinalIgnoreCase) ||
                    String.Equals(extension, ".svg", StringComparison.OrdinalIgnoreCase))
                {
                    var now = DateTime.UtcNow;
                    response.AddHeaderExt("Cache-Control", "max-age=" + ExpirationTimeout.TotalSeconds);
                    response.AddHeaderExt("Date", GetHttpDate(now));
                    response.AddHeaderExt("Expires", GetHttpDate(now + ExpirationTimeout));
                    response.AddHeaderExt("Pragma", "cache");
                }

                long fileSize = file.Stream.Length, read = -1;
                int from = 0;
                long to = fileSize - 1;

                var rangeValues = request.Headers.GetValues("Range");
                if (rangeValues != null && rangeValues.Length > 0 && rangeValues[0] != null)
                {
                    // Only "bytes=from-to" or "bytes=from-" with a single range is honoured.
                    // Anything else falls back to a full 200 response.
                    string[] range = rangeValues[0].Replace("bytes=", "").Split(new char[] { '-' });
                    int rangeFrom;
                    long rangeTo = fileSize - 1;
                    if (range.Length == 2 &&
                        int.TryParse(range[0], out rangeFrom) &&
                        rangeFrom >= 0 && rangeFrom < fileSize &&
                        (range[1].Trim().Length == 0 || long.TryParse(range[1], out rangeTo)) &&
                        rangeTo >= rangeFrom)
                    {
                        // For example, "bytes=100-" on a 1000-byte file gives Content-Range bytes
                        // 100-999/1000 and a body of 900 bytes.
                        response.StatusCode = 206;

                        from = rangeFrom;
                        // An end beyond the file size is clamped to the last byte.
                        to = Math.Min(rangeTo, fileSize - 1);
                        response.Headers.Add("Content-Range", string.Format("bytes {0:d}-{1:d}/{2:d}", from, to, fileSize));
                    }
                }
                // For an empty file, to is -1 and read is 0, so no body is written.
                read = to - from + 1;
                response.ContentLength64 = read;

                file.Stream.Position = from;

                int bufferSize = BufferSizeDeterminer.GetBufferSize(file.Stream.Length);
                if (bufferSize > 0)
                {
                    var buffer = new byte[bufferSize];
                    var remaining = read;
                    int count;
                    // Stops early if the stream ends before the announced length, so the loop
                    // cannot spin forever.
                    while (remaining > 0 && (count = file.Stream.Read(buffer, 0, (int)Math.Min(buffer.Length, remaining))) > 0)
                    {
                        response.OutputStream.Write(buffer, 0, count);
                        remaining -= count;
                    }
                }
                // The output is closed here because the caller's status result is not written into
                // the body.
                response.OutputStream.Close();

                file.Stream.Close(); 
                file.Stream.Dispose();

                file.Dispose();
            }
            else
            {
                status = HttpStatuses.NotFound;
            }
            return status;
        }

        #endregion

        #region Private Static Methods

        /// <summary>
        /// Method for getting the file entry for a path.
        /// The path is a list of path parts that must be found in a recursive search from the root to the file.
        /// </summary>
        /// <param name="folder">The folder to use for a path part in the path.</param>
        /// <param name="path">The remaining part of the path to be matched.</param>
        /// <returns>The IFileEntry. Null if not found.</returns>
        private static IFile GetFileEntry(IFolder folder, List<String> path)
        {
            // Path parts are consumed from the front; an empty remainder means a folder was
            // reached and its Index file is returned.
            IFile fileEntry = null;
            try
            {
                if (path.Count > 0)
                {
                    var item = folder[path.First()];
                    path.RemoveAt(0);
                    if (item != null)
                    {
                        if (item.Type == Types.Folder)
                        {
                            fileEntry = GetFileEntry(item as IFolder, path);
                        }
                        else if ((item.Type == Types.File) && (path.Count == 0))
                        {
                            fileEntry = item as IFile;
                        }
                    }
                }
                else
                {
                    fileEntry = folder.Index;
                }

            }
            catch (Exception)
            {
            }
            return fileEntry;
        }

        /// <summary>
        /// Method for building an absolute URI to the file on the server. 
        /// The URI is fetched from the HttpListenerRequest received by the HttpServer.
        /// </summary>
        /// <param name="request">The HttpListenerRequest.</param>
        /// <param name="file">The file to create a URI for.</param>
        /// <returns>The URI to the file.</returns>
        private static string GetUrlFilePath(HttpListenerRequest request, String file)
        {
            var sb = new StringBuilder();

            var scheme = request.Url.Scheme + "://";

            sb.Append(scheme);
            // Uses the Host header sent by the client, so the redirect keeps the host and port the
            // client used.
            sb.Append(request.UserHostName);
            sb.Append("/");
            sb.Append(file);

            return sb.ToString();
        }

        #endregion

    }
}
