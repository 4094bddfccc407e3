/*
 * Reads request-level facts out of an ASP.NET Core HttpContext: the client IP, single header
 * values, a bearer token from an Authorization value, a per-connection id and the raw body text.
 * GetRequestIP builds on GetHeaderValueAs and SplitCsv, trying its sources in a fixed order of
 * preference. The class keeps no state between calls.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Primitives;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using System.IO;

namespace VideoOS.GatewayService.Helpers
{
    public class HttpContextUtilities : IHttpContextUtilities
    {
        public string GetRequestIP(HttpContext httpContext)
        {
            string ip = null;

            // Sources in order: first entry of X-Forwarded-For, then the socket's remote address,
            // then a REMOTE_ADDR header; each later source is tried only when the earlier ones
            // gave null or whitespace.
            var forwardedIP = GetHeaderValueAs<string>(httpContext, "X-Forwarded-For");
            ip = SplitCsv(forwardedIP).FirstOrDefault();

            if (string.IsNullOrWhiteSpace(ip))
            {
                if (httpContext.Connection?.RemoteIpAddress != null)
                {
                    ip = httpContext.Connection.RemoteIpAddress.ToString();
                }
            }

            if (string.IsNullOrWhiteSpace(ip))
            {
                ip = GetHeaderValueAs<string>(httpContext, "REMOTE_ADDR");
            }

            return ip;
        }

        public T GetHeaderValueAs<T>(HttpContext context, string headerName)
        {
            StringValues values = default;

            // The null-conditionals make a missing Request or Headers count as an absent header;
            // repeated header values are joined with commas by StringValues.ToString, so
            // X-Forwarded-For may list several entries.
            if (context.Request?.Headers?.TryGetValue(headerName, out values) == true)
            {
                string rawValues = values.ToString();
                if (!string.IsNullOrWhiteSpace(rawValues))
                {
                    // Convert.ChangeType throws when the text cannot convert to T, e.g.
                    // non-numeric text with T as int.
                    return (T)Convert.ChangeType(values.ToString(), typeof(T));
                }
            }

            return default;
        }

        public bool GetBearerToken(string authorization, out string token)
        {
            // The scheme match ignores case, so "bearer abc" and "Bearer abc" both yield token
            // "abc"; any other scheme or an unparsable value returns false with an empty token.
            if (AuthenticationHeaderValue.TryParse(authorization, out AuthenticationHeaderValue value) && value.Scheme.Equals("bearer", StringComparison.OrdinalIgnoreCase))
            {
                token = value.Parameter;
                return true;
            }

            token = "";
            return false;
        }

        public string GetHttpContextSessionId(HttpContext httpContext)
        {
            return httpContext.Connection.Id;
        }

        private List<string> SplitCsv(string csvList, bool nullOrWhitespaceInputReturnsNull = false)
        {
            if (string.IsNullOrWhiteSpace(csvList))
            {
                return nullOrWhitespaceInputReturnsNull ? null : new List<string>();
            }

            // Only trailing commas are trimmed: "a, ,b," becomes ["a", "", "b"], and ",a" gives an
            // empty first entry, in which case GetRequestIP falls back to the next source.
            return csvList
                .TrimEnd(',')
                .Split(',')
                .AsEnumerable<string>()
                .Select(s => s.Trim())
                .ToList();
        }

        public string GetDataFromBody(HttpRequest request)
        {
            // Blocks the caller until the whole body is read; disposing the reader also disposes
            // request.Body, so the body cannot be read again afterwards.
            return Task.Run(async () =>
            {
                using (StreamReader sr = new StreamReader(request.Body))
                {
                    return await sr.ReadToEndAsync();
                }
            }).GetAwaiter().GetResult();
        }
    }
}
