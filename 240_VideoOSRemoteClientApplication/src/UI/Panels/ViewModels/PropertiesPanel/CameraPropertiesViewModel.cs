using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;

using VideoOS.RemoteClient.Application.Common.Utils;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.Controllers;
using VideoOS.UI.Common.IoC.DoNotUse;
using VideoOS.Utilities.Validation;
using CameraPropertiesPointAndClickMode = VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.CameraViewItem.ViewItemPointAndClickMode;

namespace VideoOS.RemoteClient.Application.UI.Panels.ViewModels.PropertiesPanel
{
    /// <summary>
    /// The ViewModel class handling the camera properties
    /// </summary>
    public sealed class CameraPropertiesViewModel : ViewModelBase, IDisposable
    {
        private Camera _camera;
        private CameraViewItem _viewItem;
        private IWorkroom _workroom;

        private IControllerManager ControllerManager
        {
            get { return _workroom.WindowManager.ControllerManager; }
        }

        /// <summary>
        /// Check whether it's possible to create CameraPropertiesViewModel based on given camera view item.
        /// </summary>
        /// <param name="controllerManager">Controller content to use.</param>
        /// <param name="viewItem">Camera view item content to check against.</param>
        /// <returns></returns>
        internal static bool CanCreatePropertyViewModel(IControllerManager controllerManager, CameraViewItem viewItem)
        {
            controllerManager.NullCheck(nameof(controllerManager));
            viewItem.NullCheck(nameof(viewItem));

            return controllerManager.ApplicationController.SystemInformation != null && controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(viewItem.CameraId) != null;
        }

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        internal CameraPropertiesViewModel(IWorkroom workroom, CameraViewItem viewItem)
        {
            workroom.NullCheck(nameof(workroom));
            viewItem.NullCheck(nameof(viewItem));

            _workroom = workroom;

            _viewItem = viewItem;
            _viewItem.PropertyChangedEvent += _viewItem_PropertyChangedEvent;

            ControllerManager.ApplicationController.OptionManager.OptionChanged += OptionManager_OptionChanged;

            _liveVideoBufferingIsVisible = VideoQualityManager.LiveVideoBufferingSetupEnabled ? Visibility.Visible : Visibility.Collapsed;

            if (ControllerManager.ApplicationController.SystemInformation != null)
            {
                _camera = ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(viewItem.CameraId);
                if (_camera != null)
                {
                    CurrentCameraName = _camera.Name;
                }
            }
        }

        private void _viewItem_PropertyChangedEvent(object sender, EventArgs e)
        {
            // The view item may now point to another camera, so the camera is looked up again;
            // this assumes SystemInformation is set, unlike the constructor, which checks it.
            Camera oldCamera = ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(_viewItem.CameraId);
            // Dependent bindings are refreshed only when the resolved camera actually changes, not
            // on every view item edit.
            if (_camera != oldCamera)
            {
                _camera = oldCamera;
                CurrentCameraName = _camera != null ? _camera.Name : string.Empty;
                // These properties are all computed from _camera, so WPF has to be told to read
                // them again.
                OnPropertyChanged("IsEnabled");
                OnPropertyChanged("LiveStreamList");
                OnPropertyChanged("IsPointAndClickModeEnabled");
            }
        }

        private void OptionManager_OptionChanged(object sender, OptionChangedEventArgs e)
        {
            if (e.HasOptionChanged(OptionId.AdaptiveStreaming))
            {
                // With a null item the selection request forces the properties panel to be
                // rebuilt, so the stream list is rebuilt with the new adaptive streaming label.
                _workroom.ViewSelector.RequestViewItemSelectionChange(null, true, false, true);
            }
            else if (e.HasOptionChanged(OptionId.LiveVideoBufferingGlobalPriority))
            {
                OnPropertyChanged("LiveVideoBufferingPriority");
            }
        }

        #endregion

