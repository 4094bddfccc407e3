/*
 * Keeps the settings of a camera navigation view item and its properties form in step, in both
 * directions. The constructor subscribes to the form's events, builds the option arrays, hands
 * them to the form and then fills the form from the view item. When the form raises
 * SettingsChangedEvent, ApplyCameraNavigationSettings reads each selection back, writes only
 * differing values to the view item and calls NotifyModified once if anything changed. The home
 * map button opens a map selection dialog and stores the chosen map and camera. Close releases the
 * option manager subscription and the form.
 */
using System;
using System.Windows;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;

namespace VideoOS.RemoteClient.Plugin.CameraNavigation
{
    /// <summary>
    /// Properties panel for a CameraNavigationViewItem; the base class supplies _viewItem,
    /// _uiComponentForm and _controllerManager, and each form access here casts _uiComponentForm to
    /// the form type passed to the base constructor.
    /// </summary>
    public class CameraNavigationPropertiesControl : ContentPropertiesControlBase
    {
        #region Private data

        /// <summary>
        /// Option arrays pair a display string with a Tag; the same instances are handed to the
        /// form's lists and later picked back as the current selection, so the Tag is what gets
        /// written to the view item.
        /// </summary>
        protected TaggedItem[] _imageQualityOptions;
        protected TaggedItem[] _frameRateOptions;
        protected TaggedItem[] _maxCameraIndicatorsOptions;
        protected TaggedItem[] _cameraIndicatorOrientationOptions;
        protected TaggedItem[] _maxPreviewCamerasOptions;
        protected TaggedItem[] _previewImageQualityOptions;
        protected TaggedItem[] _previewFrameRateOptions;
        /// <summary>
        /// Unlike the fields above this one is private, so a subclass can't read the
        /// point-and-click options.
        /// </summary>
        private TaggedItem[] _pointAndClickModeOptions;
        #endregion

       #region Constructor

