/*
 * Drives the access control unit selector window from the GIS map's shared interaction state. The
 * constructor subscribes to workspace state changes and to the interaction state controller, and
 * those handlers are the only link to the rest of the client until Dispose removes them. When the
 * active state leaves Interact, the close event is raised for the window, and every state change
 * is also sent to telemetry. When the workspace stops being visible, or the close command runs,
 * the shared state is reset to None. The populate command builds the selector control from the
 * access control system managers, and Dispose resets the state, unsubscribes and disables both
 * commands.
 */
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.GisMapData;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Controllers;
using VideoOS.RemoteClient.Plugin.GisMap.UI.Controls;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Utilities.Validation;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;

namespace VideoOS.RemoteClient.Plugin.GisMap.ViewModels
{
    public class AccessUnitSelectorWindowViewModel : ViewModelBase, IAccessUnitSelectorWindowViewModel, IDisposable
    {
        [NotNull] private IGisMapViewModel GisMapViewModel { get; }

        [NotNull] private IWorkroom Workroom { get; }

        /// <summary>
        /// Holds the state reported as "To" in the previous telemetry event, so the next event can
        /// report it as "From"; until the first change it holds the enum's default value.
        /// </summary>
        private InteractionState _telemetryPreviousInteractionState;

        private UserControl _acUnitSelectorUserControl;

        /// <summary>
        /// Gets and sets the AccessUnit user control assigned by <see cref="PopulateAccessUnitSelector"/>
        /// </summary>
        [CanBeNull]
        public UserControl AcUnitSelectorUserControl
        {
            get { return _acUnitSelectorUserControl; }
            // SetProperty raises change notification, so a view bound to this property picks up
            // each new control that PopulateAccessUnitSelector creates.
            set { SetProperty(ref _acUnitSelectorUserControl, value); }
        }

        public DelegateCommand CloseCommand { get; }

        public DelegateCommand PopulateAccessUnitSelectorCommand { get; }

        /// <summary>
        /// Starting with an empty delegate lets RaiseAccessUnitSelectorWindowClose invoke the event
        /// without a null check, even when nothing has subscribed.
        /// </summary>
        public event EventHandler OnCloseAccessUnitSelectorWindowRaised = delegate { };

        public AccessUnitSelectorWindowViewModel([NotNull] IWorkroom workroom, [NotNull] IGisMapViewModel gisMapViewModel)
        {
            workroom.NullCheck(nameof(workroom));
            gisMapViewModel.NullCheck(nameof(gisMapViewModel));
            // The controller is checked too because the constructor subscribes to its
            // PropertyChanged and every handler reads it; a null controller would otherwise fail
            // later, far from its cause.
            gisMapViewModel.InteractionStateController.NullCheck(nameof(gisMapViewModel.InteractionStateController));

            Workroom = workroom;
            GisMapViewModel = gisMapViewModel;

            CloseCommand = new DelegateCommand(DoClose);
            PopulateAccessUnitSelectorCommand = new DelegateCommand(PopulateAccessUnitSelector);

            // These subscriptions stay in place until Dispose, so Dispose must be called to detach
            // this view model from the workroom and the controller.
            Workroom.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEvent;
            GisMapViewModel.InteractionStateController.PropertyChanged += ActiveInteractionStatePropertyChanged;
        }

        /// <summary>
        /// Stop the view model if workspace is no longer visible
        /// </summary>
        private void WorkSpaceController_WorkSpaceStateChangedEvent(object sender, WorkSpaceStateEventArgs e)
        {
            // Any state other than Visible counts as leaving the workspace and ends the
            // interaction mode.
            if (e.WorkSpaceState != WorkSpaceState.Visible)
            {
                DoClose(sender);
            }
        }

        private void ActiveInteractionStatePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(GisMapViewModel.InteractionStateController.ActiveInteractionState))
            {
                // Only leaving Interact closes the window, but telemetry below is recorded for
                // every change of the active state, including changes into Interact.
                if (GisMapViewModel.InteractionStateController.ActiveInteractionState != InteractionState.Interact)
                {
                    RaiseAccessUnitSelectorWindowClose(sender, e);
                }

                HandleTelemetry_ActiveInteractionStatePropertyChanged();
            }
        }

        private void HandleTelemetry_ActiveInteractionStatePropertyChanged()
        {
            VideoOS.Platform.ClientControl.Instance.TelemetryClient.TrackEvent("Active interaction state property changed",
                new Dictionary<string, string>
                {
                    {"From state", _telemetryPreviousInteractionState.ToString()},
                    {"To state", GisMapViewModel.InteractionStateController.ActiveInteractionState.ToString()}
                });

            // The field is updated after tracking so each event pairs the old state with the new
            // one; for None to Interact to None, the second event reports Interact as "From".
            this._telemetryPreviousInteractionState = GisMapViewModel.InteractionStateController.ActiveInteractionState;
        }

        private void PopulateAccessUnitSelector(object arg)
        {
            var accessControlSystems = GisMapViewModel.GisMapModel.AccessControlConnector.AccessControlSystemManagers;
            // Each call builds a new control and replaces the previous one, so repeated population
            // does not reuse the old control.
            AcUnitSelectorUserControl = new SelectAccessControlUnitUserControl(accessControlSystems);
        }

        /// <summary>
        /// Raise close for the <see cref="AccessUnitSelectorWindowViewModel"/>
        /// </summary>
        public void RaiseAccessUnitSelectorWindowClose(object sender, EventArgs args)
        {
            OnCloseAccessUnitSelectorWindowRaised(sender, args);
        }

        /// <summary>
        /// Closing only resets the shared interaction state; the window close event comes from
        /// ActiveInteractionStatePropertyChanged when the controller reports that change.
        /// </summary>
        private void DoClose(object sender)
        {
            // InteractionState.None should be set before closing down, to make sure to stop the mode
            GisMapViewModel.InteractionStateController.ActiveInteractionState = InteractionState.None;
        }


        #region Dispose

        private bool _disposed;

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes Dispose idempotent: a second call, or a call with disposing false,
            // does nothing.
            if (!disposing || _disposed)
                return;

            // DoClose runs before the handlers are removed, so any change notification caused by
            // the reset to None still reaches this view model and can raise the close event.
            _disposed = true;

            //UnloadLoadedContent
            DoClose(this);

            //Unregister events
            GisMapViewModel.InteractionStateController.PropertyChanged -= ActiveInteractionStatePropertyChanged;
            Workroom.WorkSpaceController.WorkSpaceStateChangedEvent -= WorkSpaceController_WorkSpaceStateChangedEvent;

            //Disable commands
            CloseCommand.Enabled = false;
            PopulateAccessUnitSelectorCommand.Enabled = false;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
