/*
 * Binds a camera view item's display settings to a camera properties form and writes the user's
 * edits back to the view item. The constructor fills the form's choice lists with TaggedItem
 * entries whose Tag holds the stored int value. UpdateCameraControls then copies the view item's
 * current values into the form, and UpdateImageFeedSettings locks quality and frame rate when a
 * specific live stream is chosen. Form events drive the reverse path: ApplyCameraSettings compares
 * each form value with a view item, copies the values that differ and calls NotifyModified if
 * anything changed. Close detaches the settings, apply-to-all, buffering and option handlers
 * before the base close.
 */
using System;
using System.Windows;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.Shared.ServerAPI;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType
{
    public class CameraPropertiesControl : ContentPropertiesControlBase
    {
        /// <summary>
        /// Choice lists built once in the constructor. Index 0 of each list is the fallback
        /// selection when a stored value matches no entry.
        /// </summary>
        protected TaggedItem[] _imageQualityOptions, _frameRateOptions, _ipixSplitModeOptions,
            _soundOnMotionOptions, _soundOnEventOptions;
        /// <summary>
        /// Rebuilt by UpdateCameraControls each time a camera is loaded. Entry 0 is the default
        /// stream, tagged Guid.Empty, followed by one entry per camera stream.
        /// </summary>
        private TaggedItem[] _liveStreamOptions;
        /// <summary>
        /// Built in the constructor; the tags are PointAndClickModeType values cast to int.
        /// </summary>
        private TaggedItem[] _pointAndClickModeOptions;

        /// <summary>
        /// Values stored as ints in CameraViewItem.ImageQuality. They run from 100 to 104 and are
        /// compared directly with the option tags.
        /// </summary>
        internal enum ImageQuality
        {
            Full = 100,
            SuperHigh = 101,
            High = 102,
            Medium = 103,
            Low = 104
        }

        /// <summary>
        /// Values stored as ints in CameraViewItem.FrameRate.
        /// </summary>
        internal enum FrameRate
        {
            Unlimited = 0,
            Medium = 1,
            Low = 2
        }

        /// <summary>
        /// The order matters here. Handlers and option arrays are set up before
        /// UpdateCameraControls, which looks up the current entries in those arrays.
        /// UpdateImageFeedSettings runs after that, because it reads the live stream selection that
        /// UpdateCameraControls sets.
        /// </summary>
        public CameraPropertiesControl(CameraViewItem viewItem, ControllerManager controllerManager)
            : base(viewItem, controllerManager, new CameraPropertiesControlForm())
        {
            ((CameraPropertiesControlForm)_uiComponentForm).SelectCameraEvent += CameraPropertiesControl_SelectCameraEvent;
            ((CameraPropertiesControlForm)_uiComponentForm).SettingsChangedEvent += CameraPropertiesControl_SettingsChangedEvent;
            ((CameraPropertiesControlForm)_uiComponentForm).ApplyToAllEvent += CameraPropertiesControl_ApplyToAllEvent;
            ((CameraPropertiesControlForm)_uiComponentForm).LiveVideoBufferingEnabledEvent += CameraPropertiesControl_LiveVideoBufferingEnabledEvent;

            // Listens for application-wide option changes; Close unsubscribes it.
            _controllerManager.ApplicationController.OptionManager.OptionChanged += OptionManager_OptionChanged;

            // Create the UI options
            _imageQualityOptions = new TaggedItem[5];
            // Each Tag is the enum value cast to int, so it compares directly with the view item's
            // stored int.
            _imageQualityOptions[0] = new TaggedItem(_uiComponentForm.StringResourceManager.GetString("ImageQualityFull"), (int)ImageQuality.Full);
            _imageQualityOptions[1] = new TaggedItem(_uiComponentForm.StringResourceManager.GetString("ImageQualitySuperHigh"), (int)ImageQuality.SuperHigh);
            _imageQualityOptions[2] = new TaggedItem(_uiComponentForm.StringResourceManager.GetString("ImageQualityHigh"), (int)ImageQuality.High);
            _imageQualityOptions[3] = new TaggedItem(_uiComponentForm.StringResourceManager.GetString("ImageQualityMedium"), (int)ImageQuality.Medium);
            _imageQualityOptions[4] = new TaggedItem(_uiComponentForm.StringResourceManager.GetString("ImageQualityLow"), (int)ImageQuality.Low);

            _frameRateOptions = new TaggedItem[3];
            _frameRateOptions[0] = new TaggedItem(_uiComponentForm.StringResourceManager.GetString("FrameRateUnlimited"), (int)FrameRate.Unlimited);
            _frameRateOptions[1] = new TaggedItem(_uiComponentForm.StringResourceManager.GetString("FrameRateMiddle"), (int)FrameRate.Medium);
            _frameRateOptions[2] = new TaggedItem(_uiComponentForm.StringResourceManager.GetString("FrameRateLow"), (int)FrameRate.Low);

            _ipixSplitModeOptions = new TaggedItem[2];
            // Split mode tags 0 and 1 are written unchanged into CameraViewItem.IpixSplitMode.
            _ipixSplitModeOptions[0] = new TaggedItem(_uiComponentForm.StringResourceManager.GetString("IpixSplitModeOneByOne"), 0);
            _ipixSplitModeOptions[1] = new TaggedItem(_uiComponentForm.StringResourceManager.GetString("IpixSplitModeTwoByTwo"), 1);

            _soundOnMotionOptions = new TaggedItem[2];
            // The sound options use tag 0 for off and 1 for on, and the same values are stored in
            // the view item.
            _soundOnMotionOptions[0] = new TaggedItem(_uiComponentForm.StringResourceManager.GetString("SoundOnMotionAlwaysOff"), 0);
            _soundOnMotionOptions[1] = new TaggedItem(_uiComponentForm.StringResourceManager.GetString("SoundOnMotionAlwaysOn"), 1);

            _soundOnEventOptions = new TaggedItem[2];
            _soundOnEventOptions[0] = new TaggedItem(_uiComponentForm.StringResourceManager.GetString("SoundOnEventAlwaysOff"), 0);
            _soundOnEventOptions[1] = new TaggedItem(_uiComponentForm.StringResourceManager.GetString("SoundOnEventAlwaysOn"), 1);

            _pointAndClickModeOptions = new TaggedItem[3];
            // The tags are point-and-click mode values cast to int, matching
            // CameraViewItem.PointAndClickMode.
            _pointAndClickModeOptions[0] = new TaggedItem(_uiComponentForm.StringResourceManager.GetString("PointAndClickModeUseDefault"), (int)CameraViewItem.PointAndClickModeType.UseDefault);
            _pointAndClickModeOptions[1] = new TaggedItem(_uiComponentForm.StringResourceManager.GetString("PointAndClickModeClickToCenter"), (int)CameraViewItem.PointAndClickModeType.ClickToCenter);
            _pointAndClickModeOptions[2] = new TaggedItem(_uiComponentForm.StringResourceManager.GetString("PointAndClickModeVirtualJoystick"), (int)CameraViewItem.PointAndClickModeType.VirtualJoystick);

            ((CameraPropertiesControlForm)_uiComponentForm).SetImageQualityOptions(_imageQualityOptions);
            ((CameraPropertiesControlForm)_uiComponentForm).SetFrameRateOptions(_frameRateOptions);
            ((CameraPropertiesControlForm)_uiComponentForm).SetIpixSplitModeOptions(_ipixSplitModeOptions);
            ((CameraPropertiesControlForm)_uiComponentForm).SetSoundOnMotionOptions(_soundOnMotionOptions);
            ((CameraPropertiesControlForm)_uiComponentForm).SetSoundOnEventOptions(_soundOnEventOptions);
            ((CameraPropertiesControlForm)_uiComponentForm).SetLiveVideoBufferingOptions(VideoQualityManager.LiveVideoBufferingOptions);
            ((CameraPropertiesControlForm)_uiComponentForm).SetPointAndClickModeOptions(_pointAndClickModeOptions);

            ((CameraPropertiesControlForm)_uiComponentForm).SetLiveVideoBufferingVisibleState(VideoQualityManager.LiveVideoBufferingSetupEnabled);

            // Setup UI to match this view item
            UpdateCameraControls();
            // Runs after UpdateCameraControls so that it sees the live stream just selected from
            // the view item.
            UpdateImageFeedSettings();
        }

        /// <summary>
        /// Lets the user pick another camera. A null result from the dialog leaves the view item
        /// and the form unchanged.
        /// </summary>
        private void CameraPropertiesControl_SelectCameraEvent(object sender, EventArgs e)
        {
            Camera camera = SelectCameraDialog.DoShowDialog();

            // Both the default and the current camera id are set, so the item switches at once and
            // keeps the new choice as its default.
            if (camera != null)
            {
                ((CameraViewItem)_viewItem).DefaultCameraId = camera.DeviceId;
                ((CameraViewItem)_viewItem).CameraId = camera.DeviceId;

                UpdateCameraControls(); // Update UI with new camera settings
                UpdateImageFeedSettings();

                ApplyCameraSettings((CameraViewItem)_viewItem, true); // Only changing Camera settings, apply to this camera only
            }
        }

        /// <summary>
        /// Each form edit first decides whether quality and frame rate stay editable, which may
        /// reset them to the first options. Only after that is the form copied into the edited view
        /// item.
        /// </summary>
        private void CameraPropertiesControl_SettingsChangedEvent(object sender, EventArgs e)
        {
            UpdateImageFeedSettings();
            ApplyCameraSettings((CameraViewItem)_viewItem);
        }

        /// <summary>
        /// Copies the form's settings into every CameraViewItem of the selected view, including the
        /// edited one. The other items take a changed live stream only when it is the default
        /// stream; see ApplyCameraSettings.
        /// </summary>
        private void CameraPropertiesControl_ApplyToAllEvent(object sender, EventArgs e)
        {
            // Only apply to view items of the type CameraViewItem
            
            if (_controllerManager.ApplicationController.SelectedView == null)
                return;

            // Does nothing when no view is selected.
            foreach (ViewItemBase viewItemBase in _controllerManager.ApplicationController.SelectedView.ViewItems)
            {
                // View items of other types are skipped.
                if ((viewItemBase as CameraViewItem) != null)
                    ApplyCameraSettings((CameraViewItem)viewItemBase);
            }
        }

        /// <summary>
        /// Reacts to only one option id. For that option, a null view-item change request is sent
        /// so that the dependent buttons refresh.
        /// </summary>
        private void OptionManager_OptionChanged(object sender, OptionChangedEventArgs e)
        {
            if (e.OptionId == Common.SharedComponent.Options.OptionId.KeepImageQualityWhenMaximized)
            {
                _controllerManager.ApplicationController.SelectedViewItemChangeRequest(null); // Notify change of view item to update buttons
            }
        }

        /// <summary>
        /// Only shows a warning dialog, parented to the form control's parent. It changes no view
        /// item setting here.
        /// </summary>
        private void CameraPropertiesControl_LiveVideoBufferingEnabledEvent(object sender, EventArgs e)
        {
            VideoQualityManager.ShowEnableLiveVideoBufferingWarningDialog(FormControl.Parent);
        }

        /// <summary>
        /// Unsubscribes three of the form's handlers and the option handler, null-checking the form
        /// and each step of the option manager chain, then lets the base class finish closing.
        /// </summary>
        public override void Close()
        {
            CameraPropertiesControlForm cameraPropertiesControlForm = _uiComponentForm as CameraPropertiesControlForm;
            if (cameraPropertiesControlForm != null)
            {
                cameraPropertiesControlForm.SettingsChangedEvent -= CameraPropertiesControl_SettingsChangedEvent;
                cameraPropertiesControlForm.ApplyToAllEvent -= CameraPropertiesControl_ApplyToAllEvent;
                cameraPropertiesControlForm.LiveVideoBufferingEnabledEvent -= CameraPropertiesControl_LiveVideoBufferingEnabledEvent;
            }

            if (_controllerManager != null
                && _controllerManager.ApplicationController != null
                && _controllerManager.ApplicationController.OptionManager != null)
            {
                _controllerManager.ApplicationController.OptionManager.OptionChanged -= OptionManager_OptionChanged;
            }

            base.Close();
        }

        private void UpdateImageFeedSettings()
        {
            // Hard cast: this method expects the form to be a CameraPropertiesControlForm.
            CameraPropertiesControlForm cameraPropertiesControlForm = (CameraPropertiesControlForm)_uiComponentForm;
            Guid stream = ExtractLiveStreamIdFromForm(cameraPropertiesControlForm);
            if (stream == Guid.Empty)
            {
                // Stream is default or if the stream is re-defined to something identical to the camera defaults, 
                // then there are no streams enabled for live view anyway
                cameraPropertiesControlForm.SetImageQualityEnabledState(true);
                cameraPropertiesControlForm.SetFrameRateEnabledState(true);
                return;
            }
            // With a specific stream chosen, both selectors are disabled and forced to their first
            // entries, Full and Unlimited. ApplyCameraSettings then stores those values in the
            // view item.
            cameraPropertiesControlForm.SetImageQualityEnabledState(false);
            cameraPropertiesControlForm.SetFrameRateEnabledState(false);

            // Force selection of first item
            cameraPropertiesControlForm.CurrentImageQuality = _imageQualityOptions[0];
            cameraPropertiesControlForm.CurrentFrameRate = _frameRateOptions[0];
        }

        /// <summary>
        /// Returns the Guid tag of the selected live stream. It returns Guid.Empty when there is no
        /// form or no selection, so "nothing selected" is treated the same as the default stream.
        /// </summary>
        private static Guid ExtractLiveStreamIdFromForm(CameraPropertiesControlForm cameraPropertiesControlForm)
        {
            if (cameraPropertiesControlForm == null)
            {
                return Guid.Empty;
            }
            var taggedItem = (TaggedItem)cameraPropertiesControlForm.CurrentLiveStream;
            if (taggedItem == null)
            {
                return Guid.Empty;
            }
            // The unboxing cast expects the tag to be a boxed Guid, as the Guid.Empty tag of the
            // default-stream entry is.
            return (Guid) taggedItem.Tag;
        }

        /// <summary>
        /// Copies each form value into cameraViewItem when it differs, tracking whether anything
        /// changed. forceModifyNotification sends the notification even when no value differed, as
        /// after a camera switch. Returns early without touching the item when system information
        /// is missing or the item's camera id gives no camera.
        /// </summary>
        private void ApplyCameraSettings(CameraViewItem cameraViewItem, bool forceModifyNotification = false)
        {
            Camera camera = null;
            if (_controllerManager.ApplicationController.SystemInformation != null)
                camera = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(cameraViewItem.CameraId);

            if (camera == null)
                return;

            bool modified = false;

            var currentLiveStream = ((TaggedItem)((CameraPropertiesControlForm)_uiComponentForm).CurrentLiveStream);
            if (currentLiveStream != null)
            {
                Guid liveStreamId = (Guid)currentLiveStream.Tag;
                // Example: editing item A with stream S sets A to S. Applying to another item B
                // leaves B's stream as it is, unless the choice is Guid.Empty, which sets B back
                // to the default stream.
                if (liveStreamId != cameraViewItem.DefaultLiveStreamId)
                {
                    // The edited item takes the chosen stream
                    // Other items only take the default stream
                    if ((cameraViewItem == _viewItem) || (liveStreamId == Guid.Empty))
                    {
                        cameraViewItem.DefaultLiveStreamId = liveStreamId;
                        cameraViewItem.LiveStreamId = liveStreamId;

                        modified = true;
                    }
                }
            }

            // The int unboxing assumes the selector has a current entry. UpdateCameraControls
            // always sets one when a camera is found.
            var imageQuality = (int)((TaggedItem)((CameraPropertiesControlForm)_uiComponentForm).CurrentImageQuality).Tag;

            if (imageQuality != cameraViewItem.ImageQuality)
            {
                cameraViewItem.ImageQuality = imageQuality;
                modified = true;
            }

            var frameRate = (int)((TaggedItem)((CameraPropertiesControlForm)_uiComponentForm).CurrentFrameRate).Tag;
            if (frameRate != cameraViewItem.FrameRate)
            {
                cameraViewItem.FrameRate = frameRate;
                modified = true;
            }

            // Split mode is stored only when the camera supports Ipix and the selector is enabled,
            // so a disabled selector never overwrites the stored mode.
            if ((camera.IpixSettings.IpixEnabled != false) && (((CameraPropertiesControlForm)_uiComponentForm).IpixSplitModeEnabled != false))
            {
                var ipixSplitMode = (int)((TaggedItem)((CameraPropertiesControlForm)_uiComponentForm).CurrentIpixSplitMode).Tag;
                if (ipixSplitMode != cameraViewItem.IpixSplitMode)
                {
                    cameraViewItem.IpixSplitMode = ipixSplitMode;
                    modified = true;
                }
            }

            // The check-box values below are compared with the view item and copied only when they
            // differ.
            bool maintainAspectRatio = ((CameraPropertiesControlForm)_uiComponentForm).MaintainAspectRatioCheckState;
            if (maintainAspectRatio != cameraViewItem.MainTainImageAspectRatio)
            {
                cameraViewItem.MainTainImageAspectRatio = maintainAspectRatio;
                modified = true;
            }

            bool useDefaultDisplaySettings = ((CameraPropertiesControlForm)_uiComponentForm).UseDefaultDisplaySettingsCheckState;
            if (useDefaultDisplaySettings != cameraViewItem.UseDefaultDisplaySettings)
            {
                cameraViewItem.UseDefaultDisplaySettings = useDefaultDisplaySettings;
                modified = true;
            }

            bool showTitlebar = ((CameraPropertiesControlForm)_uiComponentForm).ShowTitlebarCheckState;
            if (showTitlebar != cameraViewItem.ShowTitlebar)
            {
                cameraViewItem.ShowTitlebar = showTitlebar;
                modified = true;
            }

            bool showLiveIndicator = ((CameraPropertiesControlForm)_uiComponentForm).ShowLiveIndicatorCheckState;
            if (showLiveIndicator != cameraViewItem.ShowLiveIndicator)
            {
                cameraViewItem.ShowLiveIndicator = showLiveIndicator;
                modified = true;
            }

            bool keepImageQualityWhenMaximized = ((CameraPropertiesControlForm)_uiComponentForm).KeepImageQualityWhenMaximizedCheckState;
            if (keepImageQualityWhenMaximized != cameraViewItem.KeepImageQualityWhenMaximized)
            {
                cameraViewItem.KeepImageQualityWhenMaximized = keepImageQualityWhenMaximized;
                modified = true;
            }

            bool updateOnMotionOnly = ((CameraPropertiesControlForm)_uiComponentForm).UpdateOnMotionOnlyCheckState;
            if (updateOnMotionOnly != cameraViewItem.UpdateOnMotionOnly)
            {
                cameraViewItem.UpdateOnMotionOnly = updateOnMotionOnly;
                modified = true;
            }

            // Sound options are compared as int tags, 0 or 1.
            var soundOnMotion = (int)((TaggedItem)((CameraPropertiesControlForm)_uiComponentForm).CurrentSoundOnMotion).Tag;
            if (soundOnMotion != cameraViewItem.SoundOnMotion)
            {
                cameraViewItem.SoundOnMotion = soundOnMotion;
                modified = true;
            }

            var soundOnEvent = (int)((TaggedItem)((CameraPropertiesControlForm)_uiComponentForm).CurrentSoundOnEvent).Tag;
            if (soundOnEvent != cameraViewItem.SoundOnEvent)
            {
                cameraViewItem.SoundOnEvent = soundOnEvent;
                modified = true;
            }
                
            // Live video buffering
            bool bufferingEnabled = !((CameraPropertiesControlForm)_uiComponentForm).UseDefaultLiveVideoBufferingCheckState;
            // The manager's setters report whether they changed anything. The priority is written
            // only while buffering is enabled, so turning buffering off keeps the stored priority.
            if (VideoQualityManager.SetLiveVideoBufferingEnabled(cameraViewItem, bufferingEnabled))
                modified = true;
            if ((bufferingEnabled) && VideoQualityManager.SetLiveVideoBufferingPriority(cameraViewItem, (int)((TaggedItem)((CameraPropertiesControlForm)_uiComponentForm).CurrentLiveVideoBufferingPriority).Tag))
                modified = true;

            // Stored even when the selector is disabled, in which case UpdateCameraControls has
            // set it to UseDefault.
            var pointAndClickMode = (int)((TaggedItem) ((CameraPropertiesControlForm) _uiComponentForm).CurrentPointAndClickMode).Tag;
            if (pointAndClickMode != cameraViewItem.PointAndClickMode)
            {
                cameraViewItem.PointAndClickMode = pointAndClickMode;
                modified = true;
            }

            // NotifyModified is called at most once per apply, no matter how many fields changed.
            if (modified || forceModifyNotification)
            {
                cameraViewItem.NotifyModified();
            }
        }

        /// <summary>
        /// Loads the edited view item's camera and stored settings into the form. If no camera is
        /// found, the whole form is disabled and nothing else is set. Otherwise each selector is
        /// set to the option whose tag matches the stored value, falling back to the first option.
        /// </summary>
        protected void UpdateCameraControls()
        {
            Camera camera = null;
            if (_controllerManager.ApplicationController.SystemInformation != null)
                camera = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(((CameraViewItem)_viewItem).CameraId);

            _uiComponentForm.Enabled = (camera != null);

            // If no camera is specified, no more work to this method is needed
            if (camera == null)
                return;

            ((CameraPropertiesControlForm)_uiComponentForm).CurrentCameraName = camera.Name;

            // One extra slot holds the default-stream entry at index 0. For example, a camera with
            // 2 streams yields 3 options.
            _liveStreamOptions = new TaggedItem[camera.Streams.Count + 1];
            _liveStreamOptions[0] = new TaggedItem(_uiComponentForm.StringResourceManager.GetString("DefaultStreamName"), Guid.Empty);
            for (var i = 0; i < camera.Streams.Count; i++)
            {
                _liveStreamOptions[i+1] = new TaggedItem(camera.Streams[i].Name, camera.Streams[i].StreamId);
            }
            ((CameraPropertiesControlForm)_uiComponentForm).SetLiveStreamOptions(_liveStreamOptions);

            // If the stored stream id is no longer among the camera's streams, the selection is
            // set to the default-stream entry.
            TaggedItem taggedItem = _liveStreamOptions[0];
            // The first match wins. A stored Guid.Empty matches entry 0, and a stream id that no
            // longer exists also leaves entry 0 selected.
            foreach (TaggedItem item in _liveStreamOptions)
            {
                if ((Guid)item.Tag == ((CameraViewItem)_viewItem).DefaultLiveStreamId)
                {
                    taggedItem = item;
                    break;
                }
            }
            ((CameraPropertiesControlForm)_uiComponentForm).CurrentLiveStream = taggedItem;
            
            // Setup UI components based on view item setting
            TaggedItem selectedImageQuality = _imageQualityOptions[0];
            // There is no break, so the last match would win. The tags 100 to 104 are distinct, so
            // at most one matches, and an unknown stored value such as 99 leaves Full selected.
            foreach (TaggedItem item in _imageQualityOptions)
            {
                if ((int)item.Tag == ((CameraViewItem)_viewItem).ImageQuality)
                    selectedImageQuality = item;
            }

            ((CameraPropertiesControlForm)_uiComponentForm).CurrentImageQuality = selectedImageQuality;
            
            // Same lookup for frame rate; an unknown stored value falls back to Unlimited.
            TaggedItem selectedFrameRate = _frameRateOptions[0];
            foreach (TaggedItem item in _frameRateOptions)
            {
                if ((int)item.Tag == ((CameraViewItem)_viewItem).FrameRate)
                    selectedFrameRate = item;
            }
            ((CameraPropertiesControlForm)_uiComponentForm).CurrentFrameRate = selectedFrameRate;

            int ipixSplitMode;
            // Without Ipix support the selector is disabled and shows mode 0, the first entry. The
            // view item's stored mode is not changed here.
            if (camera.IpixSettings.IpixEnabled != false)
            {
                ipixSplitMode = ((CameraViewItem)_viewItem).IpixSplitMode;

                ((CameraPropertiesControlForm)_uiComponentForm).IpixSplitModeEnabled = true;
            }        
            else
            {
                ipixSplitMode = 0;
                ((CameraPropertiesControlForm)_uiComponentForm).IpixSplitModeEnabled = false;
            }
            
            TaggedItem selectedIpixSplitMode = _ipixSplitModeOptions[0];
            foreach (TaggedItem item in _ipixSplitModeOptions)
            {
                if ((int)item.Tag == ipixSplitMode)
                    selectedIpixSplitMode = item;
            }
            
            ((CameraPropertiesControlForm)_uiComponentForm).CurrentIpixSplitMode = selectedIpixSplitMode;
            ((CameraPropertiesControlForm)_uiComponentForm).MaintainAspectRatioCheckState = ((CameraViewItem)_viewItem).MainTainImageAspectRatio;
            ((CameraPropertiesControlForm)_uiComponentForm).UseDefaultDisplaySettingsCheckState = ((CameraViewItem)_viewItem).UseDefaultDisplaySettings;
            ((CameraPropertiesControlForm)_uiComponentForm).ShowTitlebarCheckState = ((CameraViewItem)_viewItem).ShowTitlebar;
            ((CameraPropertiesControlForm)_uiComponentForm).ShowLiveIndicatorCheckState = ((CameraViewItem)_viewItem).ShowLiveIndicator;
            ((CameraPropertiesControlForm)_uiComponentForm).KeepImageQualityWhenMaximizedCheckState = ((CameraViewItem)_viewItem).KeepImageQualityWhenMaximized;
            ((CameraPropertiesControlForm)_uiComponentForm).UpdateOnMotionOnlyCheckState = ((CameraViewItem)_viewItem).UpdateOnMotionOnly;

            // Same lookup for sound on motion, falling back to the off entry.
            TaggedItem selectedSoundOnMotion = _soundOnMotionOptions[0];

            foreach (TaggedItem item in _soundOnMotionOptions)
            {
                if ((int)item.Tag == ((CameraViewItem)_viewItem).SoundOnMotion)
                    selectedSoundOnMotion = item;
            }

            ((CameraPropertiesControlForm)_uiComponentForm).CurrentSoundOnMotion = selectedSoundOnMotion;
            
            // Same lookup for sound on event, falling back to the off entry.
            TaggedItem selectedSoundOnEvent = _soundOnEventOptions[0];

            foreach (TaggedItem item in _soundOnEventOptions)
            {
                if ((int)item.Tag == ((CameraViewItem)_viewItem).SoundOnEvent)
                    selectedSoundOnEvent = item;
            }

            ((CameraPropertiesControlForm)_uiComponentForm).CurrentSoundOnEvent = selectedSoundOnEvent;

            // Buffering
            ((CameraPropertiesControlForm)_uiComponentForm).UseDefaultLiveVideoBufferingCheckState = !VideoQualityManager.GetLiveVideoBufferingEnabled((CameraViewItem)_viewItem);
            ((CameraPropertiesControlForm)_uiComponentForm).CurrentLiveVideoBufferingPriority = VideoQualityManager.GetLiveVideoBufferingPriorityOption((CameraViewItem)_viewItem);

            // Point And Click mode, show only if we can indeed control PTZ
            int pointAndClickMode;
            // Point-and-click is offered when PTZ is enabled, the user has manual PTZ control, and
            // pan or tilt supports both start and speed. It is also offered, on its own, when the
            // panoramic lens is enabled.
            if ((camera.PtzSettings.PtzEnabled && camera.CameraAccess.PtzSecurity.ManualControl &&
                 ((camera.PtzSettings.GetCapability("pan") != null && (camera.PtzSettings.GetCapability("pan").Start && camera.PtzSettings.GetCapability("pan").Speed))
                  || (camera.PtzSettings.GetCapability("tilt") != null && (camera.PtzSettings.GetCapability("tilt").Start && camera.PtzSettings.GetCapability("tilt").Speed))))
                || camera.PanoramicLensSettings.PanoramicLensEnabled)
            {
                pointAndClickMode = ((CameraViewItem)_viewItem).PointAndClickMode;

                ((CameraPropertiesControlForm)_uiComponentForm).PointAndClickModeEnabled = true;
            }
            else
            {
                // Otherwise the selector is disabled and shows UseDefault; the stored mode on the
                // view item stays untouched.
                pointAndClickMode = (int)CameraViewItem.PointAndClickModeType.UseDefault;

                ((CameraPropertiesControlForm)_uiComponentForm).PointAndClickModeEnabled = false;
            }

            // Same tag lookup, falling back to the first entry, UseDefault, when no tag matches.
            TaggedItem selectedPointAndClickMode = _pointAndClickModeOptions[0];
            foreach (TaggedItem item in _pointAndClickModeOptions)
            {
                if ((int)item.Tag == pointAndClickMode)
                    selectedPointAndClickMode = item;
            }

            ((CameraPropertiesControlForm)_uiComponentForm).CurrentPointAndClickMode = selectedPointAndClickMode;
        }
    }
}
