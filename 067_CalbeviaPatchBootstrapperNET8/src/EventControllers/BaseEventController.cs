/*
 * Routes the bootstrapper engine's events through one generic handler to actions keyed by
 * event-args type, and drives the detect, plan and apply sequence for a patch bundle. Attach
 * subscribes HandleEvent to the engine events and fills the action dictionary; events with no
 * entry are only traced. Detect-complete either sets up variables and hands off to the subclass
 * or, when a replan is pending, plans at once. Plan-complete may remove previous updates and start
 * a fresh Detect before anything is applied; otherwise it applies. The plan-complete state in
 * _watchDogs, _lastWatchDogId and _hasPendingPlan persists across these re-detect rounds, and
 * callers block on a wait handle that MarkEngineForCompleted sets.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Calbevia.Patch.Bootstrapper.NET8.Services;
using WixToolset.BootstrapperApplicationApi;
using ErrorEventArgs = WixToolset.BootstrapperApplicationApi.ErrorEventArgs;

namespace Calbevia.Patch.Bootstrapper.NET8.EventControllers;

public abstract class BaseEventController
{

    #region Fields

    /// <summary>
    /// Minutes, not seconds: WaitForEngineToComplete passes it to TimeSpan.FromMinutes.
    /// </summary>
    private const int EngineTimeOut = 5;
    /// <summary>
    /// Exit code written when the plan-complete handler throws; it is also passed as the error code
    /// to the error action.
    /// </summary>
    private const int SQLTimedOut = -25;
    private readonly string _controllerTypeShortName;
    /// <summary>
    /// Previous-bundle tags for which a real uninstall has run and no dry-run round has yet
    /// followed; the trace above the lookup in plan-complete shows the full cycle.
    /// </summary>
    private readonly HashSet<string> _watchDogs = [];
    /// <summary>
    /// Keyed by event-args type, and HandleEvent looks up typeof(TEventArgs) here, so there is at
    /// most one action per args type.
    /// </summary>
    private readonly Dictionary<Type, Action<object>> _actionsDictionary = [];
    /// <summary>
    /// Set once plan-complete has removed previous updates and restarted detection; while true,
    /// detect-complete plans directly instead of running setup. Only the uninstall-failure branch
    /// sets it back to false.
    /// </summary>
    private bool _hasPendingPlan;
    /// <summary>
    /// A single budget shared by all files-in-use events for the controller's lifetime; Attach does
    /// not reset it.
    /// </summary>
    private int _retryExecuteFilesInUse = 5;
    /// <summary>
    /// Tag handled by the most recent dry-run round; a later plan-complete that finds this same tag
    /// in _watchDogs gives up with an error.
    /// </summary>
    private string _lastWatchDogId = string.Empty;
    private BootstrapperApplication _bootstrapperApplication;
    /// <summary>
    /// Starts unsignaled; only MarkEngineForCompleted sets it, and nothing in this class resets it.
    /// </summary>
    protected readonly ManualResetEvent _engineWaiter = new(false);

    #endregion

    #region Constructors

    public BaseEventController(string shortName)
    {
        // The ?? operator binds looser than the switch expression, so the switch runs only when
        // shortName is null; then any subclass other than the two listed throws
        // NotImplementedException from the constructor.
        _controllerTypeShortName = shortName ?? GetType().Name switch
        {
            nameof(SilentEventController) => "Silent",
            nameof(WpfEventController) => "Wpf",
            _ => throw new NotImplementedException()
        };
    }

    /// <summary>
    /// Passes null, so the short name is taken from the runtime type.
    /// </summary>
    public BaseEventController() : this(default) { }

    #endregion

    #region Public Events

    /// <summary>
    /// Raised with a user-facing message on a downgrade, on a plan-complete exception and when
    /// removing a previous patch fails.
    /// </summary>
    public event EventHandler<string> OnCommonErrorMessage;

    #endregion

    #region Public Methods

    public void StartEngine()
    {
        Trace.WriteLine("Start processing Engine Events");
        StartInstallerEngine();
    }

    public void MarkEngineForCompleted()
    {
        Trace.WriteLine("Start Event Controller");
        _ = _engineWaiter.Set();
    }

    public void WaitForEngineToComplete()
    {
        Trace.WriteLine("Waiting Engine to Complete");
        // The Boolean result is discarded, so after five minutes without a signal the method
        // returns exactly as if the engine had finished.
        _ = _engineWaiter.WaitOne(TimeSpan.FromMinutes(EngineTimeOut));
        Trace.WriteLine("Engine Completed");
    }

    /// <summary>
    /// Must run before the engine raises events, because both the subscriptions and the action
    /// dictionary are built here.
    /// </summary>
    public void Attach(BootstrapperApplication bootstrapperApplication)
    {
        Trace.WriteLine("Attach EventController Handles");
        _bootstrapperApplication = bootstrapperApplication;
        // Needed because AddHandlerAction uses Dictionary.Add, which throws on a key already
        // present; a second Attach would otherwise fail.
        _actionsDictionary.Clear();
        // Unsubscribing first keeps a repeated Attach on the same application from delivering each
        // event twice; removing a handler that was never added has no effect.
        DetachEvents();
        AttachEvents();
        ConfigureRequiredActions();
        // Runs after the required actions, so a subclass registering an args type already listed
        // in ConfigureRequiredActions throws ArgumentException; override the matching virtual
        // getter instead.
        ConfigureOptionalActions();
    }

    #endregion

    #region Protected Methods

    protected abstract Action<ApplyCompleteEventArgs> GetApplyCompleteAction();

    protected abstract Action<DetectCompleteEventArgs> GetDetectCompleteAction();

    protected abstract void StartInstallerEngine();

    protected virtual Action<PlanCompleteEventArgs> GetPlanCompleteAction()
    {
        return (e) =>
        {
            try
            {
                ApplicationService.ProcessAction?.PreProcessAction();
                // Status is an HRESULT-style value: zero or positive means planning succeeded and
                // Apply starts with the main window handle; a negative status becomes the exit
                // code and nothing is applied.
                if (e.Status >= 0)
                {
                    PatchBootstrapper.Engine.Apply(ViewNavigationService.Instance.MainWindowHandle);
                }
                else
                {
                    ApplicationService.SetExitCode(e.Status);
                }
            }
            catch (Exception exp)
            {
                var message = $"The following error has occurred: {exp.Message}";
                ApplicationService.SetExitCode(SQLTimedOut);
                OnCommonErrorMessage?.Invoke(this, message);
                // The error args carry the event-args type name in the package-id slot and
                // SQLTimedOut as the code, so the default error action writes the same exit code
                // again.
                GetErrorAction().Invoke(new ErrorEventArgs(ErrorType.Apply, e.GetType().ToString(), SQLTimedOut, message, 0, null, Result.None, Result.None));
            }
        };
    }

    protected virtual Action<DetectRelatedMsiPackageEventArgs> GetDetectRelatedMsiPackage()
    {
        return (e) =>
        {
            // A downgrade cancels detection of that related package and reports code 2 through the
            // error action, which stores it as the exit code.
            if (e.Operation == RelatedOperation.Downgrade)
            {
                e.Cancel = true;
                var message = $"A newer version {e.Version} is already installed !";
                Trace.WriteLine(message);
                OnCommonErrorMessage?.Invoke(this, message);
                GetErrorAction().Invoke(new ErrorEventArgs(ErrorType.WindowsInstaller, e.ProductCode, 0x00000002, message, 0, null, Result.None, Result.None));
            }
            else if (e.Operation is RelatedOperation.MinorUpdate or RelatedOperation.MajorUpgrade)
            {
                // Recording the product code here makes the next plan-complete take the removal
                // path instead of applying.
                ApplicationService.PreviousBundleTag = e.ProductCode;
            }
        };
    }

    protected virtual Action<DetectRelatedBundleEventArgs> GetDetectRelatedBundleAction()
    {
        return (e) =>
        {
            // Unlike the MSI variant, every related bundle records its code whatever the
            // operation, and the last one detected wins.
            ApplicationService.PreviousBundleTag = e.ProductCode;
        };
    }

    protected virtual Action<ExecuteFilesInUseEventArgs> GetInternalFilesInUseAction()
    {
        return (e) =>
        {
            var packageId = e.PackageId;
            var source = e.Source;
            // The local copy only feeds the trace; the field is what gets decremented.
            var _retries = _retryExecuteFilesInUse;
            IEnumerable<string> data = e.Files;
            Trace.WriteLine($"OnExecuteFilesInUse() - package: {packageId}, source: {source}, retries remaining: {_retries}, data: {String.Join(", ", data)}");
            // With the starting value 5, the first five files-in-use events answer Ok and every
            // later one answers Cancel.
            if (_retryExecuteFilesInUse > 0)
            {
                _retryExecuteFilesInUse--;
                // Ignore and try carry on Instalation!
                e.Result = Result.Ok;
            }
            else
            {
                e.Result = Result.Cancel;
            }
        };
    }

    protected virtual Action<ErrorEventArgs> GetErrorAction()
    {
        return (e) =>
        {
            // Default handling only records the code; the other handlers call GetErrorAction() at
            // event time, so an override changes their reporting too.
            ApplicationService.SetExitCode(e.ErrorCode);
        };
    }

    /// <summary>
    /// Hook for subclasses to register further actions through AddHandlerAction once the required
    /// ones are in place.
    /// </summary>
    protected virtual void ConfigureOptionalActions() { }

    protected static Action<ElevateBeginEventArgs> GetElevateBeginAction()
    {
        return (e) =>
        {
            // Only silent mode plans from this event; in interactive mode elevation begins without
            // a plan call here.
            if (ApplicationService.IsInSilentMode)
            {
                Trace.WriteLine($"ElevateBeginEvent: Planning the engine: {PatchBootstrapper.Command.Action}");
                PatchBootstrapper.Engine.Plan(PatchBootstrapper.Command.Action);
            }
        };
    }

    protected void AddHandlerAction<T>(Action<T> action)
    {
        // The dynamic cast binds at run time to Action<T>; HandleEvent only passes an object found
        // under typeof(T), so the argument is always a T.
        Action<object> handler = (x) => action((dynamic)x);
        // Add throws ArgumentException if T is already registered.
        _actionsDictionary.Add(typeof(T), handler);
    }

    #endregion

    #region Private Methods

    private Action<ApplyCompleteEventArgs> GetInternalApplyCompleteAction()
    {
        return (e) =>
        {
            // Post-processing runs before the subclass apply-complete action, so the subclass sees
            // its effects.
            ApplicationService.ProcessAction?.PostProcessAction();
            GetApplyCompleteAction().Invoke(e);
        }; ;
    }

    private Action<DetectCompleteEventArgs> GetInternalDetectCompleteAction()
    {
        return (e) =>
        {
            // Set by plan-complete after previous updates were removed; setup and the subclass
            // detect-complete action are then skipped, and the engine is planned again with the
            // command's action.
            if (_hasPendingPlan)
            {
                if (ApplicationService.IsInSilentMode)
                {
                    Trace.WriteLine($"DetectCompleteEvent: Elevating hwnd: {ViewNavigationService.Instance.MainWindowHandle}");
                    // In silent mode elevation is requested before planning.
                    PatchBootstrapper.Engine.Elevate(ViewNavigationService.Instance.MainWindowHandle);
                }
                Trace.WriteLine($"DetectCompleteEvent: Planing the engine: {PatchBootstrapper.Command.Action}");
                PatchBootstrapper.Engine.Plan(PatchBootstrapper.Command.Action);
            }
            else
            {
                try
                {
                    // This runs only on a detect with no pending plan. A failure here is reported
                    // with the ExitCode already set, or 0x643 when none is set.
                    ApplicationService.SetupVariables(PatchBootstrapper.Engine, PatchBootstrapper.Command);
                    // Variables are set up from the engine and command before the detection hook
                    // and the subclass action run, so both see them.
                    ApplicationService.ProcessAction?.DetectionProcessAction();
                    GetDetectCompleteAction().Invoke(e);
                }
                catch (Exception ex)
                {
                    GetErrorAction().Invoke(new ErrorEventArgs(ErrorType.WindowsInstaller, null, ApplicationService.ExitCode != 0 ? ApplicationService.ExitCode : 0x00000643, ex.Message, 0, null, Result.None, Result.None));
                }
            }

        };
    }

    /// <summary>
    /// Before any apply, previous updates recorded in PreviousBundleTag are removed and detection
    /// restarts; a tag that keeps coming back ends the run with 0x643.
    /// </summary>
    private Action<PlanCompleteEventArgs> GetInternalPlanCompleteAction()
    {
        return (e) =>
        {
            // No previous tag means nothing to remove, so the overridable plan-complete runs,
            // which by default starts Apply.
            if (string.IsNullOrEmpty(ApplicationService.PreviousBundleTag))
            {
                GetPlanCompleteAction().Invoke(e);
            }
            else
            {
                // Worked trace for a tag X that every detection reports: the first plan-complete
                // adds X and uninstalls for real; the second finds X with a different last id,
                // runs a dry run, removes X and records it; the third adds X and uninstalls again;
                // the fourth finds X with last id X and stops with 0x643.
                if (_watchDogs.TryGetValue(ApplicationService.PreviousBundleTag, out _))
                {
                    if (_lastWatchDogId.Equals(ApplicationService.PreviousBundleTag, StringComparison.OrdinalIgnoreCase))
                    {
                        ApplicationService.SetExitCode(0x00000643);

                        var message = "Please restart the application with administrative rights in order to cleanup the previous updates!";
                        GetErrorAction().Invoke(new ErrorEventArgs(ErrorType.WindowsInstaller, null, ApplicationService.ExitCode, message, 0, null, Result.None, Result.None));
                    }
                    else
                    {
                        // Passes true as the first argument, the dryRun parameter named in the
                        // other call, and ignores the returned values.
                        ApplicationService.UninstallUpdates(true);
                        _watchDogs.Remove(ApplicationService.PreviousBundleTag);
                        _lastWatchDogId = ApplicationService.PreviousBundleTag;

                        _hasPendingPlan = true;

                        Trace.WriteLine("GetInternalPlanCompleteAction setting to string.Empty!");
                        // Clearing the tag before Detect lets the new detection decide afresh
                        // whether a related product is still present.
                        ApplicationService.PreviousBundleTag = string.Empty;
                        PatchBootstrapper.Engine.Detect();
                    }
                }
                else
                {
                    _watchDogs.Add(ApplicationService.PreviousBundleTag);
                    (int message, int exitCode) = ApplicationService.UninstallUpdates(dryRun: false);
                    // Both returned values must be 0 or 1626 to count as success; any other
                    // combination stops with 0x643 and starts no new Detect.
                    if ((message == 0 || message == 1626) && (exitCode == 0 || exitCode == 1626))
                    {
                        _hasPendingPlan = true;

                        Trace.WriteLine("GetInternalPlanCompleteAction setting to string.Empty!");
                        ApplicationService.PreviousBundleTag = string.Empty;
                        PatchBootstrapper.Engine.Detect();
                    }
                    else
                    {
                        _hasPendingPlan = false;
                        var message1 = "Elevated permissions are required to remove previous patch!";
                        Trace.WriteLine(message1);
                        OnCommonErrorMessage?.Invoke(this, message1);
                        ApplicationService.SetExitCode(0x00000643);
                        GetErrorAction().Invoke(new ErrorEventArgs(ErrorType.WindowsInstaller, null, ApplicationService.ExitCode, message1, 0, null, Result.None, Result.None));
                    }
                }
            }
        };
    }

    private static Action<PlanMsiPackageEventArgs> GetPlanMsiPackageAction()
    {
        return (e) =>
        {
            // Only install actions are changed; every other action keeps the engine's own file
            // versioning.
            if (e.Action == ActionState.Install)
            {
                e.FileVersioning = BOOTSTRAPPER_MSI_FILE_VERSIONING.Older;
            }
        };
    }

    #endregion
    #region Events Attach Detach

    /// <summary>
    /// Each event is routed to the same generic HandleEvent, whose type arguments are inferred from
    /// the event's delegate type, so TEventArgs is the specific args class. DetachEvents mirrors
    /// this list and must be kept in step with it.
    /// </summary>
    private void AttachEvents()
    {
        _bootstrapperApplication.ApplyBegin += HandleEvent;
        _bootstrapperApplication.ApplyComplete += HandleEvent;
        _bootstrapperApplication.CacheAcquireBegin += HandleEvent;
        _bootstrapperApplication.CacheAcquireComplete += HandleEvent;
        _bootstrapperApplication.CacheAcquireProgress += HandleEvent;
        _bootstrapperApplication.CacheBegin += HandleEvent;
        _bootstrapperApplication.CacheComplete += HandleEvent;
        _bootstrapperApplication.CachePackageBegin += HandleEvent;
        _bootstrapperApplication.CachePackageComplete += HandleEvent;
        _bootstrapperApplication.CacheVerifyBegin += HandleEvent;
        _bootstrapperApplication.CacheVerifyComplete += HandleEvent;
        _bootstrapperApplication.DetectBegin += HandleEvent;
        _bootstrapperApplication.DetectCompatibleMsiPackage += HandleEvent;
        _bootstrapperApplication.DetectComplete += HandleEvent;
        _bootstrapperApplication.DetectForwardCompatibleBundle += HandleEvent;
        _bootstrapperApplication.DetectMsiFeature += HandleEvent;
        _bootstrapperApplication.DetectPackageBegin += HandleEvent;
        _bootstrapperApplication.DetectPackageComplete += HandleEvent;
        _bootstrapperApplication.DetectRelatedBundle += HandleEvent;
        _bootstrapperApplication.DetectRelatedMsiPackage += HandleEvent;
        _bootstrapperApplication.DetectUpdate += HandleEvent;
        _bootstrapperApplication.DetectUpdateBegin += HandleEvent;
        _bootstrapperApplication.DetectUpdateComplete += HandleEvent;
        _bootstrapperApplication.ElevateBegin += HandleEvent;
        _bootstrapperApplication.ElevateComplete += HandleEvent;
        _bootstrapperApplication.Error += HandleEvent;
        _bootstrapperApplication.ExecuteBegin += HandleEvent;
        _bootstrapperApplication.ExecuteComplete += HandleEvent;
        _bootstrapperApplication.ExecuteFilesInUse += HandleEvent;
        _bootstrapperApplication.ExecuteMsiMessage += HandleEvent;
        _bootstrapperApplication.ExecutePackageBegin += HandleEvent;
        _bootstrapperApplication.ExecutePackageComplete += HandleEvent;
        _bootstrapperApplication.ExecutePatchTarget += HandleEvent;
        _bootstrapperApplication.ExecuteProgress += HandleEvent;
        _bootstrapperApplication.LaunchApprovedExeBegin += HandleEvent;
        _bootstrapperApplication.LaunchApprovedExeComplete += HandleEvent;
        _bootstrapperApplication.PlanBegin += HandleEvent;
        _bootstrapperApplication.PlanCompatibleMsiPackageBegin += HandleEvent;
        _bootstrapperApplication.PlanComplete += HandleEvent;
        _bootstrapperApplication.PlanMsiFeature += HandleEvent;
        _bootstrapperApplication.PlanPackageBegin += HandleEvent;
        _bootstrapperApplication.PlanPackageComplete += HandleEvent;
        _bootstrapperApplication.PlanRelatedBundle += HandleEvent;
        _bootstrapperApplication.PlanMsiPackage += HandleEvent;
        _bootstrapperApplication.PlanCompatibleMsiPackageComplete += HandleEvent;
        _bootstrapperApplication.Progress += HandleEvent;
        _bootstrapperApplication.RegisterBegin += HandleEvent;
        _bootstrapperApplication.RegisterComplete += HandleEvent;
        _bootstrapperApplication.Shutdown += HandleEvent;
        _bootstrapperApplication.Startup += HandleEvent;
        _bootstrapperApplication.UnregisterBegin += HandleEvent;
        _bootstrapperApplication.UnregisterComplete += HandleEvent;
    }

    /// <summary>
    /// Unsubscribes the same events AttachEvents subscribes, so Attach can be called again without
    /// doubling handlers.
    /// </summary>
    private void DetachEvents()
    {
        _bootstrapperApplication.ApplyBegin -= HandleEvent;
        _bootstrapperApplication.ApplyComplete -= HandleEvent;
        _bootstrapperApplication.CacheAcquireBegin -= HandleEvent;
        _bootstrapperApplication.CacheAcquireComplete -= HandleEvent;
        _bootstrapperApplication.CacheAcquireProgress -= HandleEvent;
        _bootstrapperApplication.CacheBegin -= HandleEvent;
        _bootstrapperApplication.CacheComplete -= HandleEvent;
        _bootstrapperApplication.CachePackageBegin -= HandleEvent;
        _bootstrapperApplication.CachePackageComplete -= HandleEvent;
        _bootstrapperApplication.CacheVerifyBegin -= HandleEvent;
        _bootstrapperApplication.CacheVerifyComplete -= HandleEvent;
        _bootstrapperApplication.DetectBegin -= HandleEvent;
        _bootstrapperApplication.DetectCompatibleMsiPackage -= HandleEvent;
        _bootstrapperApplication.DetectComplete -= HandleEvent;
        _bootstrapperApplication.DetectForwardCompatibleBundle -= HandleEvent;
        _bootstrapperApplication.DetectMsiFeature -= HandleEvent;
        _bootstrapperApplication.DetectPackageBegin -= HandleEvent;
        _bootstrapperApplication.DetectPackageComplete -= HandleEvent;
        _bootstrapperApplication.DetectRelatedBundle -= HandleEvent;
        _bootstrapperApplication.DetectRelatedMsiPackage -= HandleEvent;
        _bootstrapperApplication.DetectUpdate -= HandleEvent;
        _bootstrapperApplication.DetectUpdateBegin -= HandleEvent;
        _bootstrapperApplication.DetectUpdateComplete -= HandleEvent;
        _bootstrapperApplication.ElevateBegin -= HandleEvent;
        _bootstrapperApplication.ElevateComplete -= HandleEvent;
        _bootstrapperApplication.Error -= HandleEvent;
        _bootstrapperApplication.ExecuteBegin -= HandleEvent;
        _bootstrapperApplication.ExecuteComplete -= HandleEvent;
        _bootstrapperApplication.ExecuteFilesInUse -= HandleEvent;
        _bootstrapperApplication.ExecuteMsiMessage -= HandleEvent;
        _bootstrapperApplication.ExecutePackageBegin -= HandleEvent;
        _bootstrapperApplication.ExecutePackageComplete -= HandleEvent;
        _bootstrapperApplication.ExecutePatchTarget -= HandleEvent;
        _bootstrapperApplication.ExecuteProgress -= HandleEvent;
        _bootstrapperApplication.LaunchApprovedExeBegin -= HandleEvent;
        _bootstrapperApplication.LaunchApprovedExeComplete -= HandleEvent;
        _bootstrapperApplication.PlanBegin -= HandleEvent;
        _bootstrapperApplication.PlanCompatibleMsiPackageBegin -= HandleEvent;
        _bootstrapperApplication.PlanComplete -= HandleEvent;
        _bootstrapperApplication.PlanMsiFeature -= HandleEvent;
        _bootstrapperApplication.PlanPackageBegin -= HandleEvent;
        _bootstrapperApplication.PlanPackageComplete -= HandleEvent;
        _bootstrapperApplication.PlanRelatedBundle -= HandleEvent;
        _bootstrapperApplication.PlanMsiPackage -= HandleEvent;
        _bootstrapperApplication.PlanCompatibleMsiPackageComplete -= HandleEvent;
        _bootstrapperApplication.Progress -= HandleEvent;
        _bootstrapperApplication.RegisterBegin -= HandleEvent;
        _bootstrapperApplication.RegisterComplete -= HandleEvent;
        _bootstrapperApplication.Shutdown -= HandleEvent;
        _bootstrapperApplication.Startup -= HandleEvent;
        _bootstrapperApplication.UnregisterBegin -= HandleEvent;
        _bootstrapperApplication.UnregisterComplete -= HandleEvent;
    }

    #endregion

    #region Configure Actions

    /// <summary>
    /// Nine actions, one per args type: four come from virtual getters subclasses may override, and
    /// the internal detect-, plan- and apply-complete wrappers call the subclass getters at event
    /// time.
    /// </summary>
    private void ConfigureRequiredActions()
    {
        AddHandlerAction(GetErrorAction());
        AddHandlerAction(GetDetectRelatedMsiPackage());
        AddHandlerAction(GetDetectRelatedBundleAction());
        AddHandlerAction(GetInternalDetectCompleteAction());
        AddHandlerAction(GetInternalPlanCompleteAction());
        AddHandlerAction(GetInternalApplyCompleteAction());
        AddHandlerAction(GetInternalFilesInUseAction());
        AddHandlerAction(GetElevateBeginAction());
        AddHandlerAction(GetPlanMsiPackageAction());
    }

    #endregion

    /// <summary>
    /// Every subscribed event is traced with its args before dispatch; the action registered for
    /// its args type then runs on the engine's calling thread.
    /// </summary>
    public void HandleEvent<TSender, TEventArgs>(TSender sender, TEventArgs e)
    {
        // Frame 1 is the method that called this handler; its name is used only in the trace text.
        var methodName = new StackFrame(1).GetMethod().Name;
        var t = typeof(TEventArgs);
        Trace.WriteLine($"[{_controllerTypeShortName}]:{methodName}:{t.Name}: {e.GetObjectValues()}");
        if (_actionsDictionary.TryGetValue(typeof(TEventArgs), out var action))
        {
            action?.Invoke(e);
        }
        else
        {
            // Apart from the trace above, an event with no action is silent unless debug mode is
            // on.
            if (ApplicationService.IsInDebugMode)
            {
                Trace.WriteLine($"[{_controllerTypeShortName}]:{methodName}:{t.Name}: No action found for this event!");
            }
        }
    }
}
