/*
 * Hosts the carousel properties panel. It wraps a CarouselPropertiesViewModel in a view and reacts
 * to two global option changes. When the view model signals a change, it writes the display,
 * buffering and point-and-click settings back into the CarrouselViewItem. It also holds the static
 * camera enumeration that the content type uses to rebind stored items, walking every camera group
 * of the server configuration recursively. The OptionChanged subscription made in the constructor
 * is removed only in Close, so Close must run for the control to stop receiving option events.
 */
using System.Collections.Generic;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Application.UI.ViewSelection;
using VideoOS.RemoteClient.Plugin.Carrousel.ViewModels;
using VideoOS.RemoteClient.Plugin.Carrousel.Views;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Plugin.Carrousel
{
    internal class CarouselPropertiesControl : ContentPropertiesControlBase
    {
        private CarouselPropertiesViewModel _viewModel;

        public CarouselPropertiesControl(CarrouselViewItem viewItem, IWorkroom workroom) : base(viewItem, workroom)
        {
            _viewModel = new CarouselPropertiesViewModel(viewItem, _controllerManager);
            _uiComponentControl.SetContent(new CarouselPropertiesView(_viewModel), "CarouselPropertiesView");
            _viewModel.SettingsChangedEvent += _viewModel_SettingsChangedEvent;
            _controllerManager.ApplicationController.OptionManager.OptionChanged += OptionManager_OptionChanged;
        }

        public override void Close()
        {
            _controllerManager.ApplicationController.OptionManager.OptionChanged -= OptionManager_OptionChanged;
            base.Close();
        }

        void _viewModel_SettingsChangedEvent(object sender, ForceSerializeEventArgs e)
        {
            ApplyCarrouselSettings(e.ForceSerialize);
        }

        void OptionManager_OptionChanged(object sender, OptionChangedEventArgs e)
        {
            // AdaptiveStreaming is tested first, so when both options change at once only the
            // reload request is made. Any other option is ignored.
            if (e.HasOptionChanged(OptionId.AdaptiveStreaming))
            {
                // Entire property control should be reloaded
                Workroom.ViewSelector.RequestViewItemSelectionChange(null, false, false, true);
            }
            else if (e.HasOptionChanged(OptionId.LiveVideoBufferingGlobalPriority))
            {
                _viewModel.UpdateCarouselControls((CarrouselViewItem)_viewItem);
            }
        }

        public static void UpdateCameras(List<CarouselCamera> cameras, IControllerManager controllerManager)
        {
            // The caller's list is cleared first, so it ends up empty when system information is
            // unavailable.
            cameras.Clear();
            VideoOS.RemoteClient.Application.Common.ISystemInformation systemInformation = controllerManager.ApplicationController.SystemInformation;
            if (systemInformation != null)
            {
                foreach (CameraGroup cameraGroup in systemInformation.ServerConfiguration.CameraGroups)
                {
                    AddGroupNode(cameras, cameraGroup);
                }
            }
        }

        private static void AddGroupNode(List<CarouselCamera> cameras, CameraGroup group)
        {
            // Depth-first: a group's subgroups are added before its own cameras, and a camera
            // listed in several groups is added once per group.
            foreach (CameraGroup subGroup in group.CameraGroups)
            {
                AddGroupNode(cameras, subGroup);
            }
            foreach (VideoOS.Shared.ServerAPI.Camera cameraDevice in group.Cameras)
            {
                cameras.Add(new CarouselCamera(cameraDevice));
            }
        }

        public void ApplyCarrouselSettings(bool forceSerialize)
        {
            // Each view-model value is compared with the stored one, and only values that differ
            // are written.
            CarrouselViewItem carouselViewItem = (CarrouselViewItem)_viewItem;
            // Important: OR all statements to ensure that changes are written even if the ForceSerialize parameter is false.
            bool anyModification = false;

            bool useDefaultDisplaySettings = _viewModel.UseDefaultDisplaySettings;
            if (useDefaultDisplaySettings != carouselViewItem.UseDefaultDisplaySettings)
            {
                carouselViewItem.UseDefaultDisplaySettings = useDefaultDisplaySettings;
                anyModification = true;
            }

            bool showTitleBar = _viewModel.ShowTitleBar;
            if (showTitleBar != carouselViewItem.ShowTitlebar)
            {
                carouselViewItem.ShowTitlebar = showTitleBar;
                anyModification = true;
            }

            // A true result from the manager is counted as a modification, just like the direct
            // comparisons.
            if (VideoQualityManager.SetLiveVideoBufferingEnabled(carouselViewItem, !_viewModel.UseDefaultVideoBuffer))
            {
                anyModification = true;
            }

            // The priority is written only when a custom buffer is used; with the default buffer
            // any previously stored priority is left untouched. The Tag must hold a boxed int or
            // the unboxing cast throws.
            if (!_viewModel.UseDefaultVideoBuffer && VideoQualityManager.SetLiveVideoBufferingPriority(carouselViewItem, (int)_viewModel.SelectedLiveVideoBufferingPriority.Tag))
            {
                anyModification = true;
            }

            // Same rule: the Tag must box an int for this cast to succeed.
            int newPointAndClickMode = (int)_viewModel.SelectedPointAndClickMode.Tag;
            if (newPointAndClickMode != carouselViewItem.PointAndClickMode)
            {
                carouselViewItem.PointAndClickMode = newPointAndClickMode;
                anyModification = true;
            }

            // Non-short-circuit OR. For example, with no setting changed but forceSerialize true,
            // NotifyModified still runs.
            if (anyModification | forceSerialize)
            {
                _viewItem.NotifyModified();
            }
        }
    }
}
