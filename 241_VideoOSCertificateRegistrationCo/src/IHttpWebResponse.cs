using System.Net;

namespace VideoOS.CertificateRegistration.Common
{
    /// <summary>
    /// Wrapper interface for System.Net.HttpWebResponse
    /// </summary>
    public interface IHttpWebResponse : IWebResponse
    {
        /// <summary>
        /// Gets the status of the response
        /// </summary>
        HttpStatusCode StatusCode { get; }
    }
}
