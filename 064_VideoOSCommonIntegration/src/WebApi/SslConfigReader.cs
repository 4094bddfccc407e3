using System;
using System.Linq;
using VideoOS.Utilities.Windows.Http;

namespace VideoOS.Common.Integration.WebApi
{
    /// <summary>
    /// Reads the HTTP.sys configuration that a Web API host listens under.
    /// </summary>
    public static class SslConfigReader
    {
        /// <summary>
        /// Whether the URL reservation for <paramref name="port"/> is an https one. Where HTTP.sys
        /// is not there (no httpapi.dll), nothing is reserved and the answer is false.
        /// </summary>
        public static bool IsHttpReservationSecure(int port)
        {
            try
            {
                using (IHttpSysConfigReader reader = HttpConfigFactory.Instance.CreateConfigReader())
                {
                    return reader.ReadUrlReservationInfo().Any(r => r.UrlReservation.Port == port && r.UrlReservation.Scheme == UrlScheme.Https);
                }
            }
            catch (DllNotFoundException)
            {
                return false;
            }
        }
    }
}
