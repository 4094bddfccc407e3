using System;

namespace VideoOS.CertificateRegistration.Common
{
    /// <summary>
    /// Interface hiding HttpSysSettings for testability.
    /// </summary>
    public interface IHttpSysSettingsFactory
    {
        /// <summary>
        /// Get the object holding HTTP.sys settings.
        /// </summary>
        /// <returns>The retrieved HTTP.sys settings, or default settings if none were found.</returns>
        IHttpSysSettings Create();

        /// <summary>
        /// Get the object holding HTTP.sys settings for a management client resource.
        /// </summary>
        /// <param name="appId">Component that owns the URL being inspected.</param>
        /// <param name="webApiPort">Port of the WebApi service inside the component.</param>
        /// <returns>The retrieved HTTP.sys settings, or default settings if none were found.</returns>
        IHttpSysSettings Create(Guid appId, int webApiPort);
    }
}
