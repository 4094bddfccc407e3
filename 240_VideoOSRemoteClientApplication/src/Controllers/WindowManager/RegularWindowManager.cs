/*
 * The base for top-level windows that hold tabbed workrooms, namely the main and detached windows.
 * The constructor builds a view-selection observer and a TabWorkroomController that point at each
 * other. Initialize then subscribes to selected-workroom changes, which start or stop the
 * controller manager's PTZ session: stopped for playback, started otherwise. Close unsubscribes
 * only when the move to Closed is allowed. Dispose releases the observer, then lets the base
 * dispose the workroom controller.
 */
using System;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.WorkroomController;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Controllers.WindowManager
{
    public abstract class RegularWindowManager : WindowManagerBase, IRegularWindowManager
    {
        protected RegularWindowManager([NotNull] ControllerManager.IControllerManager controllerManager, Guid windowId, [NotNull] ViewSelectionSetterBase viewSelectionSetter) :
            base(controllerManager, windowId)
        {
            viewSelectionSetter.NullCheck(nameof(viewSelectionSetter));

            var windowViewSelection = new WindowViewSelectionObserver(controllerManager, viewSelectionSetter);
            WindowViewSelection = windowViewSelection;
            // The controller takes the observer's selection setter, so the observer is only
            // initialized after the controller exists.
            WorkroomController = new TabWorkroomController(this, (ViewSelectionSetterBase)windowViewSelection.SelectionSetter);
            windowViewSelection.Initialize(WorkroomController);
        }

        private bool _isWindowTooltipVisible;
        public event EventHandler IsWindowTooltipVisibleChangedEvent;
        public bool IsWindowTooltipVisible
        {
            get => _isWindowTooltipVisible;
            set
            {
                // The change event fires on every set, even when the value is unchanged.
                _isWindowTooltipVisible = value;
                FireIsWindowTooltipVisibleChangedEvent();
            }
        }

        #region IWindowManager<ITabWorkroomController> Members

        ITabWorkroomController IWindowManager<ITabWorkroomController>.WorkroomController => (ITabWorkroomController)WorkroomController;

        #endregion

        #region Lifetime control

        public override bool Initialize()
        {
            // The base moves to Initialized and initializes the workroom controller. Events are
            // subscribed only if that succeeds, so a repeated Initialize does not subscribe twice.
            if (!base.Initialize())
                return false;

            SubscribeEvents();

            return true;
        }

        public override void Close()
        {
            // Checked before unsubscribing so that a Close the lifetime state refuses leaves the
            // subscriptions in place. base.Close performs the actual move.
            if (!LifetimeStateHelper.CanGoto(LifetimeState.Closed))
                return;

            UnsubscribeEvents();

            base.Close();
        }

        #endregion

        private void SubscribeEvents()
        {
            WorkroomController.SelectedWorkroomChanged += WorkroomController_SelectedWorkroomChanged;
        }

        private void UnsubscribeEvents()
        {
            WorkroomController.SelectedWorkroomChanged -= WorkroomController_SelectedWorkroomChanged;
        }
        private void FireIsWindowTooltipVisibleChangedEvent()
        {
            IsWindowTooltipVisibleChangedEvent?.Invoke(this, EventArgs.Empty);
        }

        private void WorkroomController_SelectedWorkroomChanged(object sender, SelectedWorkroomChangedEventArgs e)
        {
            // Playback selections stop the PTZ session, and any other selection starts it. This
            // runs on each change of the selected workroom.
            if (e.NewWorkroom.WorkSpaceController.IsPlayback)
                ControllerManager.PtzSessionController.Stop();
            else
                ControllerManager.PtzSessionController.Start();
        }

        #region Disposable

        protected override void Dispose(bool disposing)
        {
            if (disposing && !IsDisposed)
            {
                // Disposed only on the first disposing call. The base then disposes the workroom
                // controller if the move to Disposed succeeds.
                WindowViewSelection.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion Disposable
    }
}