        /// <summary>
        /// Order matters: event wiring and option lists come first, so that
        /// UpdateCameraNavigationControls at the end can select items that already exist in the
        /// form's lists.
        /// </summary>
        public CameraNavigationPropertiesControl(CameraNavigationViewItem viewItem, IWorkroom workroom)
            : base(viewItem, workroom, new CameraNavigationPropertiesControlForm())
        {
            // Connect to Form Events
            ((CameraNavigationPropertiesControlForm)_uiComponentForm).SettingsChangedEvent += CameraNavigationPropertiesControl_SettingsChangedEvent;
            ((CameraNavigationPropertiesControlForm)_uiComponentForm).LiveVideoBufferingEnabledEvent += CameraNavigationPropertiesControl_LiveVideoBufferingEnabledEvent;
            ((CameraNavigationPropertiesControlForm)_uiComponentForm).ChangeHomeMapAndCameraButtonClickedEvent += CameraNavigationPropertiesControl_ChangeHomeMapAndCameraButtonClickedEvent;

            // OptionChanged log out workaround
            _controllerManager.ApplicationController.OptionManager.OptionChanged += OptionManager_OptionChanged;

            //
            // Initiate the list items
            _imageQualityOptions = new TaggedItem[5];
            // Tags 100 to 104 are the values stored in ImageQuality;
            // UpdateCameraNavigationControls compares against them, so changing a tag changes
            // which entry a saved view item selects.
            _imageQualityOptions[0] = new TaggedItem(Resources.Strings.ImageQualityFull, 100);
            _imageQualityOptions[1] = new TaggedItem(Resources.Strings.ImageQualitySuperHigh, 101);
            _imageQualityOptions[2] = new TaggedItem(Resources.Strings.ImageQualityHigh, 102);
            _imageQualityOptions[3] = new TaggedItem(Resources.Strings.ImageQualityMedium, 103);
            _imageQualityOptions[4] = new TaggedItem(Resources.Strings.ImageQualityLow, 104);

            // Tags 0, 1 and 2 are the integers stored in FrameRate.
            _frameRateOptions = new TaggedItem[3];
            _frameRateOptions[0] = new TaggedItem(Resources.Strings.FrameRateUnlimited, 0);
            _frameRateOptions[1] = new TaggedItem(Resources.Strings.FrameRateMiddle, 1);
            _frameRateOptions[2] = new TaggedItem(Resources.Strings.FrameRateLow, 2);

            // Each numeric entry's tag equals its label, except the last one, which carries 1000
            // and is labelled with the "all" resource string.
            _maxCameraIndicatorsOptions = new TaggedItem[6];
            _maxCameraIndicatorsOptions[0] = new TaggedItem("5", 5);
            _maxCameraIndicatorsOptions[1] = new TaggedItem("10", 10);
            _maxCameraIndicatorsOptions[2] = new TaggedItem("20", 20);
            _maxCameraIndicatorsOptions[3] = new TaggedItem("50", 50);
            _maxCameraIndicatorsOptions[4] = new TaggedItem("100", 100);
            // A stored MaxCameraIndicators of 1000 selects this entry; any value not in the list,
            // for example 7, falls back to the first entry, 5.
            _maxCameraIndicatorsOptions[5] = new TaggedItem(Resources.Strings.MaxCameraIndicatorsAll, 1000);

            // The only string-tagged list; its tags are compared with CameraIndicatorOrientation
            // as strings, so the tag text must match the stored value exactly, case included.
            _cameraIndicatorOrientationOptions = new TaggedItem[2];
            _cameraIndicatorOrientationOptions[0] = new TaggedItem(Resources.Strings.CameraIndicatorOrientationCamera, "camera");
            _cameraIndicatorOrientationOptions[1] = new TaggedItem(Resources.Strings.CameraIndicatorOrientationMap, "map");

            // Preview camera counts 5, 10, 15 and 20, each tagged with its own number.
            _maxPreviewCamerasOptions = new TaggedItem[4];
            _maxPreviewCamerasOptions[0] = new TaggedItem("5", 5);
            _maxPreviewCamerasOptions[1] = new TaggedItem("10", 10);
            _maxPreviewCamerasOptions[2] = new TaggedItem("15", 15);
            _maxPreviewCamerasOptions[3] = new TaggedItem("20", 20);

            // Same labels and tags as _imageQualityOptions, but in separate instances, so the two
            // combo boxes never share item objects.
            _previewImageQualityOptions = new TaggedItem[5];
            _previewImageQualityOptions[0] = new TaggedItem(Resources.Strings.ImageQualityFull, 100);
            _previewImageQualityOptions[1] = new TaggedItem(Resources.Strings.ImageQualitySuperHigh, 101);
            _previewImageQualityOptions[2] = new TaggedItem(Resources.Strings.ImageQualityHigh, 102);
            _previewImageQualityOptions[3] = new TaggedItem(Resources.Strings.ImageQualityMedium, 103);
            _previewImageQualityOptions[4] = new TaggedItem(Resources.Strings.ImageQualityLow, 104);

            // Same tags as _frameRateOptions, written to PreviewFrameRate.
            _previewFrameRateOptions = new TaggedItem[3];
            _previewFrameRateOptions[0] = new TaggedItem(Resources.Strings.FrameRateUnlimited, 0);
            _previewFrameRateOptions[1] = new TaggedItem(Resources.Strings.FrameRateMiddle, 1);
            _previewFrameRateOptions[2] = new TaggedItem(Resources.Strings.FrameRateLow, 2);

            // Tag 0 is the "use default" entry; tags 1 and 2 are the explicit modes stored in
            // PointAndClickMode.
            _pointAndClickModeOptions = new TaggedItem[3];
            _pointAndClickModeOptions[0] = new TaggedItem(Resources.Strings.PointAndClickModeUseDefault, 0);
            _pointAndClickModeOptions[1] = new TaggedItem(Resources.Strings.PointAndClickModeClickToCenter, 1);
            _pointAndClickModeOptions[2] = new TaggedItem(Resources.Strings.PointAndClickModeVirtualJoystick, 2);

            //
            // Set the list items to the Form
            ((CameraNavigationPropertiesControlForm)_uiComponentForm).SetImageQualityOptions(_imageQualityOptions);
            ((CameraNavigationPropertiesControlForm)_uiComponentForm).SetFrameRateOptions(_frameRateOptions);
            ((CameraNavigationPropertiesControlForm)_uiComponentForm).SetMaxCameraIndicatorsOptions(_maxCameraIndicatorsOptions);
            ((CameraNavigationPropertiesControlForm)_uiComponentForm).SetCameraIndicatorOrientationOptions(_cameraIndicatorOrientationOptions);
            ((CameraNavigationPropertiesControlForm)_uiComponentForm).SetLiveVideoBufferingOptions(VideoQualityManager.LiveVideoBufferingOptions);
            ((CameraNavigationPropertiesControlForm)_uiComponentForm).SetMaxPreviewCamerasOptions(_maxPreviewCamerasOptions);
            ((CameraNavigationPropertiesControlForm)_uiComponentForm).SetPreviewImageQualityOptions(_previewImageQualityOptions);
            ((CameraNavigationPropertiesControlForm)_uiComponentForm).SetPreviewFrameRateOptions(_previewFrameRateOptions);
            ((CameraNavigationPropertiesControlForm)_uiComponentForm).SetPointAndClickModeOptions(_pointAndClickModeOptions);
            
            // Show the buffering setup only where it is enabled
            ((CameraNavigationPropertiesControlForm)_uiComponentForm).SetLiveVideoBufferingVisibleState(VideoQualityManager.LiveVideoBufferingSetupEnabled);

            // Update the Form's controls based on current setting
            UpdateCameraNavigationControls();
        }

