/*
 * Hosts the token-checked alarm security SOAP contract with SoapCore on ASP.NET Core over
 * HTTP.sys, without WCF. The constructor builds the web host completely but does not start it.
 * Start runs it and logs the outcome, Stop requests shutdown, and Dispose releases the host. One
 * AlarmSecurityToken instance is registered as a singleton, so all requests share it.
 */
using System;
using Microsoft.AspNetCore;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Server.HttpSys;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using SoapCore;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Alarms.Domain.Authorization;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Common.Domain.UserValidation;

namespace VideoOS.EventServer.Alarms.Security.SoapApi
{
    /// <summary>
    /// Serves the alarm security SOAP service (<see cref="IAlarmSecurityToken"/>) at the given URI
    /// (scheme://host:port/path) through HTTP.sys, as the alarms REST API is served.
    /// </summary>
    public sealed class AlarmSecurityHostingService : IDisposable
    {
        private readonly ILogger _logger;
        private readonly string _uri;
        private readonly IWebHost _webHost;

        public AlarmSecurityHostingService(IAlarmSecurityManager alarmSecurityManager, VmoTokenValidation tokenValidation, ILogger logger, string uri,
            IFullyQualifiedIdentifierProvider fqidProvider, IUserAuthenticationAsync userAuthenticationAsync)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _uri = uri ?? throw new ArgumentNullException(nameof(uri));
            IAlarmSecurityToken alarmSecurityToken = new AlarmSecurityToken(alarmSecurityManager, tokenValidation);
            string path = new Uri(uri.Replace("://+", "://localhost")).AbsolutePath;
            _webHost = WebHost.CreateDefaultBuilder()
                .UseHttpSys(options =>
                {
                    // No HTTP-level authentication is done; callers are checked by the token that
                    // each SOAP operation carries.
                    options.Authentication.Schemes = AuthenticationSchemes.None;
                    options.Authentication.AllowAnonymous = true;
                    options.UrlPrefixes.Add(_uri);
                })
                .ConfigureServices(services =>
                {
                    services.AddSoapCore();
                    // Registered as the existing instance, so the endpoint resolves this same
                    // object for every request.
                    services.AddSingleton(alarmSecurityToken);
                })
                .Configure(app => app.UseSoapEndpoint<IAlarmSecurityToken>(path, new SoapEncoderOptions(), SoapSerializer.DataContractSerializer))
                .Build();
        }

        /// <summary>
        /// A start failure is logged with the full exception and rethrown to the caller; the
        /// success message is written only after Start returns.
        /// </summary>
        public void Start()
        {
            try
            {
                _webHost.Start();
            }
            catch (Exception e)
            {
                _logger.LogError($"Starting alarm security SOAP service on {_uri} failed: {e}");
                throw;
            }
            _logger.LogInformation($"Alarm security SOAP service started on {_uri}");
        }

        public void Stop()
        {
            // StopAsync is not awaited, so Stop returns before the host has finished stopping.
            _webHost.StopAsync();
        }

        public void Dispose()
        {
            _webHost.Dispose();
        }
    }
}
