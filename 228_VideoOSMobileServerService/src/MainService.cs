/*
 * Boots the server process. It points registry access at the configured machine key, sets up the
 * SDK environment, and opens logging and a telemetry diagnostics listener that lives as long as
 * the logger factory. It then loads the internal configuration from file and hands control to the
 * shared server entry point with a factory for the main window. The process ends with exit code 0
 * when that entry point returns. MainService only binds the generic service base to MainThread and
 * names it.
 */
using System;
using System.Configuration.Install;
using System.Runtime;
using System.ServiceProcess;
using System.Windows.Forms;
using VideoOS.Mobile.CommonUtilities;
using VideoOS.Mobile.Configuration;
using VideoOS.Mobile.SDK.Portable;
using VideoOS.Mobile.Server.Service.Configuration;
using VideoOS.Mobile.Server.Service.Utilities;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Server.Service.MainThread;
using VideoOS.Mobile.TrayController.Common;
using VideoOS.Mobile.Utilities;
using VideoOS.Utilities.Service;
using Calbevia.Build.Info;
using Microsoft.Extensions.Logging;
using VideoOS.Mobile.Server;
using VideoOS.Mobile.Server.Utilities;
using VideoOS.Mobile.Server.Service.Mainform;

namespace VideoOS.Mobile.Server.Service
{
    internal class MainService : MainService<MainThread.MainThread>
    {
        public MainService()
        {
            // The service name comes from the same resource the installer uses for ServiceName, so
            // the running service and its installed entry carry the same name.
            MainServiceName = OemResources.Instance.MobileServerFullProductName;
        }
    }
    // ReSharper disable once InconsistentNaming
    internal class Program
    {
        /// <summary>
        /// The service entry point for the service.
        /// </summary>
        /// <param name="args"></param>
        private static void Main(string[] args)
        {
            // Runs first, ahead of SDK setup, logging and configuration loading, all of which
            // follow in this method.
            RegistryHelper.Initialize(OemResources.Instance.MobileServerLocalMachineRegistryKey);

            InitializeSdk();

            // Log files go under the mobile server's Logs folder, and the telemetry settings file
            // is read from the vendor's machine-wide data folder.
            using (ILoggerFactory loggerFactory = Log.LogInit(LogBasePath, LogConfigFileName, "MobileServer", "MobileServer"))
            {
                using (VideoOS.Common.Telemetry.Telemetry.GetOtelExporterDiagnosticsListener(loggerFactory))
                {
                    // Settings are loaded before the server starts, so code that later reads the
                    // internal configuration sees the file's values.
                    new InternalConfig().InitFromConfigurationFile();

                    // Gets the raw command-line arguments and the factory, which is asked to build
                    // the window for a given MainService.
                    VideoOS.Mobile.Server.Program.MainFunc(args, new MainFormFactory());
                    // Intentional no new lines after this, due to it breaks Windows services in their current implementation
                    System.Environment.Exit(0);
                }
            }
        }

        /// <summary>
        /// Fills the SDK environment singleton with the configured communication alias, the default
        /// redirect links and the UPnP device description.
        /// </summary>
        private static void InitializeSdk()
        {
            // Initializing environment for PRIBEZO. Must be done before reading/saving configuration
            VideoOS.Mobile.SDK.Portable.Environment.Instance.Initialize();
            VideoOS.Mobile.SDK.Portable.Environment.Instance.InitializeCommunicationAlias(OemResources.Instance.CommunicationAlias);
            VideoOS.Mobile.SDK.Portable.Environment.Instance.InitializeAbsDefaultLinks(OemResources.Instance.AbsRedirectServiceAppLink, OemResources.Instance.AbsRedirectServiceStoreLink);
            VideoOS.Mobile.SDK.Portable.Environment.Instance.InitializeMobileSeverUpnpServiceDescription(OemResources.Instance.MobileServerFullProductName, OemResources.Instance.CompanyShortNameUpnpDiscovery);
        }

        private class MainFormFactory : VideoOS.Mobile.Server.Program.IMainFormFactory<MainService>
        {
            /// <inheritdoc />
            public Form CreateMainForm(MainService service)
            {
                return new MainForm(service);
            }
        }

        private static string LogBasePath
        {
            get { return DirectoryHelper.BuildCommonAppDataPathMobileServer(@"Logs"); }
        }

        /// <summary>
        /// Builds CommonApplicationData, then the vendor folder name, then
        /// TelemetrySettings\TelemetrySettings.json.
        /// </summary>
        private static string LogConfigFileName
        {
            get { return System.IO.Path.Combine(
                    System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData),
                    OemResources.Instance.OemVendorProgramDataFolderName,
                    "TelemetrySettings",
                    "TelemetrySettings.json");
            }
        }
    }
}
