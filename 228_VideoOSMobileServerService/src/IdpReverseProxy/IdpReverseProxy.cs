/*
 * Forwards requests under /idp to an identity provider found by service discovery, through a
 * single lazily created instance. The constructor builds the configuration, the discovery (with
 * FindOAuthServerOnline as its probe) and the internal reverse proxy. Start begins discovery only
 * when basic user management is enabled. Stop ends discovery and disposes the proxy, which a later
 * Start rebuilds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Microsoft.Extensions.Logging;
using VideoOS.IdentityServer.Common;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.Interfaces;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.ReverseProxy;
using VideoOS.Mobile.Server.Service.Configuration;
using VideoOS.Mobile.Server.Service.Utilities;

namespace VideoOS.Mobile.Server.Service.IdpReverseProxy
{
    public class IdpReverseProxy : IControl, IRequestHandler
    {
        private VideoOS.Mobile.ReverseProxy.ReverseProxy _reverseProxy;
        private IdpConfiguration _configuration;
        private readonly ServiceDiscovery _serviceDiscovery;
        private readonly IDiscoveryClientFactory _discoveryClientFactory = new DiscoveryClientFactory();
        private static IdpReverseProxy _instance;

        private IdpReverseProxy()
        {
            _configuration = new IdpConfiguration(InternalConfig.Instance);
            _serviceDiscovery = new ServiceDiscovery(_configuration, FindOAuthServerOnline);
            SetupInternalReverseProxy();
        }


        public static IdpReverseProxy Instance => _instance ?? (_instance = new IdpReverseProxy());


        public Portable.Http.HttpStatuses HandleRequest(HttpListenerContext context)
        {
            return _reverseProxy.HandleRequest(context);
        }

        public Portable.Http.HttpStatuses HandleRequest(HttpListenerContext context, bool requiresAuthentication)
        {
            return _reverseProxy.HandleRequest(context, requiresAuthentication);
        }

        /// <summary>
        /// When basic user management is off, this returns at once, so discovery never runs.
        /// </summary>
        public void Start()
        {
            if (!ServerFeaturesFlags.BasicUserManagementEnabled())
            {
                return;
            }

            // Stop sets the proxy to null, so a Start after a Stop builds a new proxy before
            // discovery resumes.
            if (_reverseProxy == null)
            {
                SetupInternalReverseProxy();
            }

            _serviceDiscovery?.Start();
        }

        public void Stop()
        {
            _serviceDiscovery?.Stop();
            _reverseProxy?.Dispose();
            _reverseProxy = null;
        }

        /// <summary>
        /// Copies the first upstream Location value to the response. An absolute http or https URL
        /// whose path segments contain the idp alias takes the scheme of the incoming request, so a
        /// client on https is not sent to http. Any other value, including a relative URL, is
        /// copied unchanged, and no header is added when upstream sent none.
        /// </summary>
        private void HandleLocation(HttpListenerContext context, IEnumerable<string> values)
        {
            var localUrl = values?.FirstOrDefault();
            if (localUrl == null)
            {
                return; //No location header from upstream
            }

            var updatedLocation = localUrl;

            Uri uri = null;
            if (Uri.IsWellFormedUriString(localUrl, UriKind.Absolute))
            {
                uri = new Uri(localUrl);
            }

            if (uri != null)
            {
                if (uri.Scheme.Equals(Uri.UriSchemeHttp) || uri.Scheme.Equals(Uri.UriSchemeHttps))
                {
                    if (uri.Segments.Contains(_configuration.RelativePath))
                    {
                        var originalUri = new UriBuilder(localUrl) {Scheme = context.Request.Url.Scheme};
                        updatedLocation = originalUri.Uri.ToString();
                    }
                }
            }

            context.Response.Headers.Add("location", updatedLocation);
        }

        /// <summary>
        /// Probe called by ServiceDiscovery: it asks the candidate addresses for the discovery
        /// document and blocks for up to responseTimeout. It returns the authorization server URI,
        /// or null on timeout, on failure, on an error result or when the server major version is
        /// below 21.
        /// </summary>
        private Uri FindOAuthServerOnline(IEnumerable<Uri> addresses, TimeSpan responseTimeout)
        {
            Uri authorityUri = null;
            var configTask = _discoveryClientFactory.Create(addresses).GetAsync();
            try
            {
                if (!configTask.Wait(responseTimeout))
                {
                    Log.Instance.LogError("FindOAuthServerOnline, Timed out retrieving OAuth address");
                    return null;
                }
            }
            catch (AggregateException e)
            {
                // Task.Wait wraps failures in an AggregateException, so the inner message is
                // logged when there is one.
                Log.Instance.LogError("FindOAuthServerOnline, Failed to retrieve OAuth address {Error}", e.InnerException?.Message ?? e.Message);
                return null;
            }

            // Verify the result is ok, server is reporting to be an IDP and it is a proper version
            if (!configTask.Result.IsError && configTask.Result.ServerMajorVersion >= 21)
            {
                authorityUri = configTask.Result.AuthorizationServerUri;
            }
            else
            {
                Log.Instance.LogError("FindOAuthServerOnline, Failed to retrieve OAuth address {Error}", configTask.Result?.Error);

                // Each upstream error response is logged on its own line after the summary error.
                configTask.Result?.ErrorResponses?.Foreach(response =>
                {
                    Log.Instance.LogError("FindOAuthServerOnline, Failed to retrieve OAuth address error: {Response}", response);
                });
            }

            return authorityUri;
        }

        private void SetupInternalReverseProxy()
        {
            // The proxy is mounted at /idp with the identity path mapper and the management
            // server's connection timeout. The Location handler is registered right after, so
            // every proxied response passes through HandleLocation.
            _reverseProxy = new global::VideoOS.Mobile.ReverseProxy.ReverseProxy(_serviceDiscovery, new IdentityPathMapper(), "/" + IdpConfiguration.UriAlias, InternalConfig.Instance.ManagementServer.ConnectionTimeout.Value);
            _reverseProxy.AddHeaderHandler("Location", HandleLocation);
        }
    }
}
