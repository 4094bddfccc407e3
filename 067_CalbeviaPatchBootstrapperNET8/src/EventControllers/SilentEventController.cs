/*
 * Runs the bootstrapper without a visible UI. Starting the engine begins detection. When detection
 * completes, NAME=VALUE pairs from the command line become engine variables and elevation is
 * requested. An error event sets a flag that makes a later detect-complete finish the engine at
 * once. Apply-complete records the exit code and copies logs, and both it and failed detection
 * mark the engine completed.
 */
using Calbevia.Patch.Bootstrapper.NET8.Services;
using Calbevia.Patch.CustomActions;
using System;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using WixToolset.BootstrapperApplicationApi;

namespace Calbevia.Patch.Bootstrapper.NET8.EventControllers;

public class SilentEventController : BaseEventController
{
    #region Constructors

    /// <summary>
    /// A Form is created only for its window handle, which is later passed to the engine when it
    /// asks for elevation.
    /// </summary>
    public SilentEventController()
    {
        ApplicationService.IsInSilentMode = true;
        Form form = new();
        ViewNavigationService.Instance.MainWindowHandle = form.Handle;
    }
    #endregion

    #region Overrider

    protected override Action<ApplyCompleteEventArgs> GetApplyCompleteAction()
    {
        return e =>
        {
            try
            {
                ApplicationService.SetExitCode(e.Status);
                ApplicationService.CopyLogs();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }
            finally
            {
                // Runs even when setting the exit code or copying logs throws, so the engine still
                // ends.
                MarkEngineForCompleted();
            }
        };
    }

    /// <summary>
    /// Set by the error handler and read in detect-complete, where it skips the rest of the setup
    /// and finishes the engine.
    /// </summary>
    private bool _hasError;

    protected override Action<DetectCompleteEventArgs> GetDetectCompleteAction()
    {
        return e =>
        {
            if (_hasError)
            {
                MarkEngineForCompleted();
                return;
            }
            try
            {
                ApplicationService.ProcessRunningApplications();

                // Tokens are split on spaces, and only those containing '=' are used; Split with a
                // count of 2 keeps any later '=' in the value, e.g. "A=b=c" sets A to "b=c".
                var ares = PatchBootstrapper.Command.CommandLine.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var item in ares)
                {
                    if (item.Contains('='))
                    {
                        var pas = item.Split('=', 2);
                        Trace.WriteLine($"{MethodBase.GetCurrentMethod().Name}: Set property {pas[0]}={pas[1]}");
                        PatchBootstrapper.Engine.SetVariableString(pas[0], pas[1] ?? string.Empty, true);
                    }
                }
                Trace.WriteLine($"DetectCompleteEvent: Elevating hwnd: {ViewNavigationService.Instance.MainWindowHandle}");
                PatchBootstrapper.Engine.Elevate(ViewNavigationService.Instance.MainWindowHandle);
            }
            catch (Exception ex)
            {
                PatchBootstrapper.Engine.Log(LogLevel.Verbose, "Error: " + ex);
                // Any failure while reading arguments or elevating ends the run with exit code -1.
                ApplicationService.SetExitCode(-1);
                MarkEngineForCompleted();
            }
        };

    }

    protected override Action<ErrorEventArgs> GetErrorAction()
    {
        var baseAction = base.GetErrorAction();
        return new Action<ErrorEventArgs>(e =>
        {
            baseAction(e);
            PatchBootstrapper.Engine.Log(LogLevel.Verbose, $"Error: {e.ErrorMessage}, Code: {e.ErrorCode}, PackageId: {e.PackageId}");
            _hasError = true;
        });
    }

    protected override void StartInstallerEngine()
    {
        PatchBootstrapper.Engine.Detect();
    }

    #endregion
}
