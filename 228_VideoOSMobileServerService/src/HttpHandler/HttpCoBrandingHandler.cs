/*
 * Serves the three co-branding logo images by request path. The exact absolute path of the request
 * is looked up in a fixed table, and the matching entry fetches the current logo bytes from
 * CoBrandingManager at call time. The bytes are then written through
 * HttpResourceImageHandler.Process as image/jpeg, and unknown paths get NotFound.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Microsoft.Extensions.Logging;
using VideoOS.Mobile.Oem;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.Http;

namespace VideoOS.Mobile.Server.Service.HttpHandler
{
    class HttpCoBrandingHandler
    {
        public const string LogoLargeLink = "/Branding/Cobranding/LogoLarge";
        public const string LogoSmallLink = "/Branding/Cobranding/LogoSmall";
        public const string LogoWebLink = "/Branding/Cobranding/LogoWeb";

        private delegate byte[] DataProvider();

        /// <summary>
        /// Lambdas are used rather than stored arrays, so a logo changed in CoBrandingManager is
        /// served on the next request.
        /// </summary>
        private static readonly Dictionary<string, DataProvider> SupportedLogos = new Dictionary<string, DataProvider>()
        {
            { LogoLargeLink, () => CoBrandingManager.Instance.LogoLarge  },
            { LogoSmallLink, () => CoBrandingManager.Instance.LogoSmall  },
            { LogoWebLink,   () => CoBrandingManager.Instance.LogoWeb    }
        };

        public static HttpStatuses Process(HttpListenerContext context)
        {
            try
            {
                // Check resources
                byte[] data = null;
                if (SupportedLogos.ContainsKey(context.Request.Url.AbsolutePath))
                {
                    data = SupportedLogos[context.Request.Url.AbsolutePath]();
                }
                else
                {
                    return HttpStatuses.NotFound;
                }

                // A known path whose logo is null still ends as NotFound, because
                // HttpResourceImageHandler.Process returns that status for null data.
                return HttpResourceImageHandler.Process(context, data, "image/jpeg");
            }
            catch (Exception ex)
            {
                Log.Instance.LogError(ex, "Process");
                return HttpStatuses.InternalServerError;
            }
        }
    }
}
