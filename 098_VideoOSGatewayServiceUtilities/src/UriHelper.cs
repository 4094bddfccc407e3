/*
 * Builds the gateway's public URI from a site's IIS bindings. It uses an IisHelper created by
 * whichever constructor supplies the logger, and the parameterless constructor discards log
 * output.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using System;
using System.Net;
using VideoOS.ServerConfigurator.CertificateRegistration;
using VideoOS.Server.Admin.Utilities;
using ILogger = Microsoft.Extensions.Logging.ILogger;

namespace VideoOS.GatewayService.Utilities
{
    public class UriHelper : IUriHelper
    {
        private IisHelper _iisHelper;

        public UriHelper()
        {
            _iisHelper = new IisHelper(NullLogger.Instance);
        }

        public UriHelper(VideoOS.ServerConfigurator.CertificateRegistration.ILogger logger)
        {
            _iisHelper = new IisHelper(new ILoggerWrapper(logger));
        }

        public UriHelper(ILogger logcomponent)
        {
            _iisHelper = new IisHelper(logcomponent);
        }

        public Uri GetGatewayServiceUri(string webSiteId, bool isSecure, string host)
        {
            var port = _iisHelper.GetHttpPort(webSiteId);
            var scheme = Uri.UriSchemeHttp;
            // HTTPS is used only when it is requested and IIS reports a secure binding with a
            // certificate; otherwise the HTTP port and scheme stay.
            if (isSecure)
            {
                var secureBinding = _iisHelper.CheckSecureBindingsAndAssociatedCertificate(webSiteId);
                if (secureBinding)
                {
                    port = _iisHelper.GetHttpsPort(webSiteId);
                    scheme = Uri.UriSchemeHttps;
                }
            }

            var tempUri = new UriBuilder(scheme, host, port, GatewayConstants.GatewayServicePath).Uri;
            // For http on port 80 or https on 443 the builder is rerun with port -1, so the URI
            // carries no explicit port. Http on 8080 keeps its port.
            return tempUri.IsDefaultPort ? new UriBuilder(scheme, host, -1, GatewayConstants.GatewayServicePath).Uri : tempUri;
        }

        public string GetHostName()
        {
            // Returns the local host name from Dns.GetHostName, without the full DNS lookup that
            // DnsHelper performs.
            return Dns.GetHostName();
        }
    }
}
