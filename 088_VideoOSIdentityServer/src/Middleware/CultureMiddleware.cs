/*
 * Saves a culture chosen through the query string into the culture cookie. The constructor takes
 * the first query-string provider and the first cookie provider from the localization options.
 * InvokeAsync acts only when both exist: it reads the query culture, falls back to en-US when the
 * name matches no culture known to .NET, and appends the cookie before passing the request on.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Localization;
using Microsoft.Extensions.Options;

namespace VideoOS.IdentityServer.Middleware
{
    public class CultureMiddleware
    {
        private readonly RequestDelegate _next;
        private readonly QueryStringRequestCultureProvider _queryStringRequestCultureProvider;
        private readonly CookieRequestCultureProvider _cookieRequestCultureProvider;

        // ReSharper disable once ReplaceWithPrimaryConstructorParameter
        public CultureMiddleware(
            RequestDelegate next,
            IOptions<RequestLocalizationOptions> requestLocalizationOptions)
        {
            _next = next;
            _queryStringRequestCultureProvider = requestLocalizationOptions.Value.RequestCultureProviders
                .OfType<QueryStringRequestCultureProvider>().FirstOrDefault();
            _cookieRequestCultureProvider = requestLocalizationOptions.Value.RequestCultureProviders
                .OfType<CookieRequestCultureProvider>().FirstOrDefault();
        }

        public async Task InvokeAsync(HttpContext context)
        {
            // Without either provider there is no culture to read or no cookie name to write, so
            // the request just passes through.
            if (_queryStringRequestCultureProvider != null && _cookieRequestCultureProvider != null)
            {
                var providerResultCulture =
                    await _queryStringRequestCultureProvider.DetermineProviderCultureResult(context);

                // A request with no culture parameter yields a null result, so no cookie is
                // written.
                var culture = providerResultCulture?.Cultures.FirstOrDefault().Value;

                if (culture != null)
                {
                    // Example: fr-fr matches fr-FR ignoring case and is kept, while an
                    // unrecognized name is replaced with en-US; the cookie affects later requests,
                    // not this one.
                    culture = System.Globalization.CultureInfo.GetCultures(System.Globalization.CultureTypes.AllCultures)
                        .Any(c => string.Equals(c.Name, culture, StringComparison.CurrentCultureIgnoreCase))
                        ? culture
                        : "en-US";

                    context.Response.Cookies.Append(_cookieRequestCultureProvider.CookieName,
                        CookieRequestCultureProvider.MakeCookieValue(new RequestCulture(culture)));
                }
            }

            await _next(context);
        }
    }
}
