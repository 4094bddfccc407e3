/*
 * Holds the map's current interaction state as a property and returns it to IsNormalState on
 * request, on a map click while the state is above normal, or when the workspace leaves its Normal
 * state. The constructor subscribes to the workroom's workspace-state event and Dispose removes
 * that subscription. An instance left undisposed therefore stays attached to the workspace
 * controller.
 */
using System;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.DeviceMarkers;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.GisMapData.Controllers
{
    /// <summary>
    /// This class is used to determine whether the application should reset to a normal state or not.
    /// </summary>
    public class InteractionStateController : ViewModelBase, IInteractionStateController
    {
        private InteractionState _activeInteractionState;

        /// <inheritdoc />
        public InteractionState ActiveInteractionState
        {
            get => _activeInteractionState;
            set => SetProperty(ref _activeInteractionState, value);
        }

        [NotNull]
        private IWorkroom _workroom;
        [NotNull]
        private IGisMapModel _model;

        /// <summary>
        /// Initializes a new instance of the <see cref="InteractionStateController"/> class.
        /// </summary>
        /// <param name="workroom"><see cref="IWorkroom"/></param>
        /// <param name="model">Instance of the gismap model</param>
        public InteractionStateController([NotNull] IWorkroom workroom, [NotNull] IGisMapModel model)
        {
            workroom.NullCheck(nameof(workroom));
            model.NullCheck(nameof(model));

            _model = model;
            _workroom = workroom;

            _workroom.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEvent;
        }

        /// <inheritdoc />
        public void OnMapClicked()
        {
            // This relies on the enum's ordering: any state with a value above IsNormalState
            // counts as a mode to leave on a click. States ordered at or below it are kept.
            ResetToDefaultIf(i => i > InteractionState.IsNormalState);
        }

        /// <inheritdoc />
        public void ResetToDefaultIf(Predicate<InteractionState> predicate)
        {
            // The predicate sees the current state. ResetToDefault assigns IsNormalState even when
            // the state is already normal.
            if (predicate(ActiveInteractionState))
            {
                ResetToDefault();
            }
        }

        /// <inheritdoc />
        public void ResetToDefault()
        {
            ActiveInteractionState = InteractionState.IsNormalState;
        }

        private void WorkSpaceController_WorkSpaceStateChangedEvent(object sender, WorkSpaceStateEventArgs e)
        {
            var isNormal = e.WorkSpaceState == WorkSpaceState.Normal;
            // The reset happens only when the workspace moves to a non-Normal state while the
            // interaction state is above normal. Returning to Normal leaves the interaction state
            // untouched.
            if (!isNormal && ActiveInteractionState > InteractionState.IsNormalState)
            {
                ActiveInteractionState = InteractionState.IsNormalState;
            }
        }

        #region IDisposable Support

        private bool disposedValue = false;

        /// <summary>
        /// disposedValue makes repeated Dispose calls do nothing. The handler is removed before
        /// _workroom is cleared, because the removal goes through _workroom. With disposing false,
        /// only the flag is set.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    _workroom.WorkSpaceController.WorkSpaceStateChangedEvent -= WorkSpaceController_WorkSpaceStateChangedEvent;
                    _workroom = null;
                    _model = null;
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
