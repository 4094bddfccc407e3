using System;

namespace VideoOS.CertificateRegistration.Common
{
    /// <summary>
    /// Responsible for creating a new web request
    /// </summary>
    public interface IWebRequestFactory
    {
        /// <summary>
        /// Creates a new web request for the specified Uri
        /// </summary>
        /// <param name="uri">The uri</param>
        IWebRequest Create(Uri uri);
    }
}
