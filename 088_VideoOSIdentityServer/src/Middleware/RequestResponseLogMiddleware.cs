/*
 * Optionally logs each request and its response in full. InvokeAsync checks the LogRequestResponse
 * setting on every call. When the setting is on, FormatAndWriteRequestResponse buffers the request
 * body so later middleware can still read it, and swaps the response stream for a memory buffer.
 * It then runs the rest of the pipeline and writes one text block of timing, headers and bodies
 * before copying the buffered response to the real stream.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Unicode;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Extensions;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using VideoOS.IdentityServer.Configuration;
using VideoOS.IdentityServer.Extensions;

namespace VideoOS.IdentityServer.Middleware
{
    public class RequestResponseLogMiddleware
    {
        private readonly RequestDelegate _next;
        private readonly IConfiguration _configuration;
        private readonly ILogger<RequestResponseLogMiddleware> _logger;

        public RequestResponseLogMiddleware(RequestDelegate next, IConfiguration configuration, ILogger<RequestResponseLogMiddleware> logger)
        {
            _next = next;
            _configuration = configuration;
            _logger = logger;
        }


        public async Task InvokeAsync(HttpContext context)
        {
            // The configuration is bound on every request instead of being cached in the
            // constructor.
            var config = _configuration.Get<IdentityServerConfiguration>();

            if (!config.LogRequestResponse)
            {
                await _next(context).IgnoreContext();
                return;
            }

            await FormatAndWriteRequestResponse(context).IgnoreContext();
        }

        private async Task FormatAndWriteRequestResponse(HttpContext context)
        {
            // Timing starts before the request body is read, so the logged time also covers
            // buffering and log formatting, not only the downstream pipeline.
            Stopwatch sw = Stopwatch.StartNew();
            using (var requestWriter = new StringWriter())
            {
                // Reading the body here consumes it, so below it is replaced with a fresh memory
                // stream holding the same text for downstream readers.
                await context.Request.Body.SafeCopyToAsync(requestWriter).IgnoreContext();
                var data = Encoding.Default.GetBytes(requestWriter.GetStringBuilder().ToString());
                using (var memoryStreamRequest = new MemoryStream(data))
                {
                    var originalBody = context.Response.Body;
                    context.Request.Body = memoryStreamRequest;
                    // Downstream writes go to this buffer, so the response can be read for logging
                    // before anything is sent.
                    await using var responseBody = new MemoryStream();
                    context.Response.Body = responseBody;

                    try
                    {
                        await _next(context);
                    }
                    catch
                    {
                        // On an exception the real stream is restored before rethrowing, so outer
                        // handlers write to the client; nothing is logged for that request.
                        context.Response.Body = originalBody;
                        throw;
                    }

                    // Rewind to read the captured response, then rewind again so the later copy to
                    // the client starts at the first byte.
                    responseBody.Seek(0, SeekOrigin.Begin);
                    var response = await new StreamReader(responseBody).ReadToEndAsync().ConfigureAwait(false);
                    responseBody.Seek(0, SeekOrigin.Begin);

                    DateTime timeStamp = DateTime.Now;
                    var logStats = new StringBuilder();

                    logStats.AppendLine("---TIMING-BEGIN---");
                    logStats.AppendLine(timeStamp.ToString("yyyy-MM-dd HH:mm:ss:fff zzz"));

                    logStats.AppendLine("---REQUEST-BEGIN---");
                    logStats.AppendLine($"{context.Request.HttpContext.Connection.RemoteIpAddress} ConnectionId:{context.Request.HttpContext.Connection.Id}");
                    logStats.AppendLine($"User ID: {context.User?.Identity?.Name ?? "Anonymous"}");
                    logStats.AppendLine($"Querystring: {context.Request.QueryString.ToString()?.Trim() ?? string.Empty}");
                    logStats.AppendLine("Headers");
                    // The StringWriter wraps logStats, so the header lines land in the same text
                    // block.
                    FormatHeadersAndWrite(new StringWriter(logStats), context.Request.Headers);

                    logStats.AppendLine("Body");
                    logStats.AppendLine(requestWriter.ToString());
                    logStats.AppendLine("---REQUEST-END---");

                    logStats.AppendLine("---RESPONSE-BEGIN---");
                    logStats.AppendLine($"URL: {context.Request.GetDisplayUrl()}");
                    logStats.AppendLine($"Response Code: {context.Response?.StatusCode}");

                    logStats.AppendLine("---RESPONSE-HEADER---");
                    FormatHeadersAndWrite(new StringWriter(logStats), context.Response?.Headers);
                    logStats.AppendLine("---RESPONSE-BODY---");
                    logStats.AppendLine(response ?? "Response was empty.");
                    logStats.AppendLine("---RESPONSE-END---");

                    logStats.AppendLine("---TIMING-END---");
                    logStats.AppendLine($"Execution time {sw.Elapsed.TotalMilliseconds} ms");

                    // The same block goes to the logger at Debug level and to the debugger output.
                    _logger.LogDebug(logStats.ToString());

                    Debug.WriteLine(logStats.ToString());

                    // Putting the original stream back before copying is what sends the buffered
                    // bytes to the client; otherwise the response would stay in memory.
                    context.Response.Body = originalBody;
                    await responseBody.CopyToAsync(originalBody).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Writes one "Key: value" line per header. Authorization, matched ignoring case, becomes
        /// [Redacted], and multi-valued headers are joined with commas by StringValues.ToString.
        /// </summary>
        private static void FormatHeadersAndWrite(StringWriter writer, IHeaderDictionary headers)
        {
            foreach (var header in headers)
            {
                var value = header.Key.Equals("Authorization", StringComparison.OrdinalIgnoreCase)
                    ? "[Redacted]"
                    : header.Value.ToString();
                writer.WriteLine($"{header.Key}: {value}");
            }
        }
    }
}
