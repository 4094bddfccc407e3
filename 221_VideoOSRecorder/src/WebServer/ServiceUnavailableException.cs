using System;
using System.Web.Services.Protocols;
using System.Xml;

namespace VideoOS.Recorder.WebServer
{
    /// <summary>
    /// A SOAP fault that the image server answers with HTTP 503 (service unavailable); RetryAfter, in
    /// seconds, goes in the Retry-After header where it is above 0.
    /// </summary>
    [Serializable]
    internal class ServiceUnavailableException : SoapException
    {
        public ServiceUnavailableException(string message, XmlQualifiedName code, string actor, XmlNode detail, int retryAfter)
            : base(message, code, actor, detail)
        {
            RetryAfter = retryAfter;
        }

        public int RetryAfter { get; }
    }
}
