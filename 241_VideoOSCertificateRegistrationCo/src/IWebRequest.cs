using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace VideoOS.CertificateRegistration.Common
{
    /// <summary>
    /// Wrapper interface for System.Net.WebRequest
    /// </summary>
    public interface IWebRequest
    {
        /// <summary>
        /// If true the web request will use the default credentials
        /// </summary>
        bool UseDefaultCredentials { get; set; }

        /// <summary>
        /// Returns a response from an Internet resource
        /// </summary>
        IWebResponse GetResponse();
    }
}
