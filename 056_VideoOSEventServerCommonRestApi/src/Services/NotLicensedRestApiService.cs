/*
 * Hosts a minimal HTTP.sys web host on the given URL prefix, with its pipeline set up by
 * StartupNotLicensed. The constructor builds the host, Start starts it, Stop stops it and Dispose
 * releases it. The logger is registered as a singleton so that services inside the host can
 * resolve it.
 */
using Microsoft.Extensions.Logging;
using Microsoft.AspNetCore;
using Microsoft.AspNetCore.Server.HttpSys;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using System;

namespace VideoOS.EventServer.Common.RestApi.Services
{
	#pragma warning disable 1591
	public class NotLicensedRestApiService: IDisposable, IRestApiService
	{
		public NotLicensedRestApiService(ILogger logger, string prefix)
		{
			_logger = logger ?? throw new ArgumentNullException(nameof(logger));
			_prefix = prefix ?? throw new ArgumentNullException(nameof(prefix));

			var webHostBuilder = CreateWebHostBuilder();

			_webHost = webHostBuilder.Build();
		}

		public void Start()
		{
			try
			{
				// Start failures are logged together with the prefix and then rethrown unchanged,
				// so the caller still sees the exception.
				_webHost.Start();
			}
			catch (Exception ex)
			{
				_logger.LogError($"Starting Not Licensed REST API service on {_prefix} failed: {ex}");
				throw;
			}

			_logger.LogInformation("Not Licensed REST API service started on " + _prefix);
		}

		public void Stop()
		{
			_webHost?.StopAsync();
		}

		private IWebHostBuilder CreateWebHostBuilder()
		{
			var builder = WebHost
				.CreateDefaultBuilder()
				.UseHttpSys(options =>
				{
					options.AllowSynchronousIO = false; // MeltaLio should try to be non-synchronous
					options.Authentication.Schemes = AuthenticationSchemes.None;
					options.Authentication.AllowAnonymous = true;
					options.MaxConnections = null; // unlimited
					options.MaxRequestBodySize = 30000000; // Maximum size (30 MB) of each processed message
					// Only requests under this prefix reach the host, and the constructor rejects
					// a null prefix.
					options.UrlPrefixes.Add(_prefix);
				})
				.UseStartup<StartupNotLicensed>()
				.ConfigureServices(services => services.AddSingleton(_logger).BuildServiceProvider(new ServiceProviderOptions { ValidateOnBuild = true, ValidateScopes = true }));

			return builder;
		}

		public void Dispose()
		{
			_webHost.Dispose();
			GC.SuppressFinalize(this);
		}

		private readonly string _prefix;
		private readonly IWebHost _webHost;
		private readonly ILogger _logger;
	}
	#pragma warning restore 1591
}
