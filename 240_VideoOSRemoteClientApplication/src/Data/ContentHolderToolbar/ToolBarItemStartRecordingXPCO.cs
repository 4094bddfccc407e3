/*
 * Shows a start/stop manual recording toolbar item for the camera of the current content holder.
 * If the holder implements the provider interface, it receives this item plus a callback, and
 * invoking that callback stores the camera and recomputes the item. After that, the item is
 * refreshed on theme changes and whenever the manual recording manager reports a state for that
 * camera. UpdateToolbarItem turns the camera's permissions, the workspace and the camera's manual
 * recording state into the item's State, icon, title and tooltip. It hides the item whenever a
 * precondition fails.
 */
using VideoOS.RemoteClient.Application.Controllers.Theme;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data.ToolbarItem;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Application.UI.ContentHolderToolbar;
using VideoOS.Shared.ServerAPI;
using VideoOS.Platform.UI.Controls;
using resources = VideoOS.RemoteClient.Application.Data.ContentHolderToolbar.resources;

namespace VideoOS.RemoteClient.Application.Data.ContentHolderToolbar
{
    public class ToolBarItemStartRecordingXPCO : ContentHolderToolbarItemBase
    {
        private static readonly VideoOSIconSourceBase _darkStartRecordingIcon = new VideoOSIconBitmapSource { BitmapSource = LoadImage("Data.ContentHolderToolbar.resources.icn16x16_dark_startrecording_default.png") };
        private static readonly VideoOSIconSourceBase _lightStartRecordingIcon = new VideoOSIconBitmapSource { BitmapSource = LoadImage("Data.ContentHolderToolbar.resources.icn16x16_light_startrecording_default.png") };
        private static readonly VideoOSIconSourceBase _darkStopRecordingIcon = new VideoOSIconBitmapSource { BitmapSource = LoadImage("Data.ContentHolderToolbar.resources.icn16x16_dark_stoprecording_default.png") };
        private static readonly VideoOSIconSourceBase _lightStopRecordingIcon = new VideoOSIconBitmapSource { BitmapSource = LoadImage("Data.ContentHolderToolbar.resources.icn16x16_light_stoprecording_default.png") };
                        
        /// <summary>
        /// This is set only through the provider callback. While it is null, every refresh hides
        /// the item and recording state events are ignored.
        /// </summary>
        private Camera _camera;
        private bool _disposed;

        public ToolBarItemStartRecordingXPCO(IToolbarAppState appState)
            : base(appState)
        {
            ControllerManager.ThemeController.ThemeChangedEvent += themeController_ThemeChangedEvent;
            ControllerManager.ApplicationController.ManualRecordingManager.ManualRecordingStatesChanged += ManualRecordingManager_ManualRecordingStatesChanged;

            IToolBarItemStartRecordingXPCOProvider startStopRecordingController = appState.ContentHolder as IToolBarItemStartRecordingXPCOProvider;
            // UpdateToolbarItemAction is passed as a delegate so the holder can supply or replace
            // the camera later. The constructor itself sets no State, title or icon.
            startStopRecordingController?.StartRecordingXPCOSetToolBarItem(this, UpdateToolbarItemAction);
        }

        /// <summary>
        /// This is read by UpdateToolbarItem, but setting it does not refresh the item. A change
        /// takes effect at the next theme change, camera callback or matching recording state
        /// event.
        /// </summary>
        internal bool Hide { get; set; }

