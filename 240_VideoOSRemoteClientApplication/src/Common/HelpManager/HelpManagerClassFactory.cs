/*
 * Builds the client's help manager and sets it up. The local help path comes from configuration,
 * or from a default template if none is set. The online help URL comes from OEM resources unless
 * configuration supplies its own. Both are then passed to Initialize along with the UI culture and
 * the offline flag.
 */
using Microsoft.Extensions.Logging;
using System.Globalization;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.UI.Help;
using VideoOS.Shared;
using VideoOS.Common.Telemetry;

namespace VideoOS.RemoteClient.Application.Common.HelpManager
{
	internal class HelpManagerClassFactory
	{
		private const string DefaultOfflineHelpPath = @".\HtmlHelp\{locale}\default.htm#cshid={topic}";

		public static IHelpManager Create()
		{
			var helpManager = new UI.Help.HelpManager(HelpDisplayer.Instance.Value, HelpUriChecker.Instance.Value);

			string helpPath = string.IsNullOrWhiteSpace(ClientApplicationConfiguration.LocalHelpPath)
				? DefaultOfflineHelpPath
				: ClientApplicationConfiguration.LocalHelpPath;
				
			var logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");
			var onlineHelpUrl = OemResourceController.Instance.SmartClientHelpUrl;

			// The app.config can override the online help URL
			var v32HelpUrl = ClientApplicationConfiguration.OnlineHelpUrl;
			if (!string.IsNullOrWhiteSpace(v32HelpUrl))
			{
				// The configured URL is a template whose version placeholders are filled with this
				// application's major and minor version before use.
				onlineHelpUrl = OemResourceController.ReplaceVersionPlaceholders(v32HelpUrl, Application.Version.Major, Application.Version.Minor);
				logger.LogInformation("HelpManager: Online help url overridden by app.config key '{Key}': '{UrlTemplate}'", "OnlineHelpUrl", v32HelpUrl);
			}

			// The fourth argument means offline help, so it is passed as the inverse of
			// UseOnlineHelp.
			helpManager.Initialize(
				onlineHelpUrl,
				helpPath,
				CultureInfo.CurrentUICulture.Name, // imageUriCultureName
				!ClientApplicationConfiguration.UseOnlineHelp,
				logger);

			return helpManager;
		}
	}
}
