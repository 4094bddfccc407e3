/*
 * Drives the bootstrapper through a WPF window. The constructor gives the dispatcher to the
 * ViewNavigationService singleton. StartInstallerEngine creates and shows the main window, marks
 * completion, and then runs the dispatcher loop. Engine events for detection, related bundles,
 * errors, apply completion, progress and package execution are forwarded to matching
 * ViewNavigationService methods. Only apply completion also marks the engine completed.
 */
using System;
using Calbevia.Patch.Bootstrapper.ManagedApplication.Services;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System.Diagnostics;
using System.Windows.Threading;

namespace Calbevia.Patch.Bootstrapper.ManagedApplication.EventControllers
{
    public class WpfBootstrapperEventController : BootstrapperEventController
    {
        public WpfBootstrapperEventController(Dispatcher dispatcher)
        {
            // Stored here so the dispatcher is already in place before StartInstallerEngine shows
            // the window.
            ViewNavigationService.Instance.BootstrapperDispatcher = dispatcher;
        }
        
        protected override void StartInstallerEngine()
        {
            MainWindow mw = new MainWindow();
            Trace.WriteLine($"{nameof(WpfBootstrapperEventController)}.{nameof(StartInstallerEngine)}: SetupAndShowMainWindow!");
            ViewNavigationService.Instance.SetupAndShowMainWindow(mw);
            Trace.WriteLine($"{nameof(WpfBootstrapperEventController)}.{nameof(StartInstallerEngine)}: Starts dispatcher!");
            // Called before Dispatcher.Run because Run blocks this thread until the dispatcher
            // shuts down; code placed after it would run only at exit.
            MarkEngineForCompleted();
            Dispatcher.Run();
        }

        protected override Action<ErrorEventArgs> GetErrorAction()
        {
            var baseAction = base.GetErrorAction();
            Action<ErrorEventArgs> action = delegate (ErrorEventArgs e)
            {
                // The base error handling runs before the error reaches the UI.
                baseAction.Invoke(e);
                ViewNavigationService.Instance.EventController_Error(e);
            };
            return action;
        }

        protected override Action<ApplyCompleteEventArgs> GetApplyCompleteAction()
        {
            Action<ApplyCompleteEventArgs> action = delegate (ApplyCompleteEventArgs e)
            {
                ViewNavigationService.Instance.EventController_ApplyComplete(e);
                // Completion is marked only after the UI has handled the apply result.
                MarkEngineForCompleted();
            };
            return action;
        }

        protected override Action<DetectCompleteEventArgs> GetDetectCompleteAction()
        {
            Action<DetectCompleteEventArgs> action = delegate (DetectCompleteEventArgs e)
            {
                // Unlike apply completion, detect completion only notifies the UI and does not
                // mark completion here.
                ViewNavigationService.Instance.EventController_DetectComplete(e);
            };
            return action;
        }

        protected override Action<DetectRelatedBundleEventArgs> GetDetectRelatedBundleAction()
        {
            Action<DetectRelatedBundleEventArgs> action = delegate (DetectRelatedBundleEventArgs e)
            {
                ViewNavigationService.Instance.EventController_DetectRelatedBundle(e);
            };
            return action;
        }

        protected override void ConfigureOptionalActions()
        {
            // Each optional handler forwards its event unchanged to the ViewNavigationService
            // method of the matching name.
            AddHandlerAction<ExecuteProgressEventArgs>(delegate (ExecuteProgressEventArgs e)
            {
                ViewNavigationService.Instance.EventController_ExecuteProgress(e);
            });

            AddHandlerAction<ExecutePackageBeginEventArgs>(delegate (ExecutePackageBeginEventArgs e)
            {
                ViewNavigationService.Instance.EventController_ExecutePackageBegin(e);
            });

            AddHandlerAction<ExecuteMsiMessageEventArgs>(delegate (ExecuteMsiMessageEventArgs e)
            {
                ViewNavigationService.Instance.EventController_ExecuteMsiMessage(e);
            });

            AddHandlerAction<ProgressEventArgs>(delegate (ProgressEventArgs e)
            {
                ViewNavigationService.Instance.EventController_Progress(e);
            });

            AddHandlerAction<DetectPackageCompleteEventArgs>(delegate (DetectPackageCompleteEventArgs e)
            {
                ViewNavigationService.Instance.EventController_DetectPackageComplete(e);
            });
        }
    }
}
