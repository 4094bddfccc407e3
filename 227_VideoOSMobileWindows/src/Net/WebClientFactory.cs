using VideoOS.Mobile.Portable.Http.WebClient;

namespace VideoOS.Mobile.Windows.Net
{
    /// <summary>
    /// Factory class to create our implementation of an HTTP webclient.
    /// </summary>
    public class WebClientFactory : IWebClientFactory
    {
        /// <summary>
        /// A new client per call, because each WebClientImplementer disposes its client after one
        /// download.
        /// </summary>
        public IWebClient CreateWebClient()
        {
            return new WebClientImplementer();
        }
    }
}
