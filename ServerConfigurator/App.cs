/*
 * Main turns the command-line switches into a dictionary and builds a file logger, one data model
 * and a configuration store. It then loads the saved configuration into the model and applies the
 * model's UI culture before any window exists. With the register switch, it shows only a progress
 * window, runs the registration off the UI thread, saves the result on success or warning, and
 * ends the process with the numeric result. Otherwise it opens the full configurator on the tab
 * and error the switches ask for. On a language change it rebuilds the whole control.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using VideoOS.Common.EnvironmentServices;
using VideoOS.ServerConfigurator.CertificateConfigurator;
using VideoOS.ServerConfigurator.CertificateConfigurator.UI;
using VideoOS.ServerConfigurator.CertificateConfigurator.UI.Globalization;
using VideoOS.ServerConfigurator.CertificateUtilities;
using VideoOS.ServerConfigurator.Common;
using VideoOS.ServerConfigurator.ConfigurationProvider;
using VideoOS.ServerConfigurator.Interfaces;

namespace VideoOS.ServerConfigurator
{
    /// <summary>
    /// The server configurator. Its switches, as the tray controllers pass them:
    /// /managementserveraddress=URL sets the management server; /register registers this
    /// computer's endpoints with it and exits with the numeric registration result (0 for
    /// success); /showpage=N opens tab N (0 encryption, 1 registration, 2 language);
    /// /showerror=CODE shows such a result on that tab.
    /// </summary>
    public class App : Application
    {
        [STAThread]
        public static int Main(string[] args)
        {
            // For example, "/ShowPage=2" gives key "showpage" and value "2", and "-register" gives
            // key "register" and value null. Splitting into at most two parts keeps any later '='
            // inside the value. Repeating a switch, in any case, makes ToDictionary throw
            // ArgumentException.
            var switches = args.Select(x => x.TrimStart('/', '-').Split(new[] { '=' }, 2))
                .ToDictionary(x => x[0].ToLowerInvariant(), x => x.Length > 1 ? x[1] : null);
            var applicationResources = new ApplicationResources();
            // The log lives under the common application data folder, in the company-named folder,
            // so all users share one file.
            var logger = new FileLogger(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                applicationResources.CompanyName, "Server Configurator", "Logs", "ServerConfigurator.log"));
            var model = new ServerConfiguratorDataModel(logger, new CertificateProvider(), new DnsService());
            var store = new CommonConfigurationProvider(logger, new FileService(), new DirectoryService(), applicationResources);
            store.LoadCertificateConfiguration(model);
            // Set after loading because the culture comes from the stored configuration, and
            // before any control is built so that its resources load in that language.
            Thread.CurrentThread.CurrentUICulture = model.ApplicationUICulture;
            if (switches.TryGetValue("managementserveraddress", out var address))
            {
                // A switch given without '=' leaves address null, and the Uri constructor then
                // throws. A relative or malformed value throws UriFormatException.
                var managementServer = new Uri(address);
                model.SetManagementServer(managementServer);
                // An https address makes the secure connection the preferred state; any other
                // scheme does not.
                model.SetPreferredSecureState(managementServer.Scheme == Uri.UriSchemeHttps);
            }

            var app = new App();
            if (switches.ContainsKey("register"))
            {
                var progress = new Window { Title = applicationResources.ServerConfiguratorApplicationName, SizeToContent = SizeToContent.WidthAndHeight };
                progress.Content = new ProgressControl { DataContext = new ProgressViewModel(applicationResources, true, false, false) };
                progress.Loaded += async (sender, e) =>
                {
                    // Task.Run keeps the UI thread free so the progress window can paint. The
                    // await resumes on the dispatcher, which lets app.Shutdown be called directly.
                    var result = await Task.Run(() => model.RegisterAllEndpointsInstalled(null));
                    if (result.ResultType.SuccessOrWarning())
                    {
                        // Only a success or warning result is saved; a failed registration leaves
                        // the stored configuration as it was.
                        store.PersistCertificateConfiguration((IClientRegistrationQueryModel)model);
                    }
                    logger.LogInfo($"Registration done with result = {result}");
                    // The code given to Shutdown becomes the return value of app.Run, and so the
                    // process exit code.
                    app.Shutdown(result.GetNumericResult());
                };
                return app.Run(progress);
            }

            // The same model fills four constructor slots, one for each role the view model takes
            // it in.
            var viewModel = new ServerConfiguratorViewModel(model, model, model, model, store, logger, applicationResources, new CultureProvider(typeof(ServerConfiguratorControl).Assembly));
            if (switches.TryGetValue("showpage", out var page))
            {
                // int.Parse throws on a switch without a number, and also on one with no '='
                // value.
                viewModel.SelectedTabIndex = int.Parse(page, CultureInfo.InvariantCulture);
            }
            if (switches.TryGetValue("showerror", out var error))
            {
                // Comes after the tab selection so that the error shows on the tab the caller
                // picked.
                viewModel.SelectedTabViewModel.ShowErrorOrWarning(int.Parse(error, CultureInfo.InvariantCulture));
            }

            var window = new Window { Title = viewModel.ApplicationTitle, Icon = viewModel.ApplicationIcon, Width = 700, Height = 600 };
            window.Content = new ServerConfiguratorControl { DataContext = viewModel };
            // A new language shows once the control is built again under it.
            viewModel.SettingsViewModel.CultureChanged += (sender, e) =>
            {
                Thread.CurrentThread.CurrentUICulture = model.ApplicationUICulture;
                // The same view model is reused, so its state survives the rebuild.
                window.Content = new ServerConfiguratorControl { DataContext = viewModel };
            };
            return app.Run(window);
        }

        /// <summary>
        /// The log that the engine, the store and the tabs write to, and that error messages name.
        /// </summary>
        private class FileLogger : ILogger
        {
            /// <summary>
            /// Registration runs on a pool thread while the UI logs too. The lock keeps two appends
            /// from clashing on the file.
            /// </summary>
            private readonly object _lock = new object();

            public FileLogger(string logFilePath)
            {
                LogFilePath = logFilePath;
                // CreateDirectory does nothing when the folder already exists, so the logger can
                // be built on every start.
                Directory.CreateDirectory(Path.GetDirectoryName(logFilePath));
            }

            public string LogFilePath { get; }

            public void LogDebug(string entry) => Write("Debug", entry);

            public void LogError(string entry) => Write("Error", entry);

            public void LogInfo(string entry) => Write("Info", entry);

            public void LogWarning(string entry) => Write("Warning", entry);

            private void Write(string level, string entry)
            {
                lock (_lock)
                {
                    // Each entry is one line: a UTC timestamp in round-trip "o" format, the level,
                    // then the text.
                    File.AppendAllText(LogFilePath, $"{DateTime.UtcNow:o} {level} {entry}{Environment.NewLine}");
                }
            }
        }
    }
}