        #endregion

        #region Form Event Handling
        /// <summary>
        /// Every settings change in the form writes the whole form state back, not only the control
        /// that changed.
        /// </summary>
        private void CameraNavigationPropertiesControl_SettingsChangedEvent(object sender, EventArgs e)
        {
            ApplyCameraNavigationSettings((CameraNavigationViewItem)_viewItem);
        }

        /// <summary>
        /// Only shows the warning; the enabled state itself is written later by
        /// ApplyCameraNavigationSettings when SettingsChangedEvent fires.
        /// </summary>
        private void CameraNavigationPropertiesControl_LiveVideoBufferingEnabledEvent(object sender, EventArgs e)
        {
            VideoQualityManager.ShowEnableLiveVideoBufferingWarningDialog();
        }

        /// <summary>
        /// Lets the user pick a home map and a default camera; the view item is changed only if the
        /// dialog returns OK with a map and a camera the server configuration knows.
        /// </summary>
        private void CameraNavigationPropertiesControl_ChangeHomeMapAndCameraButtonClickedEvent(object sender, EventArgs e)
        {
            // A new dialog is created per click and disposed at the end, so no selection state
            // survives between clicks.
            MapSelection.SetupForm setupForm = new VideoOS.RemoteClient.Plugin.CameraNavigation.MapSelection.SetupForm();

            // Taken from the static application instance rather than the base class's
            // _controllerManager field.
            var controllerManager = Application.Application.ControllerManager;

            // Prepare dialog, show the form and then store the settings
            setupForm.SetDialogInformation(controllerManager, true, new MapCommunication.CommunicationController(controllerManager));
            // Registering with the theme controller before ShowDialog lets the WinForms dialog
            // take the application theme when it appears.
            controllerManager.ThemeController.AddWinFormControl(setupForm);

            // Cancel or any result other than OK leaves the view item untouched.
            if (setupForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                MapSelection.CombinedSelection selection = setupForm.MapCameraSelector;

                // A missing map means nothing is stored; the camera is still looked up next, and a
                // null camera lookup result also stops the update.
                if (selection != null && selection.SelectedExistingMap != null)
                {
                    // Retrieve the selection item
                    VideoOS.Shared.ServerAPI.Camera selectedCamera = this._controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(selection.SelectedCamera);

                    // A camera ID the server configuration can't resolve leaves all fields
                    // unchanged, so the map and camera are always stored together.
                    if (selectedCamera != null)
                    {
                        // The view item gets the camera name as its DisplayName too, so the title
                        // follows the newly chosen camera.
                        CameraNavigationViewItem mapViewItem = (CameraNavigationViewItem)_viewItem;

                        // The "LastKnown" names are stored next to the IDs so the form can show
                        // text without a server lookup, as UpdateCameraNavigationControls does.
                        mapViewItem.DefaultCameraId = selection.SelectedCamera;
                        mapViewItem.LastKnownDefaultCameraDisplayName = selectedCamera.Name;

                        mapViewItem.DisplayName = selectedCamera.Name;

                        // Only the inner ID of the map is kept, together with the server it came
                        // from below.
                        mapViewItem.HomeMapId = selection.SelectedExistingMap.ID.ID;
                        mapViewItem.LastKnownHomeMapDisplayName = selection.SelectedExistingMap.Name;

                        // HomeMapServerId ties the map ID to the server the selector chose it on.
                        mapViewItem.HomeMapServerId = selection.SelectedServerId;

                        ((CameraNavigationPropertiesControlForm)_uiComponentForm).HomeMapAndCameraText = ((CameraNavigationViewItem)_viewItem).LastKnownHomeMapDisplayName + ", " + ((CameraNavigationViewItem)_viewItem).CurrentCameraDisplayName;

                        // Notify the configuration item that it has been modified
                        mapViewItem.NotifyModified();

                        // NotifyModified comes first so the change is recorded before listeners of
                        // the home map change react to it.
                        mapViewItem.FireHomeMapChanged();
                    }
                }
            }
            // Runs after the dialog closes whatever its result, releasing the WinForms resources
            // of this dialog instance.
            setupForm.Dispose();
        }
        #endregion

