/*
 * Models an HTTP/1.1 request as a start line plus a header map, and converts between it and raw
 * text. TryParse reads the start line and header lines into a new instance, and its overload also
 * checks the method and required headers. GenerateMessage writes the request back after an
 * optional sanitizer pass that can suppress all output. Header names are lower-cased on every
 * insert and lookup, so AddHeader, GetHeaderValue and parsing agree regardless of case.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using VideoOS.Mobile.Portable.Log;

namespace VideoOS.Mobile.Portable.Http.HttpMessage
{
    public class HttpMessageRequest
    {
        /// <summary>
        /// AddHeader stores keys in lower case; Headers returns this same instance, not a copy.
        /// </summary>
        private Dictionary<string, string> _headers = new Dictionary<string, string>();
        public Dictionary<string, string> Headers => _headers;
        protected List<string> RequiredParamsList = new List<string>();
        
        /// <summary>
        /// Copies the start line through the StartLine setter, which re-splits it. The header
        /// dictionary is shared by reference, so header edits on either object show on both.
        /// </summary>
        public HttpMessageRequest(HttpMessageRequest request)
        {
            StartLine = request.StartLine;
            _headers = request._headers;
        }
        public HttpMessageRequest()
        {
            HttpVersion = HttpConstants.HttpVersion11;
        }
        /// <summary>
        /// Returns an empty string when the sanitizer rejects the headers. Otherwise each header is
        /// written as an upper-cased name, a colon with no space and the value, for example
        /// HOST:example, and a blank line follows.
        /// </summary>
        public string GenerateMessage(HttpRequestSanitizer requestSanitizer = null)
        {
            System.Text.StringBuilder requestMessage = new StringBuilder();
            if (requestSanitizer == null || requestSanitizer.Sanitize(this))
            {
                requestMessage.AppendLine(StartLine);

                foreach (var header in _headers)
                {
                    requestMessage.AppendLine(string.Format("{0}:{1}", header.Key.ToUpper(), header.Value));
                }
                requestMessage.AppendLine();
            }
            return requestMessage.ToString();
        }
        public void AddHeader(string header, string value)
        {
            // Lower-casing makes names case-insensitive: adding Host and then host keeps one entry
            // holding the second value.
            _headers[header.ToLower()] = value;
        }

        /// <summary>
        /// Returns null, not an empty string, when the header is absent.
        /// </summary>
        public string GetHeaderValue(string header)
        {
            string retVal = null;
            if (_headers.ContainsKey(header.ToLower()))
            {
                retVal = _headers[header.ToLower()];
            }

            return retVal;
        }

        #region Message Stargline

        public string Method { get; set; }

        public string RequestUri { get; set; }

        public string StartLine
        {
            get { return string.Format(HttpConstants.StartLineFormat, Method, RequestUri, HttpVersion); }
            // Splits on every space and needs at least three parts, or it throws
            // IndexOutOfRangeException; any parts past the third are dropped.
            set
            {
                string[] splitted = value.Split(" ".ToCharArray());
                Method = splitted[0];
                RequestUri = splitted[1];
                HttpVersion = splitted[2];
            }
        }
        public string HttpVersion { get; set; }
        #endregion

        #region TryParse
        /// <summary>
        /// Will attempt to parse the message into a Http object.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="httpMessage"></param>
        /// <returns></returns>
        public static bool TryParse(string message, out HttpMessageRequest httpMessage)
        {
            bool retVal = false;
            httpMessage = null;
            try
            {
                if (!string.IsNullOrEmpty(message))
                {
                    using (var messageReader = new StringReader(message))
                    {
                        string packageStartLine = messageReader.ReadLine();
                        string[] packageStartLineSplit = packageStartLine.Split(" ".ToCharArray());
                        // Accepts only a start line of exactly three space-separated parts ending
                        // in HTTP/1.1, compared ignoring case; any other start line returns false.
                        if (packageStartLineSplit.Length == 3 && packageStartLineSplit[2].Equals(HttpConstants.HttpVersion11, StringComparison.CurrentCultureIgnoreCase))
                        {
                            httpMessage = new HttpMessageRequest() { StartLine = packageStartLine };
                            string packageRow = messageReader.ReadLine();
                            // Headers end at the first empty line or at the end of the text, and
                            // any body after that is not read. Each line splits at its first
                            // colon, so Host: a:80 yields host = a:80. A line with no colon makes
                            // Substring throw, which the catch logs and turns into false.
                            while (packageRow != null && !string.IsNullOrEmpty(packageRow))
                            {
                                int splitPos = packageRow.IndexOf(':');
                                httpMessage.AddHeader(packageRow.Substring(0, splitPos).Trim(), packageRow.Substring(splitPos + 1).Trim());
                                packageRow = messageReader.ReadLine();
                            }
                            retVal = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.Log(LogContent.Error, "HttpMessageHelper.TryParse", ex.Message);
            }
            return retVal;
        }

        /// <summary>
        /// Will attempt to parse the http package into a object representation.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="httpMessage"></param>
        /// <param name="methodType"></param>
        /// <param name="requiredParams"></param>
        /// <returns></returns>
        public static bool TryParse(string message, out HttpMessageRequest httpMessage, string methodType, List<string> requiredParams)
        {
            bool retVal = false;
            // The method must match ignoring case, and each required header must be present and
            // non-empty. The &= keeps checking after a failure, but the result stays false.
            // requiredParams must not be null, because this loop runs outside any try.
            if (TryParse(message, out httpMessage))
            {
                // Make sure that this is a message that woght to bee handled by this subject
                retVal = httpMessage.Method.Equals(methodType, StringComparison.CurrentCultureIgnoreCase);
                foreach (string requiredParam in requiredParams)
                {
                    retVal &= !string.IsNullOrEmpty(httpMessage.GetHeaderValue(requiredParam));
                }

            }
            return retVal;
        }
        #endregion
    }
}
