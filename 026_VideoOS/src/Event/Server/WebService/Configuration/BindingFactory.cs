/*
 * Builds the BasicHttpBinding that the service clients in this namespace share, with message sizes
 * and reader quotas raised to one large limit and transport security added only for https
 * endpoints.
 */
using System.ServiceModel;
using VideoOS.EventServer.Common.SoapApi.Configuration;

namespace VideoOS.Event.Server.WebService.Configuration
{
    /// <summary>
    /// Set up binding for wcf communication
    /// </summary>
    internal static class BindingFactory
    {
        /// <summary>
        /// About 500 MB; used for every size and every reader quota, including MaxDepth.
        /// </summary>
        private const int MessageBufferSize = 500000000;

        /// <summary>
        /// Create basic http binding
        /// </summary>
        /// <param name="isHttps">True if we have new secure binding</param>
        public static BasicHttpBinding CreateBasicHttpBindingToken(bool isHttps)
        {
            var basicHttpBinding = CreateBasicHttpBindingPlain();

            if (isHttps)
            {
                // For http, the binding keeps its default security mode, which has no transport
                // security.
                basicHttpBinding.Security.Mode = BasicHttpSecurityMode.Transport;
            }

            return basicHttpBinding;
        }

        private static BasicHttpBinding CreateBasicHttpBindingPlain()
        {
            var basicHttpBinding = new BasicHttpBinding();

            basicHttpBinding.MaxReceivedMessageSize = MessageBufferSize;
            // For buffered transfer, WCF requires MaxBufferSize to equal MaxReceivedMessageSize,
            // so both take the same constant.
            basicHttpBinding.MaxBufferSize = MessageBufferSize;
            basicHttpBinding.MaxBufferPoolSize = MessageBufferSize;
            basicHttpBinding.ReaderQuotas.MaxArrayLength = MessageBufferSize;
            basicHttpBinding.ReaderQuotas.MaxBytesPerRead = MessageBufferSize;
            basicHttpBinding.ReaderQuotas.MaxNameTableCharCount = MessageBufferSize;
            basicHttpBinding.ReaderQuotas.MaxDepth = MessageBufferSize;
            basicHttpBinding.ReaderQuotas.MaxStringContentLength = MessageBufferSize;

            return basicHttpBinding;
        }
    }
}