        /// <summary>
        /// Determine whether the view model should be enabled. This is determined by the underlying device's enabled value.
        /// </summary>
        public bool IsEnabled
        {
            get { return _camera != null; }
        }

        /// <summary>
        /// Camera device name.
        /// </summary>
        public string CurrentCameraName
        {
            get
            {
                return _currentCameraName;
            }
            set
            {
                SetProperty(ref _currentCameraName, value, () => CurrentCameraName);
            }
        }

        private string _currentCameraName = string.Empty;

        /// <summary>
        /// A list of available live streams.
        /// </summary>
        public IEnumerable<LabeledValue> LiveStreamList
        {
            get
            {
                OptionBase o = ControllerManager.ApplicationController.OptionManager.GetOption(OptionId.AdaptiveStreaming);
                EnumOption option = o as EnumOption;

                string defaultStreamName = "PropertiesPanelDefaultStreamName";

                if (option != null && (OptionEnabled)option.Value == OptionEnabled.Disabled)
                {
                    defaultStreamName = "PropertiesPanelAdaptiveStreamingStreamName";
                }

                // The first entry is always the empty id, which stands for "use default"; its
                // label is a resource key that depends on the adaptive streaming option.
                yield return new LabeledValue(defaultStreamName, Guid.Empty);

                if (_camera != null && _camera.Streams != null)
                {
                    foreach (Stream stream in _camera.Streams)
                    {
                        yield return new LabeledValue(stream.Name, stream.StreamId);
                    }
                }
            }
        }

        /// <summary>
        /// Currently selected stream id (live stream).
        /// </summary>
        public Guid LiveStreamId
        {
            get { return _viewItem.LiveStreamId; }
            set
            {
                _viewItem.LiveStreamId = value;
                // The choice is also saved as the item's default, so it is kept after the live
                // stream id is reset.
                _viewItem.DefaultLiveStreamId = value;
                NotifyViewItemModified();
            }
        }

        /// <summary>
        /// Flag indicating whether image aspect ratio should be maintained or stretched.
        /// </summary>
        public bool MaintainAspectRatio
        {
            get { return _viewItem.MainTainImageAspectRatio; }
            set
            {
                _viewItem.MainTainImageAspectRatio = value;
                NotifyViewItemModified();
            }
        }

        /// <summary>
        /// Indicates whether to use default display settings.
        /// </summary>
        public bool UseDefaultDisplaySettings
        {
            get { return _viewItem.UseDefaultDisplaySettings; }
            set
            {
                _viewItem.UseDefaultDisplaySettings = value;
                NotifyViewItemModified();
                OnPropertyChanged("UseDefaultDisplaySettings");
            }
        }

        /// <summary>
        /// Show title bar with camera information.
        /// </summary>
        public bool ShowTitleBar
        {
            get { return _viewItem.ShowTitlebar; }
            set
            {
                _viewItem.ShowTitlebar = value;
                NotifyViewItemModified();
            }
        }

        /// <summary>
        /// Determine whether the show bounding box layers option should be checked. Currently selected stream device needs to support this features, in addition the available metadata devices should be support this type of feature.
        /// </summary>
        public bool ShowBoundingBoxLayersEnabled
        {
            get
            {
                return HasBoundingBoxProviders;
            }
        }

        /// <summary>
        /// Determine whether bounding box metadata devices are enabled (can be toggled). This is determine by the underlying camera device included flag.
        /// </summary>
        public bool BoundingBoxProvidersEnabled
        {
            get
            {
                return ShowBoundingBoxLayers && HasBoundingBoxProviders;
            }
        }

        /// <summary>
        /// Should available metadata be displayed? Can only be used if metadata devices are actually available.
        /// </summary>
        public bool ShowBoundingBoxLayers
        {
            get { return _viewItem.ShowBoundingBoxLayers; }
            set
            {
                _viewItem.ShowBoundingBoxLayers = value;
                NotifyViewItemModified();

                OnPropertyChanged("ShowBoundingBoxLayers");
                OnPropertyChanged("BoundingBoxProvidersEnabled");
            }
        }