        protected override void Dispose(bool disposing)
        {
            if (!_disposed && disposing)
            {
                _disposed = true;
                ControllerManager.ThemeController.ThemeChangedEvent -= themeController_ThemeChangedEvent;
                ControllerManager.ApplicationController.ManualRecordingManager.ManualRecordingStatesChanged -= ManualRecordingManager_ManualRecordingStatesChanged;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// This runs the full refresh rather than only swapping icons, because which icon applies
        /// depends on the recording state.
        /// </summary>
        private void themeController_ThemeChangedEvent(object sender, ThemeChangedEventArgs e)
        {
            UpdateToolbarItem();
        }

        private void ManualRecordingManager_ManualRecordingStatesChanged(object sender, ManualRecordingStatesChangedEventArgs e)
        {
            // A batch can carry states for many cameras. The first entry matching this camera
            // triggers one refresh and the loop stops, so duplicate entries in one batch do not
            // refresh twice.
            if (_camera != null)
            {
                foreach (ManualRecordingState manualRecordingState in e.ManualRecordingStates)
                {
                    if (manualRecordingState.CameraId == _camera.DeviceId)
                    {
                        UpdateToolbarItem();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Called by the provider. Passing null hides the item at the refresh below.
        /// </summary>
        private void UpdateToolbarItemAction(Camera camera)
        {
            _camera = camera;
            UpdateToolbarItem();
        }

        private void UpdateToolbarItem()
        {
            // Control falls through to the Hidden assignment at the end if the Hide flag is set,
            // no camera is stored, the camera has neither start nor stop permission, or the
            // workspace is not the view workspace in Live mode and Normal state.
            if (!Hide && _camera != null)
            {
                if (_camera.CameraAccess.StartRecording || _camera.CameraAccess.StopRecording)
                {
                    if (Workroom.WorkSpaceItem != null && Workroom.WorkSpaceItem.Id == WorkSpaceController.WsViewId && Workroom.WorkSpaceItem.WorkSpaceMode == WorkSpaceMode.Live && Workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Normal)
                    {
                        // The state is read from the manager, not from the event arguments, so the
                        // item always reflects the manager's current value for this camera.
                        ManualRecordingState state = ControllerManager.ApplicationController.ManualRecordingManager.GetManualRecordingState(_camera.DeviceId);
                        // Each case sets State, icon, title and tooltip together. The transitional
                        // states Retrieving, Starting and Stopping are always Disabled. Started is
                        // Enabled only with stop permission, and Stopped only with start
                        // permission. For example, a camera with StartRecording true and
                        // StopRecording false in the Started state shows Disabled with the On
                        // tooltip and the start icon.
                        switch (state.State)
                        {
                            case ManualRecordingStateValue.Retrieving:
                                State = State.Disabled;
                                IconSource = ControllerManager.ThemeController.Theme == ThemeType.Light ? _lightStopRecordingIcon : _darkStopRecordingIcon;
                                Title = resources.Strings.ToolBarItemStartRecordingXpcoRetrievingTooltip;
                                Tooltip = resources.Strings.ToolBarItemStartRecordingXpcoRetrievingTooltip;
                                break;
                            case ManualRecordingStateValue.Starting:
                                State = State.Disabled;
                                IconSource = ControllerManager.ThemeController.Theme == ThemeType.Light ? _lightStartRecordingIcon : _darkStartRecordingIcon;
                                Title = resources.Strings.ToolBarItemStartRecordingXpcoStartingTooltip;
                                Tooltip = resources.Strings.ToolBarItemStartRecordingXpcoStartingTooltip;
                                break;
                            case ManualRecordingStateValue.Stopping:
                                State = State.Disabled;
                                IconSource = ControllerManager.ThemeController.Theme == ThemeType.Light ? _lightStopRecordingIcon : _darkStopRecordingIcon;
                                Title = resources.Strings.ToolBarItemStartRecordingXpcoStoppingTooltip;
                                Tooltip = resources.Strings.ToolBarItemStartRecordingXpcoStoppingTooltip;
                                break;
                            case ManualRecordingStateValue.Started:
                                if (_camera.CameraAccess.StopRecording)
                                {
                                    State = State.Enabled;
                                    Title = resources.Strings.ToolBarItemStartRecordingXpcoStoppedTooltip;
                                    Tooltip = resources.Strings.ToolBarItemStartRecordingXpcoStoppedTooltip;
                                }
                                else
                                {
                                    State = State.Disabled;
                                    Title = resources.Strings.ToolBarItemStartRecordingXpcoOnTooltip;
                                    Tooltip = resources.Strings.ToolBarItemStartRecordingXpcoOnTooltip;
                                }
                                IconSource = ControllerManager.ThemeController.Theme == ThemeType.Light ? _lightStartRecordingIcon : _darkStartRecordingIcon;
                                break;
                            case ManualRecordingStateValue.Stopped:
                                if (_camera.CameraAccess.StartRecording)
                                {
                                    State = State.Enabled;
                                    Title = resources.Strings.ToolBarItemStartRecordingXpcoStartedTooltip;
                                    Tooltip = resources.Strings.ToolBarItemStartRecordingXpcoStartedTooltip;
                                }
                                else
                                {
                                    State = State.Disabled;
                                    Title = resources.Strings.ToolBarItemStartRecordingXpcoOffTooltip;
                                    Tooltip = resources.Strings.ToolBarItemStartRecordingXpcoOffTooltip;
                                }
                                IconSource = ControllerManager.ThemeController.Theme == ThemeType.Light ? _lightStopRecordingIcon : _darkStopRecordingIcon;
                                break;
                            // An unlisted state value leaves State, icon and text as they were,
                            // because the return below skips the Hidden assignment.
                            default:
                                break;
                        }
                        return;
                    }
                }
            }
            // This is reached for every failed precondition above.
            State = State.Hidden;
        }
    }
}
