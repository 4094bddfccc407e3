/*
 * Routes every event of a WiX managed bootstrapper application through one generic handler, which
 * traces the event and then runs the action registered for that event-args type, if there is one.
 * Attach subscribes the handlers and fills the action table, and StartEngine then hands control to
 * the subclass. When related-bundle detection records an earlier patch's product code, the
 * plan-complete step uninstalls earlier updates and runs detection again with a pending-plan flag,
 * so the next detect-complete goes straight to planning. Otherwise plan-complete applies, and
 * apply-complete runs post-processing before the subclass step. Callers can block on a reset event
 * until MarkEngineForCompleted signals it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Calbevia.Patch.Bootstrapper.ManagedApplication.Services;

namespace Calbevia.Patch.Bootstrapper.ManagedApplication.EventControllers
{
    /// <summary>
    /// Subclasses supply the detect-complete, apply-complete and engine-start steps. The shared
    /// steps here read and write ApplicationService static state (exit code, previous bundle tag,
    /// process action), so the order in which engine events arrive decides the outcome.
    /// </summary>
    public abstract class BootstrapperEventController
    {
        private const int EngineTimeOut = 5; //minutes
        /// <summary>
        /// Set to true after earlier updates are cleaned up and Detect runs again, so the next
        /// detect-complete plans at once instead of setting up variables and running the subclass
        /// detect step. Only the cleanup-failure path sets it back to false.
        /// </summary>
        private bool _hasPendingPlan = false;
        /// <summary>
        /// Previous bundle tags whose non-forced cleanup pass has started. The set uses the default
        /// ordinal, case-sensitive string comparison.
        /// </summary>
        private readonly HashSet<string> _watchDogs = [];
        /// <summary>
        /// Tag that has already had the forced cleanup pass. It is compared ignoring case, so a
        /// later forced pass for the same tag ends in an error instead.
        /// </summary>
        private string _lastWatchDogId = string.Empty;
        /// <summary>
        /// Prefix, shown in square brackets, on every trace line that HandleEvent writes.
        /// </summary>
        private readonly string _controllerTypeShortName;
        /// <summary>
        /// Holds one action per event-args type. HandleEvent looks up the exact TEventArgs type
        /// used at subscription, so an action keyed by another type is never found for that event.
        /// </summary>
        private readonly Dictionary<Type, Action<dynamic>> _actionsDictionary = new();
        /// <summary>
        /// Created unsignaled. Once set it stays set, because nothing here resets it.
        /// </summary>
        protected readonly ManualResetEvent _engineWaiter = new(false);
        /// <summary>
        /// Assigned in Attach. Every handler action dereferences it, so engine events must not
        /// reach this controller before Attach.
        /// </summary>
        private protected BootstrapperApplication _bootstrapperApplication;

        public BootstrapperEventController(string shortName)
        {
            // The switch runs only when shortName is null, because ?? does not evaluate its right
            // side otherwise. A runtime type other than the two listed subclasses then throws
            // NotImplementedException from the constructor.
            _controllerTypeShortName = shortName ?? this.GetType().Name switch
            {
                nameof(SilentBootstrapperEventController) => "Silent",
                nameof(WpfBootstrapperEventController) => "Wpf",
                _ => throw new NotImplementedException(),
            };
        }

        /// <summary>
        /// Always derives the short name from the runtime type, so any other subclass must call the
        /// named constructor with a non-null name.
        /// </summary>
        public BootstrapperEventController() : this(null) { }

        /// <summary>
        /// Registered for detect-complete in place of the subclass action. It chooses between
        /// planning after a re-detect and the normal detect path.
        /// </summary>
        private Action<DetectCompleteEventArgs> GetInternalDetectCompleteAction()
        {
            var action = new Action<DetectCompleteEventArgs>(e =>
            {
                if (_hasPendingPlan)
                {
                    // After a cleanup, this detect pass goes straight to planning with the
                    // command's action. It skips SetupVariables, the detection process action and
                    // the subclass detect step.
                    _bootstrapperApplication.Engine.Plan(_bootstrapperApplication.Command.Action);

                    return;
                }

                try
                {
                    // Variables are set up first, then the detection process action runs, then the
                    // subclass action, in that order. An exception from any of the three lands in
                    // the catch below and skips the rest.
                    ApplicationService.SetupVariables(_bootstrapperApplication.Engine, _bootstrapperApplication.Command);
                    ApplicationService.ProcessAction?.DetectionProcessAction();

                    this.GetDetectCompleteAction().Invoke(e);
                }
                catch (Exception exc)
                {
                    // Passes the current exit code as the error code when one is set, so the error
                    // action keeps it. A zero exit code is replaced by 1603 so the failure is not
                    // reported as success.
                    this.GetErrorAction().Invoke(new ErrorEventArgs(ErrorType.WindowsInstaller, null, ApplicationService.ExitCode != 0 ? ApplicationService.ExitCode : 1603, exc.Message, 0, null, 0));
                }
            });

            return action;
        }

        /// <summary>
        /// Default plan-complete step, reached through the internal plan-complete action only when
        /// no previous bundle tag is set. Subclasses may override it.
        /// </summary>
        protected virtual Action<PlanCompleteEventArgs> GetPlanCompleteAction()
        {
            var action = new Action<PlanCompleteEventArgs>(e =>
            {
                // Runs before the status check, so the pre-process action runs even when planning
                // failed.
                ApplicationService.ProcessAction?.PreProcessAction();

                // Status is an HRESULT, so zero or positive counts as success. Apply then starts
                // with IntPtr.Zero as the window handle.
                if (e.Status >= 0)
                {
                    _bootstrapperApplication.Engine.Apply(IntPtr.Zero);

                    return;
                }

                // A negative status becomes the exit code and nothing is applied, so the run ends
                // after planning.
                ApplicationService.SetExitCode(e.Status);
            });

            return action;
        }

        /// <summary>
        /// Puts a cleanup of earlier updates between planning and applying when DetectRelatedBundle
        /// recorded a previous bundle tag. Trace for tag "A": the first pass adds "A", uninstalls
        /// with false and, on success, runs Detect again. If "A" comes back, the next pass
        /// uninstalls with true, removes "A" and records it as last. A third pass repeats the
        /// non-forced step, and a fourth reports the administrative-rights error with exit code
        /// 1603.
        /// </summary>
        private Action<PlanCompleteEventArgs> GetInternalPlanCompleteAction()
        {
            var action = new Action<PlanCompleteEventArgs>(e =>
            {
                // No earlier patch was recorded, so the normal plan-complete step runs, including
                // Apply on success.
                if (string.IsNullOrEmpty(ApplicationService.PreviousBundleTag))
                {
                    this.GetPlanCompleteAction().Invoke(e);
                    return;
                }

                if (_watchDogs.TryGetValue(ApplicationService.PreviousBundleTag, out _))
                {
                    // Reached only when this tag already had the forced pass and has returned
                    // after another non-forced one, so retries stop here.
                    if (_lastWatchDogId.Equals(ApplicationService.PreviousBundleTag, StringComparison.OrdinalIgnoreCase))
                    {
                        // The exit code is set first so the error action receives 1603. The
                        // default error action then stores the same code again.
                        ApplicationService.SetExitCode(1603);
                        var message = "Please restart the application with administrative rights in order to cleanup the previous updates!";
                        this.GetErrorAction().Invoke(new ErrorEventArgs(ErrorType.WindowsInstaller, null, ApplicationService.ExitCode, message, 0, null, 0));

                        return;
                    }

                    // The forced uninstall leads to re-detection below whatever it returns.
                    // Removing the tag from the set sends its next occurrence down the non-forced
                    // branch again.
                    ApplicationService.UninstallUpdates(true);
                    _watchDogs.Remove(ApplicationService.PreviousBundleTag);
                    _lastWatchDogId = ApplicationService.PreviousBundleTag;
                }
                else
                {
                    _watchDogs.Add(ApplicationService.PreviousBundleTag);

                    // The tag is added before this attempt and stays in the set even if the
                    // attempt fails, so the next pass with the same tag takes the forced branch.
                    var (IisResult, MsiResult) = ApplicationService.UninstallUpdates(false);

                    // Both results must be 0 or 1626 to count as success. Any other value in
                    // either one stops here without planning or applying, with exit code 1603.
                    if (!((IisResult is 0 or 1626) && (MsiResult is 0 or 1626)))
                    {
                        _hasPendingPlan = false;
                        const string message = "Elevated permissions are required to remove previous patch!";
                        System.Diagnostics.Trace.WriteLine(message);
                        OnCommonErrorMessage?.Invoke(this, message);
                        ApplicationService.SetExitCode(1603);
                        this.GetErrorAction().Invoke(new ErrorEventArgs(ErrorType.WindowsInstaller, null, ApplicationService.ExitCode, message, 0, null, 0));
                        return;
                    }
                }

                // Shared tail of both cleanup branches. The tag is cleared before Detect so that a
                // re-detect which reports no related bundle takes the normal plan-complete path
                // next time.
                _hasPendingPlan = true;
                ApplicationService.PreviousBundleTag = string.Empty;
                _bootstrapperApplication.Engine.Detect();
            });

            return action;
        }

        /// <summary>
        /// Called from the internal apply-complete action after the post-process action.
        /// </summary>
        protected abstract Action<ApplyCompleteEventArgs> GetApplyCompleteAction();

        /// <summary>
        /// Registered for apply-complete. It runs post-processing first and then the subclass step.
        /// </summary>
        private Action<ApplyCompleteEventArgs> GetInternalApplyCompleteAction()
        {
            var action = new Action<ApplyCompleteEventArgs>(e =>
            {
                ApplicationService.ProcessAction?.PostProcessAction();
                this.GetApplyCompleteAction().Invoke(e);
            });

            return action;
        }

        /// <summary>
        /// Default related-bundle check, registered directly. Subclasses may override it.
        /// </summary>
        protected virtual Action<DetectRelatedBundleEventArgs> GetDetectRelatedBundleAction()
        {
            var action = new Action<DetectRelatedBundleEventArgs>(e =>
            {
                // An installed newer bundle sets the result to Cancel, raises OnCommonErrorMessage
                // and passes error code 2 to the error action, which by default stores it as the
                // exit code.
                if (e.Operation == RelatedOperation.Downgrade)
                {
                    e.Result = Result.Cancel;
                    var message = $"A newer version {e.Version} is already installed !";
                    OnCommonErrorMessage?.Invoke(this, message);
                    GetErrorAction().Invoke(new ErrorEventArgs(ErrorType.WindowsInstaller, e.ProductCode, 2, message, 0, null, 0));

                    return;
                }

                if (e.Operation == RelatedOperation.MinorUpdate || e.Operation == RelatedOperation.MajorUpgrade)
                {
                    // Minor updates and major upgrades record the related product code for the
                    // plan-complete cleanup. If several such bundles are reported, the last one
                    // wins. Other operations leave the tag as it is.
                    ApplicationService.PreviousBundleTag = e.ProductCode;
                }
            });

            return action;
        }

        /// <summary>
        /// Called from the internal detect-complete action, after variables are set up and the
        /// detection process action has run, and only when no plan is pending.
        /// </summary>
        protected abstract Action<DetectCompleteEventArgs> GetDetectCompleteAction();

        /// <summary>
        /// Registered so that files-in-use events have an entry. The default does nothing and
        /// leaves the args unchanged. Subclasses may override it.
        /// </summary>
        protected virtual Action<ExecuteFilesInUseEventArgs> GetInternalFilesInUseAction()
        {
            var action = new Action<ExecuteFilesInUseEventArgs>(e =>
            {
            });

            return action;
        }

        /// <summary>
        /// Default error step, which stores the event's error code as the exit code. The other
        /// steps here call this method each time they raise an error, so an override also applies
        /// to those errors.
        /// </summary>
        protected virtual Action<ErrorEventArgs> GetErrorAction()
        {
            var action = new Action<ErrorEventArgs>(e =>
            {
                ApplicationService.SetExitCode(e.ErrorCode);
            });

            return action;
        }

        /// <summary>
        /// Hook for subclasses to register more actions with AddHandlerAction after the required
        /// ones. Registering a type that is already in the table makes Dictionary.Add throw
        /// ArgumentException.
        /// </summary>
        protected virtual void ConfigureOptionalActions() { }
        /// <summary>
        /// Raised with the message text when a newer version is installed and when the non-forced
        /// cleanup fails.
        /// </summary>
        public event EventHandler<string> OnCommonErrorMessage;

        /// <summary>
        /// Traces, then hands over to the subclass. Attach must have run first.
        /// </summary>
        public void StartEngine()
        {
            System.Diagnostics.Trace.WriteLine("Start processing Engine Events");
            this.StartInstallerEngine();
        }

        public void MarkEngineForCompleted()
        {
            System.Diagnostics.Trace.WriteLine("Start Event Controller");
            // Releases any thread blocked in WaitForEngineToComplete, and any later call to it
            // returns at once.
            _engineWaiter.Set();
        }

        protected abstract void StartInstallerEngine();

        /// <summary>
        /// Blocks the calling thread until MarkEngineForCompleted runs or EngineTimeOut minutes
        /// pass, whichever comes first. The WaitOne result is discarded, so both cases write the
        /// same completion trace line.
        /// </summary>
        public void WaitForEngineToComplete()
        {
            System.Diagnostics.Trace.WriteLine("Waiting Engine to Complete");
            _engineWaiter.WaitOne(TimeSpan.FromMinutes(EngineTimeOut));
            System.Diagnostics.Trace.WriteLine("Engine Completed");
        }

        /// <summary>
        /// The order matters. Clearing the table first lets a second Attach re-add the same types
        /// without Dictionary.Add throwing. Detaching before attaching keeps one subscription per
        /// event when the same application is attached again.
        /// </summary>
        public void Attach(BootstrapperApplication bootstrapperApplication)
        {
            System.Diagnostics.Trace.WriteLine("Attach EventController Handles");

            _bootstrapperApplication = bootstrapperApplication;
            _actionsDictionary.Clear();
            this.DetachEvents();
            this.AttachEvents();
            this.ConfigureRequiredActions();
            this.ConfigureOptionalActions();
        }

        /// <summary>
        /// Subscribes the same generic HandleEvent, closed over each event's args type, so every
        /// engine event is traced even when no action is registered for it.
        /// </summary>
        private void AttachEvents()
        {
            _bootstrapperApplication.ApplyBegin += HandleEvent<object, ApplyBeginEventArgs>;
            _bootstrapperApplication.ApplyComplete += HandleEvent<object, ApplyCompleteEventArgs>;
            _bootstrapperApplication.ApplyPhaseCount += HandleEvent<object, ApplyPhaseCountArgs>;
            _bootstrapperApplication.CacheAcquireBegin += HandleEvent<object, CacheAcquireBeginEventArgs>;
            _bootstrapperApplication.CacheAcquireComplete += HandleEvent<object, CacheAcquireCompleteEventArgs>;
            _bootstrapperApplication.CacheAcquireProgress += HandleEvent<object, CacheAcquireProgressEventArgs>;
            _bootstrapperApplication.CacheBegin += HandleEvent<object, CacheBeginEventArgs>;
            _bootstrapperApplication.CacheComplete += HandleEvent<object, CacheCompleteEventArgs>;
            _bootstrapperApplication.CachePackageBegin += HandleEvent<object, CachePackageBeginEventArgs>;
            _bootstrapperApplication.CachePackageComplete += HandleEvent<object, CachePackageCompleteEventArgs>;
            _bootstrapperApplication.CacheVerifyBegin += HandleEvent<object, CacheVerifyBeginEventArgs>;
            _bootstrapperApplication.CacheVerifyComplete += HandleEvent<object, CacheVerifyCompleteEventArgs>;
            _bootstrapperApplication.DetectBegin += HandleEvent<object, DetectBeginEventArgs>;
            _bootstrapperApplication.DetectCompatiblePackage += HandleEvent<object, DetectCompatiblePackageEventArgs>;
            _bootstrapperApplication.DetectComplete += HandleEvent<object, DetectCompleteEventArgs>;
            _bootstrapperApplication.DetectForwardCompatibleBundle += HandleEvent<object, DetectForwardCompatibleBundleEventArgs>;
            _bootstrapperApplication.DetectMsiFeature += HandleEvent<object, DetectMsiFeatureEventArgs>;
            _bootstrapperApplication.DetectPackageBegin += HandleEvent<object, DetectPackageBeginEventArgs>;
            _bootstrapperApplication.DetectPackageComplete += HandleEvent<object, DetectPackageCompleteEventArgs>;
            _bootstrapperApplication.DetectPriorBundle += HandleEvent<object, DetectPriorBundleEventArgs>;
            _bootstrapperApplication.DetectRelatedBundle += HandleEvent<object, DetectRelatedBundleEventArgs>;
            _bootstrapperApplication.DetectRelatedMsiPackage += HandleEvent<object, DetectRelatedMsiPackageEventArgs>;
            _bootstrapperApplication.DetectTargetMsiPackage += HandleEvent<object, DetectTargetMsiPackageEventArgs>;
            _bootstrapperApplication.DetectUpdate += HandleEvent<object, DetectUpdateEventArgs>;
            _bootstrapperApplication.DetectUpdateBegin += HandleEvent<object, DetectUpdateBeginEventArgs>;
            _bootstrapperApplication.DetectUpdateComplete += HandleEvent<object, DetectUpdateCompleteEventArgs>;
            _bootstrapperApplication.Elevate += HandleEvent<object, ElevateEventArgs>;
            _bootstrapperApplication.Error += HandleEvent<object, ErrorEventArgs>;
            _bootstrapperApplication.ExecuteBegin += HandleEvent<object, ExecuteBeginEventArgs>;
            _bootstrapperApplication.ExecuteComplete += HandleEvent<object, ExecuteCompleteEventArgs>;
            _bootstrapperApplication.ExecuteFilesInUse += HandleEvent<object, ExecuteFilesInUseEventArgs>;
            _bootstrapperApplication.ExecuteMsiMessage += HandleEvent<object, ExecuteMsiMessageEventArgs>;
            _bootstrapperApplication.ExecutePackageBegin += HandleEvent<object, ExecutePackageBeginEventArgs>;
            _bootstrapperApplication.ExecutePackageComplete += HandleEvent<object, ExecutePackageCompleteEventArgs>;
            _bootstrapperApplication.ExecutePatchTarget += HandleEvent<object, ExecutePatchTargetEventArgs>;
            _bootstrapperApplication.ExecuteProgress += HandleEvent<object, ExecuteProgressEventArgs>;
            _bootstrapperApplication.LaunchApprovedExeBegin += HandleEvent<object, LaunchApprovedExeBeginArgs>;
            _bootstrapperApplication.LaunchApprovedExeComplete += HandleEvent<object, LaunchApprovedExeCompleteArgs>;
            _bootstrapperApplication.PlanBegin += HandleEvent<object, PlanBeginEventArgs>;
            _bootstrapperApplication.PlanCompatiblePackage += HandleEvent<object, PlanCompatiblePackageEventArgs>;
            _bootstrapperApplication.PlanComplete += HandleEvent<object, PlanCompleteEventArgs>;
            _bootstrapperApplication.PlanMsiFeature += HandleEvent<object, PlanMsiFeatureEventArgs>;
            _bootstrapperApplication.PlanPackageBegin += HandleEvent<object, PlanPackageBeginEventArgs>;
            _bootstrapperApplication.PlanPackageComplete += HandleEvent<object, PlanPackageCompleteEventArgs>;
            _bootstrapperApplication.PlanRelatedBundle += HandleEvent<object, PlanRelatedBundleEventArgs>;
            _bootstrapperApplication.PlanTargetMsiPackage += HandleEvent<object, PlanTargetMsiPackageEventArgs>;
            _bootstrapperApplication.Progress += HandleEvent<object, ProgressEventArgs>;
            _bootstrapperApplication.RegisterBegin += HandleEvent<object, RegisterBeginEventArgs>;
            _bootstrapperApplication.RegisterComplete += HandleEvent<object, RegisterCompleteEventArgs>;
            _bootstrapperApplication.ResolveSource += HandleEvent<object, ResolveSourceEventArgs>;
            _bootstrapperApplication.RestartRequired += HandleEvent<object, RestartRequiredEventArgs>;
            _bootstrapperApplication.Shutdown += HandleEvent<object, ShutdownEventArgs>;
            _bootstrapperApplication.Startup += HandleEvent<object, StartupEventArgs>;
            _bootstrapperApplication.SystemShutdown += HandleEvent<object, SystemShutdownEventArgs>;
            _bootstrapperApplication.UnregisterBegin += HandleEvent<object, UnregisterBeginEventArgs>;
            _bootstrapperApplication.UnregisterComplete += HandleEvent<object, UnregisterCompleteEventArgs>;
        }

        /// <summary>
        /// Mirrors AttachEvents. Removing a handler that was never added has no effect, so this
        /// changes nothing on the first Attach. Each event added in AttachEvents needs its line
        /// here, or re-attaching subscribes that event twice.
        /// </summary>
        private void DetachEvents()
        {
            _bootstrapperApplication.ApplyBegin -= HandleEvent<object, ApplyBeginEventArgs>;
            _bootstrapperApplication.ApplyComplete -= HandleEvent<object, ApplyCompleteEventArgs>;
            _bootstrapperApplication.ApplyPhaseCount -= HandleEvent<object, ApplyPhaseCountArgs>;
            _bootstrapperApplication.CacheAcquireBegin -= HandleEvent<object, CacheAcquireBeginEventArgs>;
            _bootstrapperApplication.CacheAcquireComplete -= HandleEvent<object, CacheAcquireCompleteEventArgs>;
            _bootstrapperApplication.CacheAcquireProgress -= HandleEvent<object, CacheAcquireProgressEventArgs>;
            _bootstrapperApplication.CacheBegin -= HandleEvent<object, CacheBeginEventArgs>;
            _bootstrapperApplication.CacheComplete -= HandleEvent<object, CacheCompleteEventArgs>;
            _bootstrapperApplication.CachePackageBegin -= HandleEvent<object, CachePackageBeginEventArgs>;
            _bootstrapperApplication.CachePackageComplete -= HandleEvent<object, CachePackageCompleteEventArgs>;
            _bootstrapperApplication.CacheVerifyBegin -= HandleEvent<object, CacheVerifyBeginEventArgs>;
            _bootstrapperApplication.CacheVerifyComplete -= HandleEvent<object, CacheVerifyCompleteEventArgs>;
            _bootstrapperApplication.DetectBegin -= HandleEvent<object, DetectBeginEventArgs>;
            _bootstrapperApplication.DetectCompatiblePackage -= HandleEvent<object, DetectCompatiblePackageEventArgs>;
            _bootstrapperApplication.DetectComplete -= HandleEvent<object, DetectCompleteEventArgs>;
            _bootstrapperApplication.DetectForwardCompatibleBundle -= HandleEvent<object, DetectForwardCompatibleBundleEventArgs>;
            _bootstrapperApplication.DetectMsiFeature -= HandleEvent<object, DetectMsiFeatureEventArgs>;
            _bootstrapperApplication.DetectPackageBegin -= HandleEvent<object, DetectPackageBeginEventArgs>;
            _bootstrapperApplication.DetectPackageComplete -= HandleEvent<object, DetectPackageCompleteEventArgs>;
            _bootstrapperApplication.DetectPriorBundle -= HandleEvent<object, DetectPriorBundleEventArgs>;
            _bootstrapperApplication.DetectRelatedBundle -= HandleEvent<object, DetectRelatedBundleEventArgs>;
            _bootstrapperApplication.DetectRelatedMsiPackage -= HandleEvent<object, DetectRelatedMsiPackageEventArgs>;
            _bootstrapperApplication.DetectTargetMsiPackage -= HandleEvent<object, DetectTargetMsiPackageEventArgs>;
            _bootstrapperApplication.DetectUpdate -= HandleEvent<object, DetectUpdateEventArgs>;
            _bootstrapperApplication.DetectUpdateBegin -= HandleEvent<object, DetectUpdateBeginEventArgs>;
            _bootstrapperApplication.DetectUpdateComplete -= HandleEvent<object, DetectUpdateCompleteEventArgs>;
            _bootstrapperApplication.Elevate -= HandleEvent<object, ElevateEventArgs>;
            _bootstrapperApplication.Error -= HandleEvent<object, ErrorEventArgs>;
            _bootstrapperApplication.ExecuteBegin -= HandleEvent<object, ExecuteBeginEventArgs>;
            _bootstrapperApplication.ExecuteComplete -= HandleEvent<object, ExecuteCompleteEventArgs>;
            _bootstrapperApplication.ExecuteFilesInUse -= HandleEvent<object, ExecuteFilesInUseEventArgs>;
            _bootstrapperApplication.ExecuteMsiMessage -= HandleEvent<object, ExecuteMsiMessageEventArgs>;
            _bootstrapperApplication.ExecutePackageBegin -= HandleEvent<object, ExecutePackageBeginEventArgs>;
            _bootstrapperApplication.ExecutePackageComplete -= HandleEvent<object, ExecutePackageCompleteEventArgs>;
            _bootstrapperApplication.ExecutePatchTarget -= HandleEvent<object, ExecutePatchTargetEventArgs>;
            _bootstrapperApplication.ExecuteProgress -= HandleEvent<object, ExecuteProgressEventArgs>;
            _bootstrapperApplication.LaunchApprovedExeBegin -= HandleEvent<object, LaunchApprovedExeBeginArgs>;
            _bootstrapperApplication.LaunchApprovedExeComplete -= HandleEvent<object, LaunchApprovedExeCompleteArgs>;
            _bootstrapperApplication.PlanBegin -= HandleEvent<object, PlanBeginEventArgs>;
            _bootstrapperApplication.PlanCompatiblePackage -= HandleEvent<object, PlanCompatiblePackageEventArgs>;
            _bootstrapperApplication.PlanComplete -= HandleEvent<object, PlanCompleteEventArgs>;
            _bootstrapperApplication.PlanMsiFeature -= HandleEvent<object, PlanMsiFeatureEventArgs>;
            _bootstrapperApplication.PlanPackageBegin -= HandleEvent<object, PlanPackageBeginEventArgs>;
            _bootstrapperApplication.PlanPackageComplete -= HandleEvent<object, PlanPackageCompleteEventArgs>;
            _bootstrapperApplication.PlanRelatedBundle -= HandleEvent<object, PlanRelatedBundleEventArgs>;
            _bootstrapperApplication.PlanTargetMsiPackage -= HandleEvent<object, PlanTargetMsiPackageEventArgs>;
            _bootstrapperApplication.Progress -= HandleEvent<object, ProgressEventArgs>;
            _bootstrapperApplication.RegisterBegin -= HandleEvent<object, RegisterBeginEventArgs>;
            _bootstrapperApplication.RegisterComplete -= HandleEvent<object, RegisterCompleteEventArgs>;
            _bootstrapperApplication.ResolveSource -= HandleEvent<object, ResolveSourceEventArgs>;
            _bootstrapperApplication.RestartRequired -= HandleEvent<object, RestartRequiredEventArgs>;
            _bootstrapperApplication.Shutdown -= HandleEvent<object, ShutdownEventArgs>;
            _bootstrapperApplication.Startup -= HandleEvent<object, StartupEventArgs>;
            _bootstrapperApplication.SystemShutdown -= HandleEvent<object, SystemShutdownEventArgs>;
            _bootstrapperApplication.UnregisterBegin -= HandleEvent<object, UnregisterBeginEventArgs>;
            _bootstrapperApplication.UnregisterComplete -= HandleEvent<object, UnregisterCompleteEventArgs>;
        }

        /// <summary>
        /// Registers six actions, one per args type: Error, DetectRelatedBundle, DetectComplete,
        /// PlanComplete, ApplyComplete and ExecuteFilesInUse. The virtual getters are called here,
        /// so the dispatcher runs whatever a subclass override returns.
        /// </summary>
        private void ConfigureRequiredActions()
        {
            this.AddHandlerAction(this.GetErrorAction());
            this.AddHandlerAction(this.GetDetectRelatedBundleAction());
            this.AddHandlerAction(this.GetInternalDetectCompleteAction());
            this.AddHandlerAction(this.GetInternalPlanCompleteAction());
            this.AddHandlerAction(this.GetInternalApplyCompleteAction());
            this.AddHandlerAction(this.GetInternalFilesInUseAction());
        }

        /// <summary>
        /// The key is the compile-time T, and Add throws on a second action for the same T.
        /// </summary>
        protected void AddHandlerAction<T>(Action<T> action)
        {
            Action<dynamic> action2 = ConvertToDynamic<T>(action);
            _actionsDictionary.Add(typeof(T), action2);
        }

        /// <summary>
        /// The wrapped call is bound at run time and converts the argument to T, so an argument
        /// that is not a T throws a runtime binder exception. HandleEvent looks up by
        /// typeof(TEventArgs), so the argument it passes has the registered type.
        /// </summary>
        public Action<dynamic> ConvertToDynamic<T>(Action<T> action)
        {
            Action<dynamic> res = (dynamic x) => { action(x); };
            return res;
        }

        public void HandleEvent<TSender, TEventArgs>(TSender sender, TEventArgs e)
        {
            //As of .Net 4.5 you could make use of the new [CallerMemberName] attribute
            var frame = new System.Diagnostics.StackFrame(1);
            // Name of the method one frame up the stack, that is, whatever invoked the event
            // delegate.
            var eventName = frame.GetMethod().Name;
            var typeEventName = typeof(TEventArgs);

            System.Diagnostics.Trace.WriteLine($"[{_controllerTypeShortName}]:{eventName}:{typeEventName.Name}: {e.GetObjectValues()}");

            // An event with no registered action ends after the trace line.
            if (_actionsDictionary.TryGetValue(typeof(TEventArgs), out var s))
            {
                s?.Invoke(e);
            }
        }
    }
}
