/*
 * Models an HTTP/1.1 response as a version, status code, description and lower-cased headers, and
 * converts it to and from raw text. TryParse splits the status line into at most three parts so a
 * description with spaces stays whole, then reads headers until a blank line. GenerateMessage
 * writes the same layout back after an optional sanitizer check. Unlike the request class, header
 * names are written out in lower case and the version check is case-sensitive.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Portable.Http.HttpMessage
{
    public class HttpMessageResponse
    {
        public Dictionary<string, string> Headers => _headers;
        public HttpStatuses StatusCode { get; set; }
        public string StatusDescription { get; set; }
        private Dictionary<string, string> _headers = new Dictionary<string, string>();
        public HttpMessageResponse()
        {
            HttpVersion = HttpConstants.HttpVersion11;
        }
        public HttpMessageResponse(HttpStatuses statusCode) : this()
        {
            StatusCode = statusCode;
            // The description comes from EnumsHelper.GetDescription for the status value, so the
            // caller supplies no reason-phrase text.
            StatusDescription = EnumsHelper.GetDescription(statusCode);
        }
        /// <summary>
        /// Rebuilds version, code and description by re-parsing the source's start line, and shares
        /// its header dictionary by reference.
        /// </summary>
        public HttpMessageResponse(HttpMessageResponse response)
        {
            StartLine = response.StartLine;
            _headers = response._headers;
        }
        public string StartLine
        {
            // The code is written as its integer: version HTTP/1.1, a status whose value is 200
            // and description OK give HTTP/1.1 200 OK.
            get { return string.Format(HttpConstants.StartLineFormat, HttpVersion, (int)StatusCode, StatusDescription); }
            set
            {
                // A non-numeric code throws.
                string[] splitted = value.Split(" ".ToCharArray(), 3);
                // The split limit of 3 keeps the description whole: HTTP/1.1 404 Not Found splits
                // into HTTP/1.1, 404 and Not Found.
                HttpVersion = splitted[0];
                // A number that HttpStatuses does not define is still cast and kept.
                StatusCode = (HttpStatuses)int.Parse(splitted[1]);
                StatusDescription = splitted[2];
            }
        }
        public void AddHeader(string header, string value)
        {
            // Lower-cased keys make lookups case-insensitive, and a repeated name overwrites the
            // earlier value.
            _headers[header.ToLower()] = value;
        }

        public string GetHeaderValue(string header)
        {
            // Yields null when the header is absent.
            string retVal = null;
            if (_headers.ContainsKey(header.ToLower()))
            {
                retVal = _headers[header.ToLower()];
            }

            return retVal;
        }
        public string HttpVersion { get; set; }
        #region TryParse

        /// <summary>
        /// Will attempt to parse the message into a Http object.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="httpMessage"></param>
        /// <returns></returns>
        public static bool TryParse(string message, out HttpMessageResponse httpMessage)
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
                        string[] packageStartLineSplit = packageStartLine.Split(" ".ToCharArray(), 3);
                        // Accepts only an exact, case-sensitive HTTP/1.1 as the first part; a
                        // status line with fewer than three parts returns false.
                        if (packageStartLineSplit.Length == 3 && packageStartLineSplit[0].Equals(HttpConstants.HttpVersion11))
                        {
                            httpMessage = new HttpMessageResponse() { StartLine = packageStartLine };
                            string packageRow = messageReader.ReadLine();
                            // Reads header lines up to the first blank line, splitting each at its
                            // first colon. A line without a colon throws inside the try, so the
                            // method logs and returns false.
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

        public static bool TryParse(string message, out HttpMessageResponse httpMessage, List<string> requiredParams)
        {
            // Required headers only need to be present, so an empty value still passes, unlike the
            // request overload, which rejects empty values.
            bool retVal = TryParse(message, out httpMessage);
            if (retVal)
            {
                foreach (string requiredParam in requiredParams)
                {
                    retVal &= httpMessage.GetHeaderValue(requiredParam) != null;
                }
            }
            return retVal;
        }
        #endregion

        /// <summary>
        /// Returns an empty string if the sanitizer rejects the headers; otherwise headers are
        /// written as stored, lower-case name, colon, value.
        /// </summary>
        public string GenerateMessage(HttpResponseSanitizer responseSanitizer = null)
        {
            System.Text.StringBuilder responseMessage = new StringBuilder();
            if (responseSanitizer == null || responseSanitizer.Sanitize(this))
            {
                responseMessage.AppendLine(StartLine);
                foreach (var header in Headers)
                {
                    responseMessage.AppendLine(string.Format("{0}:{1}", header.Key, header.Value));
                }
                responseMessage.AppendLine();
            }

            return responseMessage.ToString();
        }
    }
}
