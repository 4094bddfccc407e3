using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;

using VideoOS.Mobile.Portable.Interfaces;
using VideoOS.Mobile.ReverseProxy;
using VideoOS.Mobile.ReverseProxy.Authorization;
using VideoOS.Mobile.Server.Service.Configuration;

namespace VideoOS.Mobile.Server.Service.ApiGateway
{
	/// <summary>
	/// <para><b>Type: Background service</b> - Reverse proxy for the REST API Gateway.</para>
	/// </summary>
	public class RestApiGateway : IControl
	{
		private static RestApiGateway? _instance;
		private VideoOS.Mobile.ReverseProxy.ReverseProxy? _reverseProxy;
		private Whitelist? _whitelist;
		private ITokenProvider? _tokenProvider;

		private RestApiGateway()
		{
			InitializeInternal();
		}

		/// <summary>
		/// Gets the singleton instance.
		/// </summary>
		public static RestApiGateway Instance
		{
			get
			{
				// This lazy check is not locked, so two threads arriving at the same time could
				// each build an instance.
				if (_instance == null)
				{
					_instance = new RestApiGateway();
				}
				return _instance;
			}
		}

		/// <summary>
		/// Start the service
		/// </summary>
		public void Start()
		{
			// Stop sets the proxy to null, so this rebuilds the proxy and the whitelist from the
			// current configuration.
			if (_reverseProxy == null )
			{
				InitializeInternal();
			}
		}

		/// <summary>
		/// Stop service
		/// </summary>
		public void Stop()
		{
			_reverseProxy?.Dispose();
			_reverseProxy = null;
		}

		/// <summary>
		/// Check if the service is up and running
		/// </summary>
		/// <returns>True if the service is up and running</returns>
		public bool IsUpAndRunning()
		{
			return ApiGatewayDiscovery.Instance.GetServiceUri() != null;
		}

		/// <summary>
		/// Handles requests from the MobileServer, making a REST API Gateway request and returning the result back to the MobileServer.
		/// </summary>
		/// <param name="context">The context of the request.</param>
		/// <returns>The status result from the request.</returns>
		public Portable.Http.HttpStatuses HandleRequest(HttpListenerContext context)
		{
			// Anything not on the whitelist, or any request made before a whitelist exists, gets
			// NotFound rather than Forbidden.
			if (_whitelist?.IsWhitelisted(context.Request.HttpMethod, context.Request.Url!.AbsolutePath) != true)
			{
				return Portable.Http.HttpStatuses.NotFound;
			}

			bool requiresAuthorization = InternalConfig.Instance.ProxyApiGateway.RequiresAuthorization(context.Request.Url);

			// This assumes initialization succeeded. After Stop and before Start the proxy is
			// null.
			return _reverseProxy!.HandleRequest(context, requiresAuthorization);
		}

		private void InitializeInternal()
		{
			var apiGatewayDiscovery = ApiGatewayDiscovery.Instance;

			// For example, an alias of "api" gives "/api". It is used as both the source and
			// target base, so paths pass through unchanged.
			string pathBase = "/" + InternalConfig.Instance.ProxyApiGateway.Alias;

			_whitelist = new Whitelist(
				InternalConfig.Instance.ProxyApiGateway.Alias,
				InternalConfig.Instance.ProxyApiGateway.GetWhitelist());

            _reverseProxy = new VideoOS.Mobile.ReverseProxy.ReverseProxy(apiGatewayDiscovery, new PathMapper(pathBase, pathBase),
                pathBase, InternalConfig.Instance.ManagementServer.ConnectionTimeout.Value);
            if (_tokenProvider != null)
            {
                _reverseProxy.Authorization.Add(new OAuthAuthorization(_tokenProvider));
            }
        }

		internal void Initialize(ITokenProvider communicationManager)
		{
			// This must be called after construction has created the proxy. Each call adds another
			// authorization entry.
			_tokenProvider = communicationManager;
			_reverseProxy.Authorization.Add(new OAuthAuthorization(communicationManager));
		}
	}

	internal class Whitelist
	{
		private readonly IEnumerable<WhitelistItem> _items;

		internal Whitelist(string alias, IEnumerable<Tuple<string, HttpMethod>> items)
		{
			// Entries are normalised to "/alias/path" in lower case so they can be compared with
			// the lower-cased request path. For example, alias "Gw" and "/Rest/V1" become
			// "/gw/rest/v1".
			_items = items.Select(item => new WhitelistItem
			{
				Uri = "/" + alias.ToLower().TrimStart('/') + "/" + item.Item1.ToLower().TrimStart('/'),
				HttpMethod = item.Item2
			});
		}
		
		internal bool IsWhitelisted(string httpMethod, string uri)
		{
			// The request path is lower-cased with the invariant culture so matching does not
			// depend on the server locale.
			return _items.Any(item => item.IsMatch(new HttpMethod(httpMethod), uri.ToLower(System.Globalization.CultureInfo.InvariantCulture)));
		}

		internal bool IsWhitelisted(HttpMethod httpMethod, string uri)
		{
			// This overload compares the URI exactly as given, so callers must pass it already
			// lower-cased.
			if (_items.Any(item => item.IsMatch(httpMethod, uri)))
			{
				return true;
			}
			return false;
		}

		private class WhitelistItem
		{
			public string? Uri { get; set; }
			public HttpMethod? HttpMethod { get; set; }

			public bool IsMatch(HttpMethod httpMethod, string uri)
			{
				if (HttpMethod != httpMethod) return false;
				// This is a prefix match. An entry "/gw/rest" also allows "/gw/rest/anything" as
				// well as "/gw/restx".
				if (uri.StartsWith(Uri!)) return true;

				return false;
			}
		}
	}
}