        #region Camera Navigation Specific Methods
        /// <summary>
        /// Subscribed in the constructor and removed in Close; it has no body, so option changes
        /// have no effect on this control.
        /// </summary>
        void OptionManager_OptionChanged(object sender, OptionChangedEventArgs e)
        {
            // Another version re-selected the view item when its DisplayVideoProperties option changed (the view item
            // was not activated after login); 218's options hold no such option, so no change here asks for it.
        }

        /// <summary>
        /// Reads every form control and writes a value to the view item only when it differs, so
        /// that NotifyModified fires just once per call and only when something really changed.
        /// Each combo must have a selection: the casts unbox the Tag, and a null selection would
        /// throw here.
        /// </summary>
        private void ApplyCameraNavigationSettings(CameraNavigationViewItem cameraNavigationViewItem)
        {
            // Stays false if the form matches the view item, for example when an event fires
            // without a real change, so no modification is reported.
            bool settingsChanged = false;

            //Max Camera Indicators
            int tempValue = (int)((TaggedItem)((CameraNavigationPropertiesControlForm)_uiComponentForm).MaxCameraIndicators).Tag;
            // Integer compare of the selected tag with the stored value, for example selecting
            // "All" stores 1000.
            if (tempValue != cameraNavigationViewItem.MaxCameraIndicators)
            {
                cameraNavigationViewItem.MaxCameraIndicators = tempValue;

                settingsChanged = true;
            }

            
            //Camera indicator orientation
            string tempCamOrientationValue = (string)((TaggedItem)((CameraNavigationPropertiesControlForm)_uiComponentForm).CameraIndicatorOrientation).Tag;
            // String inequality in C# compares values, so "map" versus "map" counts as unchanged.
            if (tempCamOrientationValue != cameraNavigationViewItem.CameraIndicatorOrientation)
            {
                cameraNavigationViewItem.CameraIndicatorOrientation = tempCamOrientationValue;

                settingsChanged = true;
            }
            
            //Image Quality
            tempValue = (int)((TaggedItem)((CameraNavigationPropertiesControlForm)_uiComponentForm).ImageQuality).Tag;
            if (tempValue != cameraNavigationViewItem.ImageQuality)
            {
                cameraNavigationViewItem.ImageQuality = tempValue;

                settingsChanged = true;
            }

            //Frame Rate
            tempValue = (int)((TaggedItem)((CameraNavigationPropertiesControlForm)_uiComponentForm).FrameRate).Tag;
            if (tempValue != cameraNavigationViewItem.FrameRate)
            {
                cameraNavigationViewItem.FrameRate = tempValue;

                settingsChanged = true;
            }

            //Maintain image aspect ratio
            bool tempBool = ((CameraNavigationPropertiesControlForm)_uiComponentForm).MaintainAspectRatioCheckState;
            // The view item property is spelled MainTainImageAspectRatio; the form property is
            // MaintainAspectRatioCheckState.
            if (tempBool != cameraNavigationViewItem.MainTainImageAspectRatio)
            {
                cameraNavigationViewItem.MainTainImageAspectRatio = tempBool;

                settingsChanged = true;
            }

            //Use default display settings
            tempBool = ((CameraNavigationPropertiesControlForm)_uiComponentForm).UseDefaultDisplaySettingsCheckState;
            if (tempBool != cameraNavigationViewItem.UseDefaultDisplaySettings)
            {
                cameraNavigationViewItem.UseDefaultDisplaySettings = tempBool;

                settingsChanged = true;
            }

            //Show titlebar
            tempBool = ((CameraNavigationPropertiesControlForm)_uiComponentForm).ShowTitlebarCheckState;
            if (tempBool != cameraNavigationViewItem.ShowTitlebar)
            {
                cameraNavigationViewItem.ShowTitlebar = tempBool;

                settingsChanged = true;
            }

            //Show Live Indicator
            tempBool = ((CameraNavigationPropertiesControlForm)_uiComponentForm).ShowLiveIndicatorCheckState;
            if (tempBool != cameraNavigationViewItem.ShowLiveIndicator)
            {
                cameraNavigationViewItem.ShowLiveIndicator = tempBool;

                settingsChanged = true;
            }

            //Keep image quality when maximized
            tempBool = ((CameraNavigationPropertiesControlForm)_uiComponentForm).KeepImageQualityWhenMaximizedCheckState;
            if (tempBool != cameraNavigationViewItem.KeepImageQualityWhenMaximized)
            {
                cameraNavigationViewItem.KeepImageQualityWhenMaximized = tempBool;

                settingsChanged = true;
            }

            // Buffering is enabled exactly when the "use default" box is cleared; the manager's
            // bool result is treated as whether the stored state changed.
            if (VideoQualityManager.SetLiveVideoBufferingEnabled(cameraNavigationViewItem, !((CameraNavigationPropertiesControlForm)_uiComponentForm).UseDefaultLiveVideoBufferingCheckState))
                settingsChanged = true;

            // The priority is written only for a non-default setting, so with the default checked
            // a stale priority selection in the form is ignored.
            if (!((CameraNavigationPropertiesControlForm)_uiComponentForm).UseDefaultLiveVideoBufferingCheckState)
            {
                if (VideoQualityManager.SetLiveVideoBufferingPriority(cameraNavigationViewItem, (int) ((TaggedItem) ((CameraNavigationPropertiesControlForm) _uiComponentForm).LiveVideoBufferingPriority).Tag))
                    settingsChanged = true;
            }

            
            //Maximum preview cameras
            tempValue = (int)((TaggedItem)((CameraNavigationPropertiesControlForm)_uiComponentForm).MaxPreviewCameras).Tag;
            if (tempValue != cameraNavigationViewItem.MaxPreviewCameras)
            {
                cameraNavigationViewItem.MaxPreviewCameras = tempValue;

                settingsChanged = true;
            }

            //Preview Image Quality
            tempValue = (int)((TaggedItem)((CameraNavigationPropertiesControlForm)_uiComponentForm).PreviewImageQuality).Tag;
            if (tempValue != cameraNavigationViewItem.PreviewImageQuality)
            {
                cameraNavigationViewItem.PreviewImageQuality = tempValue;

                settingsChanged = true;
            }

            //Preview Frame Rate
            tempValue = (int)((TaggedItem)((CameraNavigationPropertiesControlForm)_uiComponentForm).PreviewFrameRate).Tag;
            if (tempValue != cameraNavigationViewItem.PreviewFrameRate)
            {
                cameraNavigationViewItem.PreviewFrameRate = tempValue;

                settingsChanged = true;
            }

            //Preview Maintain image aspect ratio
            tempBool = ((CameraNavigationPropertiesControlForm)_uiComponentForm).PreviewMaintainAspectRatioCheckState;
            if (tempBool != cameraNavigationViewItem.PreviewMainTainImageAspectRatio)
            {
                cameraNavigationViewItem.PreviewMainTainImageAspectRatio = tempBool;

                settingsChanged = true;
            }

            // Point and click Mode
            tempValue = (int)((TaggedItem)((CameraNavigationPropertiesControlForm)_uiComponentForm).CurrentPointAndClickMode).Tag;
            if (tempValue != cameraNavigationViewItem.PointAndClickMode)
            {
                cameraNavigationViewItem.PointAndClickMode = tempValue;

                settingsChanged = true;
            }

            // One notification for the whole batch, after all fields are written, so listeners see
            // a consistent view item.
            if (settingsChanged) { _viewItem.NotifyModified(); }
        }

