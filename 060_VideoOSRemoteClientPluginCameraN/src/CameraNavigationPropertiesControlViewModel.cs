/*
 * Presents a camera navigation view item's settings as bindable option lists, selections and
 * checkboxes for a properties panel. The constructor copies the view item's stored values into
 * these properties while a flag suppresses the settings event. After that, each change to a
 * selection or checkbox raises SettingsChangedEvent through FireSettingsChangedEvent. Static
 * option lists pair display strings with tag values, and each stored value is matched to an item
 * by its tag. Turning default video buffering off shows a warning dialog and enables the buffering
 * controls, while the home map button raises a separate event for listeners.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.UI.Common;

using VideoOS.RemoteClient.Plugin.CameraNavigation.resources;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Plugin.CameraNavigation
{
    /// <summary>
    /// Instance fields hold the current choices and the static lists hold every choice offered; a
    /// selection is one of those list items, or null when the stored value matches none.
    /// </summary>
    internal class CameraNavigationPropertiesControlViewModel : ViewModelBase
    {
        /// <summary>
        /// The view item whose settings fill the panel; this class only reads from it.
        /// </summary>
        private readonly CameraNavigationViewItem _viewItem;

        #region Data bound properties

        #region Option collections

        /// <summary>
        /// Tags are int codes for the stored image quality; the preview list uses the same codes,
        /// so a stored 102 selects the High entry in either list.
        /// </summary>
        private static List<TaggedItem> _imageQualityOptions = new List<TaggedItem>()
                        {
                            new TaggedItem(Strings.ImageQualityFull, 100),
                            new TaggedItem(Strings.ImageQualitySuperHigh, 101),
                            new TaggedItem(Strings.ImageQualityHigh, 102),
                            new TaggedItem(Strings.ImageQualityMedium, 103),
                            new TaggedItem(Strings.ImageQualityLow, 104)
                        };
        public static List<TaggedItem> ImageQualityOptions
        {
            get { return _imageQualityOptions; }
        }

        /// <summary>
        /// Frame rate codes 0 to 2; PreviewFrameRateOptions repeats the same pairs.
        /// </summary>
        private static List<TaggedItem> _frameRateOptions = new List<TaggedItem>()
                        {
                            new TaggedItem(Strings.FrameRateUnlimited, 0),
                            new TaggedItem(Strings.FrameRateMiddle, 1),
                            new TaggedItem(Strings.FrameRateLow, 2)
                        };
        public static List<TaggedItem> FrameRateOptions
        {
            get { return _frameRateOptions; }
        }

        /// <summary>
        /// The "All" entry is stored as 1000, so a MaxCameraIndicators of 1000 shows All, while a
        /// value such as 30 matches no entry and leaves the selection null.
        /// </summary>
        private static List<TaggedItem> _maxCameraIndicatorsOptions = new List<TaggedItem>()
                        {
                            new TaggedItem("5", 5),
                            new TaggedItem("10", 10),
                            new TaggedItem("20", 20),
                            new TaggedItem("50", 50),
                            new TaggedItem("100", 100),
                            new TaggedItem(Strings.MaxCameraIndicatorsAll, 1000)
                        };
        public static List<TaggedItem> MaxCameraIndicatorsOptions
        {
            get { return _maxCameraIndicatorsOptions; }
        }

        /// <summary>
        /// Unlike the other lists, these tags are strings, compared with the view item's
        /// orientation by exact, case-sensitive string equality.
        /// </summary>
        private static List<TaggedItem> _cameraIndicatorOrientationOptions = new List<TaggedItem>()
                        {
                            new TaggedItem(Strings.CameraIndicatorOrientationCamera, "camera"),
                            new TaggedItem(Strings.CameraIndicatorOrientationMap, "map")
                        };
        public static List<TaggedItem> CameraIndicatorOrientationOptions
        {
            get { return _cameraIndicatorOrientationOptions; }
        }

        /// <summary>
        /// A stored preview maximum other than 5, 10, 15 or 20 leaves
        /// SelectedPreviewMaximumCamerasOption null.
        /// </summary>
        private static List<TaggedItem> _previewMaximumCamerasOptions = new List<TaggedItem>()
                        {
                            new TaggedItem("5", 5),
                            new TaggedItem("10", 10),
                            new TaggedItem("15", 15),
                            new TaggedItem("20", 20)
                        };
        public static List<TaggedItem> PreviewMaximumCamerasOptions
        {
            get { return _previewMaximumCamerasOptions; }
        }

        private static List<TaggedItem> _previewImageQualityOptions = new List<TaggedItem>()
                        {
                            new TaggedItem(Strings.ImageQualityFull, 100),
                            new TaggedItem(Strings.ImageQualitySuperHigh, 101),
                            new TaggedItem(Strings.ImageQualityHigh, 102),
                            new TaggedItem(Strings.ImageQualityMedium, 103),
                            new TaggedItem(Strings.ImageQualityLow, 104)
                        };
        public static List<TaggedItem> PreviewImageQualityOptions
        {
            get { return _previewImageQualityOptions; }
        }

        private static List<TaggedItem> _previewFrameRateOptions = new List<TaggedItem>()
                        {
                            new TaggedItem(Strings.FrameRateUnlimited, 0),
                            new TaggedItem(Strings.FrameRateMiddle, 1),
                            new TaggedItem(Strings.FrameRateLow, 2)
                        };
        public static List<TaggedItem> PreviewFrameRateOptions
        {
            get { return _previewFrameRateOptions; }
        }

        /// <summary>
        /// Point-and-click codes 0 to 2, matched against the view item's PointAndClickMode.
        /// </summary>
        private static List<TaggedItem> _pointAndClickModeOptions = new List<TaggedItem>()
                        {
                            new TaggedItem(Strings.PointAndClickModeUseDefault, 0),
                            new TaggedItem(Strings.PointAndClickModeClickToCenter, 1),
                            new TaggedItem(Strings.PointAndClickModeVirtualJoystick, 2)
                        };
        public static List<TaggedItem> PointAndClickModeOptions
        {
            get { return _pointAndClickModeOptions; }
        }

        /// <summary>
        /// Read from VideoQualityManager on every get rather than held in a static list here.
        /// </summary>
        public static TaggedItem[] VideoBufferOptions
        {
            get
            {
                return VideoQualityManager.LiveVideoBufferingOptions;
            }
        }

        #endregion

        #region Selected options

        private TaggedItem _selectedCameraIndicatorsOption;
        /// <summary>
        /// Each selection setter raises SettingsChangedEvent only when SetProperty reports a
        /// change, so assigning the current item again fires nothing.
        /// </summary>
        public TaggedItem SelectedCameraIndicatorsOption
        {
            get { return _selectedCameraIndicatorsOption; }
            set
            {
                if (SetProperty(ref _selectedCameraIndicatorsOption, value))
                    FireSettingsChangedEvent();
            }
        }

        private TaggedItem _selectedIndicatorOrientationOption;
        public TaggedItem SelectedIndicatorOrientationOption
        {
            get { return _selectedIndicatorOrientationOption; }
            set
            {
                if (SetProperty(ref _selectedIndicatorOrientationOption, value))
                    FireSettingsChangedEvent();
            }
        }

        private TaggedItem _selectedImageQualityOption;
        public TaggedItem SelectedImageQualityOption
        {
            get { return _selectedImageQualityOption; }
            set
            {
                if (SetProperty(ref _selectedImageQualityOption, value))
                    FireSettingsChangedEvent();
            }
        }

        private TaggedItem _selectedFrameRateOption;
        public TaggedItem SelectedFrameRateOption
        {
            get { return _selectedFrameRateOption; }
            set
            {
                if (SetProperty(ref _selectedFrameRateOption, value))
                    FireSettingsChangedEvent();
            }
        }

        private TaggedItem _selectedPointAndClickModeOption;
        public TaggedItem SelectedPointAndClickModeOption
        {
            get { return _selectedPointAndClickModeOption; }
            set
            {
                if (SetProperty(ref _selectedPointAndClickModeOption, value))
                    FireSettingsChangedEvent();
            }
        }

        private TaggedItem _selectedVideoBufferOption;
        public TaggedItem SelectedVideoBufferOption
        {
            get { return _selectedVideoBufferOption; }
            set
            {
                if (SetProperty(ref _selectedVideoBufferOption, value))
                    FireSettingsChangedEvent();
            }
        }

        private TaggedItem _selectedPreviewMaximumCamerasOption;
        public TaggedItem SelectedPreviewMaximumCamerasOption
        {
            get { return _selectedPreviewMaximumCamerasOption; }
            set
            {
                if (SetProperty(ref _selectedPreviewMaximumCamerasOption, value))
                    FireSettingsChangedEvent();
            }
        }

        private TaggedItem _selectedPreviewImageQualityOption;
        public TaggedItem SelectedPreviewImageQualityOption
        {
            get { return _selectedPreviewImageQualityOption; }
            set
            {
                if (SetProperty(ref _selectedPreviewImageQualityOption, value))
                    FireSettingsChangedEvent();
            }
        }

        private TaggedItem _selectedPreviewFrameRateOption;
        public TaggedItem SelectedPreviewFrameRateOption
        {
            get { return _selectedPreviewFrameRateOption; }
            set
            {
                if (SetProperty(ref _selectedPreviewFrameRateOption, value))
                    FireSettingsChangedEvent();
            }
        }


        #endregion


        #region Text box properties

        /// <summary>
        /// Set once in the constructor from VideoQualityManager; unlike the settings properties it
        /// never raises SettingsChangedEvent.
        /// </summary>
        private bool _liveVideoBufferingVisible;
        public bool LiveVideoBufferingVisible
        {
            get { return _liveVideoBufferingVisible; }
            set
            {
                SetProperty(ref _liveVideoBufferingVisible, value);
            }
        }

        /// <summary>
        /// Display text only; changing it raises no settings event.
        /// </summary>
        private string _homeMapTextBoxText;
        public string HomeMapTextBoxText
        {
            get { return _homeMapTextBoxText; }
            set
            {
                SetProperty(ref _homeMapTextBoxText, value);
            }
        }

        #endregion

        #region Checkbox properties

        /// <summary>
        /// True only while the constructor loads the view item's values, so
        /// FireSettingsChangedEvent stays silent for those assignments.
        /// </summary>
        private bool _suppressSettingsChangedEvent;

        private bool _maintainImageAspectRatio;
        public bool MaintainImageAspectRatio
        {
            get { return _maintainImageAspectRatio; }
            set
            {
                if (SetProperty(ref _maintainImageAspectRatio, value))
                    FireSettingsChangedEvent();
            }
        }

        private bool _useDefaultDisplaySettings;
        public bool UseDefaultDisplaySettings
        {
            get { return _useDefaultDisplaySettings; }
            set
            {
                if (SetProperty(ref _useDefaultDisplaySettings, value))
                    FireSettingsChangedEvent();
            }
        }

        private bool _showTitleBar;
        public bool ShowTitleBar
        {
            get { return _showTitleBar; }
            set
            {
                if (SetProperty(ref _showTitleBar, value))
                    FireSettingsChangedEvent();
            }
        }

        private bool _keepImageQualityWhenMaximized;
        public bool KeepImageQualityWhenMaximized
        {
            get { return _keepImageQualityWhenMaximized; }
            set
            {
                if (SetProperty(ref _keepImageQualityWhenMaximized, value))
                    FireSettingsChangedEvent();
            }
        }

        private bool _useDefaultVideoBuffering;
        /// <summary>
        /// When the value changes, ActivateLiveVideoBuffering runs first, so the buffering controls
        /// are updated and any warning is shown before the event fires.
        /// </summary>
        public bool UseDefaultVideoBuffering
        {
            get { return _useDefaultVideoBuffering; }
            set
            {
                if (SetProperty(ref _useDefaultVideoBuffering, value))
                {
                    ActivateLiveVideoBuffering();
                    FireSettingsChangedEvent();
                }
            }
        }

        /// <summary>
        /// Set by ActivateLiveVideoBuffering and when the settings load; the setter raises no
        /// settings event.
        /// </summary>
        private bool _liveVideoBufferingEnabled;
        public bool LiveVideoBufferingEnabled
        {
            get { return _liveVideoBufferingEnabled; }
            set
            {
                SetProperty(ref _liveVideoBufferingEnabled, value);
            }
        }

        private bool _previewMaintainAspectRatio;
        /// <summary>
        /// Unlike the other setters, this one calls FireSettingsChangedEvent even when SetProperty
        /// leaves the value unchanged; the suppress flag still silences it during loading.
        /// </summary>
        public bool PreviewMaintainAspectRatio
        {
            get { return _previewMaintainAspectRatio; }
            set
            {
                SetProperty(ref _previewMaintainAspectRatio, value);
                FireSettingsChangedEvent();
            }
        }

        #endregion

        #region Buttons

        DelegateCommand _homeMapButtonCommand;
        /// <summary>
        /// Created on first get and reused afterwards; the command parameter is ignored, and
        /// running it only raises ChangeHomeMapAndCameraButtonClickedEvent.
        /// </summary>
        public DelegateCommand HomeMapAndCameraButtonCommand
        {
            get
            {
                if (_homeMapButtonCommand == null)
                    _homeMapButtonCommand = new DelegateCommand(param => FireChangeHomeMapAndCameraButtonClickedEvent());

                return _homeMapButtonCommand;
            }
        }

        #endregion

        #endregion


        /// <summary>
        /// viewItem must not be null, because UpdateCameraNavigationControls dereferences it at
        /// once.
        /// </summary>
        public CameraNavigationPropertiesControlViewModel(CameraNavigationViewItem viewItem)
        {
            _viewItem = viewItem;

            // Set before loading so the panel knows whether to show the buffering section; it
            // raises no settings event either way.
            LiveVideoBufferingVisible = VideoQualityManager.LiveVideoBufferingSetupEnabled;

            // The flag wraps the load so the initial assignments are not reported as user changes;
            // it must be cleared afterwards, or later edits would go unreported.
            _suppressSettingsChangedEvent = true;
            UpdateCameraNavigationControls();
            _suppressSettingsChangedEvent = false;
        }

        /// <summary>
        /// Copies each stored value into its property. For option values, FirstOrDefault finds the
        /// item whose tag equals the stored value and gives null when none does; checkbox values
        /// are copied directly.
        /// </summary>
        private void UpdateCameraNavigationControls()
        {
            // Joins the two names with a comma and a space, so a map named A and a camera named B
            // read "A, B".
            HomeMapTextBoxText = _viewItem.LastKnownHomeMapDisplayName + ", " + _viewItem.CurrentCameraDisplayName;

            // The int casts unbox the tags, which holds because every tag in the int lists above
            // is an int.
            SelectedCameraIndicatorsOption = MaxCameraIndicatorsOptions.FirstOrDefault(opt => ((int)opt.Tag) == _viewItem.MaxCameraIndicators);
            SelectedIndicatorOrientationOption = CameraIndicatorOrientationOptions.FirstOrDefault(opt => ((string)opt.Tag) == _viewItem.CameraIndicatorOrientation);
            SelectedImageQualityOption = ImageQualityOptions.FirstOrDefault(opt => ((int)opt.Tag) == _viewItem.ImageQuality);
            SelectedFrameRateOption = FrameRateOptions.FirstOrDefault(opt => ((int)opt.Tag) == _viewItem.FrameRate);

            MaintainImageAspectRatio = _viewItem.MainTainImageAspectRatio;
            UseDefaultDisplaySettings = _viewItem.UseDefaultDisplaySettings;
            ShowTitleBar = _viewItem.ShowTitlebar;
            KeepImageQualityWhenMaximized = _viewItem.KeepImageQualityWhenMaximized;
            // Inverted: buffering enabled on the view item means default buffering is off. The
            // field starts false, so an enabled item assigns false, nothing changes and
            // ActivateLiveVideoBuffering is skipped. A disabled item assigns true, and
            // ActivateLiveVideoBuffering runs with UseDefaultVideoBuffering true, which shows no
            // dialog. Either way, no warning appears while loading.
            UseDefaultVideoBuffering = !VideoQualityManager.GetLiveVideoBufferingEnabled(_viewItem);
            // The setter skips ActivateLiveVideoBuffering when the value is unchanged, so the
            // enabled state is set here as well.
            LiveVideoBufferingEnabled = !UseDefaultVideoBuffering;
            // The selected item comes straight from VideoQualityManager rather than from a tag
            // lookup in a list here.
            SelectedVideoBufferOption = VideoQualityManager.GetLiveVideoBufferingPriorityOption(_viewItem);

            // Preview settings use the preview option lists, which repeat the main lists' codes.
            SelectedPreviewMaximumCamerasOption = PreviewMaximumCamerasOptions.FirstOrDefault(opt => ((int)opt.Tag) == _viewItem.MaxPreviewCameras);
            SelectedPreviewImageQualityOption = PreviewImageQualityOptions.FirstOrDefault(opt => ((int)opt.Tag) == _viewItem.PreviewImageQuality);
            SelectedPreviewFrameRateOption = PreviewFrameRateOptions.FirstOrDefault(opt => ((int)opt.Tag) == _viewItem.PreviewFrameRate);
            PreviewMaintainAspectRatio = _viewItem.PreviewMainTainImageAspectRatio;

            SelectedPointAndClickModeOption = PointAndClickModeOptions.FirstOrDefault(opt => ((int)opt.Tag) == _viewItem.PointAndClickMode);
        }

        /// <summary>
        /// Called from the UseDefaultVideoBuffering setter after a change. The warning dialog is
        /// shown only when default buffering has just been turned off, and it comes before the
        /// buffering controls are enabled.
        /// </summary>
        private void ActivateLiveVideoBuffering()
        {
            if (!UseDefaultVideoBuffering)
                VideoQualityManager.ShowEnableLiveVideoBufferingWarningDialog(null);

            // Keeps the enabled state the opposite of UseDefaultVideoBuffering.
            LiveVideoBufferingEnabled = !UseDefaultVideoBuffering;
            FireSettingsChangedEvent();
        }

        public event EventHandler SettingsChangedEvent;

        /// <summary>
        /// Does nothing when no handler is attached or while the suppress flag is set during
        /// loading.
        /// </summary>
        private void FireSettingsChangedEvent()
        {
            if ((SettingsChangedEvent != null) && !_suppressSettingsChangedEvent)
                SettingsChangedEvent(this, new EventArgs());
        }


        public event EventHandler ChangeHomeMapAndCameraButtonClickedEvent;

        /// <summary>
        /// Unlike FireSettingsChangedEvent, this ignores the suppress flag and raises the event
        /// whenever a handler is attached.
        /// </summary>
        private void FireChangeHomeMapAndCameraButtonClickedEvent()
        {
            ChangeHomeMapAndCameraButtonClickedEvent?.Invoke(this, new EventArgs());
        }
    }
}
