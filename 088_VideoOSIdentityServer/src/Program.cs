using System;
using System.IO;
using Microsoft.AspNetCore;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Server.HttpSys;
using Microsoft.Extensions.Logging;
using NLog;
using NLog.Web;

namespace VideoOS.IdentityServer
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			// NLog: setup the logger first to catch all errors
			var logger = NLogBuilder.ConfigureNLog("nlog.config").GetCurrentClassLogger();
			try
			{
				logger.Info("Application starting...");
				CreateWebHostBuilder(args).Build().Run();
			}
			catch (Exception ex)
			{
				logger.Error(ex);
				Console.WriteLine(ex);
				// Exit ends the process with code -1 before the rethrow below or the finally block
				// run, so the shutdown log and flush may never happen.
				Environment.Exit(-1);
				throw;
			}
			finally
			{
				logger.Info("Application shutdown...");
				// Ensure to flush and stop internal timers/threads before application-exit (Avoid segmentation fault on Linux)
				NLog.LogManager.Shutdown();
			}
		}

		public static IWebHostBuilder CreateWebHostBuilder(string[] args)
		{
			var webHostBuilder = WebHost.CreateDefaultBuilder(args)
				.UseIISIntegration()
				.UseContentRoot(Directory.GetCurrentDirectory())
				.UseStartup<Startup>()
				.ConfigureLogging((logging) => logging.ClearProviders()) // removes all loggers
				.CaptureStartupErrors(false) // so we see an exception if Startup fails
				.UseNLog(); // NLog: setup NLog for Dependency injection

			// IIS_HTTPAUTH is only set when the app runs behind IIS, which then handles
			// authentication; otherwise HttpSys is used with NTLM and Negotiate enabled.
			if (string.IsNullOrEmpty(webHostBuilder.GetSetting("IIS_HTTPAUTH")))
			{
				webHostBuilder = webHostBuilder.UseHttpSys(
					options => { options.Authentication.Schemes = AuthenticationSchemes.NTLM | AuthenticationSchemes.Negotiate; }); // Windows authentication.
			}

			return webHostBuilder;
		}
	}
}
