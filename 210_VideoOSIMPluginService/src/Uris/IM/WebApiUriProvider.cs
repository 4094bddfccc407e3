/*
 * Supplies one lazily created instance that resolves the IncidentManager/ base address against the
 * current site's server URI.
 */
using System;
using VideoOS.Platform;

namespace VideoOS.IM.Plugin.Service.Uris.IM
{
    public sealed class WebApiUriProvider : IWebApiUriProvider
    {
        private static readonly Lazy<IWebApiUriProvider> LazyInstance = new Lazy<IWebApiUriProvider>(() => { return new WebApiUriProvider(); });
        private WebApiUriProvider() { }

        public static IWebApiUriProvider Instance => LazyInstance.Value;

        /// <summary>
        /// Recomputed on each read, so it follows the current site.
        /// </summary>
        public Uri Uri => new Uri(EnvironmentManager.Instance.CurrentSite.ServerId.Uri, "IncidentManager/");
    }
}
