/*
 * Declares one method that posts a string body to a URL, with timeout, extra headers, user agent
 * and content type, and returns a string.
 */
using System;
using System.Collections.Specialized;

namespace VideoOS.Common.Interfaces.Communication
{
    public interface IHttpPost
    {
        string Post(Uri url, string dataToPost, int timeout, NameValueCollection additionalHeaders, string userAgent, string contentType);
    }
}