        /// <summary>
        /// Pushes the view item's stored values into the form. For each list it starts from the
        /// first option and keeps the last option whose tag equals the stored value, so an unknown
        /// value shows the first entry without changing the view item until the user applies
        /// settings.
        /// </summary>
        protected void UpdateCameraNavigationControls()
        {
            CameraNavigationViewItem cameraNavigationViewItem = (CameraNavigationViewItem)_viewItem;
            CameraNavigationPropertiesControlForm formControl = (CameraNavigationPropertiesControlForm)_uiComponentForm;

            // The text is rebuilt from the stored names, for example a map named "Lobby" and
            // camera "Door 1" give "Lobby, Door 1".
            formControl.HomeMapAndCameraText = cameraNavigationViewItem.LastKnownHomeMapDisplayName + ", " + cameraNavigationViewItem.CurrentCameraDisplayName;

            //Max Camera Indicators
            TaggedItem selectedMaxCameraIndicators = _maxCameraIndicatorsOptions[0];
            // Scans the whole array without breaking; tags are distinct, so at most one item
            // matches.
            foreach (TaggedItem taggedItem in _maxCameraIndicatorsOptions)
            {
                if ((int)taggedItem.Tag == cameraNavigationViewItem.MaxCameraIndicators)
                    selectedMaxCameraIndicators = taggedItem;
            }
            formControl.MaxCameraIndicators = selectedMaxCameraIndicators;

            // Camera indicator orientation
            TaggedItem currentCameraOrientation = _cameraIndicatorOrientationOptions[0];
            foreach (TaggedItem taggedItem in _cameraIndicatorOrientationOptions)
            {
                // Casts each tag to string; this works because every entry in this array was built
                // with a string tag.
                if ((string)taggedItem.Tag == cameraNavigationViewItem.CameraIndicatorOrientation)
                    currentCameraOrientation = taggedItem;
            }
            formControl.CameraIndicatorOrientation = currentCameraOrientation;
            
            //Image Quality
            TaggedItem selectedImageQuality = _imageQualityOptions[0];
            foreach (TaggedItem taggedItem in _imageQualityOptions)
            {
                if ((int) taggedItem.Tag == cameraNavigationViewItem.ImageQuality)
                    selectedImageQuality = taggedItem;
            }
            formControl.ImageQuality = selectedImageQuality;

            //Frame Rate
            TaggedItem selectedFrameRate = _frameRateOptions[0];
            foreach (TaggedItem taggedItem in _frameRateOptions)
            {
                if ((int)taggedItem.Tag == cameraNavigationViewItem.FrameRate)
                    selectedFrameRate = taggedItem;
            }
            formControl.FrameRate = selectedFrameRate;

            // Check boxes map one to one onto view item booleans, unlike the lists, which need a
            // lookup.
            formControl.MaintainAspectRatioCheckState = cameraNavigationViewItem.MainTainImageAspectRatio;
            formControl.UseDefaultDisplaySettingsCheckState = cameraNavigationViewItem.UseDefaultDisplaySettings;
            formControl.ShowTitlebarCheckState = cameraNavigationViewItem.ShowTitlebar;
            formControl.ShowLiveIndicatorCheckState = cameraNavigationViewItem.ShowLiveIndicator;
            formControl.KeepImageQualityWhenMaximizedCheckState = cameraNavigationViewItem.KeepImageQualityWhenMaximized;

            // only enable the LiveVideoBufferingOption if not the default.
            ((CameraNavigationPropertiesControlForm)_uiComponentForm).UseDefaultLiveVideoBufferingCheckState = !VideoQualityManager.GetLiveVideoBufferingEnabled((CameraNavigationViewItem)_viewItem);
            ((CameraNavigationPropertiesControlForm) _uiComponentForm).LiveVideoBufferingPriority = VideoQualityManager.GetLiveVideoBufferingPriorityOption((CameraNavigationViewItem)_viewItem);

            //Maximum preview cameras
            TaggedItem selectedCameraOption = _maxPreviewCamerasOptions[0];
            foreach (TaggedItem taggedItem in _maxPreviewCamerasOptions)
            {
                if ((int)taggedItem.Tag == cameraNavigationViewItem.MaxPreviewCameras)
                    selectedCameraOption = taggedItem;
            }
            formControl.MaxPreviewCameras = selectedCameraOption;

            //Preview Image Quality
            TaggedItem selectedPreviewImageQuality = _previewImageQualityOptions[0];
            foreach (TaggedItem taggedItem in _previewImageQualityOptions)
            {
                if ((int)taggedItem.Tag == cameraNavigationViewItem.PreviewImageQuality)
                    selectedPreviewImageQuality = taggedItem;
            }
            formControl.PreviewImageQuality = selectedPreviewImageQuality;

            //Preview Frame Rate
            TaggedItem selectedPreviewFrameRate = _previewFrameRateOptions[0];
            foreach (TaggedItem taggedItem in _previewFrameRateOptions)
            {
                if ((int)taggedItem.Tag == cameraNavigationViewItem.PreviewFrameRate)
                    selectedPreviewFrameRate = taggedItem;
            }
            formControl.PreviewFrameRate = selectedPreviewFrameRate;

            formControl.PreviewMaintainAspectRatioCheckState = cameraNavigationViewItem.PreviewMainTainImageAspectRatio;

            {
                //Point and click Mode
                int currentMode = cameraNavigationViewItem.PointAndClickMode;
                {
                    // A mode outside 0 to 2 selects the "use default" entry, tag 0.
                    TaggedItem currentPointAndClickMode = _pointAndClickModeOptions[0];
                    foreach (TaggedItem taggedItem in _pointAndClickModeOptions)
                    {
                        if ((int)taggedItem.Tag == currentMode)
                            currentPointAndClickMode = taggedItem;
                    }
                    ((CameraNavigationPropertiesControlForm)_uiComponentForm).CurrentPointAndClickMode = currentPointAndClickMode;
                }
                ((CameraNavigationPropertiesControlForm)_uiComponentForm).PointAndClickModeEnabled = true;
            }
        }

       /// <summary>
       /// Releases the control; after this the form and the option manager subscription are gone,
       /// so no handler here should run again.
       /// </summary>
       public override void Close()
        {
            // The base class closes first, then the option manager handler is removed so the
            // manager's event no longer holds a reference to this control, and finally the form is
            // closed.
            base.Close();

            // OptionChanged log out workaround
            _controllerManager.ApplicationController.OptionManager.OptionChanged -= OptionManager_OptionChanged;

           //Stop and Release all control references
            ((CameraNavigationPropertiesControlForm)_uiComponentForm).Close();
        }
        #endregion
    }
}
