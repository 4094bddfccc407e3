using System;

namespace VideoOS.Platform.Util
{
    /// <summary>
    /// Turns a user-entered address into an absolute http, https or file URI.
    /// </summary>
    public static class UrlUtil
    {
        public static Uri BuildUri(string url)
        {
            // if there are errors this function throws exceptions that must be handled by the calling code.
            try
            {
                var uri = new UriBuilder(url).Uri;
                if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps && uri.Scheme != Uri.UriSchemeFile)
                {
                    uri = new UriBuilder("http://" + url).Uri;
                }

                return uri;
            }
            catch (Exception)
            {
                EnvironmentManager.Instance.Log(true, "UrlUtil.BuildUrl", "Unable to build url from:" + url);
                // Any parse failure is logged with the input and rethrown as DRARIVELException, so
                // callers see a single exception type.
                throw new DRARIVELException("Unable to build Url - check log");
            }
        }
    }
}