        /// <summary>
        /// Indicate whether image shouldn't be refreshed unless motion is detected.
        /// </summary>
        public bool UpdateOnMotionOnly
        {
            get { return _viewItem.UpdateOnMotionOnly; }
            set
            {
                _viewItem.UpdateOnMotionOnly = value;
                NotifyViewItemModified();
            }
        }

        /// <summary>
        /// Enable sound when motion is detected.
        /// </summary>
        public bool SoundOnMotion
        {
            // The stored value is an int; any positive number counts as on, and setting it writes
            // back only 1 or 0.
            get { return _viewItem.SoundOnMotion > 0; }
            set
            {
                _viewItem.SoundOnMotion = value ? 1 : 0;
                NotifyViewItemModified();
            }
        }

        /// <summary>
        /// Enable sound when event is detected.
        /// </summary>
        public bool SoundOnEvent
        {
            get { return _viewItem.SoundOnEvent > 0; }
            set
            {
                _viewItem.SoundOnEvent = value ? 1 : 0;
                NotifyViewItemModified();
            }
        }

        private Visibility _liveVideoBufferingIsVisible = Visibility.Collapsed;

        /// <summary>
        /// To use for hiding/showing LiveVideoBuffer section in camera properties.
        /// </summary>
        public Visibility LiveVideoBufferingIsVisible
        {
            get { return _liveVideoBufferingIsVisible; }
            set
            {
                if (_liveVideoBufferingIsVisible != value)
                {
                    _liveVideoBufferingIsVisible = value;
                }
            }
        }

        /// <summary>
        /// Get/Set indication whether live video buffer should be used.
        /// </summary>
        public bool UseDefaultLiveVideoBuffering
        {
            get { return !VideoQualityManager.GetLiveVideoBufferingEnabled(_viewItem); }
            set
            {
                // Comparing with the current value skips needless writes and notifications when
                // WPF pushes back an unchanged binding value.
                if (UseDefaultLiveVideoBuffering != value)
                {
                    if (!value)
                    {
                        // When leaving the default, the item is first seeded with the current
                        // global priority, so the custom value starts from what the user has been
                        // seeing.
                        VideoQualityManager.SetLiveVideoBufferingPriority(_viewItem, VideoBufferValues.FindBufferingPriority(FindBufferPriorityUsage.PropertyPane));
                    }

                    VideoQualityManager.SetLiveVideoBufferingEnabled(_viewItem, !value);

                    NotifyViewItemModified();
                    OnPropertyChanged("UseDefaultLiveVideoBuffering");
                }
            }
        }

        /// <summary>
        /// Get/Set the buffering priority.
        /// </summary>
        public int LiveVideoBufferingPriority
        {
            get
            {
                if (UseDefaultLiveVideoBuffering)
                {
                    return VideoBufferValues.FindBufferingPriority(FindBufferPriorityUsage.PropertyPane);
                }

                return VideoQualityManager.GetLiveVideoBufferingPriority(_viewItem);
            }
            set
            {
                VideoQualityManager.SetLiveVideoBufferingPriority(_viewItem, value);
                NotifyViewItemModified();
            }
        }

