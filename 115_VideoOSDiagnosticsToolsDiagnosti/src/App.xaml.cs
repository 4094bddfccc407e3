using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using MahApps.Metro;
using VideoOS.Diagnostics.Tools.Core.Commandline;
using VideoOS.Diagnostics.Tools.Core.Configuration;
using VideoOS.Diagnostics.Tools.Core.Logger;
using VideoOS.Diagnostics.Tools.Core.MFASites;
using VideoOS.Diagnostics.Tools.Core.Services;
using VideoOS.Diagnostics.Tools.Core.SystemData;
using VideoOS.Diagnostics.Tools.DiagnosticsTool.OEM;

namespace VideoOS.Diagnostics.Tools.DiagnosticsTool
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App
    {
        /// <summary>
        /// Created as initially owned under a fixed name, so this mutex is shared by every running
        /// instance. The first instance already holds it, and WaitOne succeeds for it; later
        /// instances fail the zero-timeout wait.
        /// </summary>
        static Mutex mutex = new Mutex(true,"VideoOS Diagnostics Tool");
        static MainWindow mainPage = null;

        [DllImport("Kernel32.dll", SetLastError = false )]
        /// <summary>
        /// Attaches the calling process to the console of the given process
        /// </summary>
        /// <param name="processId">The process id of the application in witch the console is beeing attached to</param>
        /// <returns>Returns "true" on success</returns>
        public static extern bool AttachConsole(int processId);

        /// <summary>
        /// Constructor of the app class
        /// </summary>
        public App()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The main function
        /// </summary>
        [STAThread]
        public static void Main()
        {
            string[] commandLineArgs = Environment.GetCommandLineArgs();
            // With no arguments after the executable name, the tool starts the window instead of
            // the console mode.
            if (commandLineArgs == null || commandLineArgs.Count() <= 1)
            {
                InitApplicationWithUI();
                return;
            }

            //Setup console 
            App.AttachConsole(-1);

            Logger.CreateLog();

            foreach (string arg in commandLineArgs)
            {
                Logger.LogInfo("Arguments: {0}", arg);
            }

            // The local machine is registered as the home site before any option is parsed, so a
            // command-line collection always has a target.
            GlobalSystemData.Instance.TryAdd(MFASitesManager.Instance.CreateHomeSite(), new SystemConfiguration(Environment.MachineName));
            UIConsoleManagerService.Instance.IsCommandLine = true;
            // The lazy name stops at the first colon and the value takes the rest. For example,
            // "/out:C:\x" gives name "out" and value "C:\x".
            var regex = new Regex(@"/(?<name>.+?):(?<val>.+)");
            var optionDictionary = new Dictionary<string, string>();

            // A single argument is either a configuration log to open in the UI or an error. It is
            // never treated as an option.
            if (commandLineArgs.Count() == 2)
            {
                // The match is unanchored, so a drive path ending in "mclog" anywhere in the
                // argument passes. The extension is matched case-sensitively.
                Regex pathPattern = new Regex(@"([a-z]|[A-Z]):\\.*.mclog");

                if (pathPattern.Match(commandLineArgs[1]).Success)
                {
                    var collectionData = ConfigurationReader.OpenConfiguration(commandLineArgs[1]);
                    // Reset drops the home site added above, so only the site loaded from the log
                    // file remains.
                    GlobalSystemData.Reset();
                    GlobalSystemData.Instance.TryAdd(collectionData.Key, collectionData.Value);
                    InitApplicationWithUI();
                    return;
                }

                CommandLineHelpWindow helpWindow = new CommandLineHelpWindow();
                helpWindow.ShowDialog();
                // Exit code -11 means a single argument that is not a configuration log path.
                Environment.Exit(-11); // the path is wrong
            }

            // Index 0 is the executable itself and is skipped.
            for (int i = 1; i < commandLineArgs.Count(); i++)
            {
                var arg = commandLineArgs[i];
                var match = regex.Match(arg);
                if (match.Success)
                {
                    // Dictionary.Add throws if the same option name appears twice.
                    optionDictionary.Add(match.Groups[1].Value, match.Groups[2].Value);
                }
                else
                {
                    // The executable path, or the tool's folder name, may show up among the
                    // arguments. It is tolerated; any other argument without the /name:value form
                    // ends the process with -10.
                    string exeFile = new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath;

                    if(arg != exeFile  && !arg.Contains("Diagnostics tool") && !arg.Contains("Diagnostics%20Tool")) {
                         Logger.LogToConsole(LogLevel.Error, "Invalid argument format: {0}", arg);
                         Environment.Exit(-10);
                    }
                }
            }

            if( optionDictionary != null && optionDictionary.Count() > 0)
                CommandLine.Instance.RunCollection(optionDictionary);
            else
            {
                Logger.LogToConsole(LogLevel.Error, "No arguments have been specified");
            }
        }
            
        /// <summary>
        /// Method for startup with UI components
        /// </summary>
        private static void  InitApplicationWithUI()
        {
            UIConsoleManagerService.Instance.IsCommandLine = false;
            App app = new App();

            if (mutex.WaitOne(TimeSpan.Zero, true))
            {
                mainPage = new MainWindow();
                // Run blocks until the main window closes. Only after that is the mutex released,
                // so another instance can start.
                app.Run(mainPage);;
                mutex.ReleaseMutex();

                AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
                {
                    string assemblyName = "VideoOS.Diagnostics.Tools.DiagnosticsTool.EmbededResources." + new AssemblyName(args.Name).Name + ".dll";
                    using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(assemblyName))
                    {
                        byte[] assemblyData = new byte[stream.Length];
                        stream.Read(assemblyData, 0, assemblyData.Length);
                        return Assembly.Load(assemblyData);
                    }
                };
                return;
            }

            // A second instance does not open a window. It broadcasts this message so the running
            // instance can bring itself to the front, and then returns.
            NativeMethods.PostMessage(
                (IntPtr) NativeMethods.HWND_BROADCAST,
                NativeMethods.WM_BRINGDIAGNOSTICSTOOLTOFRONT,
                IntPtr.Zero,
                IntPtr.Zero);

            Logger.LogInfo("The user tried to open a second instance of the diagnosticsTool");
        }

        /// <summary>
        /// The function that is executed on the application start. It overrrides the default animation fps
        /// </summary>
        /// <param name="sender">information that is sent from the application</param>
        /// <param name="e">event's parameters</param>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            //drop from 60 fps to 10 as there's no need for higher frequency in windows animations
            Timeline.DesiredFrameRateProperty.OverrideMetadata(
            typeof(Timeline),
            new FrameworkPropertyMetadata { DefaultValue = 10 });
        }
 
        /// <summary>
        /// Sets the OEM theme as defined in the Settings file
        /// </summary>
        /// <param name="e">event's parameter</param>
        protected override void OnStartup(StartupEventArgs e)
        {
            // The theme is applied before base.OnStartup so the main window is created with the
            // tool accent already in place.
            LoadOemTheme();
            base.OnStartup(e);
        }

        /// <summary>
        /// Loads the OEM theme
        /// </summary>
        void LoadOemTheme()
        {
            var theme = ThemeManager.DetectAppStyle(Application.Current);
            string relativePath = "pack://application:,,,/Diagnostics Tool;component/Themes/BaseTheme.xaml";
            Accent toolAccent = CreateToolAccent(OemManager.Instance.ThemeColor, relativePath);

            // Only the accent changes; the currently detected base theme (Item1) is kept.
            ChangeApplicationTheme(theme.Item1, toolAccent);
        }

        /// <summary>
        /// Changes accent and theme of the application window
        /// </summary>
        /// <param name="theme">The theme to be applied</param>
        /// <param name="accent">The accent to be applied</param>
        void ChangeApplicationTheme(AppTheme theme,Accent accent)
        {
            ThemeManager.ChangeAppStyle(Application.Current, accent, theme);
        }

        /// <summary>
        /// Creates an accent for the tool. It is base don the theme color, shared among all the resource dictionaries
        /// used in the project. In order to create the new theme color. The base theme stores the ResourceDictionaries
        /// and creates the ToolTheme accent, that is stacked in the merged dictionaries section of each xaml.
        /// </summary>
        /// <param name="color">The color of the theme</param>
        /// <param name="relativePath">The path to the Base theme</param>
        /// <returns></returns>
        Accent CreateToolAccent(string color , string relativePath)
        {
            // The color is expected as six hex RGB digits, and each key prefixes a different
            // alpha. For example, "1E90FF" becomes "#CC1E90FF" for AccentColor, with alpha 0xCC =
            // 204, about 80%. A value that is not valid hex makes ConvertFromString throw.
            return new Accent("ToolTheme", new Uri(relativePath))
            {
                Resources = new ResourceDictionary()
                {
                    {"HighlightColor", (Color)ColorConverter.ConvertFromString(string.Format("#FF{0}", color))},
                    {"AccentColor", (Color)ColorConverter.ConvertFromString(string.Format("#CC{0}", color))},
                    {"AccentColor2", (Color)ColorConverter.ConvertFromString(string.Format("#99{0}", color))},
                    {"AccentColor3", (Color)ColorConverter.ConvertFromString(string.Format("#66{0}", color))},
                    {"AccentColor4", (Color)ColorConverter.ConvertFromString(string.Format("#33{0}", color))}
                }
            };
        }
    }
}
