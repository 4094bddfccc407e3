/*
 * Hosts the WiX managed bootstrapper application. OnCreate stores the engine's command, and Run
 * then picks a silent or WPF event controller from it and drives the engine to completion. Engine,
 * Command and BootstrapperDispatcher are static so other classes can reach them, and
 * CancelRequested is the flag the window sets when the user aborts. Run always ends by releasing
 * the single-instance lock and calling Engine.Quit with ApplicationService.ExitCode, whether it
 * returned early, failed or succeeded.
 */
using Calbevia.Patch.Bootstrapper.NET8.EventControllers;
using Calbevia.Patch.Bootstrapper.NET8.Services;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Threading;
using WixToolset.BootstrapperApplicationApi;

namespace Calbevia.Patch.Bootstrapper.NET8
{

    public class PatchBootstrapper : BootstrapperApplication
    {
        #region Attributes
        /// <summary>
        /// Set by MainWindow when the user confirms closing during work. Static so the engine-side
        /// code can see it without a reference to the window.
        /// </summary>
        public static bool CancelRequested { get; set; } = false;
        private BaseEventController _eventController;
        internal static WixToolset.BootstrapperApplicationApi.IEngine Engine { get; private set; } = default!;
        internal IBootstrapperApplicationData BAManifest { get; private set; } = default!;
        internal static WixToolset.BootstrapperApplicationApi.IBootstrapperCommand Command { get; private set; } = default!;
        public static Dispatcher BootstrapperDispatcher { get; set; } = default!;

        #endregion Attributes

        protected override void Run()
        {
            try
            {
                // Assigned first because the LogService listener and the catch and finally blocks
                // all use Engine.
                Engine = this.engine;
                AppDomain.CurrentDomain.UnhandledException += this.CurrentDomain_UnhandledException;
                Trace.Listeners.Add(new LogService(Engine));
                Trace.WriteLine(string.Empty);
                Trace.WriteLine("-------- BootstrapperApplication:Run:Started  -------- ");
                Trace.WriteLine("PatchBootstrapper.Run: Launching UI...");

                if (ApplicationService.IsInDebugMode)
                {
                    MessageBox.Show("Attach!");
                }

                ApplicationService.LoadResources();
                Trace.WriteLine(string.Concat("PatchBootstrapper.Run: Loaded Resources from: ", Application.ResourceAssembly.Location));
                // Captured on the thread that runs Run, so later UI work can be marshalled back to
                // this dispatcher.
                PatchBootstrapper.BootstrapperDispatcher = Dispatcher.CurrentDispatcher;
                var commandLine = Command.CommandLine;
                var isFirstInstance = ApplicationService.IsSingletonInstance();
                ApplicationService.SetupMode = Command.Action == LaunchAction.Install ? SetupMode.Install : SetupMode.Dismiss;

                // This is a case-insensitive substring match on the whole command line, so
                // "/quiet" or "-Silent" forces the silent controller whatever Display says.
                if (Command.CommandLine.Contains("quiet", StringComparison.OrdinalIgnoreCase) || Command.CommandLine.Contains("silent", StringComparison.OrdinalIgnoreCase))
                {
                    Trace.WriteLine("PatchBootstrapper.Run: Silent mode enabled by CommandLine argument!");
                    this._eventController = new SilentEventController();
                }
                else
                {
                    // Unknown, None, Embedded and Passive all run without the WPF UI. Full and any
                    // other value get the WPF controller on the captured dispatcher.
                    switch (Command.Display)
                    {
                        case Display.Unknown:
                        case Display.None:
                        case Display.Embedded:
                        case Display.Passive:
                            this._eventController = new SilentEventController();
                            break;
                        case Display.Full:
                            this._eventController = new WpfEventController(PatchBootstrapper.BootstrapperDispatcher);
                            break;
                        default:
                            this._eventController = new WpfEventController(PatchBootstrapper.BootstrapperDispatcher);
                            break;
                    }
                }

                // A second copy is allowed only for uninstall. In silent mode the exception goes
                // to the catch, which sets exit code -1. Otherwise the message is shown and the
                // early return still passes through finally.
                if (!isFirstInstance && Command.Action != LaunchAction.Uninstall)
                {
                    if (ApplicationService.IsInSilentMode)
                    {
                        throw new ApplicationException("Another instance of the hotfix tool is already running.");
                    }

                    MessageBox.Show("The hotfix tool already started!");
                    return;
                }

                // Attach must come before StartEngine so the controller is subscribed before the
                // engine raises events. WaitForEngineToComplete blocks Run until the work ends.
                this._eventController.Attach(this);
                this._eventController.StartEngine();
                this._eventController.WaitForEngineToComplete();
            }
            catch (Exception e)
            {
                // Any failure is reported as exit code -1. The message box appears only in
                // interactive mode, and the error is always logged to the engine.
                ApplicationService.SetExitCode(-1);

                if (!ApplicationService.IsInSilentMode)
                {
                    MessageBox.Show(e.ToString(), "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }

                Engine.Log(LogLevel.Verbose, "Error: " + e?.ToString());
            }
            finally
            {
                // Runs on every path, so the instance lock is freed and the engine is always told
                // to quit with the current exit code.
                ApplicationService.ReleaseInstance();
                Trace.WriteLine(string.Format("-------- BootstrapperApplication:Run:Calling Engine.Quit({0}) --------", ApplicationService.ExitCode));
                Engine.Quit(ApplicationService.ExitCode);
                Trace.WriteLine("-------- BootstrapperApplication:Run:Finished -------- ");
            }
        }

        /// <summary>
        /// Command must be stored here, because Run reads Command.Action, Display and CommandLine.
        /// </summary>
        protected override void OnCreate(CreateEventArgs args)
        {
            base.OnCreate(args);
            Command = args.Command;
            BAManifest = new BootstrapperApplicationData(); ;
        }

        /// <summary>
        /// Quits the engine with a fixed nonzero code after tracing the exception.
        /// </summary>
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Trace.WriteLine("-------- Unhandled Exception -------- ");
            Trace.WriteLine(e.ToString());

            Engine.Quit(-17171);
        }
    }
}