        /// <summary>
        /// Determines whether point and click mode related features should be enabled or not.
        /// </summary>
        public bool IsPointAndClickModeEnabled
        {
            get
            {
                if (_camera != null)
                {
                    Capability panCapability = _camera.PtzSettings.GetCapability("pan"); // no constant available
                    Capability tiltCapability = _camera.PtzSettings.GetCapability("tilt"); // no constant available
                    // Point and click needs PTZ enabled, manual control allowed and pan or tilt
                    // that supports both start and speed; a panoramic lens alone is enough.
                    if (_camera.PtzSettings.PtzEnabled && _camera.CameraAccess.PtzSecurity.ManualControl && (panCapability != null && panCapability.Start && panCapability.Speed || tiltCapability != null && tiltCapability.Start && tiltCapability.Speed) || _camera.PanoramicLensSettings.PanoramicLensEnabled)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Gets/Sets the point and click mode.
        /// </summary>
        public CameraPropertiesPointAndClickMode PointAndClickMode
        {
            get
            {
                // If the camera can't use point and click, the stored mode is hidden and shown as
                // the default, while the stored value stays as it is.
                if (!IsPointAndClickModeEnabled)
                {
                    return CameraPropertiesPointAndClickMode.UseDefault;
                }

                return (CameraPropertiesPointAndClickMode)_viewItem.PointAndClickMode;
            }
            set
            {
                _viewItem.PointAndClickMode = (int)value;
                NotifyViewItemModified();
            }
        }

        /// <summary>
        /// Displays a dialog to change the selected camera.
        /// </summary>
        public ICommand SelectCameraCommand
        {
            get
            {
                return new DelegateCommand(_ =>
                {
                    Camera selectedCamera = SelectCameraDialog.DoShowDialog(null);

                    // Both the default and the current camera id are set, so the new camera
                    // becomes the one the item goes back to.
                    if (selectedCamera != null && _viewItem.DefaultCameraId != selectedCamera.DeviceId)
                    {
                        _viewItem.DefaultCameraId = selectedCamera.DeviceId;
                        _viewItem.CameraId = selectedCamera.DeviceId;
                        NotifyViewItemModified();
                    }
                },
                    _ => _viewItem != null);
            }
        }

        /// <summary>
        /// Apply settings to all camera view items.
        /// </summary>
        public ICommand ApplyToAllCommand
        {
            get
            {
                return new DelegateCommand(_ =>
                {
                    ConfigurationItemList viewItems = _workroom.ViewSelector.SelectedView?.ViewItems;
                    if (viewItems == null)
                    {
                        return;
                    }

                    foreach (ViewItemBase item in viewItems)
                    {
                        CameraViewItem viewItem = item as CameraViewItem;
                        if (viewItem != null)
                        {
                            // A temporary view model is built per camera item so that the same
                            // setters, with their side effects, run for each item; disposing it
                            // detaches the event handlers the constructor attached.
                            using (CameraPropertiesViewModel controller = new CameraPropertiesViewModel(_workroom, viewItem))
                            {
                                controller.ApplySettingsFrom(this);
                            }
                        }
                    }
                },
                    _ => _viewItem != null);
            }
        }

        /// <summary>
        /// Displays a warning dialog to warn user to set Live Video Buffering check box.
        /// </summary>
        public ICommand UseDefaultLiveVideoBufferingCommand
        {
            get
            {
                return new DelegateCommand(_ =>
                {
                    if (!UseDefaultLiveVideoBuffering)
                    {
                        VideoQualityManager.ShowEnableLiveVideoBufferingWarningDialog();
                    }
                });
            }
        }

        /// <summary>
        /// Displays a dialog to select available bounding box layers to display/include.
        /// </summary>
        public ICommand ShowBoundingBoxProvidersCommand
        {
            get
            {
                return new DelegateCommand(_ =>
                {
                    List<MetadataDevice> availableBoundingBoxProviders = new List<MetadataDevice>();

                    // only metadata devices related to currently selected stream device are allowed.
                    Camera currentSelectedCamera = ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(_viewItem.DefaultCameraId);
                    if (currentSelectedCamera != null && currentSelectedCamera.RelatedDevices != null)
                    {
                        foreach (Device device in currentSelectedCamera.RelatedDevices)
                        {
                            MetadataDevice metadataDevice = device as MetadataDevice;
                            if (metadataDevice != null && metadataDevice.SupportsMetadataType(MetadataTypeType.BoundingBox))
                            {
                                availableBoundingBoxProviders.Add(metadataDevice);
                            }
                        }
                    }

                    IDialogController controller = NotRecommendedIoCUtils.ResolveDependency<IDialogController>(true);
                    SelectBoundingBoxProvidersViewModel viewModel = new SelectBoundingBoxProvidersViewModel(_viewItem.DisabledMetadataDeviceIds, availableBoundingBoxProviders);
                    bool? dialogResult = controller.ShowDialog(viewModel, controller.GetWindowContextFromMainWindow());
                    // A null result or false from the dialog means cancel, and the item is left as
                    // it was.
                    if (dialogResult.HasValue && dialogResult.Value)
                    {
                        _viewItem.DisabledMetadataDeviceIds = viewModel.DisabledProviders;
                        NotifyViewItemModified();
                    }
                },
                    _ => _viewItem != null);
            }
        }

        /// <summary>
        /// Determines whether bounding box providers are available based on currently selected stream device.
        /// </summary>
        private bool HasBoundingBoxProviders
        {
            get
            {
                // This repeats the provider filter from ShowBoundingBoxProvidersCommand; the two
                // have to stay in step, or the checkbox and the dialog will disagree.
                Camera currentSelectedCamera = ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(_viewItem.DefaultCameraId);
                if (currentSelectedCamera != null && currentSelectedCamera.RelatedDevices != null)
                {
                    foreach (Device device in currentSelectedCamera.RelatedDevices)
                    {
                        MetadataDevice metadataDevice = device as MetadataDevice;
                        if (metadataDevice != null && metadataDevice.SupportsMetadataType(MetadataTypeType.BoundingBox))
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Can be used to determine whether notification should take place or not.
        /// </summary>
        private bool _deferModifiedNotification;

        /// <summary>
        /// Notify view item that content has been modified.
        /// </summary>
        private void NotifyViewItemModified()
        {
            if (_deferModifiedNotification)
            {
                return;
            }

            _viewItem.NotifyModified();
        }

        /// <summary>
        /// Apply camera properties settings from another properties view model.
        /// </summary>
        /// <param name="source">Camera properties view model to retrieve information from.</param>
        private void ApplySettingsFrom(CameraPropertiesViewModel source)
        {
            // Setters below each call NotifyViewItemModified; the flag suppresses those calls so
            // the item is notified only once, at the end.
            _deferModifiedNotification = true;

            // Only a blank stream id, meaning the default stream, is copied to other items,
            // because a specific stream id belongs to one camera and would not exist on another;
            // the source item itself keeps its own choice.
            if (_viewItem == source._viewItem || source.LiveStreamId == Guid.Empty)
            {
                LiveStreamId = source.LiveStreamId;
            }

            MaintainAspectRatio = source.MaintainAspectRatio;
            PointAndClickMode = source.PointAndClickMode;
            ShowBoundingBoxLayers = source.ShowBoundingBoxLayers;
            ShowTitleBar = source.ShowTitleBar;
            SoundOnEvent = source.SoundOnEvent;
            SoundOnMotion = source.SoundOnMotion;
            UpdateOnMotionOnly = source.UpdateOnMotionOnly;
            UseDefaultDisplaySettings = source.UseDefaultDisplaySettings;
            // This is copied before LiveVideoBufferingPriority because the priority getter returns
            // the global value while default buffering is on, and the priority setter writes into
            // the item's settings.
            UseDefaultLiveVideoBuffering = source.UseDefaultLiveVideoBuffering;
            LiveVideoBufferingPriority = source.LiveVideoBufferingPriority;

            _deferModifiedNotification = false;
            NotifyViewItemModified();
        }

        #region IDisposable Members

        /// <summary>
        /// Clean-up.
        /// </summary>
        public void Dispose()
        {
            // Both subscriptions are made in the constructor, so both are removed here, otherwise
            // the view item and option manager would keep this instance alive.
            _viewItem.PropertyChangedEvent -= _viewItem_PropertyChangedEvent;
            ControllerManager.ApplicationController.OptionManager.OptionChanged -= OptionManager_OptionChanged;
        }

        #endregion
    }
}
