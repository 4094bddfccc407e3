/*
 * Hosts a WPF map control inside a workspace view item. It ties the view item, the workspace state
 * and a communication controller to several helper objects obtained from static Instance
 * properties, each of which is told about this control. The constructor must run first: it checks
 * its arguments, builds the named XAML elements, reads interval settings from client
 * configuration, starts the communication threads and registers message receivers. The
 * cross-thread channel flags are plain ints changed through Interlocked, and turning a channel on
 * at once asks for the next batch of changes. Navigation history, caches of visual elements and
 * the controls placed on the map are kept in fields shared by every method of the class.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Telemetry;
using VideoOS.EventServer.Communication.Configuration;
using VideoOS.EventServer.Communication.Configuration.Exceptions;
using VideoOS.Platform;
using VideoOS.Platform.Login;
using VideoOS.Platform.Messaging;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.AlarmList;
using VideoOS.RemoteClient.Application.ClientControl;
using VideoOS.RemoteClient.Application.ClientExport;
using VideoOS.RemoteClient.Application.Client_Control;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.DragDrop;
using VideoOS.RemoteClient.Application.IGallery;
using VideoOS.RemoteClient.Application.IGallery.Interfaces;
using VideoOS.RemoteClient.Application.IGallery.Model;
using VideoOS.RemoteClient.Application.Item;
using VideoOS.RemoteClient.Application.Item.Interfaces;
using VideoOS.RemoteClient.Application.ItemWpf;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Application.MenuManager;
using VideoOS.RemoteClient.Application.Properties;
using VideoOS.RemoteClient.Application.ServerCommands;
using VideoOS.RemoteClient.Application.Services;
using VideoOS.RemoteClient.Common;
using VideoOS.RemoteClient.Plugin.Map.AlarmManagement;
using VideoOS.RemoteClient.Plugin.Map.CachedMaps;
using VideoOS.RemoteClient.Plugin.Map.Communication;
using VideoOS.RemoteClient.Plugin.Map.Converters;
using VideoOS.RemoteClient.Plugin.Map.Live;
using VideoOS.EventServer.Communication.Map.Client;
using VideoOS.RemoteClient.Plugin.Map.Resources;
using VideoOS.RemoteClient.Plugin.Map.Resources.Strings;
using VideoOS.EventServer.Communication.Status.Client;
using VideoOS.RemoteClient.Plugin.Map.Windows;
using VideoOS.RemoteClient.Plugin.Map.Windows.Controls;
using VideoOS.RemoteClient.Plugin.Map.WPFObjects;
using VideoOS.RemoteClient.Plugin.Map.WPFObjects.Statistics;
using VideoOS.RemoteClient.Plugin.Map.WPFObjects.View_Items;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.UI.Common.WPF.Controls;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.RemoteClient.UI.Common.WPF.Services;
using VideoOS.RemoteClient.UI.Common.WPF.View.ViewItemIcon;
using VideoOS.Shared;
using VideoOS.UI.Common.Win32;
using VideoOS.Utilities;
using VideoOS.Utilities.Validation;
using CameraStatusColor=VideoOS.RemoteClient.Plugin.Map.WPFObjects.View_Items.CameraStatusColor;
using MapCommandToken = VideoOS.EventServer.Communication.Map.Client;
using WorkSpaceState = VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceState;

namespace VideoOS.RemoteClient.Plugin.Map
{
    /// <summary>
    /// Interaction logic for MapUserControl.xaml
    /// </summary>
    internal partial class MapUserControl : UserControl
    {
        /// <summary>
        /// Separate communication threads for the main channel, the service channel, the plug-in
        /// channel and status polling; the main thread also supplies the server version numbers
        /// read by the version properties below.
        /// </summary>
        private CommThread _commThread;
        private CommThread _serviceCommThread;
        private CommThread _plugInCommThread;
        private CommThreadStatus _statusCommThread;
        private CommunicationController _commController;
        private ConfigurationClient _evsCommunication;
        private MapContextMenus _mapContextMenus;
        private MapToolBox _mapToolBox;
        private ElementSelection _objectSelector;
        private HotZoneHandling _hotZoneHandler;
        private FontSelection _fontSelection;
        private ColorSelection _colorSelection;
        private MapOverview _mapOverview;
        private MapViewItem _mapViewItem;
        private StatusVisualizationTool _statusVisualizationTool;
        private StatusVisualizationController _statusVisualization;
        private IControllerManager _controllerManager;
        private IWorkroom _workroom;
        private ILogger _clientLogger;
        private string _guidMap;
        private Guid _guidMapServerID;
        private string _mapName;
        private string _mapStatusText;
        private bool _isNavigatingHome;
        private bool _isNavigatingForward;
        private bool _isNavigatingBackwards;
        private Guid _navigationHome;
        private Guid _navigationHomeServerID;
        private string _navigationHomeName;
        private DateTime _navigationHomeTimestamp;
        private bool _changingMap;
        private bool _loadingMap;
        private bool _hasServerDownMessageBeenShown;
        private bool _getPluginItemsFailed;
        private bool _getPluginsRetrieved;
        private bool _mousePressedStartedOutsideImage;
        private bool _shutdownInProgress;
        private bool _viewzoneHasLostKeyboardFocus;
        private Point _panMousePosition;
        private Image _mapImage;
        private bool _isMapInfoChanged;
        private bool _hasNotSavedWhenGoingFromLiveToSetup;
        /// <summary>
        /// Volatile, so a write on one thread is seen by reads on other threads without taking a
        /// lock.
        /// </summary>
        private volatile bool _serviceChannelMapCacheUpdating;
        /// <summary>
        /// These four flags are ints rather than bools so they can be changed with
        /// Interlocked.Exchange; 1 means on and 0 means off.
        /// </summary>
        private int _serviceChannelEnabled;
        private int _serviceChannelRunning;
        private int _plugInChannelEnabled;
        private int _plugInChannelRunning;
        private DateTime _latestVisualElementTimestamp;
        private DateTime _latestPlugInItemTimestamp;
        /// <summary>
        /// Timers for retrying after service or plug-in channel errors and for paced status
        /// requests; their intervals come from the current interval fields further down.
        /// </summary>
        private System.Timers.Timer _serviceCommErrorTimer;
        private System.Timers.Timer _plugInCommErrorTimer;
        private System.Timers.Timer _statusCommTimer;
        private MapObjectState[] _latestState;

        /// <summary>
        /// Layering of canvas children: the map image is at the bottom, view zones above it, then
        /// normal controls. Selected controls and points share level 3, and a hotzone being drawn
        /// sits on top at 4.
        /// </summary>
        private const int _mapZindex = 0;
        private const int _standardViewzoneZindex = 1;
        private const int _standardControlZindex = 2;
        private const int _selectedControlZindex = 3;
        private const int _pointZindex = 3;
        private const int _hotzoneDrawingZindex = 4;

        private bool _listeningToBlinkEvent;
        /// <summary>
        /// Built in the constructor with useUserOverride false, so the user's regional overrides
        /// cannot change how values are formatted or parsed with it.
        /// </summary>
        private CultureInfo _cultureInfoEnglish;
        private object _alarmSelectedReceiver;
        private object _hotspotSelectedReceiver;
        private object _hotspotHighlightReceiver;
        private WorkSpaceState _oldWorkSpaceState;

        public MapContentHolder ContentHolder { get; set; }

        /// <summary>
        /// To notify of map load
        /// </summary>
        internal event OnMapSetHandler OnMapSetEvent;
        private void FireOnMapSetEvent(System.Guid mapGuid, string mapName, System.DateTime mapTimestamp, System.Guid serverID)
        {
            // Events are raised only when a handler is attached; with no subscribers the call does
            // nothing.
            if (OnMapSetEvent != null) OnMapSetEvent(mapGuid, mapName, mapTimestamp, serverID);
        }

        /// <summary>
        /// To notify of a map rename event
        /// </summary>
        internal event OnMapRenamedHandler OnMapRenamedEvent;
        private void FireOnMapRenamedEvent()
        {
            if (OnMapRenamedEvent != null) OnMapRenamedEvent();
        }

        /// <summary>
        /// To notify that text is being entered into a field
        /// </summary>
        internal static event OnEnteringTextIntoFieldHandler OnEnteringTextIntoFieldEvent;


        /// <summary>
        /// Static, so it raises one event shared by every map control rather than an event of a
        /// single instance.
        /// </summary>
        private static void FireOnEnteringTextIntoFieldEvent()
        {
            if (OnEnteringTextIntoFieldEvent != null) OnEnteringTextIntoFieldEvent();
        }

        /// <summary>
        /// To notify that a SC ViewItem has been dragged entered, then dropped
        /// </summary>
        internal event OnDraggedViewItemDroppedHandler OnDraggedViewItemDroppedEvent;
        private void FireDraggedViewItemDroppedEvent(DraggedViewItem viewItem)
        {
            if (OnDraggedViewItemDroppedEvent != null) OnDraggedViewItemDroppedEvent(viewItem);
        }

        /// <summary>
        /// Determines if a SC ViewItem is dragged entered the MapViewItem
        /// </summary>
        internal OnDraggedViewItemEnteredHandler DraggedViewItemEnteredHandler = delegate { return false; };

        internal event OnSelectedHandler OnSelected;

        internal event OnSelectionChangedHandler OnSelectionChanged;

        /// <summary>
        /// To notify of a double click with the mouse
        /// </summary>	
        internal event OnDoubleClickMapHandler OnDoubleClickEvent;

        /// <summary>
        /// Descriptor for the updating dependency property of MapContentControl; WPF descriptors
        /// like this let code attach value-changed callbacks to a given control.
        /// </summary>
        private DependencyPropertyDescriptor _dpDescriptor =
            DependencyPropertyDescriptor.FromProperty(MapContentControl._isUpdating, typeof(MapContentControl));

        internal List<MapContentControl> SelectedControls { get { return _selectedControls; } }

        internal System.Guid NavigationHome
        {
            get { return _navigationHome; }
            set { _navigationHome = value; }
        }

        internal System.Guid NavigationHomeServerID
        {
            get { return _navigationHomeServerID; }
            set { _navigationHomeServerID = value; }
        }

        /// <summary>
        /// Name positioned directly under Canvas accounting for elements on the map with control width/height 40
        /// </summary>
        private readonly int _nameoffset = 40;

        /// <summary>
        /// Map Control width and height
        /// </summary>
        private double _controlWidthHeight = 40.0;

        /// <summary>
        /// Control size; it matches the 40-pixel name offset above, so names sit directly under a
        /// control of default size.
        /// </summary>
        private bool _dragContentType;

        internal int NameOffset
        {
            get { return _nameoffset; }
        }

        internal string MapName
        {
            get { return _mapName; }
            // Every assignment refreshes the title and raises the rename event, even when the new
            // name equals the old one.
            set
            {
                _mapName = value;
                UpdateMapTitleText();
                FireOnMapRenamedEvent();
            }
        }

        internal string MapStatusText
        {
            get { return _mapStatusText; }
            // Unlike MapName, a status change only refreshes the title text and raises no rename
            // event.
            set
            {
                _mapStatusText = value;
                UpdateMapTitleText();
            }
        }

        internal string MapGuid
        {
            get { return _guidMap; }
        }

        public Guid GuidMapServerID
        {
            get { return _guidMapServerID; }
        }

        internal MapViewItem MapViewItem
        {
            get { return _mapViewItem; }
            set { _mapViewItem = value; }
        }

        internal bool MapChanging
        {
            get { return _changingMap; }
            set { _changingMap = value; }
        }

        internal bool LoadingMap
        {
            get { return _loadingMap; }
            set { _loadingMap = value; }
        }

        internal string NavigationHomeName
        {
            get { return _navigationHomeName; }
            // The view item's copy is kept in step only when a view item is attached; with none,
            // only the local field changes.
            set
            {
                _navigationHomeName = value;
                if (_mapViewItem != null)
                {
                    _mapViewItem.NavigationHomeName = value;
                }
            }
        }

        internal DateTime NavigationHomeTimestamp
        {
            get { return _navigationHomeTimestamp; }
            set { _navigationHomeTimestamp = value; }
        }

        /// <summary>
        /// A dictionary containing hotzone commands that cannot be executed due to the map having not been loaded when the hotzone element was received
        /// keys = map element id
        /// values = hotzone element
        /// </summary>
        private Dictionary<int, HotzoneToUpdate> _hotzonesToUpdate = new Dictionary<int, HotzoneToUpdate>();


        private List<MapContentControl> _selectedResizeDotThumbControls = new List<MapContentControl>();
        internal List<MapContentControl> SelectedResizeDotThumbControls { get { return _selectedResizeDotThumbControls; } }

        /// <summary>
        /// Back and forward navigation history, held as map identifiers of the communication
        /// layer's TypeID.
        /// </summary>
        private List<MapCommandToken.TypeID> _navigationsBack = new List<TypeID>();
        private List<MapCommandToken.TypeID> _navigationsForward = new List<TypeID>();

        private bool _isAMapLoaded = true;

        private Guid _eventServerUnResponsiveId = Guid.Empty;
        private Guid _statusRetrievedWithNullId = Guid.Empty;
        private Guid _evsCommunicationFailedId = new Guid("118DBB16-295A-47C1-8627-53F34B8B0778");

        static internal bool IsEditingText
        {
            get { return _isEditingText; }
            set { _isEditingText = value; }
        }

        /// <summary>
        /// Static, so the flag is shared by all map controls. Setting it to true raises the
        /// text-entry event; setting it to false raises nothing.
        /// </summary>
        static internal bool IsEnteringTextIntoField
        {
            get { return _isEnteringTextIntoField; }
            set
            {
                _isEnteringTextIntoField = value;
                if (value)
                {
                    FireOnEnteringTextIntoFieldEvent();
                }
            }
        }

        private Dictionary<string, MapCommandToken.VisualElement> _hotZonesWithoutMap = new Dictionary<string, MapCommandToken.VisualElement>();

        /// <summary>
        /// Elements received for a request that cannot be applied yet, keyed by the integer request
        /// number.
        /// </summary>
        private Dictionary<int, MapCommandToken.VisualElement[]> _waitingElements = new Dictionary<int, MapCommandToken.VisualElement[]>();

        private Dictionary<string, string> _waitingElementNames = new Dictionary<string, string>();

        /// <summary>
        /// Controls currently placed on the canvas, keyed by a string element identifier; the cache
        /// below holds received element arrays under string keys.
        /// </summary>
        private Dictionary<string, MapContentControl> _controlsOnTheMap = new Dictionary<string, MapContentControl>();

        private Dictionary<string, MapCommandToken.VisualElement[]> _mapCache = new Dictionary<string, MapCommandToken.VisualElement[]>();

        private Dictionary<int, string> _requestCache = new Dictionary<int, string>();

        private List<IClosingStatusDetailsWindow> _closingStatusDetailsWindows = new List<IClosingStatusDetailsWindow>();

        private Dictionary<string, MapPlugInItem> _plugInItems = new Dictionary<string, MapPlugInItem>();

        private Dictionary<Guid, MapPlugIn> _plugInTypeDict = new Dictionary<Guid, MapPlugIn>();

        private bool _shouldCenterOnPoint = true;
        internal bool ShouldCenterOnPoint
        {
            get { return _shouldCenterOnPoint; }
            set { _shouldCenterOnPoint = value; }
        }

        private bool _shouldPerformPan = true;
        internal bool ShouldPerformPan
        {
            get { return _shouldPerformPan; }
            set { _shouldPerformPan = value; }
        }

        private bool _shouldResizeLockedCanvas = true;
        /// <summary>
        /// Locked canvas size and corner start at -1, a value no real width, height or position
        /// takes, while the saved points start at the origin.
        /// </summary>
        private double _lockedCanvasWidth = -1;
        private double _lockedCanvasHeight = -1;
        private Point _lockedCanvasCorner = new Point(-1, -1);
        private Point _newSizeSaved = new Point(0, 0);
        private Point _previousSaved = new Point(0, 0);
        private Dictionary<string, System.Windows.Shapes.Path> _fixedCameraPaths = new Dictionary<string, System.Windows.Shapes.Path>();
        /// <summary>
        /// Map-wide status starts as OK until status results arrive.
        /// </summary>
        private Guid _latestMapState = Constants.StatusStateOK;

        /// <summary>
        /// These values are in whole milliseconds
        /// </summary>
        private readonly int _defaultServiceCommInterval;
        private int _currentServiceCommInterval;

        private int _currentPlugInErrorInterval;
        /// <summary>
        /// The plug-in error retry interval starts at 1000 ms, while the plug-in change poll below
        /// uses a fixed 5000 ms.
        /// </summary>
        private int _defaultPlugInErrorInterval = 1000;

        private readonly int _defaultStatusCommInterval;
        /// <summary>
        /// Number of status polls between rereads of the alarm permission; computed once in the
        /// constructor.
        /// </summary>
        private readonly int _alarmPermissionReadStatusMultiplier;
        private int _alarmPermissionReadStatusCounter;
        private bool _showAlarmsPermission;
        private bool _configShowAlarmDelayIgnored;
        private int _currentStatusCommInterval;

        private const int _defaultPluginItemChangesCommInterval = 5000;
        /// <summary>
        /// Request numbers start at -1, a value a real request number is never compared against in
        /// the code here, and the guid of the map being loaded starts empty.
        /// </summary>
        private int _loadMapRequestId = -1;
        private Guid _loadMapGuid = Guid.Empty;
        private int _homeMapBeingUpdatedRequestID = -1;

        private List<System.Windows.Shapes.Rectangle> _searchRectangles = new List<System.Windows.Shapes.Rectangle>();

        private bool ServiceChannelEnabled
        {
            get { return Convert.ToBoolean(_serviceChannelEnabled); }
            // Convert.ToInt32 turns true into 1 and false into 0, and the exchange is atomic
            // across threads. Turning the channel on starts a fetch of visual element changes;
            // setting it to true again starts another fetch, while turning it off only stores 0.
            set
            {
                System.Threading.Interlocked.Exchange(ref _serviceChannelEnabled, Convert.ToInt32(value));
                if (_serviceChannelEnabled == 1)
                {
                    GetMapVisualElementChanges();
                }
            }
        }

        private bool PlugInChannelEnabled
        {
            get { return Convert.ToBoolean(_plugInChannelEnabled); }
            // Same pattern as the service channel: enabling stores 1 atomically and asks for
            // plug-in item changes right away.
            set
            {
                System.Threading.Interlocked.Exchange(ref _plugInChannelEnabled, Convert.ToInt32(value));
                if (_plugInChannelEnabled == 1)
                {
                    GetPlugInItemChanges();
                }
            }
        }

        private bool IsInColorMode
        {
            // True only in Setup state while the color tool is picking or filling; a missing color
            // selection gives false. The workroom is not null-checked here because the constructor
            // rejects a null workroom.
            get
            {
                return _workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup &&
                       _colorSelection != null &&
                       (_colorSelection.IsPickingColor || _colorSelection.IsFillingColor);
            }
        }

        internal IControllerManager ControllerManager
        {
            get { return _controllerManager; }
        }

        [NotNull]
        internal IWorkroom Workroom
        {
            get { return _workroom; }
        }

        internal CommunicationController CommController
        {
            get { return _commController; }
        }

        internal ConfigurationClient EvsCommunication
        {
            get { return _evsCommunication; }
        }

        internal ScaleTransform ZoomScaleTransform
        {
            get { return _zoomScaleTransform; }
        }

        internal bool IsDrawingHotzone
        {
            set
            {
                if (_hotZoneHandler != null)
                {
                    _hotZoneHandler.IsDrawing = value;
                }
            }
        }

        internal int StandardControlZindex
        {
            get { return _standardControlZindex; }
        }

        internal int SelectedControlZindex
        {
            get { return _selectedControlZindex; }
        }

        internal int EvsMajorVersion
        {
            // Returns -1 until a main communication thread exists, so callers can tell that no
            // server version is known yet.
            get
            {
                if (_commThread != null)
                {
                    return _commThread.EvsMajorVersion;
                }
                return -1;
            }
        }

        internal int EvsMinorVersion
        {
            get
            {
                if (_commThread != null)
                {
                    return _commThread.EvsMinorVersion;
                }
                return -1;
            }
        }

        internal bool IsAccessControlSupported
        {
            // Builds a Version from the server's major and minor numbers and compares it with 3.2;
            // for example 3.1 gives false, while 3.2 and 4.0 give true.
            get
            {
                Version evsVersion = new Version(_commThread.EvsMajorVersion, _commThread.EvsMinorVersion);
                Version requiredVersion = new Version(3, 2);
                return evsVersion >= requiredVersion;
            }
        }

        /// <summary>
        /// Backed by a dependency property so that XAML bindings and triggers react when the value
        /// changes.
        /// </summary>
        public bool EditAllowed
        {
            get { return (bool)GetValue(EditAllowedProperty); }
            set { SetValue(EditAllowedProperty, value); }
        }

        public bool IsSetupMode
        {
            get { return (bool)GetValue(IsSetupModeProperty); }
            set { SetValue(IsSetupModeProperty, value); }
        }

        public MapUserControl([NotNull] IWorkroom workroom, [NotNull] MapViewItem viewItem, string alarmManagementMessageRetrieverId, MapContentHolder mapContentHolder)
        {
            // Both arguments must be non-null; the content holder may be null, in which case
            // ContentHolder is left unassigned.
            workroom.NullCheck();
            viewItem.NullCheck();

            _workroom = workroom;
            _controllerManager = workroom.WindowManager.ControllerManager;
            if (mapContentHolder != null)
            {
                ContentHolder = mapContentHolder;
            }

            // Builds the named XAML elements; the buttons and border used further down exist only
            // after this call.
            InitializeComponent();

            // Exceptions left unhandled on this control's dispatcher are routed to this class's
            // handler.
            Dispatcher.UnhandledException += Dispatcher_UnhandledException;
            _clientLogger = Telemetry.ProcessLoggerFactoryInstance.CreateLogger(Constants.LogClientLogName);
            _cultureInfoEnglish = new CultureInfo("en-US", false);

            _mapViewItem = viewItem;
            _commController = new CommunicationController(_controllerManager);
            _mapViewItem.OnViewSettingChanged += MapViewItem_OnViewSettingChanged;

            _workroom.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEvent;
            _workroom.WorkSpaceController.WorkspaceStateChanging += WorkSpaceController_WorkspaceStateChanging;
            // Remembers the state at construction, so later state-change handlers have a previous
            // value to compare against.
            _oldWorkSpaceState = _workroom.WorkSpaceController.WorkSpaceState;
            IsSetupMode = _workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup;

            if (_controllerManager != null)
            {
                // Controller-dependent setup runs only when the workroom supplied a controller
                // manager; otherwise theming, these subscriptions and the edit permission check
                // are skipped.
                _controllerManager.ThemeController.AddWpfControl(this, false);
                _controllerManager.ApplicationController.SystemInformationChangedEvent += ApplicationController_SystemInformationChangedEvent;
                _controllerManager.ApplicationController.ManualRecordingManager.ManualRecordingStatesChanged += ManualRecordingManager_ManualRecordingStatesChanged;
                HideMouseCursor.Instance.MouseVisibilityChanged += MouseVisibilityChanged;

                // Editing defaults to allowed and is turned off only when the EditMaps option
                // exists and holds an OptionAvailable value other than Available.
                bool editAllowed = true;
                EnumOption editMapsOption = _controllerManager.ApplicationController.OptionManager.GetOption(OptionId.EditMaps) as EnumOption;
                if (editMapsOption != null && editMapsOption.Value is OptionAvailable)
                {
                    editAllowed = (OptionAvailable)editMapsOption.Value == OptionAvailable.Available;
                }
                EditAllowed = editAllowed;
            }

            // Poll and status intervals come from client configuration and start as both the
            // default and the current interval.
            _defaultServiceCommInterval = ClientApplicationConfiguration.MapTimeoutInGetVisualElementChanges;
            _currentServiceCommInterval = _defaultServiceCommInterval;
            _defaultStatusCommInterval = ClientApplicationConfiguration.StatusRequestInterval;
            _currentStatusCommInterval = _defaultStatusCommInterval;
            _configShowAlarmDelayIgnored = ClientApplicationConfiguration.ConfigShowAlarmDelayIgnored;

            // A non-positive configured status interval falls back to 3000 ms, which also keeps
            // the division below from dividing by zero.
            int statusInterval = _defaultStatusCommInterval > 0 ? _defaultStatusCommInterval : 3000;
            // Polls per minute: with 3000 ms the multiplier is 60000 / 3000 = 20. With an interval
            // above 60000 ms the integer division gives 0, and Math.Max raises it to 1.
            _alarmPermissionReadStatusMultiplier = Math.Max(1, 60000 / statusInterval);
            // The counter starts at the full multiplier value.
            _alarmPermissionReadStatusCounter = _alarmPermissionReadStatusMultiplier;

            StartUpCommThreads(Guid.Empty);
            // The handler is attached after the threads start, so a server change raised during
            // startup does not reach it.
            _commController.MapServerChangedEvent += CommunicationController_MapServerChangedEvent;

            _mapContextMenus = new MapContextMenus(this, _workroom, alarmManagementMessageRetrieverId);

            // Each helper is fetched from its static Instance property and given this control, and
            // where needed the controller manager or communication controller, before it is used.
            _objectSelector = ElementSelection.Instance;
            _objectSelector.RegisterMapUserControl(this);
            _objectSelector.SetControllerManager(_controllerManager);

            _fontSelection = FontSelection.Instance;
            _fontSelection.OnFontChanged += fontSelection_OnFontChanged;

            _colorSelection = ColorSelection.Instance;

            _mapToolBox = MapToolBox.Instance;
            _mapToolBox.SetSelectors(_objectSelector, _fontSelection, _colorSelection);

            _statusVisualization = StatusVisualizationController.Instance;
            _statusVisualization.SetCommunicationController(_commController);
            _statusVisualization.RegisterMapUserControl(this);

            _statusVisualizationTool = StatusVisualizationTool.Instance;

            _mapOverview = MapOverview.Instance;
            _mapOverview.SetCommunicationController(_commController);
            _mapOverview.RegisterMapUserControl(this);

            // PreviewMouseDown is a tunneling event, so this control sees every mouse press before
            // any child element on the map can handle it.
            PreviewMouseDown += mapUserControl_PreviewMouseDown;

            _buttonBack.ToolTip = MapResources.Map_TitleBarBack;
            _buttonForward.ToolTip = MapResources.Map_TitleBarForward;
            _buttonHome.ToolTip = MapResources.Map_TitleBarHome;
            _buttonMapOverview.ToolTip = MapResources.Toolbox_TooltipMapOverview;
            _buttonCreateFloatingWindow.ToolTip = MapResources.Toolbox_TooltipCreateFloatingView;

            Windows.WindowManager windowManager = Windows.WindowManager.Instance;
            windowManager.RegisterMapUserControl(this);
            windowManager.AssignControllerManagerAndTitleBar(_borderNavigation);

            Guid windowId = _workroom.WindowManager.WindowId;
            // The alarm filter appends this window's id, so only alarm selections addressed to
            // this window arrive. The hotspot filters have no window part, so every map control
            // that registers them receives them. The returned registration objects are kept in
            // fields.
            _alarmSelectedReceiver = EnvironmentManager.Instance.RegisterReceiver(
                new MessageReceiver(AlarmSelectedReceiver),
                new MessageIdFilter("AlarmList.ObjectSelected.Map" + windowId.ToString()));
            _hotspotSelectedReceiver = EnvironmentManager.Instance.RegisterReceiver(
                new MessageReceiver(HotspotSelectedReceiver),
                new MessageIdFilter("Map.SelectForHotspot"));
            _hotspotHighlightReceiver = EnvironmentManager.Instance.RegisterReceiver(
                new MessageReceiver(HotspotHighlightReceiver),
                new MessageIdFilter("Map.HighlightForHotspot"));

            UpdateCreateFloatingWindowButton();
        }

        private void ManualRecordingManager_ManualRecordingStatesChanged(object sender, ManualRecordingStatesChangedEventArgs e)
        {
            // The event can arrive off the UI thread, so the work is queued to the dispatcher. By
            // the time it runs the workroom may already be disposed, which is checked before the
            // menus are touched.
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                                    new Action(() =>
                                    {
                                        if(!_workroom.IsDisposed)
                                        {
                                            if (_mapContextMenus != null)
                                            _mapContextMenus.ManualRecordingStatesChanged(e.ManualRecordingStates);
                                        }
                                    }));
        }

        private void ApplicationController_SystemInformationChangedEvent(object sender, EventArgs e)
        {
            // A change in system information refreshes the element selector.
            _objectSelector.UpdateElementSelector();
        }

        private void WorkSpaceController_WorkspaceStateChanging(object sender, WorkSpaceStateChangingEventArgs e)
        {
            // Only a Setup to Normal change made while the workspace is in playback clears the
            // flag; any other transition leaves it as it was.
            if (e.OldWorkSpaceState == WorkSpaceState.Setup &&
                e.NewWorkSpaceState == WorkSpaceState.Normal &&
                Workroom.WorkSpaceController.IsPlayback)
            {
                //save this flag to prevent locked cavas to zoom in on playback mode
                _shouldResizeLockedCanvas = false;
            }
        }
    }
}
