/*
 * Builds and shows a right-click popup menu of PTZ actions for one camera, and runs the chosen
 * action. The constructor takes a snapshot of the camera's PTZ session info, and the
 * `...Supported` properties test that snapshot together with the camera's settings and rights.
 * ToolBarItemPtzControlProviderAction builds the popup from those properties, hooks the session
 * events, and opens it at the mouse pointer. Each click handler first closes the popup, then sends
 * a server command or opens a dialog. UpdateSessionInfo and the event handlers keep the view model
 * current, and Close removes the event subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.PtzSessionController;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.resources;
using VideoOS.RemoteClient.Application.Data.ImageViewer;
using VideoOS.RemoteClient.Application.UI.PtzPresets;
using VideoOS.RemoteClient.Data.PTZ;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;
using VideoOS.RemoteClient.Application.Data.ImageViewer.Wpf;
using PtzMoveRelativeTypes = VideoOS.Platform.SDK.Config.PtzMoveRelativeTypes;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType
{
    public class PtzMenuHelper
    {
        /// <summary>
        /// Payload stored in a menu item's Tag: a position plus an object. Preset items use index 0
        /// with a Preset, or with null for the home item. Patrolling profile items use their
        /// position in name order with an IPatrollingProfile.
        /// </summary>
        private class MenuItemTagInfo
        {
            private int _index;
            private object _tag;

            public MenuItemTagInfo(int index, object tag)
            {
                _index = index;
                _tag = tag;
            }

            public int Index
            {
                get { return _index; }
            }

            public object Tag
            {
                get { return _tag; }
            }
        }

        #region Private fields

        [NotNull]
        private readonly IWorkroom _workroom;

        [NotNull]
        private readonly IControllerManager _controllerManager;

        [NotNull]
        private readonly Camera _cameraDevice;

        /// <summary>
        /// Name of whoever controls the session, as passed to the constructor;
        /// SessionInfoWhenNoMenuItems tests only whether it is null or empty.
        /// </summary>
        private string _controlledBy;
        /// <summary>
        /// Session snapshot read by every `...Supported` property; it is replaced only in the
        /// constructor and in UpdateSessionInfo.
        /// </summary>
        private PtzSessionControllerInfo _lastReceivedInfo;

        [NotNull]
        private ViewItemBase _viewItem;

        [NotNull]
        private IImageViewerControlWithOverlay _imageViewer;

        /// <summary>
        /// These three stay null until ToolBarItemPtzControlProviderAction runs, which is why the
        /// event handlers and click handlers check them before use.
        /// </summary>
        private PtzPresetsMenuControl ptzPresetMenu;
        private PtzPresetsMenuViewModel _ptzPresetsMenuViewModel;
        private Popup ptzPresetPopup;

        #endregion

        public PtzMenuHelper([NotNull] IWorkroom workroom, [NotNull] Camera cameraDevice, ViewItemBase viewItem, IImageViewerControlWithOverlay imageViewer, string controlledBy)
        {
            // Only workroom and cameraDevice are validated; viewItem, imageViewer and controlledBy
            // are stored exactly as given.
            workroom.NullCheck(nameof(workroom));
            cameraDevice.NullCheck(nameof(cameraDevice));
            _cameraDevice = cameraDevice;

            _workroom = workroom;
            _controllerManager = _workroom.WindowManager.ControllerManager;

            _viewItem = viewItem;
            _imageViewer = imageViewer;
            _controlledBy = controlledBy;

            // The snapshot used by the `...Supported` properties is taken here, so those
            // properties reflect the session as it was at construction until UpdateSessionInfo
            // replaces it.
            _lastReceivedInfo = _controllerManager.PtzSessionController.GetPtzSessionInfo(cameraDevice.DeviceId);
            IServerInfo server = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetServerInfo(cameraDevice.ServerId);
        }

        #region Public Representation methods

        public PtzSessionControllerInfo LastReceivedInfo
        {
            get { return _lastReceivedInfo; }
        }
        public bool PresetSupported
        {
            get { return _cameraDevice.CameraAccess.PtzSecurity.PresetControl; }
        }
        public bool StopPatrollingSupported
        {
            // True only when the session user type equals the enum's default value, the workspace
            // is live, and neither Ipix nor panoramic lens mode is on.
            get { return _lastReceivedInfo.SessionUserType == default(PtzSessionUserType) && _workroom.WorkSpaceController.IsLive && !_cameraDevice.IpixSettings.IpixEnabled && !_cameraDevice.PanoramicLensSettings.PanoramicLensEnabled; }
        }
        public bool SessionInfoSupported
        {
            // Session info is shown only for a live view without lens modes, and only when the
            // user type is neither the default value nor Idle.
            get { return _workroom.WorkSpaceController.IsLive && !_cameraDevice.IpixSettings.IpixEnabled && !_cameraDevice.PanoramicLensSettings.PanoramicLensEnabled && (_lastReceivedInfo.SessionUserType != default(PtzSessionUserType) && _lastReceivedInfo.SessionUserType != PtzSessionUserType.Idle); }
        }

        public bool ReleasePtzSupported
        {
            // Release is offered only to the current user of a live, non-lens session that is not
            // paused. If a patrolling profile is set, the session must also be reserved. Example:
            // with PatrollingProfileId empty and IsPaused false this returns true, but with a
            // profile id set and PtzSessionReservedState false it returns false.
            get
            {
                if (_workroom.WorkSpaceController.IsLive && !_cameraDevice.IpixSettings.IpixEnabled && !_cameraDevice.PanoramicLensSettings.PanoramicLensEnabled && _lastReceivedInfo.SessionUserType == PtzSessionUserType.CurrentUser)
                {
                    if (_lastReceivedInfo.PatrollingProfileId == Guid.Empty || (_lastReceivedInfo.PatrollingProfileId != Guid.Empty && _lastReceivedInfo.PtzSessionReservedState))
                        return !_lastReceivedInfo.IsPaused;
                }
                return false;
            }
        }
        public bool ReservePtzSupported
        {
            // Reserve needs the ReserveControl right, a licensed session, and a session that is
            // not already reserved.
            get { return _workroom.WorkSpaceController.IsLive && !_cameraDevice.IpixSettings.IpixEnabled && !_cameraDevice.PanoramicLensSettings.PanoramicLensEnabled && _cameraDevice.CameraAccess.PtzSecurity.ReserveControl && !_lastReceivedInfo.PtzSessionReservedState && _lastReceivedInfo.IsLicensed; }
        }
        public bool PausePatrollingSupported
        {
            get
            {
                // Pause requires a non-default user type, then either preset or manual control
                // rights, and a session that is not reserved.
                if (_workroom.WorkSpaceController.IsLive && !_cameraDevice.IpixSettings.IpixEnabled && !_cameraDevice.PanoramicLensSettings.PanoramicLensEnabled && _lastReceivedInfo.SessionUserType != default(PtzSessionUserType))
                {
                    return (_cameraDevice.CameraAccess.PtzSecurity.PresetControl || _cameraDevice.CameraAccess.PtzSecurity.ManualControl) && !_lastReceivedInfo.PtzSessionReservedState;
                }
                return false;
            }
        }
        public bool ManagePresetSupported
        {
            get { return _workroom.WorkSpaceController.IsLive && _cameraDevice.CameraAccess.ManagePresets && _cameraDevice.PtzSettings.EditPreset && !_cameraDevice.IpixSettings.IpixEnabled && !_cameraDevice.PanoramicLensSettings.PanoramicLensEnabled; }
        }
        public bool PatrollingProfilesSupported
        {
            get { return _workroom.WorkSpaceController.IsLive && _cameraDevice.CameraAccess.PtzSecurity.PresetControl && !_cameraDevice.IpixSettings.IpixEnabled && !_cameraDevice.PanoramicLensSettings.PanoramicLensEnabled && _lastReceivedInfo.IsLicensed; }
        }
        public bool ManagePatrollingProfilesSupported
        {
            get { return _workroom.WorkSpaceController.IsLive && _cameraDevice.CameraAccess.ManagePatrollingProfiles && !_cameraDevice.IpixSettings.IpixEnabled && !_cameraDevice.PanoramicLensSettings.PanoramicLensEnabled && _lastReceivedInfo.IsLicensed; }
        }

        public bool SessionInfoWhenNoMenuItems
        {
            // Decides whether the menu gets a hidden placeholder item when no other items qualify;
            // see the else branch in ToolBarItemPtzControlProviderAction.
            get { return !String.IsNullOrEmpty(_controlledBy); }
        }

        #endregion

        /// <summary>
        /// A fresh control, view model and popup are created on every call. Items go into three
        /// temporary lists, which are then merged around the preset items. The argument sets the
        /// checked state of the stop-patrolling item.
        /// </summary>
        public void ToolBarItemPtzControlProviderAction(bool stopPatrollingRunning)
        {
            ptzPresetMenu = new PtzPresetsMenuControl();

            _ptzPresetsMenuViewModel = new PtzPresetsMenuViewModel();
            ptzPresetMenu.DataContext = _ptzPresetsMenuViewModel;

            ptzPresetPopup = new Popup();
            ptzPresetPopup.Child = ptzPresetMenu;
            // The popup follows the selected UI language direction, so right-to-left languages
            // mirror the menu.
            ptzPresetPopup.FlowDirection = LanguageControl.SelectedFlowDirection;

            PtzSessionControllerInfo info = _controllerManager.PtzSessionController.GetPtzSessionInfo(_cameraDevice.DeviceId);
            // Both handlers refresh the view model while the popup exists. Each call adds another
            // subscription, and Close removes them.
            _controllerManager.PtzSessionController.PtzSessionTimeChangedEvent += PtzSessionController_PtzSessionTimeChangedEvent;
            _controllerManager.PtzSessionController.PtzSessionReservationStateChangedEvent += PtzSessionController_PtzSessionReservationStateChangedEvent;

            // This local is fetched fresh and used for the view model and the pause and profile
            // items, while the `...Supported` checks below read the _lastReceivedInfo snapshot.
            PtzSessionControllerInfo lastReceivedInfo = _controllerManager.PtzSessionController.GetPtzSessionInfo(_cameraDevice.DeviceId);
            List<MenuItem> ptzControlItems = new List<MenuItem>();
            List<MenuItem> otherItems = new List<MenuItem>();
            List<MenuItem> ptzProfileItems = new List<MenuItem>();
            MenuItem managePTZPresetsMenuItem = null;
            if (_cameraDevice != null && _controllerManager != null)
            {
                if (_cameraDevice.PtzSettings.PtzEnabled)
                {
                    // Playback is allowed only for Ipix cameras. In that case only the home and
                    // preset items can appear, because PresetSupported is the only check below
                    // that does not also require IsLive.
                    if (_workroom.WorkSpaceController.IsLive || (_workroom.WorkSpaceController.IsPlayback && _cameraDevice.IpixSettings.IpixEnabled))
                    {
                        // The home item is always first among the presets; its Tag carries a null
                        // payload, which presetMenuItem_Click treats as "move home".
                        if (PresetSupported)
                        {
                            MenuItem presetMenuItem = new MenuItem();
                            presetMenuItem.Header = Strings.PtzPresetHomeToolbarItemText;
                            presetMenuItem.Click += presetMenuItem_Click;
                            presetMenuItem.Tag = new MenuItemTagInfo(0, null);
                            ptzPresetMenu.PresetMenu.Items.Add(presetMenuItem);
                        }

                        if (PresetSupported)
                        {
                            // Presets appear in the order the camera settings list them, each
                            // tagged with its Preset object so the click handler can move to it by
                            // name.
                            foreach (Preset preset in _cameraDevice.PtzSettings.Presets)
                            {
                                MenuItem presetMenuItem = new MenuItem();
                                presetMenuItem.Header = preset.Name;
                                presetMenuItem.Click += presetMenuItem_Click;
                                presetMenuItem.Tag = new MenuItemTagInfo(0, preset);
                                ptzPresetMenu.PresetMenu.Items.Add(presetMenuItem);
                            }
                        }

                        if (StopPatrollingSupported)
                        {
                            // Stop-patrolling and pause go into otherItems, which end up at the
                            // bottom of the menu after a separator.
                            CreateStopPatrollingMenuItem(stopPatrollingRunning, otherItems);
                        }

                        if (SessionInfoSupported)
                        {
                            _ptzPresetsMenuViewModel.SetInfo(lastReceivedInfo);
                        }

                        if (ReleasePtzSupported)
                        {
                            // Release and reserve go into ptzControlItems, which are later
                            // inserted at the very top of the menu.
                            CreateReleasePTZMenuItem(ptzControlItems);
                        }
                        if (ReservePtzSupported)
                        {
                            CreateReservePTZMenuItem(ptzControlItems);
                        }
                        if (PausePatrollingSupported)
                        {
                            CreatePausePatrollingMenuItem(lastReceivedInfo, otherItems);
                        }

                        if (ManagePresetSupported)
                        {
                            // This item is created here but added to the menu only after the 360
                            // lens items, so it sits below them.
                            managePTZPresetsMenuItem = new MenuItem();
                            CreateManagePTZPresetsMenuItem(managePTZPresetsMenuItem);
                        }

                        if (PatrollingProfilesSupported)
                        {
                            CreatePTZPatrollingProfiles(_cameraDevice, lastReceivedInfo, ptzProfileItems);
                        }
                        if (ManagePatrollingProfilesSupported)
                        {
                            CreateManagePTZProfilesMenuItem(ptzProfileItems);
                        }
                    }
                }
                // The 360 lens load and save items are built for every camera, but they are only
                // added to the menu, and enabled, when Ipix or panoramic lens mode is on. This
                // happens outside the PtzEnabled check.
                MenuItem load360LensPositionsMenuItem = new MenuItem();
                load360LensPositionsMenuItem.Header = Strings.PtzLoad360LensPosToolbarItemText;
                load360LensPositionsMenuItem.Icon = null;
                load360LensPositionsMenuItem.Click += load360LensPositionsMenuItem_Click;
                load360LensPositionsMenuItem.IsEnabled = false;
                if (_cameraDevice.IpixSettings.IpixEnabled || _cameraDevice.PanoramicLensSettings.PanoramicLensEnabled)
                {
                    load360LensPositionsMenuItem.IsEnabled = true;
                    ptzPresetMenu.PresetMenu.Items.Add(load360LensPositionsMenuItem);
                }
                MenuItem save360LensPositionsMenuItem = new MenuItem();
                save360LensPositionsMenuItem.Header = Strings.PtzSave360LensPosToolbarItemText;
                save360LensPositionsMenuItem.Icon = null;
                save360LensPositionsMenuItem.Click += save360LensPositionsMenuItem_Click;
                save360LensPositionsMenuItem.IsEnabled = false;
                if (_cameraDevice.IpixSettings.IpixEnabled || _cameraDevice.PanoramicLensSettings.PanoramicLensEnabled)
                {
                    save360LensPositionsMenuItem.IsEnabled = true;
                    ptzPresetMenu.PresetMenu.Items.Add(save360LensPositionsMenuItem);
                }
                if (managePTZPresetsMenuItem != null)
                {
                    ptzPresetMenu.PresetMenu.Items.Add(managePTZPresetsMenuItem);
                }
            }
            // Merges the lists into the menu in the order: control items, separator, presets and
            // 360 and manage items, separator, profiles, separator, other items. A separator is
            // added only when the menu already has something to separate from.
            if (ptzProfileItems.Count > 0 || otherItems.Count > 0 || ptzControlItems.Count > 0)
            {
                if (ptzControlItems.Count > 0)
                {
                    if (ptzPresetMenu.PresetMenu.Items.Count > 0)
                    {
                        // The separator goes in at index 0 first, and the control items are then
                        // inserted in front of it. Example: [Home, P1] with [Release, Reserve]
                        // becomes [Sep, Home, P1], then [Release, Reserve, Sep, Home, P1].
                        ptzPresetMenu.PresetMenu.Items.Insert(0, new Separator());
                    }
                    int i = 0;
                    foreach (MenuItem mi in ptzControlItems)
                    {
                        ptzPresetMenu.PresetMenu.Items.Insert(i, mi);
                        i++;
                    }
                }
                if (ptzProfileItems.Count > 0)
                {
                    if (ptzPresetMenu.PresetMenu.Items.Count > 0)
                    {
                        ptzPresetMenu.PresetMenu.Items.Add(new Separator());
                    }
                    foreach (MenuItem mi in ptzProfileItems)
                    {
                        ptzPresetMenu.PresetMenu.Items.Add(mi);
                    }
                }
                if (otherItems.Count > 0)
                {
                    if (ptzPresetMenu.PresetMenu.Items.Count > 0)
                    {
                        ptzPresetMenu.PresetMenu.Items.Add(new Separator());
                    }
                    foreach (MenuItem mi in otherItems)
                    {
                        ptzPresetMenu.PresetMenu.Items.Add(mi);
                    }
                }

            }
            else if (_controllerManager != null && _cameraDevice != null)
            {
                // Reached when no control, profile or other items were produced. A second helper
                // is built with the view model's ControlledBy only to evaluate
                // SessionInfoWhenNoMenuItems. The collapsed, disabled item added below raises the
                // item count above zero, so the popup still opens and shows the session info.
                PtzMenuHelper ptzMenu = new PtzMenuHelper(_workroom, _cameraDevice, _viewItem, _imageViewer, _ptzPresetsMenuViewModel.ControlledBy);
                if (ptzMenu.SessionInfoWhenNoMenuItems)
                {
                    MenuItem mi = new MenuItem();
                    mi.Icon = null;
                    mi.IsEnabled = false;
                    mi.Visibility = System.Windows.Visibility.Collapsed;
                    ptzPresetMenu.PresetMenu.Items.Add(mi);
                }
            }

            Application.ControllerManager.ThemeController.AddWpfControl(ptzPresetMenu, false);
            // The popup opens only when the menu has at least one item. It appears at the mouse
            // pointer, and with StaysOpen false it closes when the user clicks outside it.
            if (ptzPresetMenu.presetMenu.Items.Count > 0 && ptzPresetPopup != null)
            {
                ptzPresetPopup.IsOpen = true;
                ptzPresetPopup.StaysOpen = false;
                ptzPresetPopup.Placement = PlacementMode.MousePoint;
            }
        }

        #region Create MenuItems methods
        /// <summary>
        /// The checked state shows whether stop-patrolling is currently running; a click toggles it
        /// through the live controller.
        /// </summary>
        public void CreateStopPatrollingMenuItem(bool stopPatrollingRunning, List<MenuItem> otherItems)
        {
            MenuItem stopPatrollingMenuItem = new MenuItem();
            stopPatrollingMenuItem.Header = Strings.CameraPtzStopPatrollingToolbarItemText;
            stopPatrollingMenuItem.IsChecked = stopPatrollingRunning;
            stopPatrollingMenuItem.Click += cameraPtzStopPatrollingItemTextItem_Click;
            otherItems.Add(stopPatrollingMenuItem);
        }
        public void CreateReleasePTZMenuItem(List<MenuItem> ptzControlItems)
        {
            MenuItem releasePTZMenuItem = new MenuItem();
            releasePTZMenuItem.Header = Strings.CameraReleasePtzSessionItemTextItem;
            releasePTZMenuItem.Click += cameraReleasePtzSessionItemTextItem_Click;
            ptzControlItems.Add(releasePTZMenuItem);
        }
        public void CreateReservePTZMenuItem(List<MenuItem> ptzControlItems)
        {
            MenuItem reservePTZMenuItem = new MenuItem();
            reservePTZMenuItem.Header = Strings.CameraReservePtzSessionItemTextItem;
            reservePTZMenuItem.Click += cameraReservePtzSessionItemTextItem_Click;
            ptzControlItems.Add(reservePTZMenuItem);
        }
        public void CreatePausePatrollingMenuItem(PtzSessionControllerInfo lastReceivedInfo, List<MenuItem> otherItems)
        {
            MenuItem pausePatrollingPTZMenuItem = new MenuItem();
            pausePatrollingPTZMenuItem.Header = Strings.CameraPausePatrollingPtzSessionItemText;
            // A checked item means the session is paused; the click handler reads this state to
            // choose between pausing and unpausing.
            pausePatrollingPTZMenuItem.IsChecked = lastReceivedInfo.IsPaused;
            pausePatrollingPTZMenuItem.Click += cameraPausePatrollingPtzSessionItemTextItem_Click;
            otherItems.Add(pausePatrollingPTZMenuItem);
        }

        /// <summary>
        /// Fills in an item created by the caller instead of adding it to a list, because manage
        /// presets is placed among the preset items rather than in a separate group.
        /// </summary>
        public void CreateManagePTZPresetsMenuItem(MenuItem managePTZPresetsMenuItem)
        {
            managePTZPresetsMenuItem.Header = Strings.PtzManagePresetsToolbarItemText;
            managePTZPresetsMenuItem.Icon = null;
            managePTZPresetsMenuItem.Click += managePTZPresetsMenuItem_Click;
            managePTZPresetsMenuItem.IsEnabled = true;
        }

        public void CreateManagePTZProfilesMenuItem(List<MenuItem> ptzProfileItems)
        {
            MenuItem manageProfilesMenuItem = new MenuItem();
            manageProfilesMenuItem.Header = Strings.PtzManageProfilesToolbarItemText;
            manageProfilesMenuItem.Icon = null;
            manageProfilesMenuItem.Click += managePTZPatrollingMenuItem_Click;
            manageProfilesMenuItem.IsEnabled = true;
            ptzProfileItems.Add(manageProfilesMenuItem);
        }
        public void CreatePTZPatrollingProfiles(Camera cameraDevice, PtzSessionControllerInfo lastReceivedInfo, List<MenuItem> ptzProfileItems)
        {
            // Profiles are fetched from the server for this camera; when the result is null, no
            // profile items are added.
            System.Collections.ObjectModel.ReadOnlyCollection<IPatrollingProfile> profiles =
                _controllerManager.ServerCommandController.GetPatrollingProfiles(cameraDevice.DeviceId);
            if (profiles != null)
            {
                // Patrol profiles
                int i = 0;
                // Profiles are listed sorted by name, and the index stored in each tag is the
                // position in that sorted order.
                foreach (IPatrollingProfile pp in profiles.OrderBy(p => p.Name))
                {
                    MenuItem patrollingProfileMenuItem = new MenuItem();
                    patrollingProfileMenuItem.Header = pp.Name;
                    patrollingProfileMenuItem.Click += patrollingProfileMenuItem_Click;
                    // The check mark marks the profile currently running manually, as decided by
                    // IsPatrollingProfileActive.
                    patrollingProfileMenuItem.IsChecked = IsPatrollingProfileActive(pp.Id, cameraDevice.DeviceId, lastReceivedInfo);
                    patrollingProfileMenuItem.Tag = new MenuItemTagInfo(i, pp);
                    patrollingProfileMenuItem.IsEnabled = true;
                    ptzProfileItems.Add(patrollingProfileMenuItem);

                    i++;
                }
            }
        }
        #endregion

        #region Event Methods
        /// <summary>
        /// Ignores events for other cameras and events that arrive before the menu is built. Unlike
        /// UpdateSessionInfo, it refreshes only the view model, not the _lastReceivedInfo snapshot.
        /// </summary>
        public void PtzSessionController_PtzSessionReservationStateChangedEvent(object sender, EventArgs<PtzSessionControllerInfo> e)
        {
            if (ptzPresetMenu != null && _ptzPresetsMenuViewModel != null && e.Value.CameraId == _cameraDevice.DeviceId)
            {
                _ptzPresetsMenuViewModel.SetInfo(e.Value);
            }
        }
        public void PtzSessionController_PtzSessionTimeChangedEvent(object sender, EventArgs<PtzSessionControllerInfo> e)
        {
            if (ptzPresetMenu != null && _ptzPresetsMenuViewModel != null && e.Value.CameraId == _cameraDevice.DeviceId)
            {
                _ptzPresetsMenuViewModel.SetInfo(e.Value);
            }
        }
        #endregion

        #region MenuActions
        /// <summary>
        /// Closes the popup first, then starts the clicked profile. If the clicked profile is
        /// already the running manual profile and its item was checked, it stops that profile
        /// instead. The check is against fresh session info, but IsChecked reflects the state when
        /// the menu was built.
        /// </summary>
        private void patrollingProfileMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (ptzPresetPopup != null)
            {
                ptzPresetPopup.IsOpen = false;
            }

            if (_cameraDevice == null || _controllerManager == null)
                return;

            MenuItem menuItem = sender as MenuItem;
            if (menuItem != null)
            {
                MenuItemTagInfo menuItemTagInfo = menuItem.Tag as MenuItemTagInfo;
                if (menuItemTagInfo != null)
                {
                    IPatrollingProfile patrollingProfile = menuItemTagInfo.Tag as IPatrollingProfile;
                    if (patrollingProfile != null)
                    {
                        PtzSessionControllerInfo info = _controllerManager.PtzSessionController.GetPtzSessionInfo(_cameraDevice.DeviceId);
                        // An empty ManualPatrollingProfileId means no manual profile is running,
                        // so the click always starts the chosen profile.
                        if (info.ManualPatrollingProfileId != Guid.Empty)
                        {
                            if (info.ManualPatrollingProfileId.Equals(patrollingProfile.Id) && menuItem.IsChecked)
                            {
                                _controllerManager.ServerCommandController.AsyncStopManualPatrollingProfile(_cameraDevice.DeviceId, patrollingProfile.Id, null);
                                return;
                            }
                        }
                        _controllerManager.ServerCommandController.AsyncStartPatrollingProfile(_cameraDevice.DeviceId, patrollingProfile.Id, null);
                    }
                }
            }
        }

        /// <summary>
        /// A null payload means the home item. Ipix cameras do nothing, panoramic lenses home the
        /// digital zoom view, and other cameras send a server move-home. Named presets are sent
        /// only when neither lens mode is on.
        /// </summary>
        private void presetMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (ptzPresetPopup != null)
            {
                ptzPresetPopup.IsOpen = false;
            }

            if (_cameraDevice == null || _imageViewer == null || _controllerManager == null)
                return;

            MenuItem menuItem = sender as MenuItem;
            if (menuItem != null)
            {
                MenuItemTagInfo menuItemTagInfo = menuItem.Tag as MenuItemTagInfo;
                if (menuItemTagInfo != null)
                {
                    if (menuItemTagInfo.Tag == null)
                    {
                        //PTZ home pos
                        if (!_cameraDevice.IpixSettings.IpixEnabled)
                        {
                            if (_cameraDevice.PanoramicLensSettings.PanoramicLensEnabled)
                            {
                                _workroom.DigitalZoomController.DigitalZoomPtz(PtzMoveRelativeTypes.Home);
                            }
                            else
                            {
                                _controllerManager.ServerCommandController.AsyncPtzMoveHome(_cameraDevice.DeviceId, null, true);
                            }
                        }
                    }
                    else if (menuItemTagInfo.Tag is Preset)
                    {
                        //PTZ preset
                        if (!_cameraDevice.IpixSettings.IpixEnabled && !_cameraDevice.PanoramicLensSettings.PanoramicLensEnabled)
                        {
                            Preset preset = (Preset)menuItemTagInfo.Tag;
                            // The server is asked to move to the preset by its name, not by its
                            // object or id.
                            _controllerManager.ServerCommandController.AsyncPtzPresetMoveTo(_cameraDevice.DeviceId, preset.Name, null, true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Saves the current 360 lens viewpoint through the image viewer; this item is offered only
        /// for Ipix or panoramic cameras.
        /// </summary>
        private void save360LensPositionsMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (ptzPresetPopup != null)
            {
                ptzPresetPopup.IsOpen = false;
            }


            if (_imageViewer == null)
                return;

            _imageViewer.Save360LensViewpoint();
        }

        private void load360LensPositionsMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (ptzPresetPopup != null)
            {
                ptzPresetPopup.IsOpen = false;
            }


            if (_imageViewer == null)
                return;

            _imageViewer.Load360LensViewpoint();
        }

        /// <summary>
        /// Toggles patrolling through the live controller rather than the server command
        /// controller, so the current state is decided there, not from this menu item.
        /// </summary>
        private void cameraPtzStopPatrollingItemTextItem_Click(object sender, RoutedEventArgs e)
        {
            if (ptzPresetPopup != null)
            {
                ptzPresetPopup.IsOpen = false;
            }


            if (_cameraDevice == null)
                return;

            _workroom.LiveController.PtzTogglePatrollingState(_cameraDevice);
        }

        private void cameraReservePtzSessionItemTextItem_Click(object sender, RoutedEventArgs e)
        {
            if (ptzPresetPopup != null)
            {
                ptzPresetPopup.IsOpen = false;
            }


            if (_cameraDevice == null)
                return;

            _controllerManager.ServerCommandController.AsyncPtzReserveSession(_cameraDevice.DeviceId, null);
        }

        /// <summary>
        /// The item's checked state reflects the paused state at build time. Checked sends a
        /// release, which unpauses; unchecked sends a pause.
        /// </summary>
        private void cameraPausePatrollingPtzSessionItemTextItem_Click(object sender, RoutedEventArgs e)
        {
            if (ptzPresetPopup != null)
            {
                ptzPresetPopup.IsOpen = false;
            }


            if (_cameraDevice == null || _controllerManager == null)
                return;

            MenuItem item = sender as MenuItem;

            if (item != null)
            {
                if (item.IsChecked)
                {
                    //UnPause
                    _controllerManager.ServerCommandController.AsyncPtzReleaseSession(_cameraDevice.DeviceId, null);
                }
                else
                {
                    //Pause
                    _controllerManager.ServerCommandController.AsyncPtzPausePatrollingSession(_cameraDevice.DeviceId, null);
                }
            }
        }

        private void cameraReleasePtzSessionItemTextItem_Click(object sender, RoutedEventArgs e)
        {
            if (ptzPresetPopup != null)
            {
                ptzPresetPopup.IsOpen = false;
            }


            if (_cameraDevice == null)
                return;

            _controllerManager.ServerCommandController.AsyncPtzReleaseSession(_cameraDevice.DeviceId, null);
        }

        /// <summary>
        /// The popup is closed before the modal dialog opens, because ShowDialog blocks until the
        /// dialog is dismissed.
        /// </summary>
        private void managePTZPresetsMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (ptzPresetPopup != null)
            {
                ptzPresetPopup.IsOpen = false;
            }


            if (_cameraDevice == null)
                return;

            ManagePresetDialog mpw = new ManagePresetDialog();
            // The dialog is owned by the application's main window, so it stays in front of that
            // window.
            mpw.Owner = System.Windows.Application.Current.MainWindow;
            mpw.Init(_workroom, _cameraDevice.DeviceId);
            mpw.ShowDialog();
        }

        private void managePTZPatrollingMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (ptzPresetPopup != null)
            {
                ptzPresetPopup.IsOpen = false;
            }


            if (_cameraDevice == null)
                return;

            ManagePatrollingDialog mpw = new ManagePatrollingDialog();
            mpw.Owner = System.Windows.Application.Current.MainWindow;
            mpw.Init(_workroom, _cameraDevice.DeviceId);
            mpw.ShowDialog();
        }
        #endregion

        #region Private Representation Methods

        /// <summary>
        /// Unlike the event handlers, this also replaces the _lastReceivedInfo snapshot, so the
        /// `...Supported` properties see the new state. It has no effect for other cameras or
        /// before the menu exists.
        /// </summary>
        public void UpdateSessionInfo(Guid cameraId, PtzSessionControllerInfo ptzSessionControllerInfo)
        {
            if (ptzPresetMenu != null && _ptzPresetsMenuViewModel != null && cameraId == _cameraDevice.DeviceId)
            {
                _ptzPresetsMenuViewModel.SetInfo(ptzSessionControllerInfo);

                _lastReceivedInfo = ptzSessionControllerInfo;
            }
        }

        /// <summary>
        /// Determine if the given profile is the active patrol profile
        /// </summary>
        private bool IsPatrollingProfileActive(Guid patrollingProfileId, Guid deviceId, PtzSessionControllerInfo lastReceivedInfo)
        {
            // Session info is fetched again for this helper's own camera; the deviceId argument
            // plays no part in the result.
            PtzSessionControllerInfo info = _controllerManager.PtzSessionController.GetPtzSessionInfo(_cameraDevice.DeviceId);

            if (info.ManualPatrollingProfileId != Guid.Empty)
            {
                if (info.ManualPatrollingProfileId.Equals(patrollingProfileId))
                {
                    // A matching manual profile counts as active only when the supplied info names
                    // the current user or another user. Example: if the ids match but the type is
                    // Idle, the result is false.
                    if (lastReceivedInfo.SessionUserType == PtzSessionUserType.CurrentUser || lastReceivedInfo.SessionUserType == PtzSessionUserType.OtherUser)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Unsubscribes from the PTZ session events
        /// </summary>
        public void Close()
        {
            // Removes both handlers added by ToolBarItemPtzControlProviderAction, so the session
            // controller stops calling into this helper.
            _controllerManager.PtzSessionController.PtzSessionReservationStateChangedEvent -= PtzSessionController_PtzSessionReservationStateChangedEvent;
            _controllerManager.PtzSessionController.PtzSessionTimeChangedEvent -= PtzSessionController_PtzSessionTimeChangedEvent;
        }
        #endregion
    }
}
