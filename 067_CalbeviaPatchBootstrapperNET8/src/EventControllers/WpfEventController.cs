/*
 * Runs the bootstrapper with a WPF window. The engine's dispatcher goes to the navigation service
 * singleton. Starting the engine shows the main window and then runs the dispatcher loop on the
 * calling thread. Detection, related-MSI, progress, package-execution, MSI-message and error
 * events are passed to the navigation service, which updates the UI.
 */
using Calbevia.Patch.Bootstrapper.NET8.Services;
using Calbevia.Patch.Bootstrapper.NET8.Views;
using System;
using System.Diagnostics;
using System.Windows.Threading;
using WixToolset.BootstrapperApplicationApi;

namespace Calbevia.Patch.Bootstrapper.NET8.EventControllers;

public class WpfEventController : BaseEventController
{
    #region Constructors
    public WpfEventController(Dispatcher dispatcher)
    {
        // Stored on the shared navigation service before the main window is created in
        // StartInstallerEngine.
        ViewNavigationService.Instance.BootstrapperDispatcher = dispatcher;
    }
    #endregion

    #region Overrider

    protected override void StartInstallerEngine()
    {
        var mainWindow = new MainWindow();
        Trace.WriteLine($"WpfEventController.StartInstallerEngine: SetupAndShowMainWindow!");
        ViewNavigationService.Instance.SetupAndShowMainWindow(mainWindow);
        Trace.WriteLine($"WpfEventController.StartInstallerEngine: Starts dispatcher!");
        // Must come before Dispatcher.Run, because Run blocks this thread until the dispatcher
        // shuts down.
        MarkEngineForCompleted();
        Dispatcher.Run();
    }

    protected override Action<ErrorEventArgs> GetErrorAction()
    {
        var baseAction = base.GetErrorAction();
        return new Action<ErrorEventArgs>(e =>
        {
            // The base error handling runs first, then the UI is told about the error.
            baseAction(e);
            ViewNavigationService.Instance.EventController_Error(e);
        });
    }

    protected override Action<ApplyCompleteEventArgs> GetApplyCompleteAction()
    {
        return new Action<ApplyCompleteEventArgs>(e =>
        {
            ViewNavigationService.Instance.EventController_ApplyComplete(e);
            // Completion is marked only after the navigation service has handled the result.
            MarkEngineForCompleted();
        });
    }

    protected override Action<DetectCompleteEventArgs> GetDetectCompleteAction()
    {
        return new Action<DetectCompleteEventArgs>(e =>
        {
            ViewNavigationService.Instance.EventController_DetectComplete(e);
        });
    }

    protected override Action<DetectRelatedMsiPackageEventArgs> GetDetectRelatedMsiPackage()
    {
        return new Action<DetectRelatedMsiPackageEventArgs>(e =>
        {
            ViewNavigationService.Instance.EventController_DetectRelatedMsiPackage(e);
        });
    }

    /// <summary>
    /// Registers progress and per-package events only so the UI can show them.
    /// </summary>
    protected override void ConfigureOptionalActions()
    {
        AddHandlerAction<ExecuteProgressEventArgs>(e =>
        {
            ViewNavigationService.Instance.EventController_ExecuteProgress(e);
        });
        AddHandlerAction<ExecutePackageBeginEventArgs>(e =>
        {
            ViewNavigationService.Instance.EventController_ExecutePackageBegin(e);
        });
        AddHandlerAction<ExecuteMsiMessageEventArgs>(e =>
        {
            ViewNavigationService.Instance.EventController_ExecuteMsiMessage(e);
        });
        AddHandlerAction<ProgressEventArgs>(e =>
        {
            ViewNavigationService.Instance.EventController_Progress(e);
        });
        AddHandlerAction<DetectPackageCompleteEventArgs>(e =>
        {
            ViewNavigationService.Instance.EventController_DetectPackageComplete(e);
        });
    }

    #endregion
}
