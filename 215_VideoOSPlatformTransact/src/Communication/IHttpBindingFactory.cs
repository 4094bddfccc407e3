using System.ServiceModel;

namespace VideoOS.Platform.Transact.Communication
{
    /// <summary>
    /// Definition for a creation strategy for <see cref="BasicHttpBinding"/> and <see cref="WSHttpBinding"/>.
    /// </summary>
    public interface IHttpBindingFactory
    {
        /// <summary>
        /// Create the WCF <see cref="BasicHttpBinding"/> class.
        /// </summary>
        /// <param name="isHttps">Is the communication with the server with https protocol or not?</param>
        BasicHttpBinding CreateBasicHttpBinding(bool isHttps);

        /// <summary>
        /// Create the WCF <see cref="WSHttpBinding"/> class.
        /// </summary>
        /// <param name="isHttps">Is the communication with the server with https protocol or not?</param>
        WSHttpBinding CreateWSHttpBinding(bool isHttps);
    }
}
