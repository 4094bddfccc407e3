using System;
using VideoOS.IM.Plugin.Service.Properties;

namespace VideoOS.IM.Plugin.Service.Uris.IM
{
    /// <summary>
    /// Provider of the IM Web Api uri.
    /// </summary>
    public interface IWebApiUriProvider
    {
        /// <summary>
        /// Gets the IM Web Api uri.
        /// </summary>
        [NotNull]
        Uri Uri { get; }
    }
}
