using System;
using System.Windows.Forms;
using Microsoft.Extensions.DependencyInjection;
using VideoOS.Administration.Client;
using VideoOS.Administration.Client.Internal;
using VideoOS.Administration.Handlers;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.ServerValidation;
using VideoOS.Common.Integration.Vmo;
using VideoOS.Common.Interfaces;
using VideoOS.Common.Interfaces.Communication;
using VideoOS.Common.Interfaces.ServerValidation;
using VideoOS.Diagnostics.Logging;
using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.Management.VmoClient;
using App = VideoOS.Administration.Client.App;

namespace VideoOS.Administration
{
    /// <summary>
    /// The admin client's start: reads the command line, creates the application state and the
    /// services the client resolves, and runs the main window after the login.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            CommandLine commandLine = new CommandLine(args);
            // An empty server address cannot be logged in to: it is refused before anything starts.
            if (commandLine.GetServerAddressFromCommandLine != null && !Uri.IsWellFormedUriString(commandLine.GetServerAddressFromCommandLine, UriKind.Absolute))
            {
                MessageBox.Show("The server address '" + commandLine.GetServerAddressFromCommandLine + "' is not valid.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            App app = new App(ShowExceptionCheck4Rethrow);
            app.CommandLineArgs = commandLine;

            // The token cache factory starts its expiry watch when the container creates it.
            ServiceCollection services = new ServiceCollection();
            services.AddSingleton<VideoOS.Common.Integration.IClientTokenSettings>(new VideoOS.Common.Integration.ClientTokenSettings("GrantValidatorClient"));
            services.AddSingleton<ITokenCacheFactory, TokenCacheFactory>();
            ServiceContainer container = ServiceContainer.CreateInstance(services);
            ServiceContainer.Instance = container;
            LocalUserOptions localUserOptions = new LocalUserOptions();
            IIdpServerValidation idpServerValidation = new IdpServerValidation();
            IUriHandler uriHandler = new UriHandler(localUserOptions, new HttpGet());
            ITokenCacheFactory tokenCacheFactory = container.GetRequiredService<ITokenCacheFactory>();
            container.Add<ILocalUserOptions>(localUserOptions)
                .Add<IIdpServerValidation>(idpServerValidation)
                .Add<IIdpExceptionHandler>(new IdpExceptionHandler())
                .Add<IUriHandler>(uriHandler)
                .Add<IServerConnectionInfo>(new ServerConnectionInfo(idpServerValidation, localUserOptions, LogManager.GetLogger("ServerConnectionInfo")))
                .Add<IServerProxyManagerFactory>(new ServerProxyManagerFactory(new WebServiceManagerExceptionHandler(LogManager.GetLogger("ServerManager")), tokenCacheFactory))
                .Add<ISiteConnectorFactory>(new SiteConnectorFactory(SiteTokenCacheStore.Instance, new VideoOS.Management.VmoClient.ClientTokenSettings("GrantValidatorClient")))
                .Add<VideoOS.Common.Integration.Vmo.IVmoClientFactory>(new VmoClientFactory(container))
                .Add<ILogOnErrorHandler>(new LogOnErrorHandler())
                .Add<ISiteEventsHandler>(new SiteEventsHandler(container));

            // The login comes first: the main window's start (Load, Shown) reads the logged-in client.
            using (FormMain formMain = new FormMain(app, container))
            {
                if (!formMain.Login(commandLine.GetConnectionInfoFromCommandLine(uriHandler), commandLine.GetSilentLoginFromCommandLine))
                {
                    return;
                }
                Application.Run(formMain);
            }
        }

        /// <summary>
        /// Ends the program; fatalError marks that it ends on an error it cannot go on after.
        /// </summary>
        internal static void Shutdown(bool fatalError)
        {
            FormMain.FatalError = fatalError;
            Application.Exit();
        }

        /// <summary>
        /// Shows an exception that a screen did not handle; the screen goes on (nothing is rethrown).
        /// </summary>
        private static bool ShowExceptionCheck4Rethrow(Exception exception)
        {
            Utils.ShowMessageAsError(Application.ProductName, exception, null);
            return false;
        }
    }
}
