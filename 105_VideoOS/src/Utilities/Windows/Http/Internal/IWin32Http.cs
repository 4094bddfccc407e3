using System;
using System.Collections.Generic;

namespace VideoOS.Utilities.Windows.Http.Internal
{
    /// <summary>
    /// Mockable wrapper for http api calls, SSL and UrlAcl
    /// </summary>
    internal interface IWin32Http
    {
        /// <summary>
        /// Initializes http config and returns disposable which will deinitialize config
        /// </summary>
        IDisposable InitializeConfig();

        /// <summary>
        /// Gets collection of url acl infos
        /// </summary>
        IEnumerable<UrlAclInfo> QueryUrlAclInfos();

        /// <summary>
        /// Queries acl by url prefix
        /// </summary>
        UrlAclInfo QueryUrlAclInfo(string urlPrefix);

        /// <summary>
        /// Deletes url acl by url prefix
        /// </summary>
        void DeleteUrlAclInfo(string urlPrefix);

        /// <summary>
        /// Sets url acl info
        /// </summary>
        void SetUrlAclInfo(UrlAclInfo aclInfo);

        /// <summary>
        /// Gets ssl configurations
        /// </summary>
        IEnumerable<SslConfiguration> QuerySslConfigurations();

        /// <summary>
        /// Sets ssl configuration
        /// </summary>
        void SetSslConfiguration(SslConfiguration configuration);

        /// <summary>
        /// Gets ssl configuration for configuration key (ex. query by ip address and port)
        /// </summary>
        SslConfiguration QuerySslConfiguration(SslConfigurationKey configurationKey);

        /// <summary>
        /// Deletes ssl configuration for configuration key
        /// </summary>
        void DeleteSslConfiguration(SslConfigurationKey configurationKey);
    }
}
