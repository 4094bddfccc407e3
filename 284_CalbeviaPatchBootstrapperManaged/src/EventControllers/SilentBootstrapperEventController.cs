/*
 * Runs the bootstrapper with no user interface. Starting the engine asks it to detect. When
 * detection completes, each "key=value" command-line argument is copied into the engine's string
 * variables, and a plan is then requested for the command's action. When apply completes, the exit
 * code is set from the status and the logs are copied. An error raised earlier sets a flag, so the
 * next detect completion skips planning and goes straight to completion.
 */
using Calbevia.Patch.Bootstrapper.ManagedApplication.Services;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System;
using System.Diagnostics;
using System.Reflection;

namespace Calbevia.Patch.Bootstrapper.ManagedApplication.EventControllers
{
    public class SilentBootstrapperEventController : BootstrapperEventController
    {
        /// <summary>
        /// Set only by the error action and read only when detection completes; nothing shown
        /// clears it.
        /// </summary>
        private bool _hasError;

        public SilentBootstrapperEventController()
        {
            // The silent mode flag is set on ApplicationService when the controller is
            // constructed.
            ApplicationService.IsInSilentMode = true;
        }

        protected override Action<ApplyCompleteEventArgs> GetApplyCompleteAction()
        {
            Action<ApplyCompleteEventArgs> action = delegate (ApplyCompleteEventArgs e)
            {
                try
                {
                    ApplicationService.SetExitCode(e.Status);
                    ApplicationService.CopyLogs();
                }
                catch (Exception exception)
                {
                    Trace.WriteLine(exception.ToString());
                }
                finally
                {
                    // Runs in finally so completion is still marked when SetExitCode or CopyLogs
                    // throws; such exceptions are traced, not rethrown.
                    MarkEngineForCompleted();
                }
            };
            return action;
        }

        protected override Action<DetectCompleteEventArgs> GetDetectCompleteAction()
        {
            Action<DetectCompleteEventArgs> action = delegate (DetectCompleteEventArgs e)
            {
                if (_hasError)
                    MarkEngineForCompleted();
                else
                {
                    try
                    {
                        ApplicationService.ProcessRunningApplications();
                        // Get Command Line Parameters
                        var parameters = this._bootstrapperApplication.Command.GetCommandLineArgs();
                        foreach (var parameter in parameters)
                        {
                            // Arguments without '=' are skipped; "A=" sets A to an empty string.
                            if (parameter.Contains("="))
                            {
                                // Splits at the first '=', so "A=b=c" sets A to "b=c".
                                var keyValue = parameter.Split(new[] { '=' }, 2);
                                Trace.WriteLine($"{MethodBase.GetCurrentMethod().Name}: Set property {keyValue[0]}={keyValue[1]}");
                                this._bootstrapperApplication.Engine.StringVariables[keyValue[0]] = keyValue[1] ?? string.Empty;
                            }
                        }
                        // Planning is requested only after every argument has been stored, so the
                        // plan sees those variable values.
                        this._bootstrapperApplication.Engine.Plan(this._bootstrapperApplication.Command.Action);
                    }
                    catch (Exception exp)
                    {
                        this._bootstrapperApplication.Engine.Log(LogLevel.Error, "Error: " + exp);
                        // A failure while reading arguments or planning ends the run with exit
                        // code -1.
                        ApplicationService.SetExitCode(-1);
                        MarkEngineForCompleted();
                    }
                }
            };
            return action;
        }

        protected override Action<ErrorEventArgs> GetErrorAction()
        {
            var baseAction = base.GetErrorAction();
            Action<ErrorEventArgs> action = delegate (ErrorEventArgs e)
            {
                // The base handling runs first, then the error is logged and the flag is raised
                // for the detect-complete handler.
                baseAction.Invoke(e);
                this._bootstrapperApplication.Engine.Log(LogLevel.Error, string.Format("Error: {0}, Code: {1}, PackageId: {2}", e.ErrorMessage, e.ErrorCode, e.PackageId));
                _hasError = true;
            };
            return action;
        }

        protected override void StartInstallerEngine()
        {
            this._bootstrapperApplication.Engine.Detect();
        }
    }
}
