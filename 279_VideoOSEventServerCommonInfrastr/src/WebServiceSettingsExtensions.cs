using VideoOS.ServiceHost.Common;

namespace VideoOS.EventServer.Common.Infrastructure
{
    /// <summary>
    /// Contains extensions related to <see cref="IWebServiceSettings"/>
    /// </summary>
    public static class WebServiceSettingsExtensions
    {
        /// <summary>
        /// EventAndState port is configured as the rest api web service port plus one.
        /// </summary>
        public static int EventsAndStatePort(this IWebServiceSettings webServiceSettings) => webServiceSettings.WebServicePort + 1;
    }
}
