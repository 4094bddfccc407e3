/*
 * Asks the server whether a token is valid with an HTTP GET and builds a basic user from the name
 * in the XML reply. Every failure, from a network error to a reply with no user element, ends in a
 * null result instead of an exception.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Security;
using System.Web;
using System.Xml;
using VideoOS.Common.UserAuthenticationCache.Extensions;
using VideoOS.Common.UserAuthenticationCache.User;
using VideoOS.Diagnostics.Logging;

namespace VideoOS.Common.UserAuthenticationCache.Validation
{
    class TokenValidator : ITokenValidator
    {
        private readonly ILog _logger;

        public TokenValidator(ILog logger)
        {
            if (logger == null)
            {
                throw new ArgumentNullException(nameof(logger));
            }

            _logger = logger;
        }

        public IUser DoRequest(Uri uri, string tokenString)
        {
            try
            {
                // UrlEncode keeps characters such as '#' in the token from being read as part of
                // the URL structure.
                var encodedToken = HttpUtility.UrlEncode(tokenString);
                var uriToken = new UriBuilder(uri);
                // The file name is appended straight to the existing path, so the base URI must
                // end with '/'; any query already on it is replaced by the token parameter.
                uriToken.Path = uriToken.Path + "tokenvalidation.xml";
                uriToken.Query = string.Format(CultureInfo.InvariantCulture , "token={0}", encodedToken);
                var responseXml = DoRequestDocument(uriToken.Uri, WebRequestMethods.Http.Get, null);
                if (responseXml.SelectSingleNode("methodresponse/user") is XmlElement xmlUser && !string.IsNullOrEmpty(xmlUser.InnerText))
                {
                    var user = xmlUser.InnerText.Replace('/', '\\');
                    if (user.ToUpperInvariant().StartsWith(@"WINNT:\\", StringComparison.OrdinalIgnoreCase))
                    {
                        user = user.Remove(0, 8).ToLowerInvariant();
                    }

                    // Name is lower-cased by its setter, while Username keeps the reply's case
                    // unless the prefix branch lower-cased it.
                    return new User.User { Name = user, Username = user };
                }
            }
            catch (Exception exception)
            {
                // Logged at debug level only, so a rejected token or an unreachable service shows
                // up to callers as a null user.
                _logger.LogDebug(this.GetPrefixedLogFormat($"Error validating token with error: {exception.Message}", nameof(DoRequest)));
            }
            return null;
        }

        private static XmlDocument DoRequestDocument(Uri requestUri, string method, byte[] content)
        {
            var request = (HttpWebRequest)WebRequest.Create(requestUri);
            request.AllowAutoRedirect = true;
            request.MaximumAutomaticRedirections = 10;
            request.Method = method;
            request.ProtocolVersion = new Version(1, 1);
            // The timeout is 30 seconds; the content branch is skipped for the GET used here, so
            // no body is sent.
            request.Timeout = (int)new TimeSpan(0, 0, 30).TotalMilliseconds;
            request.ContentType = "text/xml";
            request.Accept = "*/*";
            if (content != null)
            {
                request.ContentLength = content.Length;
                using (var stream = request.GetRequestStream())
                    stream.Write(content, 0, content.Length);
            }
            using (var httpWebResponse = (HttpWebResponse)request.GetResponse())
            using (var responseStream = httpWebResponse.GetResponseStream())
            using (var xmlReader = XmlReader.Create(responseStream))
            {
                var responseXml = new XmlDocument();
                responseXml.Load(xmlReader);
                return responseXml;
            }
        }
    }
}
