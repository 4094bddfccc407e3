/*
 * Sets up a bootstrapper run. It publishes the engine and command, routes trace output to the
 * engine's log, and runs a display-dependent event controller until the engine completes. It
 * always ends by quitting with the shared exit code.
 */
using System;
using System.Diagnostics;
using System.Windows.Threading;
using Calbevia.Patch.Bootstrapper.ManagedApplication;
using Calbevia.Patch.Bootstrapper.ManagedApplication.EventControllers;
using Calbevia.Patch.Bootstrapper.ManagedApplication.Services;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

[assembly: BootstrapperApplication(typeof(ManagedBootstrapper))]

namespace Calbevia.Patch.Bootstrapper.ManagedApplication
{
    /// <summary>
    /// The bootstrapper application that Burn loads: with a full display it drives the engine
    /// through the patch window, otherwise silently, and it hands the run's exit code to the engine.
    /// </summary>
    public class ManagedBootstrapper : BootstrapperApplication
    {
        public static Engine BootstrapperEngine { get; private set; }

        public static Command BootstrapperCommand { get; private set; }

        protected override void Run()
        {
            // These are published as statics before anything else runs, so other classes can reach
            // the engine and the command.
            BootstrapperEngine = Engine;
            BootstrapperCommand = Command;
            Trace.Listeners.Add(new LogService(Engine));
            try
            {
                BootstrapperEventController controller = Command.Display == Display.Full
                    ? new WpfBootstrapperEventController(Dispatcher.CurrentDispatcher)
                    : new SilentBootstrapperEventController();
                // Subscribed before Attach and StartEngine, so errors raised while starting are
                // logged too.
                controller.OnCommonErrorMessage += (sender, message) => Engine.Log(LogLevel.Error, message);
                controller.Attach(this);
                controller.StartEngine();
                controller.WaitForEngineToComplete();
            }
            catch (Exception ex)
            {
                Engine.Log(LogLevel.Error, ex.ToString());
                // An exception anywhere in the controller's run forces exit code -1, which Quit
                // then receives.
                ApplicationService.SetExitCode(-1);
            }
            Engine.Quit(ApplicationService.ExitCode);
        }
    }
}
