/*
 * Drives the smart search side panel. It relays user actions from its SmartSearchPanelControlForm
 * to the SmartSearchController, and it keeps the form's controls enabled only while a supported
 * camera is selected. Form events, ApplicationController events and SmartSearchController events
 * all arrive at handlers that push state to the controller and then call
 * UpdateControlsEnabledState. A Next or Previous click goes through StartSmartSearch, which checks
 * the current grid and shows a modal SmartSearchProgressForm; on a hit it moves the browse time
 * and sets a motion overlay. Browse time is read and written on the selected camera's own async
 * browse time when that mode is active, otherwise on the BrowseController.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.SmartSearchController;
using CameraContentHolder = VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.CameraContentHolder;

namespace VideoOS.RemoteClient.Application.UI.Panel.Controls
{
    /// <summary>
    /// The SmartSearchPanelControl provide the Smart Search capability in RemoteClient.
    /// The Smart Search capability includes motion detection search and a grid overlay.
    /// This class provides logic for the SmartSearchPanelControl class.
    /// </summary>
    public class SmartSearchPanelControl : PanelControlBase
    {
        #region Public methods
        /// <summary>
        /// Key used to register this panel's factory and returned by PanelControlId; the static
        /// constructor and PanelControlId must both use this same value.
        /// </summary>
        public static readonly Guid Id = new Guid("678834A5-4190-4AB4-BE1B-053D06B09BAD");
        /// <summary>
        /// Camera item currently subscribed to for CameraIdChangedEvent, or null when the selected
        /// view item is not a camera; it is kept so the handler can be detached when the selection
        /// moves.
        /// </summary>
        private CameraViewItem _selectedCameraViewItem = null;
        /// <summary>
        /// Wires the form events and controller events, then runs InitControls before
        /// UpdateControlsEnabledState. The order matters because UpdateControlsEnabledState reads
        /// the form's ShowGrid, which InitControls copies from the controller, so the panel is
        /// correct before any selection change arrives.
        /// </summary>
        public SmartSearchPanelControl(ControllerManager controllerManager)
            : base(controllerManager, new SmartSearchPanelControlForm())
        {
            // Register to form events
            ((SmartSearchPanelControlForm)_uiComponentForm).ShowGridChangedEvent += new EventHandler(SmartSearchPanelControl_ShowGridChangedEvent);
            ((SmartSearchPanelControlForm)_uiComponentForm).DrawOrClearGridStateChangedEvent += new EventHandler (SmartSearchPanelControl_DrawOrClearGridStateChangedEvent);
            ((SmartSearchPanelControlForm)_uiComponentForm).InvertButtonClickedEvent += new EventHandler (SmartSearchPanelControl_InvertButtonClickedEvent);
            ((SmartSearchPanelControlForm)_uiComponentForm).NextButtonClickedEvent += new EventHandler(SmartSearchPanelControl_NextButtonClickedEvent);
            ((SmartSearchPanelControlForm)_uiComponentForm).PreviousButtonClickedEvent += new EventHandler(SmartSearchPanelControl_PreviousButtonClickedEvent);
            ((SmartSearchPanelControlForm)_uiComponentForm).LoadButtonClickedEvent += new EventHandler(SmartSearchPanelControl_LoadButtonClickedEvent);
            ((SmartSearchPanelControlForm)_uiComponentForm).SaveButtonClickedEvent += new EventHandler(SmartSearchPanelControl_SaveButtonClickedEvent);

            // Register to controller events
            _controllerManager.ApplicationController.SelectedViewItemChangedEvent += new ApplicationController.SelectedViewItemChangedEventHandler(ApplicationController_SelectedViewItemChangedEvent);
            _controllerManager.ApplicationController.ConfigurationChangedEvent += new EventHandler(ApplicationController_ConfigurationChangedEvent);
            _controllerManager.SmartSearchController.CurrentSmartSearchGridChangedEvent += new SmartSearchController.CurrentSmartSearchGridChangedEventHandler(SmartSearchController_CurrentSmartSearchGridChangedEvent);
            
            // Initialize UI controls
            InitControls();

            // Update enable state for controls
            UpdateControlsEnabledState();
        }

        public override Guid PanelControlId
        {
            get { return Id; }
        }
        #endregion
        #region Private/Protected methods
        /// <summary>
        /// Registers a factory for Id with PanelControlBase. As a static constructor it runs once,
        /// the first time the type is used (for example when Id is read or an instance is created),
        /// so the registration depends on that first use.
        /// </summary>
        static SmartSearchPanelControl()
        {
            PanelControlBase.RegisterFactoryMethod (SmartSearchPanelControl.Id, delegate(ControllerManager cm)
            {
                return new SmartSearchPanelControl(cm);
            });
        }

        /// <summary>
        /// Moves the CameraIdChangedEvent subscription from the old selection to the new one. Only
        /// the selected camera can then trigger a refresh, and selecting the same item again does
        /// not stack handlers. Non-camera items clear the field, and the enabled state is
        /// recomputed either way.
        /// </summary>
        private void ApplicationController_SelectedViewItemChangedEvent(object sender, ApplicationController.SelectedViewItemChangedEventArgs e)
        {
            if (_selectedCameraViewItem != null)
            {
                // Removing with a new delegate instance works because delegate removal matches on
                // target and method, not on the delegate object.
                _selectedCameraViewItem.CameraIdChangedEvent -= new EventHandler(_selectedCameraViewItem_CameraIdChangedEvent);
            }
            if (e.ViewItem is CameraViewItem)
            {
                _selectedCameraViewItem = (CameraViewItem)e.ViewItem;
                _selectedCameraViewItem.CameraIdChangedEvent += new EventHandler(_selectedCameraViewItem_CameraIdChangedEvent);
            }
            else
            {
                _selectedCameraViewItem = null;
            }
            UpdateControlsEnabledState();
        }

        /// <summary>
        /// The same view item may now show a different camera, whose access rights and lens
        /// settings decide support, so the enabled state is recomputed.
        /// </summary>
        private void _selectedCameraViewItem_CameraIdChangedEvent(object sender, EventArgs e)
        {
            UpdateControlsEnabledState();
        }

        /// <summary>
        /// Pushes the checkbox value to the controller, then refreshes, since two of the flags
        /// passed to EnableControls follow ShowGrid.
        /// </summary>
        private void SmartSearchPanelControl_ShowGridChangedEvent(object sender, EventArgs e)
        {
            _controllerManager.SmartSearchController.ShowGrid = ((SmartSearchPanelControlForm)_uiComponentForm).ShowGrid;
            UpdateControlsEnabledState();
        }

        /// <summary>
        /// Maps the form's two-state choice onto the controller's region selection mode:
        /// IncludeSearchAreaState true gives Clear, false gives Select. InitControls relies on the
        /// same pairing when it sets Clear together with true.
        /// </summary>
        private void SmartSearchPanelControl_DrawOrClearGridStateChangedEvent(object sender, EventArgs e)
        {
            if (((SmartSearchPanelControlForm)_uiComponentForm).IncludeSearchAreaState)
            {
                _controllerManager.SmartSearchController.ExcludeRegionsSelectState = SmartSearchController.ExcludeRegionsSelectStateType.Clear;
            }
            else
            {
                _controllerManager.SmartSearchController.ExcludeRegionsSelectState = SmartSearchController.ExcludeRegionsSelectStateType.Select;
            }
        }

        private void SmartSearchPanelControl_InvertButtonClickedEvent(object sender, EventArgs e)
        {
            _controllerManager.SmartSearchController.InvertExcludeRegions();
        }

        /// <summary>
        /// Next searches forward from the current browse time; the Previous handler below searches
        /// backward.
        /// </summary>
        private void SmartSearchPanelControl_NextButtonClickedEvent(object sender, EventArgs e)
        {
            StartSmartSearch(true);
        }

        private void SmartSearchPanelControl_PreviousButtonClickedEvent(object sender, EventArgs e)
        {
            StartSmartSearch(false);
        }

        /// <summary>
        /// A configuration change can alter camera rights and lens settings, so the controls are
        /// rebuilt and re-enabled. InitControls also resets sensitivity to index 2, interval to
        /// index 0 and the selection mode to Clear, which discards the user's earlier choices.
        /// </summary>
        private void ApplicationController_ConfigurationChangedEvent(object sender, EventArgs e)
        {
            InitControls();
            UpdateControlsEnabledState();
        }

        private void SmartSearchController_CurrentSmartSearchGridChangedEvent(object sender, CurrentSmartSearchGridChangedEventArgs e)
        {
            // Grid changes for other view items do not affect this panel's buttons, so only a
            // change for the selected item (compared by reference) triggers a refresh.
            if (_controllerManager.ApplicationController.SelectedViewItem == e.CameraViewItem)
            {
                UpdateControlsEnabledState();
            }
        }

        /// <summary>
        /// Restores the grid size and mask stored on the selected camera item into the controller's
        /// current grid; this is the reverse of the Save handler.
        /// </summary>
        private void SmartSearchPanelControl_LoadButtonClickedEvent(object sender, EventArgs e)
        {
            if (_controllerManager.ApplicationController.SelectedViewItem is CameraViewItem)
            {
                _controllerManager.SmartSearchController.SetCurrentSmartSearchGrid((CameraViewItem)_controllerManager.ApplicationController.SelectedViewItem, ((CameraViewItem)_controllerManager.ApplicationController.SelectedViewItem).SmartSearchGridSize, ((CameraViewItem)_controllerManager.ApplicationController.SelectedViewItem).SmartSearchGridMask);
            }
        }

        /// <summary>
        /// Copies the controller's current grid onto the selected camera item. It then refreshes
        /// the buttons, whose last two flags depend on the stored size and on
        /// IsSmartSearchGridChanged, and marks the item as modified.
        /// </summary>
        private void SmartSearchPanelControl_SaveButtonClickedEvent(object sender, EventArgs e)
        {
            if (_controllerManager.ApplicationController.SelectedViewItem is CameraViewItem)
            {
                Size smartSearchGridSize;
                string smartSearchGridMask;
                _controllerManager.SmartSearchController.GetCurrentSmartSearchGrid((CameraViewItem)_controllerManager.ApplicationController.SelectedViewItem, out smartSearchGridSize, out smartSearchGridMask);
                ((CameraViewItem)_controllerManager.ApplicationController.SelectedViewItem).SmartSearchGridSize = smartSearchGridSize;
                ((CameraViewItem)_controllerManager.ApplicationController.SelectedViewItem).SmartSearchGridMask = smartSearchGridMask;
                UpdateControlsEnabledState();
                _controllerManager.ApplicationController.SelectedViewItem.NotifyModified();
            }
        }

        /// <summary>
        /// Sets the form's starting values. The ShowGrid checkbox mirrors the controller, while the
        /// controller's selection mode and the form's radio state are forced to Clear and true
        /// together so that form and controller agree.
        /// </summary>
        protected void InitControls()
        {
            // Init Checkbox UI
            ((SmartSearchPanelControlForm)_uiComponentForm).ShowGrid = _controllerManager.SmartSearchController.ShowGrid;

            // Init radio button UI
            _controllerManager.SmartSearchController.ExcludeRegionsSelectState = SmartSearchController.ExcludeRegionsSelectStateType.Clear;
            ((SmartSearchPanelControlForm)_uiComponentForm).IncludeSearchAreaState = true;

            // Populate sensitivity options. If you add or remove an option, also remember to update the selected option, below.
            TaggedItem[] sensitivityOptions = new TaggedItem[5];
            // Each tag is an int that StartSmartSearch casts back to int and passes on as
            // Sensitivity, so a tag of any other type would make that cast throw. The 2 passed to
            // SetSensitivityOptions selects the entry at index 2 (Medium, 50) by default.
            sensitivityOptions[0] = new TaggedItem(SmartSearchPanelControlResources.SensitivityOptionVeryHigh, 83);
            sensitivityOptions[1] = new TaggedItem(SmartSearchPanelControlResources.SensitivityOptionHigh, 66);
            sensitivityOptions[2] = new TaggedItem(SmartSearchPanelControlResources.SensitivityOptionMedium, 50);
            sensitivityOptions[3] = new TaggedItem(SmartSearchPanelControlResources.SensitivityOptionLow, 33);
            sensitivityOptions[4] = new TaggedItem(SmartSearchPanelControlResources.SensitivityOptionVeryLow, 17);
            ((SmartSearchPanelControlForm)_uiComponentForm).SetSensitivityOptions(sensitivityOptions, 2);

            // Populate interval options. If you add or remove an option, also remember to update the selected option, below.
            TaggedItem[] intervalOptions = new TaggedItem[5];
            // Tags here are TimeSpans, cast back in StartSmartSearch and sent as SearchInterval;
            // index 0, the All option with a zero TimeSpan, is the default selection.
            intervalOptions[0] = new TaggedItem(SmartSearchPanelControlResources.IntervalOptionAll, new TimeSpan(0, 0, 0));
            intervalOptions[1] = new TaggedItem(SmartSearchPanelControlResources.IntervalOptionEvery1Sec, new TimeSpan(0, 0, 1));
            intervalOptions[2] = new TaggedItem(SmartSearchPanelControlResources.IntervalOptionEvery2Sec, new TimeSpan(0, 0, 2));
            intervalOptions[3] = new TaggedItem(SmartSearchPanelControlResources.IntervalOptionEvery5Sec, new TimeSpan(0, 0, 5));
            intervalOptions[4] = new TaggedItem(SmartSearchPanelControlResources.IntervalOptionEvery10Sec, new TimeSpan(0, 0, 10));
            ((SmartSearchPanelControlForm)_uiComponentForm).SetIntervalOptions(intervalOptions, 0);
        }

        /// <summary>
        /// Support requires a selected CameraViewItem whose camera is found in the server
        /// configuration, grants SmartSearch access, and has neither Ipix nor a panoramic lens
        /// enabled. In every other case all five EnableControls flags are false.
        /// </summary>
        protected void UpdateControlsEnabledState()
        {
            bool smartSearchSupported = false;
            CameraViewItem cameraViewItem = _controllerManager.ApplicationController.SelectedViewItem as CameraViewItem;
            if (cameraViewItem != null)
            {
                VideoOS.Shared.ServerAPI.Camera camera = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(cameraViewItem.CameraId);
                if (camera != null && camera.CameraAccess.SmartSearch && !camera.IpixSettings.IpixEnabled && !camera.PanoramicLensSettings.PanoramicLensEnabled)
                {
                    smartSearchSupported = true;
                }
            }

            if (smartSearchSupported == true)
            {
                // The last two flags stay false unless the grid is shown. The "defined" flag is
                // set only when the controller reports the grid as changed and the item's stored
                // size is positive in both dimensions; for example, a stored 0x0 size leaves it
                // false even when changed.
                bool hasSmartSearchGridBeenChanged = false;
                bool hasSmartSearchGridBeenDefined = false;
                if (((SmartSearchPanelControlForm)_uiComponentForm).ShowGrid == true)
                {
                    hasSmartSearchGridBeenChanged = _controllerManager.SmartSearchController.IsSmartSearchGridChanged(cameraViewItem);
                    if (hasSmartSearchGridBeenChanged == true)
                    {
                        Size smartSearchGridSize = cameraViewItem.SmartSearchGridSize;
                        if ((smartSearchGridSize.Width > 0) && (cameraViewItem.SmartSearchGridSize.Height > 0))
                        {
                            hasSmartSearchGridBeenDefined = true;
                        }
                    }
                }

                ((SmartSearchPanelControlForm)_uiComponentForm).EnableControls(true,  
                                                                                ((SmartSearchPanelControlForm)_uiComponentForm).ShowGrid, 
                                                                                ((SmartSearchPanelControlForm)_uiComponentForm).ShowGrid, 
                                                                                hasSmartSearchGridBeenDefined, 
                                                                                hasSmartSearchGridBeenChanged);
            }
            else
            {
                ((SmartSearchPanelControlForm)_uiComponentForm).EnableControls(false, false, false, false, false);
            }
        }

        /// <summary>
        /// Runs a motion search for the selected camera, starting at the current browse time.
        /// Forward (true) ends at DateTime.MaxValue and backward at DateTime.MinValue, and the
        /// progress form infers the direction from whether BeginTime is less than EndTime.
        /// </summary>
        protected void StartSmartSearch(bool forward)
        {
            // This method should only be called when the selected item is a camera
            if (!(_controllerManager.ApplicationController.SelectedViewItem is CameraViewItem))
            {
                return;
            }

            if (_controllerManager.BrowseController.PlaybackMode != BrowseController.PlaybackModeType.Stop)
            {
                _controllerManager.BrowseController.PlaybackMode = BrowseController.PlaybackModeType.Stop;
            }
            Size smartSearchGridSize;
            string smartSearchGridMask;
            // The grid is taken from the controller's current state rather than from the values
            // stored on the item, so unsaved edits are searched.
            _controllerManager.SmartSearchController.GetCurrentSmartSearchGrid((CameraViewItem)_controllerManager.ApplicationController.SelectedViewItem, out smartSearchGridSize, out smartSearchGridMask);

            // Check for invalid size/mask
            if (smartSearchGridSize.Width <= 0 ||
                smartSearchGridSize.Height <= 0 ||
                smartSearchGridSize.Width * smartSearchGridSize.Height != smartSearchGridMask.Length ||
                smartSearchGridMask.IndexOf('0') == -1)
            {
                // Reached when the width or height is not positive, the mask length differs from
                // width times height, or the mask contains no '0'. For example, an 8x6 grid needs
                // a 48-character mask with at least one '0'. No search is started in that case.
                VideoOS.UI.Common.Forms.Utils.ShowMessageAsWarning(SmartSearchPanelControlResources.InvalidSearchAreaTitle, SmartSearchPanelControlResources.InvalidSearchAreaText, null);
                return;
            }

            // Converts the System.Drawing.Size grid into the recorder proxy's ImageMask; its Size
            // object must be created before Width and Height are assigned.
            VideoOS.Common.Proxy.Recorder.ImageMask smartSearchMask = new VideoOS.Common.Proxy.Recorder.ImageMask();

            smartSearchMask.Size = new VideoOS.Common.Proxy.Recorder.Size();
            
            smartSearchMask.Size.Width = smartSearchGridSize.Width;
            smartSearchMask.Size.Height = smartSearchGridSize.Height;
            smartSearchMask.Mask = smartSearchGridMask;

            SmartSearchProgressForm smartSearchProgressForm = new SmartSearchProgressForm();
            smartSearchProgressForm.TimeZone = _controllerManager.ApplicationController.TimeZoneManager.SelectedTimeZone;
            smartSearchProgressForm.CameraId = ((CameraViewItem)_controllerManager.ApplicationController.SelectedViewItem).CameraId;
            smartSearchProgressForm.ControllerManager = _controllerManager;
            smartSearchProgressForm.BeginTime = GetBrowseTime();
            if (forward == true)
            {
                smartSearchProgressForm.EndTime = DateTime.MaxValue;
            }
            else
            {
                smartSearchProgressForm.EndTime = DateTime.MinValue;
            }
            // These casts assume the form's selected items are the TaggedItems built in
            // InitControls, with int and TimeSpan tags respectively.
            smartSearchProgressForm.Sensitivity = (int)((TaggedItem)((SmartSearchPanelControlForm)_uiComponentForm).SelectedSensitivityItem).Tag;
            smartSearchProgressForm.SearchInterval = (TimeSpan)((TaggedItem)((SmartSearchPanelControlForm)_uiComponentForm).SelectedIntervalItem).Tag;
            smartSearchProgressForm.SearchMask = smartSearchMask;
            smartSearchProgressForm.IgnoreInitialMotion = true;
            // Width and Height are set on the object returned by the getter, and that same object
            // is what the form sends when it starts the search.
            smartSearchProgressForm.ResultMotionMaskSize.Width = 320;
            smartSearchProgressForm.ResultMotionMaskSize.Height = 200;
            // Modal: the dialog starts the search on Load and returns after it closes, whether the
            // user closed it or a found match closed it automatically.
            smartSearchProgressForm.ShowDialog();

            // SmartSearchResult is set only when the server reported a match; a cancelled, ended
            // or failed search leaves it null, and the browse time does not change.
            if (smartSearchProgressForm.SmartSearchResult != null)
            {
                DateTime smartSearchImageTime = smartSearchProgressForm.SmartSearchResult.ImageTime;
                // Move ahead 10 ms to get past boundary
                smartSearchImageTime = smartSearchImageTime.AddMilliseconds(10);
                // For example, a match at 12:00:00.000 sets browsing to 12:00:00.010, and the
                // result's motion mask is then handed to the controller as an overlay.
                SetBrowseTime(smartSearchImageTime);
                _controllerManager.SmartSearchController.SetMotionOverlay(smartSearchProgressForm.SmartSearchResult.MotionMask);
            }
        }

        /// <summary>
        /// Gives a search its start point. If the selected camera's main-window holder is a
        /// CameraContentHolder in async browse mode, that holder's time is used; otherwise the
        /// global BrowseController time is used. SetBrowseTime follows the same rule, so a result
        /// lands on the timeline it came from.
        /// </summary>
        private DateTime GetBrowseTime()
        {
            CameraViewItem viewItem = _controllerManager.ApplicationController.SelectedViewItem as CameraViewItem;
            if (viewItem != null)
            {
                CameraContentHolder holder = viewItem.GetMainWindowContentHolder() as CameraContentHolder;
                if (holder != null && holder.AsyncBrowseMode)
                {
                    return holder.AsyncBrowseTime;
                }
            }
            return _controllerManager.BrowseController.BrowseTime;
        }

        /// <summary>
        /// Writes the time back to whichever timeline GetBrowseTime reads from; the early return
        /// leaves the global browse time unchanged when the camera browses on its own.
        /// </summary>
        private void SetBrowseTime(DateTime browsetime)
        {
            CameraViewItem viewItem = _controllerManager.ApplicationController.SelectedViewItem as CameraViewItem;
            if (viewItem != null)
            {
                CameraContentHolder holder = viewItem.GetMainWindowContentHolder() as CameraContentHolder;
                if (holder != null && holder.AsyncBrowseMode)
                {
                    holder.AsyncBrowseTime = browsetime;
                    return;
                }
            }
            _controllerManager.BrowseController.SetBrowseTime(browsetime, true);
        }

        #endregion
    }
}
