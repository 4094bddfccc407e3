/*
 * Runs a WiX bootstrapper without a UI. Starting the engine only calls Detect. When detection
 * completes, the handler sets up the service's variables, runs the optional pre-process hook and
 * checks for running applications. It then copies each name=value command-line argument into the
 * engine's string variables and calls Plan with the command's action. When apply completes, the
 * exit code is set from the status, the post-process hook runs, logs are copied and the engine is
 * always marked completed.
 */
using Calbevia.Patch.Bootstrapper.ManagedApplication.BAController;
using Calbevia.Patch.Bootstrapper.ManagedApplication.Helpers;
using Calbevia.Patch.Bootstrapper.ManagedApplication.Services;
using System;
using System.Diagnostics;
using System.Reflection;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Calbevia.Patch.Bootstrapper.ManagedApplication.EventControllers
{
    public class SilentBootstrapperEventControler : BootstrapperEventController
    {
        protected override Action<ApplyCompleteEventArgs> GetApplyCompleteAction()
        {
            Action<ApplyCompleteEventArgs> action = e =>
            {
                try
                {
                    // The exit code is recorded first, so it stays set even if the post-process
                    // hook or the log copy throws.
                    ApplicationService.SetExitCode(e.Status);

                    ApplicationService.ProcessAction?.PostProcessAction();

                    ApplicationService.CopyLogs();
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.ToString());
                }
                finally
                {
                    // Runs whether or not any step above threw, so completion is always signalled.
                    MarkEngineForCompleted();
                }
            };

            return action;
        }

        protected override Action<DetectCompleteEventArgs> GetDetectCompleteAction()
        {
            Action<DetectCompleteEventArgs> action = e =>
            {
                try
                {
                    ApplicationService.SetupVariables(_bootstrapperApplication.Engine, _bootstrapperApplication.Command);

                    // The hook is optional; a null ProcessAction skips it.
                    ApplicationService.ProcessAction?.PreProcessAction();

                    // Check for running applications
                    ApplicationService.ProcessRunningApplications();

                    // handle multiple parameters
                    string[] cmdLineArguments = _bootstrapperApplication.Command.GetCommandLineArgs();

                    for (int i = 0; i < cmdLineArguments.Length; i++)
                    {
                        string param = cmdLineArguments[i];

                        // Arguments without '=' are ignored, and a later argument with the same
                        // name overwrites an earlier one.
                        if (param.Contains("="))
                        {
                            // Split breaks at the first '=' only, so the text before it
                            // becomes the name and all the text after it
                            // becomes the value; "A=B=C" sets A to "B=C".
                            string[] kvp = param.Split(new[] { '=' }, 2);

                            Trace.WriteLine(MethodBase.GetCurrentMethod().Name + ": Set property " + kvp[0] + "=" + kvp[1]);

                            _bootstrapperApplication.Engine.StringVariables[kvp[0]] = kvp[1] ?? string.Empty;
                        }
                    }

                    // Trigger setup routine
                    _bootstrapperApplication.Engine.Plan(_bootstrapperApplication.Command.Action);
                }
                catch (Exception ex)
                {
                    _bootstrapperApplication.Engine.Log(LogLevel.Verbose, "Error: " + ex);

                    // Plan is not reached after a failure, so the run ends here with exit code -1.
                    ApplicationService.SetExitCode(-1);

                    MarkEngineForCompleted();
                }
            };

            return action;
        }

        protected override void StartInstallerEngine()
        {
            // Detection starts the chain, and the detect-complete handler above carries it on to
            // Plan.
            _bootstrapperApplication.Engine.Detect();
        }
    }
}
