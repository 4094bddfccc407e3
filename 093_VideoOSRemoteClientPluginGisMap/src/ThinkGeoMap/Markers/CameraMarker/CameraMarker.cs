/*
 * Places a camera map item on the ThinkGeo map as a marker whose visual is a CameraMarkerContent,
 * and routes the marker's double-click, drag, edit and context-menu hooks to the camera item and
 * the shared model controller. The constructor builds the content, the recording, send-to-window
 * and edit commands, and a levels submenu. In setup mode the context menu is rebuilt in code on
 * each request. Otherwise the base menu named by the resource key is used, and its recording entry
 * is refreshed each time it opens. Edit mode opens and closes a popup on the content.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.WpfViews;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Application.UI.Common.VideoWallMenuItems.Wpf;
using VideoOS.RemoteClient.GisMapData;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.ContextMenuUtils;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Settings;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Overlays;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Utils;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.CameraMarker
{
    internal class CameraMarker : MapItemMarkerBase<CameraMapItem>
    {
        /// <summary>
        /// Levels submenu shared by every setup menu built for this marker; it is closed whenever
        /// the context menu closes.
        /// </summary>
        private readonly ILevelsContextMenu _levelsMenu;

        public DelegateCommand StartManualRecordingCommand { get; private set; }
        public DelegateCommand StopManualRecordingCommand { get; private set; }
        public DelegateCommand SendToWindowCommand { get; private set; }
        public DelegateCommand EditCameraCommand { get; private set; }

        internal sealed override bool SupportsDoubleClick
        {
            get
            {
                // Double-click is honoured only in the default interaction state and in setup, the
                // same two states listed in ActiveInteractionStates.
                return Model.InteractionStateController.ActiveInteractionState == default(InteractionState) ||
                    Model.InteractionStateController.ActiveInteractionState == InteractionState.Setup;
            }
        }

        protected sealed override InteractionState[] ActiveInteractionStates { get; } = {
            default(InteractionState), InteractionState.Setup
        };

        public CameraMarker(
            CameraOverlay host, CameraMapItem cameraMapItem, IThinkGeoMapExtentManager mapExtentManager,
            IGisMapViewModel viewModel) :
            base(host, cameraMapItem, cameraMapItem.Position.FromLatLongToBing(), mapExtentManager, viewModel)
        {
            // No image is used; the marker's look comes entirely from the content control assigned
            // below.
            ImageSource = null;
            var content = new CameraMarkerContent(MapItem, mapExtentManager)
            {
                TilePadding = 5
            };
            SetupActiveInteractionStateBinding(content, Model);
            Content = content;

            StartManualRecordingCommand = new DelegateCommand(_ =>
            {
                MapItem.StartManualRecording();
            });

            StopManualRecordingCommand = new DelegateCommand(_ =>
            {
                MapItem.StopManualRecording();
            });

            SendToWindowCommand = new DelegateCommand(targetScreen =>
            {
                // A null parameter falls back to SendToTargets.OtherScreen, so menu entries
                // without a command parameter still have a target.
                MapItem.SendToWindow((SendToTargets)(targetScreen ?? SendToTargets.OtherScreen));
            });

            EditCameraCommand = new DelegateCommand(_ =>
            {
                MapItem.IsEditMode = true;
            });

            _levelsMenu = LevelsContextMenuFactory.Create(resources.Strings.BuildingCameraVisibleOnLevels, MapItem, Content, viewModel);
            _levelsMenu.OnClosing += (sender, data) =>
            {
                // unselect camera if it is hidden on current level
                if (!data.MapItemEditViewModel.IsVisibleOnCurrentLevel)
                {
                    Model.ModelController.DeselectMapItem(MapItem);
                }
            };
        }

        protected override void OnStartEditMode()
        {
            var cameraMarkerContent = Content as CameraMarkerContent;
            cameraMarkerContent?.OpenEditControl();
        }

        protected override void OnEndEditMode()
        {
            var cameraMarkerContent = Content as CameraMarkerContent;
            cameraMarkerContent?.CloseEditControl();
        }

        protected override void OnLeftMouseDoubleClick_NotInSetup(object sender, MouseButtonEventArgs args)
        {
            MapItem.ShowLiveStreamCommand.Execute(null);
        }

        protected override void OnDragStart_NotInSetup(object sender)
        {
            MapItem.ItemDragStartCommand.Execute(sender);
        }

        protected override ContextMenu GetContextMenuInstance()
        {
            // Setup mode ignores the resource-based menu and builds one in code each time, so its
            // entries reflect the current selection and server options.
            if (MapItem.Layer.Model.ModelController.IsApplicationInSetupMode)
            {
                return GetSetupContextMenu();
            }

            return base.GetContextMenuInstance();
        }

        protected override string ContextMenuResourceKey
        {
            get { return "ContextMenuCameraMapItem"; }
        }

        protected override string ContextMenuSetupResourceKey
        {
            // No resource key is used for setup; GetSetupContextMenu supplies that menu instead.
            get { return string.Empty; }
        }

        protected override void SendSelectionToSecondaryDisplay(object arg)
        {
            // The argument is unboxed straight to int, so it must be a boxed int; any other type
            // throws InvalidCastException.
            var targetScreen = (int)arg;
            Model.ModelController.SendSelectedCameraToWindow(Model.ModelController.SelectedItems.OfType<CameraMapItem>(), (SendToTargets)targetScreen);
        }

        protected override void SendSelectionToSmartWall(object sender, MonitorClickedEventArgs e)
        {
            IEnumerable<CameraMapItem> mapItems = Model.ModelController.SelectedItems.OfType<CameraMapItem>();
            // Sending to a smart wall takes exactly one camera; with zero or several selected it
            // only logs and returns.
            if (mapItems.Count() != 1)
            {
                Model.Logger.LogDebug("GisMapModelController.SendSelectionToSmartWall: More than camera selected");
                return;
            }
            Model.ModelController.SendSelectedCameraToSmartWall(mapItems.ElementAt(0), e.View.Id, e.Number);
        }

        protected override void OnContextMenuOpening()
        {
            base.OnContextMenuOpening();

            if (!MapItem.Layer.Model.ModelController.IsApplicationInSetupMode)
            {
                // The recording entry exists only in the non-setup resource menu, so it is
                // refreshed only outside setup.
                UpdateManualRecordingState();
            }

            MapItem.IsContextMenuOpen = true;
        }

        protected override void OnContextMenuClosed()
        {
            base.OnContextMenuClosed();

            // The levels menu is closed before the disposed check so it does not stay open after
            // the marker is gone.
            _levelsMenu.CloseMenu();

            // Once disposed, the item and host are not touched again.
            if (_disposed)
            {
                return;
            }

            MapItem.IsContextMenuOpen = false;
            Host.RequestRefresh();
        }

        private void UpdateManualRecordingState()
        {
            // First throws if the resource menu has no item named StartStopRecording, so that name
            // must stay in the menu resource.
            var startStopRecordingMenuItem = (ContextMenu.Items.OfType<System.Windows.Controls.MenuItem>()).First(x => x.Name == "StartStopRecording");
            if (MapItem.Layer.Model.ControllerManager.ApplicationController.ManualRecordingManager.
                GetManualRecordingState(MapItem.DeviceId).State == ManualRecordingStateValue.Stopped)
            {
                startStopRecordingMenuItem.Header = global::VideoOS.RemoteClient.Application.Data.ContentHolderToolbar.resources.Strings.ToolBarItemStartRecordingXpcoStoppedTooltip;
                startStopRecordingMenuItem.Icon = FindResource("ImgMapStartRecording");
                startStopRecordingMenuItem.Command = StopManualRecordingCommand;
            }
            else
            {
                startStopRecordingMenuItem.Header = resources.Strings.CameraStartManualRecording;
                startStopRecordingMenuItem.Icon = FindResource("ImgMapStopRecording");
                startStopRecordingMenuItem.Command = StartManualRecordingCommand;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Only an explicit dispose that has not run yet releases the content and then the
            // base.
            if (_disposed || !disposing)
            {
                return;
            }
            
            (Content as CameraMarkerContent)?.Dispose();
            base.Dispose(disposing);
        }

        private bool IsContextMenuCameraEditVisible
        {
            get
            {
                // The edit entry is offered only when exactly one map item of any type is
                // selected.
                return Model.ModelController.SelectedItems.Count() == 1;
            }
        }

        private ContextMenu GetSetupContextMenu()
        {
            // A new menu is created on every call, so entries added here never pile up across
            // openings.
            var setupModeContextMenu = new ContextMenu();
            setupModeContextMenu.Items.Add(new System.Windows.Controls.MenuItem { Header = resources.Strings.CameraOpenLivePreview, Command = MapItem.ShowLiveStreamCommand });
            if (IsContextMenuCameraEditVisible)
            {
                setupModeContextMenu.Items.Add(new System.Windows.Controls.MenuItem { Header = resources.Strings.CameraEdit, Command = EditCameraCommand });
            }

            // The remove entry appears only when the master server options allow removing cameras
            // from the smart map, and its header switches to the multi-selection text when more
            // than one item is selected.
            if (ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetMasterServerOptions().RemoveCameraFromSmartMap)
            {
                string header = ((Model.ModelController.SelectedItems.Count() > 1) ? resources.Strings.CameraRemoveMultiSelection : resources.Strings.CameraRemove);
                setupModeContextMenu.Items.Add(new System.Windows.Controls.MenuItem { Icon = FindResource("ImgGisMapDeleteRedIcon"), Header = header, Command = DeleteCommand });
            }

            // The levels submenu is added only if it agrees to open for this item.
            if (_levelsMenu.TryOpenMenu(out var levelsMenuItem))
            {
                setupModeContextMenu.Items.Add(levelsMenuItem);
            }

            return setupModeContextMenu;
        }
    }
}
