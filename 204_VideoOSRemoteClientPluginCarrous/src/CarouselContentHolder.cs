/*
 * Plays a carousel of cameras inside one view item, showing each camera for its own show time or
 * the view item's default time. Two image viewers make this work: a load timer connects the
 * upcoming camera in the off-screen back viewer ahead of time, and a show timer then swaps back
 * and front and disconnects the old front. The Pause property starts and stops this cycle.
 * Workspace state and mode changes, PTZ, zoom and joystick events, and the toolbar buttons all
 * drive it through that property or through ShowNext and ShowPrevious. The state they share is the
 * item list, the current index, the play direction and the two viewer references, which trade
 * places on every switch; Init must run after the constructor, and Close tears down listeners,
 * viewers and timers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Media.Imaging;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Telemetry;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Controllers;
using DigitalZoomController = VideoOS.RemoteClient.Application.Controllers.DigitalZoomController;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentHolderToolbar;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.ImageViewer;
using VideoOS.RemoteClient.Application.Data.ImageViewer.Wpf;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.Data.ToolbarItem;
using VideoOS.RemoteClient.Application.DragDrop;
using VideoOS.RemoteClient.Application.UI.ContentHolderToolbar;
using VideoOS.Common.Definition;
using VideoOS.RemoteClient.Plugin.Carrousel.resources;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.UI.Common.WPF.Utils;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Plugin.Carrousel
{
    /// <summary>
    /// Content holder for the simple camera viewitem.
    /// </summary>
    public class CarouselContentHolder : ContentHolderBase, 
        IIndividualDigitalZoomContentHolder, 
        IToolBarItemCopyToClipboardProvider, 
        IRelatedToAudioDevices,
        IToolBarItemCarouselPauseProvider,
        IToolBarItemCarouselNextProvider,
        IToolBarItemCarouselPreviousProvider,
        IToolBarItemSnapshotProvider,
        IToolBarItemSearchProvider,
        IToolBarItemSendCameraToSmartWallProvider,
        IToolBarItemOpenSmartMap
    {
        //infinite timer interval (almost a day)
        private static int _infiniteTimerInterval = 999999;

        /// <summary>
        /// Used only by SetViewItemCameraId, to record each change of the view item's camera id.
        /// </summary>
        private readonly ILogger _logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");

        /// <summary>
        /// Inserted as the camera name into the live-not-allowed info text.
        /// </summary>
        protected string _lastKnownCameraDisplayName = "";

        /// <summary>
        /// Holds every camera in the server configuration at construction, keyed by
        /// DeviceId.ToString(). Lookups use CarouselItem.Camera.ToString(), so an item resolves
        /// only when that string equals a configured device id.
        /// </summary>
        private Dictionary<string, Camera> _cameraNames = new Dictionary<string, Camera>();
        /// <summary>
        /// Holds the playable items in view-item order, rebuilt by UpdateCarouselItems;
        /// _currentIndex, NextIndex and PreviousIndex all index into this list.
        /// </summary>
        private List<CarouselItem> _carouselItems = new List<CarouselItem>();
        /// <summary>
        /// Type icons are loaded once per process by the static constructor and handed to
        /// TypeImage: one for WinForms and one frozen WPF copy.
        /// </summary>
        private static readonly System.Drawing.Image _imageTypeForms;
        private static readonly BitmapImage _imageTypeWpf;

        /// <summary>
        /// Holds the viewer currently on screen. SwapCameras exchanges it with _imageViewerBack, so
        /// the same object alternates between the two roles, and everything that acts on the shown
        /// camera reads this field.
        /// </summary>
        private IImageViewerControlWithOverlay _imageViewerFront;
        /// <summary>
        /// Holds the off-screen viewer into which Load connects the upcoming camera; after each
        /// swap it holds the previous camera until Show disconnects it.
        /// </summary>
        private IImageViewerControlWithOverlay _imageViewerBack;

        /// <summary>
        /// Set by ImageViewerInit to the first resolvable item; UpdateInfoTextIfNessesary uses it
        /// for the not-available and live-access checks.
        /// </summary>
        private CarouselItem _cameraDeviceFront = null;
        /// <summary>
        /// Holds the item last loaded into the back viewer. Show compares against it to skip
        /// reloading a camera the load timer already connected, and StartTimer clears it to force a
        /// fresh load.
        /// </summary>
        private CarouselItem _cameraDeviceBack = null;

        /// <summary>
        /// Holds the direction of the automatic cycle; whichever of ShowNext or ShowPrevious ran
        /// last sets it, and both timer handlers follow it.
        /// </summary>
        private bool _isPlayingForward = true;
        /// <summary>
        /// Starts as true, so the first assignment of false in Init or on entering live passes the
        /// change check in the Pause setter and starts the timers.
        /// </summary>
        private bool _pause = true;
        /// <summary>
        /// A value of -1 means nothing is shown yet. StopTimer only stops the timers while this is
        /// not -1, so callers set Pause before resetting it.
        /// </summary>
        private int _currentIndex = -1;

        /// <summary>
        /// Stays set for the duration of the Pause setter, so PauseIfSelected ignores pause
        /// requests raised while the timers are being started or stopped.
        /// </summary>
        private bool _pauseChangeInProgress;
        /// <summary>
        /// The viewers are created with Create only once; ImageViewerInit sets this after creating
        /// the back viewer, and Close clears it.
        /// </summary>
        private bool _imageViewersCreated;

        /// <summary>
        /// Tracks an ongoing virtual joystick gesture, so its start and its end are each handled
        /// once.
        /// </summary>
        private bool _virtualJoystickActive;

        /// <summary>
        /// These are WinForms timers, so both Tick handlers run on the UI thread and never overlap
        /// each other. The load timer fires before the show timer: with a 10 s show time, load
        /// ticks at 8 s and show at 10 s.
        /// </summary>
        protected Timer _loadCameraTimer = new Timer();
        protected Timer _showCameraTimer = new Timer();

        /// <summary>
        /// Holds the WPF control that hosts both viewers and is told which one is active through
        /// SetActiveImageViewerControl.
        /// </summary>
        private ICarouselContentHolderControl _contentHolderControl;

        /// <summary>
        /// Toolbar items arrive through the provider Set...ToolBarItem methods and stay null until
        /// their setter runs, which is why the update methods check for null.
        /// </summary>
        private ToolbarItemBase _toolBarItemCopyToClipboard;

        private ToolBarItemCarouselPause _toolBarItemCarouselPause;
        private ToolBarItemCarouselNext _toolBarItemCarouselNext;
        private ToolBarItemCarouselPrevious _toolBarItemCarouselPrevious;
        private ToolBarItemSnapshot _toolBarItemSnapshot;
        private ToolBarItemSearch _toolBarItemSearch;
        private ToolBarItemSendCameraToSmartWall _toolBarItemSendCameraToSmartWall;
        private ToolbarItemBase _toolBarItemOpenSmartMap;
        
        static CarouselContentHolder()
        {
            // Reads the same embedded PNG twice, once as a GDI+ image and once as a WPF
            // BitmapImage. The resource name is the assembly name followed by the resources folder
            // path.
            Assembly thisAssembly = Assembly.GetExecutingAssembly();
            _imageTypeForms = Image.FromStream(thisAssembly.GetManifestResourceStream($"{thisAssembly.GetName().Name}.resources.icn_Carousel_ViewItem_9x9.png"));
            _imageTypeWpf = new BitmapImage();
            _imageTypeWpf.BeginInit();
            _imageTypeWpf.StreamSource = thisAssembly.GetManifestResourceStream($"{thisAssembly.GetName().Name}.resources.icn_Carousel_ViewItem_9x9.png");
            _imageTypeWpf.EndInit();
            // Freezing makes the shared BitmapImage read-only and usable from any thread, which a
            // static field shared by every instance needs.
            _imageTypeWpf.Freeze();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CarouselContentHolder"/> class.
        /// </summary>
        /// <param name="viewItem">The view item.</param>
        /// <param name="workroom">Reference to the workroom the content holder is associated with.</param>
        public CarouselContentHolder(ViewItemBase viewItem, IWorkroom workroom)
            : base(viewItem, workroom, new ImageViewerOverlayContentHolderWpf())
        {
            // Creates the WPF host and registers it as this holder's content under the name
            // "CarouselViewItem"; both viewers are added to it below.
            var _contentHolderControlWpf = new Wpf.CarouselContentHolderWpf();

            _contentHolderControl = _contentHolderControlWpf;
            _uiComponentControl.SetContent(_contentHolderControlWpf, "CarouselViewItem");

            // Application listeners are attached here in the constructor, while viewer listeners
            // wait for Init; Close removes both sets.
            SetUpApplicationEventListeners();

            var cameraViewItem = _viewItem as CameraViewItem;
            if (cameraViewItem != null)
            {
                cameraViewItem.UseImprovedVideoRendererOption = true;
            }
            // Passed unchanged as the last constructor argument of both viewers.
            bool diffHoldIsOnlyUsedForAudio = false;

            // Front and back viewers are configured identically, so either one can take the front
            // role after a swap. Browse, setup, smart search and live state packages are off;
            // mouse PTZ, the scroll wheel and the overlay PTZ control are on.
            _imageViewerFront = new VideoOS.RemoteClient.Application.Data.ImageViewer.Wpf.ImageViewerControlWithOverlay(_workroom, true, false, diffHoldIsOnlyUsedForAudio)
            {
                EnableBrowseMode = false,
                EnableSetupMode = false,
                ReceiveLiveInformationStatePackages = false,
                SuppressUpdateOnMotionOnly = true,
                EnableRecordedImageDisplayedEvent = false,
                EnableSmartSearch = false,
                EnableMouseControlledPtz = true,
                EnableScrollWheel = true,
                EnableMiddleButtonClick = true,
                EnableOverlayPtzControl = true,
                PersistPanoramicLensPtzOnDisconnect = false
            };

            // Each viewer keeps its automation id across swaps, so the viewer with the id
            // "FrontCaro" is not always the one shown.
            _imageViewerFront.WpfPanel.SetValue(System.Windows.Automation.AutomationProperties.AutomationIdProperty, "FrontCaro");
            _contentHolderControl.AddImageViewerControl(_imageViewerFront);
            _imageViewerFront.Selected = _selected;
            _imageViewerFront.Hidden = base.Hidden;
            // Both viewers start without a camera; ImageViewerInit assigns the first resolvable
            // camera during Init.
            _imageViewerFront.CameraDevice = null;
            _imageViewerFront.ViewItem = _viewItem as CameraViewItem;

            _imageViewerBack = new VideoOS.RemoteClient.Application.Data.ImageViewer.Wpf.ImageViewerControlWithOverlay(workroom, true, false, diffHoldIsOnlyUsedForAudio)
            {
                EnableBrowseMode = false,
                EnableSetupMode = false,
                ReceiveLiveInformationStatePackages = false,
                SuppressUpdateOnMotionOnly = true,
                EnableRecordedImageDisplayedEvent = false,
                EnableSmartSearch = false,
                EnableMouseControlledPtz = true,
                EnableScrollWheel = true,
                EnableMiddleButtonClick = true,
                EnableOverlayPtzControl = true,
                PersistPanoramicLensPtzOnDisconnect = false
            };

            _imageViewerBack.WpfPanel.SetValue(System.Windows.Automation.AutomationProperties.AutomationIdProperty, "BackCaro");
            _contentHolderControl.AddImageViewerControl(_imageViewerBack);
            _imageViewerBack.Selected = _selected;
            _imageViewerBack.Hidden = base.Hidden;
            _imageViewerBack.CameraDevice = null;
            _imageViewerBack.ViewItem = _viewItem as CameraViewItem;

            // The view item must cast to CarrouselViewItem here, and to CameraViewItem below, or
            // the constructor throws. DefaultTime is in seconds, so a DefaultTime of 5 gives 5000
            // ms; ShowNext and ShowPrevious later replace these intervals per item.
            _loadCameraTimer.Interval = ((CarrouselViewItem) viewItem).DefaultTime * 1000;
            _showCameraTimer.Interval = ((CarrouselViewItem) viewItem).DefaultTime * 1000;

            _loadCameraTimer.Tick += _loadCameraTimer_Tick;
            _showCameraTimer.Tick += _showCameraTimer_Tick;

            // Built once here, so the lookup covers only the cameras that the server configuration
            // knows at construction time.
            foreach (Camera cam in _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.AllCameras)
            {
                _cameraNames[cam.DeviceId.ToString()] = cam;
            }

            // Fills the item list before the toolbar refresh and before Init picks the first
            // camera.
            UpdateCarouselItems();
            UpdateToolbarItems();
            // These two listeners are removed in RemoveApplicationEventListeners along with the
            // others.
            _workroom.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEvent;
            _workroom.WorkSpaceItem.WorkSpaceModeChangedEvent += WorkSpaceItem_WorkSpaceModeChangedEvent;

            // Uses the camera content holder's rule for the title-bar type icon; the icon is
            // resolved again when the context or the ShowTitlebars option changes.
            ShowType(CameraContentHolder.ResolveShowTypeIcon((CameraViewItem)_viewItem));

            // Send camera to smart wall
            if (_controllerManager.ApplicationController.VideoWallManager.HasVideoWallAndMonitors)
            {
                _toolBarItemSendCameraToSmartWall.State = VideoOS.RemoteClient.Application.Data.ToolbarItem.State.Enabled;
            }

            TypeImage(_imageTypeForms, _imageTypeWpf);
        }

        /// <summary>
        /// Gets the camera for current ViewItem
        /// </summary>
        private void UpdateCarouselItems()
        {
            // Rebuilds the list from scratch, keeping view-item order and any duplicates. Items
            // with no camera or no resolved device are dropped, so [A, null, B without a device,
            // C] becomes [A, C].
            _carouselItems.Clear();
            if (((CarrouselViewItem) _viewItem).Items != null)
            {
                foreach (CarouselItem item in ((CarrouselViewItem) _viewItem).Items)
                {
                    if (item?.Camera?.Device != null)
                    {
                        _carouselItems.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes the toolbar items whose state depends on the workspace state or on the camera
        /// in front; the snapshot and smart-wall items are not touched here.
        /// </summary>
        private void UpdateToolbarItems()
        {
            ToolBarItemCopyToClipboardProviderUpdate();
            ToolBarItemCarouselPauseProviderUpdate();
            ToolBarItemCarouselNextProviderUpdate();
            ToolBarItemCarouselPreviousProviderUpdate();
            ToolBarItemSearchProviderUpdate();
            ToolbarItemOpenSmartMapProviderUpdate();
        }

        /// <summary>
        /// The zoom and PTZ events that reach this method come from workroom-wide and
        /// application-wide sources. The Selected check therefore keeps this carousel running when
        /// the interaction belongs to another holder.
        /// </summary>
        private void PauseIfSelected()
        {
            if (Selected && !_pauseChangeInProgress)
            {
                Pause = true;
            }
        }

        #region Properties

        /// <summary>
        /// Decides, if the ContentHolder should handle keyboard shortcut events or really be able to be selected.
        /// </summary>
        /// <value></value>
        public override bool Selectable
        {
            get { return true; }
        }

        /// <summary>
        /// Identifies whether this content holder is currently 'selected' (i.e. the user has chosen this item to be the active item to work with).
        /// </summary>
        /// <remarks>
        /// The value which is set is used to set the Live and Playback status for the EVO component.
        /// </remarks>
        /// <value></value>
        public override bool Selected
        {
            get => base.Selected;
            set
            {
                // Only the front viewer mirrors selection here; SwapCameras copies Selected to the
                // new front and deselects the new back.
                base.Selected = value;
                _imageViewerFront.Selected = value;
            }
        }

        /// <summary>
        /// Marks this content holder to be the only one to be either unmaximized or maximized.
        /// </summary>
        /// <remarks>
        /// To be honored by the underlying EVO component
        /// </remarks>
        /// <value></value>
        public override bool Maximized
        {
            set
            {
                if (base.Maximized != value)
                {
                    base.Maximized = value;
                    _imageViewerFront.Maximized = value;
                    _imageViewerBack.Maximized = value;
                }
            }
        }

        /// <summary>
        /// Marks this content holder if either all other content holders are maximized (true) or this one does not.
        /// </summary>
        /// <remarks>
        /// The value which is set is used to set/reset the paused state of this EVO component.
        /// </remarks>
        /// <value></value>
        public override bool Hidden
        {
            set
            {
                if (base.Hidden != value)
                {
                    // Both viewers follow Hidden, unlike Selected, because either one may become
                    // the front.
                    base.Hidden = value;
                    _imageViewerFront.Hidden = value;
                    _imageViewerBack.Hidden = value;
                }
            }
        }

        /// <summary>
        /// Assigning the current value does nothing. Assigning true stops both timers; assigning
        /// false calls StartTimer, which shows the current item (or the first one) again and
        /// restarts the cycle. The pause button is refreshed on every change.
        /// </summary>
        private bool Pause
        {
            set
            {
                if (_pause != value)
                {
                    // The flag is raised before the timers change and cleared only after the
                    // toolbar update.
                    _pauseChangeInProgress = true;
                    _pause = value;

                    if (_pause)
                    {
                        StopTimer();
                    }
                    else
                    {
                        StartTimer();
                    }

                    ToolBarItemCarouselPauseProviderUpdate();
                    _pauseChangeInProgress = false;
                }
            }
            get { return _pause; }
        }

        /// <summary>
        /// Wraps forward: with 3 items, index 2 gives 0, and the starting index of -1 also gives 0.
        /// Returns -1 for an empty list.
        /// </summary>
        private int NextIndex
        {
            get
            {
                if (_carouselItems.Count == 0)
                {
                    return -1;
                }

                return _currentIndex + 1 >= _carouselItems.Count ? 0 : _currentIndex + 1;
            }
        }
        
        /// <summary>
        /// Wraps backward: with 3 items, index 0 or -1 gives 2, and index 2 gives 1. Returns -1 for
        /// an empty list.
        /// </summary>
        private int PreviousIndex
        {
            get
            {
                if (_carouselItems.Count == 0)
                {
                    return -1;
                }

                return _currentIndex <= 0 ? _carouselItems.Count - 1 : _currentIndex - 1;
            }
        }

        public override Guid ActiveCameraId
        {
            get
            {
                // Reports the current item's device id. It is Guid.Empty before the first show,
                // after a setup or playback reset, or when the list is empty.
                if (_imageViewerFront != null && _currentIndex != -1 && _carouselItems.Any())
                {
                    return _carouselItems[_currentIndex].Camera.Device.DeviceId;
                }

                return Guid.Empty;
            }
        }

        #endregion

        #region Event handling of timers

        /// <summary>
        /// Preloads into the back viewer the item that the show timer will switch to next,
        /// following the current direction. Parking the interval at the large value keeps this
        /// timer from loading again; ShowNext or ShowPrevious then resets it for the following
        /// item.
        /// </summary>
        void _loadCameraTimer_Tick(object sender, EventArgs e)
        {
            int index;
            if (_isPlayingForward)
            {
                index = NextIndex;
            }
            else
            {
                index = PreviousIndex;
            }

            if (index >= 0)
            {
                Load(_carouselItems[index]);
                _loadCameraTimer.Interval = _infiniteTimerInterval;
            }
        }

        /// <summary>
        /// Advances in the current direction. When the back viewer already holds that item from the
        /// load tick, the switch is only a swap.
        /// </summary>
        void _showCameraTimer_Tick(object sender, EventArgs e)
        {
            if (_isPlayingForward)
            {
                ShowNext();
            }
            else
            {
                ShowPrevious();
            }
        }
        
        #endregion

        #region Event handling of EVO content holder

        private void CarrouselContentHolder_ClickEvent(object sender, EventArgs e)
        {
            FireClickEvent();
        }

        private void CarrouselContentHolder_DoubleClickEvent(object sender, EventArgs e)
        {
            FireDoubleClickEvent();
        }

        /// <summary>
        /// A right click is passed to the base class as an ordinary click.
        /// </summary>
        private void CarrouselContentHolder_RightClickEvent(object sender, EventArgs e)
        {
            FireClickEvent();
        }

        #endregion

        #region Event handling of EVO

        /// <summary>
        /// Events from either viewer are forwarded to the same holder handlers, so they behave the
        /// same whichever viewer is in front.
        /// </summary>
        private void _imageViewer_ImageViewerClickEvent(object sender, EventArgs e)
        {
            CarrouselContentHolder_ClickEvent(sender, e);
        }

        private void _imageViewer_ImageViewerDoubleClickEvent(object sender, EventArgs e)
        {
            CarrouselContentHolder_DoubleClickEvent(sender, e);
        }

        private void _imageViewer_ImageViewerRightClickEvent(object sender, EventArgs e)
        {
            CarrouselContentHolder_RightClickEvent(sender, e);
        }

        private void _imageViewer_ImageViewerConnectResponseReceivedEvent(object sender, ConnectResponseReceivedEventArgs e)
        {
            // In forms solution they have options to use public key / custom public key for connection when things are configured for
            // encrypted media. Do not have this support currently in client.
            if (e.ConnectionGranted == 0)
            {
                return;
            }

            // Setup is checked first; otherwise live or playback decides which Start method
            // refreshes the info text and video visibility.
            if (base.Workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup)
            {
                StartSetup();

            }
            else if (base.Workroom.WorkSpaceController.IsLive)
            {
                StartLive();
            }
            else if (base.Workroom.WorkSpaceController.IsPlayback)
            {
                StartBrowse();
            }
        }

        #endregion

        #region Event handling of BeeGEE

        /// <summary>
        /// Only the front viewer reflects mouse-over.
        /// </summary>
        private void CameraContentHolder_MouseOverContentChanged(object sender, EventArgs<bool> e)
        {
            if (_imageViewerFront != null)
            {
                _imageViewerFront.UpdateMouseOverState(e.Value);
            }
        }

        #endregion

        private void imageViewer_ImageViewerVirtualJoystickMoveEvent(object sender, VirtualJoystickMoveEventArgs e)
        {
            // Running 1 marks the start of a gesture and 0 its end; the flag turns repeated move
            // events into one transition each way. The carousel is paused at the start but not
            // resumed at the end, so the steered camera stays in front, and the toolbar is hidden
            // only while the joystick moves.
            if (e.Running == 1 && !_virtualJoystickActive)
            {
                _virtualJoystickActive = true;
                ShowToolBar(false);
                Pause = true;
            }
            else if (e.Running == 0 && _virtualJoystickActive)
            {
                _virtualJoystickActive = false;
                ShowToolBar(true);
            }
        }

        private void _imageViewer_ImageViewerDropEvent(object sender, DropEventArgs e)
        {
            // A dragged view item is swapped with this one in the containing grid; any other
            // payload is dropped at the drop point.
            if (e.DropData is DraggedViewItem draggingData)
            {
                ContainingGrid.DropSwappedViewItemFromWpfPlugin(draggingData, ContentHolderControl);
            }
            else
            {
                ContainingGrid.DropDataFromWpfPlugin(e.DropData, ContentHolderControl, e.DropPoint);
            }
        }

        #region Event handling of extra features (digital zoom / PTZ / panoramic lens)

        private void ImageViewer_ImageViewerPanoramicLensMoveEvent(object sender, EventArgs e)
        {
            // Panoramic lens, digital zoom and PTZ interaction all pause the carousel when this
            // holder is selected, so the show timer does not swap out the camera being controlled.
            PauseIfSelected();
        }

        private void DigitalZoomController_DigitalZoomPtzEvent(object sender, DigitalZoomController.DigitalZoomPtzEventArgs e)
        {
            PauseIfSelected();
        }

        private void DigitalZoomController_CurrentDigitalZoomRectangleChangedEvent(object sender, DigitalZoomController.CurrentDigitalZoomRectangleChangedEventArgs e)
        {
            PauseIfSelected();
        }

        private void PtzManager_PtzCommandOccurred(object sender, EventArgs e)
        {
            PauseIfSelected();
        }

        #endregion

        #region Event handling of high level application events

        private void WorkSpaceController_WorkSpaceStateChangedEvent(object sender, WorkSpaceStateEventArgs e)
        {
            // Both handlers pair the changed value with the current value of the other side, so
            // UpdateBasedOnStateModeChange always receives a full state and mode pair.
            UpdateBasedOnStateModeChange(e.WorkSpaceState, _workroom.WorkSpaceItem.WorkSpaceMode);
        }

        private void WorkSpaceItem_WorkSpaceModeChangedEvent(object sender, WorkSpaceModeChangeEventArgs e)
        {
            UpdateBasedOnStateModeChange(_workroom.WorkSpaceController.WorkSpaceState, e.NewWorkSpaceMode);
        }

        #endregion

        private void CameraContentHolder_ContextChangedEvent(object sender, EventArgs e)
        {
            ShowType(CameraContentHolder.ResolveShowTypeIcon((CameraViewItem)_viewItem));
        }

        /// <summary>
        /// Some property on the view item has changed.
        /// </summary>
        /// <param name="sender">The publisher of the event</param>
        /// <param name="e">The event values</param>
        private void viewItem_PropertyChangedEvent(object sender, EventArgs e)
        {
            if (_imageViewerFront != null)
            {
                // Both viewers are refreshed, not only the one in front.
                _imageViewerFront.UpdateStates();
            }

            if (_imageViewerBack != null)
            {
                _imageViewerBack.UpdateStates();
            }
        }

        private void OptionManager_OptionChanged(object sender, OptionChangedEventArgs e)
        {
            // Only the titlebar option matters here; other option changes are ignored.
            if (e.HasOptionChanged(OptionId.ShowTitlebars))
            {
                ShowType(CameraContentHolder.ResolveShowTypeIcon((CameraViewItem)_viewItem));
            }
        }


        /// <summary>
        /// Initializes the content holder control with the supplied state.
        /// </summary>
        /// <remarks>
        /// The method is called after the constructor, but before the content holder is associated with the grid.
        /// </remarks>
        /// <param name="state">Identification of a stored state - as returned by the UIComponent.GetState() method.</param>
        public override void Init(string state)
        {
            // Order matters here: the viewers are created and given the first camera before their
            // listeners attach, and the overlay is bound to the front viewer. Both viewers are
            // hidden, and only then does live mode unpause, which runs StartTimer and shows item
            // 0.
            ImageViewerInit();

            SetUpImageViewerEventListeners(_imageViewerFront);
            SetUpImageViewerEventListeners(_imageViewerBack);
            AttachOverlayToActiveImageViewer();

            // Shows the live-only or no-cameras message before any video appears.
            UpdateInfoTextIfNessesary();
            SetFrontVideoShown(false);
            SetBackVideoShown(false);

            if (_workroom.WorkSpaceController.IsLive)
            {
                Pause = false;
            }
        }

        /// <summary>
        /// Called when the content holder is about to be removed from the grid (i.e. the workroom is closed).
        /// </summary>
        public override void Close()
        {
            // Pausing first stops both timers while _currentIndex is still valid, so no tick runs
            // against the viewers disposed below.
            Pause = true;
            RemoveApplicationEventListeners();

            RemoveImageViewerEventListeners(_imageViewerFront);
            RemoveImageViewerEventListeners(_imageViewerBack);

            if (_uiComponentControl is ImageViewerOverlayContentHolderWpf overlayContentHolderWpf)
            {
                // The overlay is detached before the viewers it points at are disposed.
                overlayContentHolderWpf.SetOverlayImageViewerControl(null);
            }

            // Disconnect runs before Close and Dispose; ImageViewerDisconnect swallows failures,
            // so the teardown continues.
            ImageViewerDisconnect();
            ImageViewerClose();

            _imageViewerFront.Dispose();
            _imageViewerBack.Dispose();

            // stop and dispose timers
            if (_loadCameraTimer != null)
            {
                // Each timer is stopped before disposal so no pending tick fires, then the field
                // is cleared.
                _loadCameraTimer.Stop();
                _loadCameraTimer.Dispose();
                _loadCameraTimer = null;
            }

            if (_showCameraTimer != null)
            {
                _showCameraTimer.Stop();
                _showCameraTimer.Dispose();
                _showCameraTimer = null;
            }

            // Reset so that a later ImageViewerInit calls Create again.
            _imageViewersCreated = false;

            base.Close();
        }

        /// <summary>
        /// Provides a collection of toolbar components that are relevant for controlling of this content holder.
        /// </summary>
        /// <param name="toolBarAppState">Interface to state of Client application</param>
        public override Collection<ContentHolderToolbarItemBase> BuildContentHolderSpecificToolBarItems(IToolbarAppState toolBarAppState)
        {
            var items = base.BuildContentHolderSpecificToolBarItems(toolBarAppState);

            // The carousel buttons are appended after the base items in previous, pause, next
            // order.
            items.Add(new ToolBarItemCarouselPrevious(toolBarAppState));
            items.Add(new ToolBarItemCarouselPause(toolBarAppState));
            items.Add(new ToolBarItemCarouselNext(toolBarAppState));

            return items;
        }

        protected override void CreateSnapshot(string snapshotPath)
        {
            // The snapshot is taken from the viewer currently in front.
            CameraContentHolder.CreateSnapshot(snapshotPath, _imageViewerFront, _toolBarItemSnapshot);
        }

        /// <summary>
        /// React to state change even from system controller.
        /// </summary>
        /// <remarks>
        /// Switching to one of the three major states causes any currently visible image to disappear, and new content added onto the EVO component.
        /// </remarks>
        /// <param name="workSpaceState">New state in the application.</param>
        /// <param name="workSpaceMode">WorkSpaceMode parameter is used to validate that the proper context is now known, after a request is done.</param>
        private void UpdateBasedOnStateModeChange(WorkSpaceState workSpaceState, WorkSpaceMode workSpaceMode)
        {
            // The toolbar is refreshed before and after the switch, because the pause item changes
            // with Pause and the search and map items depend on the camera in front, which the
            // live branch changes.
            UpdateToolbarItems();

            // Any state other than live or playback, or the setup state, stops the carousel:
            // streams are disconnected, the camera id is cleared, the timers stop and the index is
            // reset so the next start begins at item 0. Pause must come before the index reset,
            // because StopTimer ignores the timers when the index is -1.
            if (!_workroom.WorkSpaceController.IsLiveOrPlayback || workSpaceState == WorkSpaceState.Setup)
            {
                ShowNoCarruoselCamera();
                Pause = true;
                _currentIndex = -1;
                StartSetup();
                _imageViewerFront.SetImageViewerStateSetup();
                _imageViewerBack.SetImageViewerStateSetup();
            }
            else if (workSpaceMode == WorkSpaceMode.Live)
            {
                // Entering live rebuilds the item list from the view item and assigns the first
                // resolvable camera, then unpauses. Pause = false does nothing if the carousel is
                // already running.
                UpdateCarouselItems();
                ImageViewerInit();
                Pause = false;
                StartLive();

                _imageViewerFront.SetImageViewerStateLive();
                _imageViewerBack.SetImageViewerStateLive();
            }
            else if (workSpaceMode == WorkSpaceMode.Playback)
            {
                // Playback does not cycle: it gets the same teardown as setup, but the viewers
                // switch to the synchronized playback state.
                ShowNoCarruoselCamera();
                Pause = true;
                _currentIndex = -1;
                StartBrowse();

                _imageViewerFront.SetImageViewerStateSyncPlayback();
                _imageViewerBack.SetImageViewerStateSyncPlayback();
            }

            UpdateToolbarItems();
        }

        private void UpdateInfoTextIfNessesary()
        {
            // Picks one message by priority. Outside live, or in setup, it is the live-only
            // message; in live it is no items, then an unresolvable front or current camera, then
            // a camera without live access. If none applies the text stays empty and is not
            // written, so the viewers keep their previous info text.
            string infoText = string.Empty;

            if (_workroom.WorkSpaceController.IsLive && _workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup)
            {
                if (_carouselItems.Count == 0)
                {
                    infoText = VideoOS.RemoteClient.Plugin.Carrousel.resources.Strings.NoCarrouselCameras;
                }
                else if (_cameraDeviceFront == null || ((_currentIndex != -1 && _currentIndex < _carouselItems.Count && !_cameraNames.ContainsKey(_carouselItems[_currentIndex].Camera.ToString()))))
                {
                    // The current-item check is bounded by the list length, because a rebuilt list
                    // can be shorter than the position _currentIndex still holds.
                    infoText = VideoOS.RemoteClient.Plugin.Carrousel.resources.Strings.CameraNotAvailable;
                }
                else if (_cameraDeviceFront.Camera.Device != null && !_cameraDeviceFront.Camera.Device.CameraAccess.Live)
                {
                    infoText = string.Format(CultureInfo.CurrentCulture, VideoOS.RemoteClient.Plugin.Carrousel.resources.Strings.LiveNotAllowed, _lastKnownCameraDisplayName);
                }
            }
            else
            {
                infoText = VideoOS.RemoteClient.Plugin.Carrousel.resources.Strings.CarrouselOnlyActiveInLiveMode;
            }

            if (infoText != string.Empty)
            {
                _imageViewerFront.InfoText = infoText;
                _imageViewerBack.InfoText = infoText;
            }
        }

        /// <summary>
        /// Disconnects both viewers and clears the view item's camera id, which is the id that the
        /// next and previous actions read for the hotspot.
        /// </summary>
        private void ShowNoCarruoselCamera()
        {
            // Control may be used before systeminformation is ready
            if (_controllerManager.ApplicationController.SystemInformation != null)
            {
                ImageViewerDisconnect();
            }

            // When there are no cameras to display we set viewitem cameraid to Guid.Empty to avoid showing a possibly wrong camera when there are actually no cameras available
            SetViewItemCameraId(Guid.Empty);
        }

        private void SetViewItemCameraId(Guid cameraid)
        {
            // Writes and logs only on change, so repeated swaps to the same camera cause no
            // update.
            var cameraViewItem = (CarrouselViewItem)_viewItem;
            if (cameraViewItem.CameraId != cameraid)
            {
                cameraViewItem.CameraId = cameraid;
                _logger.LogDebug("Carousel view item changed camera to: {Cameraid}", cameraid);
            }
        }

        /// <summary>
        /// Connect 'high level' listeners.
        /// </summary>
        private void SetUpApplicationEventListeners()
        {
            _viewItem.PropertyChangedEvent += viewItem_PropertyChangedEvent;
            ((CameraViewItem)_viewItem).ContextChangedEvent += CameraContentHolder_ContextChangedEvent;
            // These zoom and PTZ events come from the workroom and the application, not from this
            // holder's viewers, hence the Selected check in PauseIfSelected.
            _workroom.DigitalZoomController.DigitalZoomPtzEvent += DigitalZoomController_DigitalZoomPtzEvent;
            _workroom.DigitalZoomController.CurrentDigitalZoomRectangleChangedEvent += DigitalZoomController_CurrentDigitalZoomRectangleChangedEvent;
            _controllerManager.ApplicationController.PtzCommandOccurredEvent += PtzManager_PtzCommandOccurred;
            MouseOverContentChanged += CameraContentHolder_MouseOverContentChanged;
            _controllerManager.ApplicationController.OptionManager.OptionChanged += OptionManager_OptionChanged;
        }

        /// <summary>
        /// Disconnect 'high level' listeners.
        /// </summary>
        private void RemoveApplicationEventListeners()
        {
            _viewItem.PropertyChangedEvent -= viewItem_PropertyChangedEvent;
            ((CameraViewItem)_viewItem).ContextChangedEvent -= CameraContentHolder_ContextChangedEvent;
            _workroom.DigitalZoomController.DigitalZoomPtzEvent -= DigitalZoomController_DigitalZoomPtzEvent;
            _workroom.DigitalZoomController.CurrentDigitalZoomRectangleChangedEvent -= DigitalZoomController_CurrentDigitalZoomRectangleChangedEvent;
            _controllerManager.ApplicationController.PtzCommandOccurredEvent -= PtzManager_PtzCommandOccurred;
            // Also removes the state and mode listeners that the constructor attached outside
            // SetUpApplicationEventListeners.
            _workroom.WorkSpaceController.WorkSpaceStateChangedEvent -= WorkSpaceController_WorkSpaceStateChangedEvent;
            _workroom.WorkSpaceItem.WorkSpaceModeChangedEvent -= WorkSpaceItem_WorkSpaceModeChangedEvent;
            MouseOverContentChanged -= CameraContentHolder_MouseOverContentChanged;
            _controllerManager.ApplicationController.OptionManager.OptionChanged -= OptionManager_OptionChanged;
        }

        protected void StartLive()
        {
            UpdateInfoTextIfNessesary();
            // With no items, both viewers are hidden and the camera id is cleared. Otherwise only
            // the front viewer is shown, and the back viewer keeps its hidden state.
            if (_carouselItems.Count == 0)
            {
                SetFrontVideoShown(false);
                SetBackVideoShown(false);
                SetViewItemCameraId(Guid.Empty);
            }
            else
            { 
                SetFrontVideoShown(true);
            }
        }

        /// <summary>
        /// Browse and setup hide both viewers and leave only the info text visible.
        /// </summary>
        protected void StartBrowse()
        {
            UpdateInfoTextIfNessesary();
            SetFrontVideoShown(false);
            SetBackVideoShown(false);
        }

        protected void StartSetup()
        {
            UpdateInfoTextIfNessesary();
            SetFrontVideoShown(false);
            SetBackVideoShown(false);
        }

        #region ViewItem wrappers - methods invoking Open, Play and Stop directly on the Viewitem (not routed through controllers)

        protected void ImageViewerInit(IImageViewerControl imageViewer)
        {
            if (imageViewer == null)
            {
                return;
            }
            
            // first reset digital zoom state
            _workroom.DigitalZoomController.SetCurrentDigitalZoomRectangle((CameraViewItem)_viewItem, new DigitalZoomController.DigitalZoomRectangle());

            imageViewer.Initialize();
        }

        /// <summary>
        /// Gives both viewers the first item whose camera resolves in _cameraNames, then stops; any
        /// items before it are skipped. The viewers are created only on the first call, so later
        /// calls just reinitialize. With no resolvable item nothing changes and the viewers stay
        /// uncreated.
        /// </summary>
        protected void ImageViewerInit()
        {
            var cameraViewItem = (CarrouselViewItem)_viewItem;

            foreach (var caruselItem in _carouselItems)
            {
                var cameraKey = caruselItem?.Camera.ToString();
                if(string.IsNullOrEmpty(cameraKey) || !_cameraNames.TryGetValue(cameraKey, out var camera))
                {
                    continue;
                }

                _cameraDeviceFront = caruselItem;
                _imageViewerFront.CameraDevice = camera;

                if (!_imageViewersCreated)
                {
                    _imageViewerFront.Create(ImageViewerType.CarouselViewItem);
                }
                ImageViewerInit(_imageViewerFront);

                _cameraDeviceBack = caruselItem;
                _imageViewerBack.CameraDevice = camera;

                // _imageViewersCreated is set only after the back viewer is created, so both
                // Create calls run in the same pass.
                if (!_imageViewersCreated)
                {
                    _imageViewerBack.Create(ImageViewerType.CarouselViewItem);
                    _imageViewersCreated = true;
                }
                ImageViewerInit(_imageViewerBack);

                break;
            }
        }

        /// <summary>
        /// These are null-tolerant wrappers, so callers need no null check of their own.
        /// </summary>
        protected void ImageViewerClose(IImageViewerControl imageViewer)
        {
            if (imageViewer == null) return;
            imageViewer.Close();
        }

        protected void ImageViewerClose()
        {
            ImageViewerClose(_imageViewerFront);
            ImageViewerClose(_imageViewerBack);
        }

        protected void ImageViewerConnect(IImageViewerControl imageViewer)
        {
            if (imageViewer == null) return;
            imageViewer.Connect();
        }

        protected void ImageViewerDisconnect(IImageViewerControl imageViewer)
        {
            if (imageViewer == null) return;
            imageViewer.Disconnect(false);
        }

        protected void ImageViewerDisconnect()
        {
            // Each disconnect has its own try, so a failure on the front viewer still lets the
            // back viewer disconnect; errors are discarded.
            try { _imageViewerFront.Disconnect(false); } catch (Exception) {}
            try { _imageViewerBack.Disconnect(false); } catch (Exception) {}
        }
        #endregion

        /// <summary>
        /// Both viewers get the same handlers; Close removes them through
        /// RemoveImageViewerEventListeners.
        /// </summary>
        private void SetUpImageViewerEventListeners(IImageViewerControlWithOverlay imageViewer)
        {

            imageViewer.ClickEvent += _imageViewer_ImageViewerClickEvent;
            imageViewer.DoubleClickEvent += _imageViewer_ImageViewerDoubleClickEvent;
            imageViewer.RightClickEvent += _imageViewer_ImageViewerRightClickEvent;
            imageViewer.ImageViewerConnectResponseReceivedEvent += _imageViewer_ImageViewerConnectResponseReceivedEvent;
            imageViewer.ImageViewerVirtualJoystickMoveEvent += imageViewer_ImageViewerVirtualJoystickMoveEvent;
            imageViewer.ImageViewerDropEvent += _imageViewer_ImageViewerDropEvent;
            imageViewer.ImageViewerPanoramicLensMoveEvent += ImageViewer_ImageViewerPanoramicLensMoveEvent;
        }

        private void RemoveImageViewerEventListeners(IImageViewerControlWithOverlay imageViewer)
        {
            imageViewer.ClickEvent -= _imageViewer_ImageViewerClickEvent;
            imageViewer.DoubleClickEvent -= _imageViewer_ImageViewerDoubleClickEvent;
            imageViewer.RightClickEvent -= _imageViewer_ImageViewerRightClickEvent;
            imageViewer.ImageViewerConnectResponseReceivedEvent -= _imageViewer_ImageViewerConnectResponseReceivedEvent;
            imageViewer.ImageViewerVirtualJoystickMoveEvent -= imageViewer_ImageViewerVirtualJoystickMoveEvent;
            imageViewer.ImageViewerDropEvent -= _imageViewer_ImageViewerDropEvent;
            imageViewer.ImageViewerPanoramicLensMoveEvent -= ImageViewer_ImageViewerPanoramicLensMoveEvent;
        }

        /// <summary>
        /// Makes the next item current, sets the direction to forward, and restarts the timers with
        /// that item's time only if they were running, so a manual step while paused does not start
        /// the cycle. A ShowTime of 10 gives 10000 ms to show and 8000 ms to load; a ShowTime of 2
        /// or less gives a load interval of 500 ms, the floor. A null ShowTime falls back to
        /// DefaultTime.
        /// </summary>
        private void ShowNext()
        {
            if (NextIndex != -1)
            {
                _currentIndex = NextIndex;
                _isPlayingForward = true;

                bool showTimerEnabled = _showCameraTimer.Enabled;
                bool loadTimerEnabled = _loadCameraTimer.Enabled;

                _showCameraTimer.Stop();
                _loadCameraTimer.Stop();

                _showCameraTimer.Interval = 1000 * (_carouselItems[_currentIndex].ShowTime ?? ((CarrouselViewItem) _viewItem).DefaultTime);
                _loadCameraTimer.Interval = Math.Max(1000 * ((_carouselItems[_currentIndex].ShowTime ?? ((CarrouselViewItem) _viewItem).DefaultTime) - 2), 500);

                if (showTimerEnabled)
                {
                    _showCameraTimer.Start();
                }

                if (loadTimerEnabled)
                {
                    _loadCameraTimer.Start();
                }

                Show(_carouselItems[_currentIndex]);
            }
        }
        
        /// <summary>
        /// Mirrors ShowNext going backward, setting the direction to backward, so the timers keep
        /// cycling backward after a manual previous step.
        /// </summary>
        private void ShowPrevious()
        {
            if (PreviousIndex != -1)
            {
                _currentIndex = PreviousIndex;
                _isPlayingForward = false;

                bool showTimerEnabled = _showCameraTimer.Enabled;
                bool loadTimerEnabled = _loadCameraTimer.Enabled;

                _showCameraTimer.Stop();
                _loadCameraTimer.Stop();

                _showCameraTimer.Interval = 1000 * (_carouselItems[_currentIndex].ShowTime ?? ((CarrouselViewItem) _viewItem).DefaultTime);
                _loadCameraTimer.Interval = Math.Max(1000 * ((_carouselItems[_currentIndex].ShowTime ?? ((CarrouselViewItem) _viewItem).DefaultTime) - 2), 500);

                if (showTimerEnabled)
                {
                    _showCameraTimer.Start();
                }

                if (loadTimerEnabled)
                {
                    _loadCameraTimer.Start();
                }

                Show(_carouselItems[_currentIndex]);
            }
        }

        /// <summary>
        /// Nothing is swapped if the item's camera does not resolve, but the info text and toolbar
        /// items are still refreshed. When the load timer already put this item in the back viewer
        /// the reload is skipped; otherwise the item is connected here, just before the swap.
        /// </summary>
        private void Show(CarouselItem item)
        {
            if (item != null && _cameraNames.ContainsKey(item.Camera.ToString()))
            {
                if (item != _cameraDeviceBack)
                {
                    ImageViewerDisconnect(_imageViewerBack);
                    Load(item);
                }

                // Keyboard focus follows the picture: if the back viewer had focus, the new front
                // gets it after the swap.
                bool focus = _imageViewerBack.Focused;
                SwapCameras();
                if (focus)
                {
                    _imageViewerFront.Focus();
                }

                _imageViewerFront.UpdateStates();

                // Ignore Exception if camera is disconnected before task is finished.
                try
                {
                    // After the swap the back viewer holds the previous camera; disconnecting it
                    // leaves only the shown camera connected until the next preload.
                    ImageViewerDisconnect(_imageViewerBack);
                }
                catch { }
            }

            UpdateInfoTextIfNessesary();
            
            ToolBarItemSearchProviderUpdate();
            ToolbarItemOpenSmartMapProviderUpdate();
        }

        /// <summary>
        /// Resolves the camera and cycles the back viewer: disconnect, assign the camera, reset
        /// zoom and initialize, then connect. The connect response comes back through
        /// _imageViewer_ImageViewerConnectResponseReceivedEvent.
        /// </summary>
        private void Load(CarouselItem item)
        {
            if (_cameraNames.ContainsKey(item.Camera.ToString()))
            {
                var camera = _cameraNames[item.Camera.ToString()];
                _cameraDeviceBack = item;

                if (_imageViewerBack != null)
                {
                    ImageViewerDisconnect(_imageViewerBack);
                    _imageViewerBack.CameraDevice = camera;
                    ImageViewerInit(_imageViewerBack);
                    ImageViewerConnect(_imageViewerBack);
                }
            }
        }

        private void StartTimer()
        {
            // Steps back one so that ShowNext lands on the current item again: index 1 becomes 0
            // and ShowNext returns to 1, while from -1 with 3 items it goes to 2 and ShowNext
            // gives 0. Clearing _cameraDeviceBack makes Show reload that item.
            _currentIndex = PreviousIndex;
            _cameraDeviceBack = null;
            ShowNext();
            _isPlayingForward = true;
            
            // The timers were stopped while paused, so ShowNext only set their intervals; they
            // start here, and only if an item exists.
            if (_currentIndex != -1)
            {
                _showCameraTimer.Start();
                _loadCameraTimer.Start();
            }
        }

        private void StopTimer()
        {
            // With _currentIndex at -1 the timers are left as they are.
            if (_currentIndex != -1)
            {
                _showCameraTimer.Stop();
                _loadCameraTimer.Stop();
            }
        }

        private void SwapCameras()
        {
            // Exchanges the roles: the new front takes this holder's selection and is unhidden
            // without reconnecting. The new back is deselected and hidden but keeps its connection
            // until Show disconnects it; the host control, the overlay and the view item's camera
            // id then follow the new front.
            var tmp = _imageViewerFront;
            _imageViewerFront = _imageViewerBack;
            _imageViewerBack = tmp;

            _imageViewerFront.Selected = Selected;
            _imageViewerFront.HiddenNoDisconnect = false;

            _imageViewerBack.Selected = false;
            _imageViewerBack.HiddenNoDisconnect = true;

            _contentHolderControl.SetActiveImageViewerControl(_imageViewerFront);
            AttachOverlayToActiveImageViewer();
            
            SetViewItemCameraId(_imageViewerFront.CameraDevice.DeviceId);
        }

        private void AttachOverlayToActiveImageViewer()
        {
            // Binds the overlay to whichever viewer is in front; this runs after every swap and in
            // Init.
            if (_uiComponentControl is ImageViewerOverlayContentHolderWpf overlayContentHolderWpf)
            {
                overlayContentHolderWpf.SetOverlayImageViewerControl(_imageViewerFront);
            }
        }

        private void SetFrontVideoShown(bool videoShown)
        {
            // When the host is the WPF overlay holder, the overlay controls visibility; otherwise
            // the front viewer's own flag is set.
            if (_uiComponentControl is ImageViewerOverlayContentHolderWpf overlayContentHolderWpf)
            {
                overlayContentHolderWpf.SetVideoShown(videoShown);
            }
            else
            {
                _imageViewerFront.ShowImageViewer = videoShown;
            }
        }

        private void SetBackVideoShown(bool videoShown)
        {
            _imageViewerBack.ShowImageViewer = videoShown;
        }

        #region Toolbar item handling

        #region IToolBarItemCopyToClipboardProvider

        public void CopyToClipboardSetToolBarItem(ToolbarItemBase toolBarItem)
        {
            _toolBarItemCopyToClipboard = toolBarItem;
            // The button calls back into this holder through its Action delegate.
            _toolBarItemCopyToClipboard.Action = () => { ToolBarItemCopyToClipboardProviderAction(); };
        }
        
        private void ToolBarItemCopyToClipboardProviderAction()
        {
            if (_imageViewerFront != null)
            {
                // Copies the front viewer's current image. A null bitmap and an exception from
                // Clipboard.SetImage both end in the warning box, and the using block disposes the
                // bitmap after the clipboard call.
                bool imageViewerFailedToCopyImage = true;
                using (Bitmap bitmap = _imageViewerFront.GetCurrentDisplayedImageAsBitmap(true))
                {
                    if (bitmap != null)
                    {
                        try
                        {
                            System.Windows.Forms.Clipboard.SetImage(bitmap);
                            imageViewerFailedToCopyImage = false;
                        }
                        catch (Exception) { }
                    }
                }

                if (imageViewerFailedToCopyImage)
                {
                    WpfMessageBox.Show(WpfControl,
                        VideoOS.RemoteClient.Plugin.Carrousel.resources.Strings.FailedToCopyImageFromImageViewerText,
                        VideoOS.RemoteClient.Plugin.Carrousel.resources.Strings.FailedToCopyImageFromImageViewerTitle,
                        WpfMessageBoxButton.OK,
                        WpfMessageBoxImage.Warning);
                }
            }
        }

        private void ToolBarItemCopyToClipboardProviderUpdate()
        {
            // The copy, pause, next and previous items are enabled only in live with the normal
            // workspace state and are hidden otherwise.
            if (_workroom.WorkSpaceController.IsLive && _workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Normal)
            {
                if (_toolBarItemCopyToClipboard != null)
                {
                    _toolBarItemCopyToClipboard.State = VideoOS.RemoteClient.Application.Data.ToolbarItem.State.Enabled;
                }
            }
            else
            {
                if (_toolBarItemCopyToClipboard != null)
                {
                    _toolBarItemCopyToClipboard.State = VideoOS.RemoteClient.Application.Data.ToolbarItem.State.Hidden;
                }
            }
        }
        #endregion

        #region IToolBarItemCarouselPauseProvider

        public void CarouselPauseSetToolBarItem(ToolbarItemBase toolBarItem)
        {
            _toolBarItemCarouselPause = (ToolBarItemCarouselPause) toolBarItem;
            _toolBarItemCarouselPause.Action = () =>
            {
                ToolBarItemCarouselPauseProviderAction();
            };
        }

        private void ToolBarItemCarouselPauseProviderAction()
        {
            // The button toggles; the Pause setter does the timer work and refreshes this button.
            Pause = !Pause;
        }

        private void ToolBarItemCarouselPauseProviderUpdate()
        {
            if (_toolBarItemCarouselPause != null)
            {
                if (_workroom.WorkSpaceController.IsLive && _workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Normal)
                {
                    _toolBarItemCarouselPause.State = VideoOS.RemoteClient.Application.Data.ToolbarItem.State.Enabled;
                }
                else
                {
                    _toolBarItemCarouselPause.State = VideoOS.RemoteClient.Application.Data.ToolbarItem.State.Hidden;
                }

                // ShowPause is true while the carousel runs, so the button offers to pause; while
                // paused it offers to resume.
                _toolBarItemCarouselPause.ShowPause = !Pause;
            }
        }
        #endregion

        #region IToolBarItemCarouselNextProvider

        public void CarouselNextSetToolBarItem(ToolbarItemBase toolBarItem)
        {
            _toolBarItemCarouselNext = (ToolBarItemCarouselNext) toolBarItem;
            _toolBarItemCarouselNext.Action = () =>
            {
                ToolBarItemCarouselNextProviderAction();
            };
        }

        private void ToolBarItemCarouselNextProviderAction()
        {
            // Stepping needs at least two items; with one item the button does nothing.
            if (_carouselItems.Count > 1)
            {
                ShowNext();

                // SwapCameras has written the new camera id to the view item; looking it up in the
                // server configuration lets the hotspot follow the carousel.
                var camera = ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(((CarrouselViewItem)_viewItem).CameraId);
                if (camera != null)
                {
                    Workroom.HotspotController.UpdateHotspotCamera(camera);
                }
            }
        }

        private void ToolBarItemCarouselNextProviderUpdate()
        {
            if (_toolBarItemCarouselNext != null)
            {
                if (_workroom.WorkSpaceController.IsLive && _workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Normal)
                {
                    _toolBarItemCarouselNext.State = VideoOS.RemoteClient.Application.Data.ToolbarItem.State.Enabled;
                }
                else
                {
                    _toolBarItemCarouselNext.State = VideoOS.RemoteClient.Application.Data.ToolbarItem.State.Hidden;
                }
            }
        }
        #endregion

        #region IToolBarItemCarouselPreviousProvider

        public void CarouselPreviousSetToolBarItem(ToolbarItemBase toolBarItem)
        {
            _toolBarItemCarouselPrevious = (ToolBarItemCarouselPrevious) toolBarItem;
            _toolBarItemCarouselPrevious.Action = () =>
            {
                ToolBarItemCarouselPreviousProviderAction();
            };
        }

        private void ToolBarItemCarouselPreviousProviderAction()
        {
            // Same rule and hotspot update as the next button, stepping backward instead.
            if (_carouselItems.Count > 1)
            {
                ShowPrevious();

                var camera = ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(((CarrouselViewItem)_viewItem).CameraId);
                if (camera != null)
                {
                    Workroom.HotspotController.UpdateHotspotCamera(camera);
                }
            }
        }

        private void ToolBarItemCarouselPreviousProviderUpdate()
        {
            if (_toolBarItemCarouselPrevious != null)
            {
                if (_workroom.WorkSpaceController.IsLive && _workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Normal)
                {
                    _toolBarItemCarouselPrevious.State = VideoOS.RemoteClient.Application.Data.ToolbarItem.State.Enabled;
                }
                else
                {
                    _toolBarItemCarouselPrevious.State = VideoOS.RemoteClient.Application.Data.ToolbarItem.State.Hidden;
                }
            }
        }
        #endregion

        #region IToolBarItemSnapshotProvider
        public void SnapshotSetToolBarItem(ToolBarItemSnapshot toolBarItem)
        {
            // Kept for CreateSnapshot, which passes it to the camera content holder's snapshot
            // routine.
            _toolBarItemSnapshot = toolBarItem;
        }
        #endregion

        #region digital zoom

        public bool UseDigitalZoom
        {
            set
            {
                // Ignored. This is also set when PTZ or Panoramic Lens is enabled
            }

            get
            {
                // Decides by the camera in front: false for PTZ cameras under manual control and
                // for panoramic or Ipix cameras, true otherwise and when no camera is assigned.
                var camera = _imageViewerFront.CameraDevice;
                if (camera != null)
                {
                    // Camera supports PTZ
                    if ((camera.CameraAccess.PtzSecurity.ManualControl && camera.PtzSettings.PtzEnabled) || // on PTZ cameras, use PTZ by default (changed in 13.2 version to support playback in new version)
                        (camera.PanoramicLensSettings.PanoramicLensEnabled || camera.IpixSettings.IpixEnabled)) // on fisheye and Ipix cameras, use digital zoom by default (changed in 13.3 version, to support playback in new version)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        public bool UseGlobalDigitalZoomSetting
        {
            // Use digital zoom / ptz setting from options
            get 
            {
                // Panoramic and Ipix cameras always ignore the global option, while manually
                // controllable PTZ cameras ignore it only in live. Without a camera the global
                // setting applies.
                if (_imageViewerFront != null && _imageViewerFront.CameraDevice != null)
                {
                    // ignore digital zoom setting for PLUTO (tilt/pan/zoom) and IPIX cameras
                    if (_imageViewerFront.CameraDevice.IpixSettings.IpixEnabled || _imageViewerFront.CameraDevice.PanoramicLensSettings.PanoramicLensEnabled)
                    {
                        return false;
                    }
                    // also ignore it on cameras in live that support ManualControl and have PTZ enabled
                    if (_workroom.WorkSpaceController.IsLive && _imageViewerFront.CameraDevice.CameraAccess.PtzSecurity.ManualControl && _imageViewerFront.CameraDevice.PtzSettings.PtzEnabled)
                    {
                        return false;
                    }
                }
                return true;
            }
        }
        #endregion

        #region IToolBarItemSearchProvider

        public void SearchSetToolBarItem(ToolBarItemSearch toolBarItem)
        {
            _toolBarItemSearch = toolBarItem;
            _toolBarItemSearch.Action = ToolbarItemSearchProviderAction;
        }

        private void ToolBarItemSearchProviderUpdate()
        {
            // Search
            if (_toolBarItemSearch != null)
            {
                // The search item stays unchanged until the front viewer has a camera. From then
                // on, live resolves its state from the workroom and the front viewer's view item,
                // and any other mode hides it.
                if (_imageViewerFront?.CameraDevice != null)
                {
                    _toolBarItemSearch.State = _workroom.WorkSpaceController.IsLive
                        ? _toolBarItemSearch.ResolveItemState(_workroom, _imageViewerFront.ViewItem)
                        : VideoOS.RemoteClient.Application.Data.ToolbarItem.State.Hidden;
                }
            }
        }

        private void ToolbarItemSearchProviderAction()
        {
            // Passes DateTime.MaxValue to the item's search action.
            _toolBarItemSearch.SearchAction(DateTime.MaxValue);
        }

        #endregion

        #region IToolBarItemSendCameraToSmartWallProvider

        public void SendCameraToSmartWallSetToolBarItem(ToolBarItemSendCameraToSmartWall toolBarItem)
        {
            _toolBarItemSendCameraToSmartWall = toolBarItem;
        }

        public void SendCameraToSmartWallSubitemsRootShown()
        {
            // Builds the smart-wall submenu for this view item, with null as the first argument.
            _toolBarItemSendCameraToSmartWall.BuildSubItems(null, _viewItem);
        }
        
        #endregion
        #region IToolBarItemOpenSmartMap

        public void OpenSmartMapSetToolBarItem(ToolbarItemBase toolBarItem)
        {
            _toolBarItemOpenSmartMap = toolBarItem;
            // This item's action is added with +=, whereas the other items assign theirs.
            _toolBarItemOpenSmartMap.Action += ToolBarItemOpenSmartMapProviderAction;
        }
        private void ToolbarItemOpenSmartMapProviderUpdate()
        {
            if (_toolBarItemOpenSmartMap != null && _imageViewerFront != null)
            {
                // Enabled only when the front camera has a map position and the workspace is
                // normal and live; hidden otherwise.
                _toolBarItemOpenSmartMap.State = _imageViewerFront.CameraDevice != null && !_imageViewerFront.CameraDevice.GisPoint.IsPointEmpty && _workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Normal && _workroom.WorkSpaceController.IsLive
                    ? VideoOS.RemoteClient.Application.Data.ToolbarItem.State.Enabled
                    : VideoOS.RemoteClient.Application.Data.ToolbarItem.State.Hidden;
            }
        }
        
        private void ToolBarItemOpenSmartMapProviderAction()
        {
            // Opens the front camera's position on the smart map in a new tab, passing
            // "CarouselContentHolder" as the second argument.
            ActionsManager.Invoke(
                typeof(ShowDevicePositionOnSmartMapInNewTabAction),
                new object[] { _imageViewerFront.CameraDevice, "CarouselContentHolder" });
        }

        #endregion
        #region IRelatedToAudioDevices

        /// <summary>
        /// Reference to the microphones associated with this content holder - since audio can be listened to, there must a primary microphone associated with each.
        /// Use an empty collection if none available
        /// 
        /// Microphones are only linked to cameras in the same parent node. Thus, no consideration for sequence devices.
        /// </summary>
        public IReadOnlyCollection<Microphone> RelatedMicrophones => GetCameraRelatedMicrophones();

        /// <summary>
        /// Reference to the speakers associated with this content holder - since audio can be said, there must a primary speaker associated with each.
        /// Use an empty collection if none available
        /// 
        /// Speakers are only linked to cameras in the same parent node. Thus, no consideration for sequence devices.
        /// </summary>
        public IReadOnlyCollection<Speaker> RelatedSpeakers => GetCameraRelatedSpeakers();

        /// <summary>
        /// Reference to the microphones that are currently active with this content holder, since audio can be listened to, there must a primary microphone associated with each.
        /// Use an empty collection if none available
        /// </summary>
        public IReadOnlyCollection<Microphone> ActiveRelatedMicrophones => RelatedMicrophones;

        /// <summary>
        /// Reference to the speakers that are currently active with this content holder, since audio can be said, there must a primary speaker associated with each.
        /// Use an empty collection if none available
        /// </summary>
        public IReadOnlyCollection<Speaker> ActiveRelatedSpeakers => RelatedSpeakers;

        private IReadOnlyCollection<Microphone> GetCameraRelatedMicrophones()
        {
            // Takes the related microphones of the camera in front only, or an empty read-only
            // list when there is no viewer or camera. The list is rebuilt on every read, so it
            // changes after each swap.
            return _imageViewerFront?.CameraDevice?.RelatedDevices.OfType<Microphone>().ToList().AsReadOnly() ??
                   new List<Microphone>().AsReadOnly();
        }

        private IReadOnlyCollection<Speaker> GetCameraRelatedSpeakers()
        {
            // Same lookup as for microphones, filtered to speakers.
            return _imageViewerFront?.CameraDevice?.RelatedDevices.OfType<Speaker>().ToList().AsReadOnly() ?? new List<Speaker>().AsReadOnly();
        }

        #endregion

        #endregion
    }
}
