/*
 * Hosts one map object on a WPF map: the object's VisualElement sits in Tag, and the control draws
 * its status outline, disabled-alarm icon and hover behaviour, and opens floating preview and
 * status-details windows. SetStatus caches the latest MapObjectState, refreshes any open disable
 * or suppress management window, and then either paints the state once or subscribes to the blink
 * event of the shared StatusVisualizationController. The blink handler works out the "off" phase
 * and repaints on the control's Dispatcher. Hotzones have a Path as Content and are painted on
 * that shape directly; other objects get the DisplayStroke, DisplayStrokeThickness and
 * DisplayStrokeDashArray dependency properties and StatusShow set instead. The constructor
 * attaches theme, dependency-property and mouse handlers, and Shutdown detaches them and drops
 * references, so Shutdown must run before the control is discarded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.Theme;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.EventServer.Communication.Status.Client;
using VideoOS.RemoteClient.Plugin.Map.Util;
using VideoOS.RemoteClient.Plugin.Map.Windows;
using VideoOS.UI.Common.WPF.DisableAlarm;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.SuppressStatus;

using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using VideoOS.Platform;
using VideoOS.EventServer.Communication.Map.Client;

using ContentControl = System.Windows.Controls.ContentControl;

namespace VideoOS.RemoteClient.Plugin.Map.WPFObjects
{

    public class MapContentControl : ContentControl
    {
        /// <summary>
        /// Backing store for IsUpdating, registered under the name "IsUpdating" with a default of
        /// false; the CLR wrapper further down reads and writes it.
        /// </summary>
        public static readonly DependencyProperty _isUpdating = DependencyProperty.Register("IsUpdating",
                                typeof(bool), typeof(MapContentControl), new PropertyMetadata(false));

        /// <summary>
        /// Internal use
        /// </summary>
        public static readonly DependencyProperty _statusShow = DependencyProperty.Register("StatusShow",
                                typeof(bool), typeof(MapContentControl), new PropertyMetadata(false));

        /// <summary>
        /// Internal use
        /// </summary>
        public static readonly DependencyProperty _statusVisible = DependencyProperty.Register("StatusVisible",
                                typeof(bool), typeof(MapContentControl), new PropertyMetadata(false));

        /// <summary>
        /// Internal use
        /// </summary>
        public static readonly DependencyProperty _displayStroke = DependencyProperty.Register("DisplayStroke",
                                typeof(Brush), typeof(MapContentControl), new PropertyMetadata(Constants.StatusStrokeOK));

        /// <summary>
        /// Internal use
        /// </summary>
        public static readonly DependencyProperty _displayStrokeThickness = DependencyProperty.Register("DisplayStrokeThickness",
                                typeof(int), typeof(MapContentControl), new PropertyMetadata(Constants.StatusStrokeThicknessOK));

        /// <summary>
        /// Internal use
        /// </summary>
        public static readonly DependencyProperty _displayStrokeDashArray = DependencyProperty.Register("DisplayStrokeDashArray",
                                typeof(DoubleCollection), typeof(MapContentControl), new PropertyMetadata(Constants.StatusStrokeDashesOK));

        /// <summary>
        /// Internal use
        /// </summary>
        public static readonly DependencyProperty _isLiveOrPlaybackMode = DependencyProperty.Register("IsLiveOrPlaybackMode",
                                typeof(bool), typeof(MapContentControl), new PropertyMetadata(false));

        /// <summary>
        /// The registered default is false, but the constructor sets it to true, so every instance
        /// begins with the view zone enabled.
        /// </summary>
        private static readonly DependencyProperty _showViewZone = DependencyProperty.Register("ShowViewZone",
                                typeof(bool), typeof(MapContentControl), new PropertyMetadata(false));

        /// <summary>
        /// Set by SetStatus: true only when the disable state has a non-null, non-empty Items
        /// array.
        /// </summary>
        private static readonly DependencyProperty ShowDisabledAlarmsIconProperty = DependencyProperty.Register(
            "ShowDisabledAlarmsIcon", typeof(bool), typeof(MapContentControl), new PropertyMetadata(default(bool)));
        /// <summary>
        /// Filled by SelectDisableAlarmIcon on Loaded and again on every theme change, so the icon
        /// follows both the object's icon size and the active theme.
        /// </summary>
        internal static readonly DependencyProperty DisableAlarmsIconProperty = DependencyProperty.Register(
            "DisableAlarmsIcon", typeof(ImageSource), typeof(MapContentControl), new PropertyMetadata(null));

        public delegate void SetStateDelegate(MapObjectState state);

        /// <summary>
        /// Resolved in the Loaded handler through Constants.GetMapUserControl only when a Template
        /// exists; until then it is null, which is why the hover handlers and SetStatus test it
        /// before use.
        /// </summary>
        private MapUserControl _mapUserControl;

        /// <summary>
        /// Created lazily by FloatingPreviewController, and only for camera and PTZ camera objects;
        /// Shutdown disposes it.
        /// </summary>
        private FloatingWindowController _floatingPreviewController;
        /// <summary>
        /// Created lazily by FloatingStatusDetailsController once a parent map control and a
        /// non-empty ID are available.
        /// </summary>
        private FloatingWindowController _floatingStatusDetailsController;

        private ControlTemplate _moveThumbTemplate;
        /// <summary>
        /// Last state Guid received by SetStatus, starting at OK; the blink handler and the
        /// status-visibility handler repaint from it.
        /// </summary>
        private Guid _state = Constants.StatusStateOK;
        /// <summary>
        /// Last alarm state from SetStatus; SetStatus swaps a null for an empty AlarmObjectState so
        /// the NewAlarms checks later on can read it.
        /// </summary>
        private AlarmObjectState _alarmObjectState;
        private DisableObjectState _disableObjectState;
        /// <summary>
        /// Last suppression state from SetStatus; a null is swapped for an instance with an empty
        /// Items array, which counts as "no suppressions" in the display logic.
        /// </summary>
        private SuppressStatusObjectState _suppressObjectState;

        /// <summary>
        /// Assigned from outside while the suppress management window is open; SetStatus pushes
        /// fresh lists into it and clears the reference once the list is empty or the window is
        /// hidden.
        /// </summary>
        private SuppressStatusWindow _suppressManageWindow;

        /// <summary>
        /// Assigned from outside while the disable management window is open; SetStatus treats it
        /// the same way as the suppress window.
        /// </summary>
        private DisableWindow _disableManageWindow;

        /// <summary>
        /// Hotzone fill used whenever no status colour fills the shape; ReadHotzoneFillColor
        /// reloads it from DisplayXML each time SetDisplayHotzone runs.
        /// </summary>
        private Brush _statusFillOk;
        /// <summary>
        /// When set before loading, the Loaded handler selects this control and puts it straight
        /// into text edit mode.
        /// </summary>
        private bool _editModeOnLoad;
        /// <summary>
        /// Marks a newly placed object; the Loaded handler runs one zero-offset drag, writes
        /// "false" back into DisplayXML and then clears this flag.
        /// </summary>
        private bool _relocate;

        /// <summary>
        /// Shared singleton that supplies the status brushes, thicknesses, dash patterns and blink
        /// intervals; Shutdown sets it to null.
        /// </summary>
        private StatusVisualizationController _statusVisualization;
        /// <summary>
        /// Guards the blink subscription so the handler is added at most once and removed only if
        /// it was added.
        /// </summary>
        private bool _listeningToBlinkEvent;

        /// <summary>
        /// Raw hover setting; ShowOnHover only reports it while IsLiveOrPlaybackMode is true.
        /// </summary>
        private bool _showViewZoneOnHover;

        /// <summary>
        /// Needs a workroom because ControllerManager and both floating window controllers are
        /// reached through Workroom.WindowManager.
        /// </summary>
        internal MapContentControl([NotNull] IWorkroom workroom)
        {
            Workroom = workroom ?? throw new ArgumentNullException(nameof(workroom));

            // Overrides the registered default of false.
            ShowViewZone = true;
            Loaded += MapContentControl_Loaded;
            // The theme controller keeps a reference to this control through this handler until
            // Shutdown removes it.
            ControllerManager.ThemeController.ThemeChangedEvent += ThemeController_ThemeChangedEvent;
            // AddValueChanged keeps a reference to this control until the matching
            // RemoveValueChanged call in Shutdown.
            var isLiveModeChangedEvent = DependencyPropertyDescriptor.FromProperty(_isLiveOrPlaybackMode,
                                                                           typeof(MapContentControl));
            if (isLiveModeChangedEvent != null)
            {
                isLiveModeChangedEvent.AddValueChanged(this, MapContentControl_IsLiveOrPlaybackModeChanged);
            }

            var stsVisibleChangedEvent = DependencyPropertyDescriptor.FromProperty(_statusVisible, typeof(MapContentControl));
            if (stsVisibleChangedEvent != null)
            {
                stsVisibleChangedEvent.AddValueChanged(this, MapContentControl_StatusVisibleChanged);
            }

            // Blink subscription happens later in SetStatus, and only when at least one blink
            // interval is non-zero.
            _statusVisualization = StatusVisualizationController.Instance;
            MouseEnter += MapContentControl_MouseEnter;
            MouseLeave += MapContentControl_MouseLeave;
            MouseMove += MapContentControl_MouseMove;
            // Fixed automation id, so every map object on a map carries the same id.
            SetValue(AutomationProperties.AutomationIdProperty, "_mapContentControl");
        }

        internal bool EditModeOnLoad
        {
            get { return _editModeOnLoad; }
            set { _editModeOnLoad = value; }
        }

        internal bool Relocate
        {
            get { return _relocate; }
            set { _relocate = value; }
        }

        /// <summary>
        /// Read-only from outside; only SetStatus changes the underlying field.
        /// </summary>
        internal Guid State
        {
            get { return _state; }
        }

        internal DisableObjectState DisableObjectState
        {
            get { return _disableObjectState; }
        }

        internal SuppressStatusObjectState SuppressObjectState
        {
            get { return _suppressObjectState; }
        }

        /// <summary>
        /// SetDisplay sets this to true for error, warning, disabled, suppressed or alarmed objects
        /// and to false otherwise, including the Unknown state.
        /// </summary>
        internal bool StatusShow
        {
            get { return (bool)GetValue(_statusShow); }
            set { SetValue(_statusShow, value); }
        }

        /// <summary>
        /// Changing this repaints hotzones through MapContentControl_StatusVisibleChanged; other
        /// object types ignore the change.
        /// </summary>
        internal bool StatusVisible
        {
            get { return (bool)GetValue(_statusVisible); }
            set { SetValue(_statusVisible, value); }
        }

        private Brush DisplayStroke
        {
            get { return (Brush)GetValue(_displayStroke); }
            set { SetValue(_displayStroke, value); }
        }

        private int DisplayStrokeThickness
        {
            get { return (int)GetValue(_displayStrokeThickness); }
            set { SetValue(_displayStrokeThickness, value); }
        }

        private DoubleCollection DisplayStrokeDashArray
        {
            get { return (DoubleCollection)GetValue(_displayStrokeDashArray); }
            set { SetValue(_displayStrokeDashArray, value); }
        }

        internal ControlTemplate MoveThumbTemplate
        {
            get { return _moveThumbTemplate; }
            set { _moveThumbTemplate = value; }
        }

        internal bool IsLiveOrPlaybackMode
        {
            get { return (bool)GetValue(_isLiveOrPlaybackMode); }
            set { SetValue(_isLiveOrPlaybackMode, value); }
        }

        internal bool ShowDisabledAlarmsIcon
        {
            get { return (bool)GetValue(ShowDisabledAlarmsIconProperty); }
            set { SetValue(ShowDisabledAlarmsIconProperty, value); }
        }

        internal ImageSource DisableAlarmsIcon
        {
            get { return (ImageSource)GetValue(DisableAlarmsIconProperty); }
            set { SetValue(DisableAlarmsIconProperty, value); }
        }

        /// <summary>
        /// Used to indicate to Editor that a change is being made - should block refreshes from coming from non-selected sources
        /// </summary>
        public bool IsUpdating
        {
            get { return (bool)GetValue(_isUpdating); }
            set { SetValue(_isUpdating, value); }
        }

        /// <summary>
        /// Lazily builds the preview controller from the object's ID parsed as a Guid; it stays
        /// null for non-camera objects or when Tag is not a VisualElement, and new Guid throws
        /// FormatException if the ID string is not in GUID format.
        /// </summary>
        internal FloatingWindowController FloatingPreviewController
        {
            get
            {
                if (_floatingPreviewController == null)
                {
                    if (Tag is VisualElement ve)
                    {
                        if (ve.ID.Type.ToString().Equals(Constants.objectTypeCamera) ||
                            ve.ID.Type.ToString().Equals(Constants.objectTypePTZCamera))
                        {
                            var cameraFQID = new Guid(ve.ID.ID);
                            _floatingPreviewController = new PreviewFloatingWindowController(Workroom.WindowManager, cameraFQID);
                        }
                    }
                }

                return _floatingPreviewController;
            }
            set { _floatingPreviewController = value; }
        }

        /// <summary>
        /// Lazily built; if the parent map control cannot be found yet or the ID is empty it
        /// returns null, and the next access tries again.
        /// </summary>
        internal FloatingWindowController FloatingStatusDetailsController
        {
            get
            {
                if (_floatingStatusDetailsController == null)
                {
                    if (Tag is VisualElement ve)
                    {
                        var parentControl = Constants.GetMapUserControl(this);
                        if (parentControl != null)
                        {
                            var ID = ve.ID.ID;
                            var Type = ve.ID.Type;
                            // A missing name becomes an empty string before it is passed to the
                            // window controller.
                            var Name = ve.Name ?? "";
                            if (!string.IsNullOrEmpty(ID))
                            {
                                _floatingStatusDetailsController = new FloatingStatusDetailsWindowController(Workroom.WindowManager, ID, Type, Name, parentControl);
                            }
                        }
                    }
                }

                return _floatingStatusDetailsController;
            }
            set { _floatingStatusDetailsController = value; }
        }

        public bool ShowViewZone
        {
            get { return (bool)GetValue(_showViewZone); }
            set { SetValue(_showViewZone, value); }
        }

        /// <summary>
        /// For example, with the hover flag true but the map in edit mode this returns false, so
        /// the object stays in the "Show" visual state.
        /// </summary>
        internal bool ShowOnHover
        {
            get { return _showViewZoneOnHover && IsLiveOrPlaybackMode; }
            set
            {
                _showViewZoneOnHover = value;
                // Reapplies the Show/Hide visual state at once, so changing the flag takes effect
                // without waiting for a mode change.
                InitializeShowOnHover();
            }
        }

        public IControllerManager ControllerManager => Workroom.WindowManager.ControllerManager;

        public IWorkroom Workroom { get; }
        
        internal SuppressStatusWindow SuppressManageWindow
        {
            get { return _suppressManageWindow; }
            set { _suppressManageWindow = value; }
        }

        internal DisableWindow DisableManageWindow
        {
            get { return _disableManageWindow; }
            set { _disableManageWindow = value; }
        }



        /// <summary>
        /// For PTZ presets in hover mode, leaving the object calls HideRelatedControls with true
        /// for the controls that share its RelationID.
        /// </summary>
        private void MapContentControl_MouseLeave(object sender, MouseEventArgs e)
        {
            if (this.Tag is VisualElement ve)
            {
                if (ve.ID != null)
                {
                    var idType = ve.ID.Type.ToString();
                    if (idType.Equals(Constants.objectTypePTZPreset) && ShowOnHover)
                    {
                        if (_mapUserControl != null)
                        {
                            _mapUserControl.HideRelatedControls(ve.RelationID.ID.ToString(), true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The counterpart of MouseLeave: it calls HideRelatedControls with false for the same
        /// RelationID.
        /// </summary>
        private void MapContentControl_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (this.Tag is VisualElement ve)
            {
                if (ve.ID != null)
                {
                    var idType = ve.ID.Type.ToString();
                    if (idType.Equals(Constants.objectTypePTZPreset) && ShowOnHover)
                    {
                        if (_mapUserControl != null)
                        {
                            _mapUserControl.HideRelatedControls(ve.RelationID.ID.ToString(), false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Repeats the MouseEnter call on every move, so related controls hidden elsewhere while
        /// the pointer stays over the preset are brought back.
        /// </summary>
        private void MapContentControl_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (this.Tag is VisualElement ve)
            {
                if (ve.ID != null)
                {
                    var idType = ve.ID.Type.ToString();
                    if (idType.Equals(Constants.objectTypePTZPreset) && ShowOnHover)
                    {
                        if (_mapUserControl != null)
                        {
                            _mapUserControl.HideRelatedControls(ve.RelationID.ID.ToString(), false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs each time the control is loaded; the relocate and edit-mode steps need the
        /// template's "Mover" thumb and the parent map control.
        /// </summary>
        private void MapContentControl_Loaded(object sender, RoutedEventArgs e)
        {
            var ve = this.Tag as VisualElement;

            //get the associated map.
            if (Template != null)
            {
                _mapUserControl = Constants.GetMapUserControl(this);

                var mover = Template.FindName("Mover", this) as MoveThumb;
                // A custom thumb template, when one was supplied, replaces the template's default
                // before any drag is simulated.
                if (mover != null && _moveThumbTemplate != null)
                {
                    mover.Template = _moveThumbTemplate;
                }

                //if this is a new object - we need to emulate a resize to get around a silverlight bug - will reset to false

                if (mover != null && _relocate)
                {
                    // The three zero-offset events put the thumb through a full start, delta and
                    // complete cycle without moving the object.
                    mover.RaiseEvent(new DragStartedEventArgs(0, 0));
                    mover.RaiseEvent(new DragDeltaEventArgs(0, 0));
                    mover.RaiseEvent(new DragCompletedEventArgs(0, 0, false));

                    if (ve != null)
                    {
                        var vectorStrings = new List<KeyValuePair<string, string>>();
                        // Writing "false" into DisplayXML keeps the next load of this element from
                        // repeating the relocation.
                        vectorStrings.Add(new KeyValuePair<string, string>(Constants.ControlRelocateXMLElementName, "false"));//Reset value to false.
                        ve.DisplayXML = XMLHandling.GenerateDisplayXML(ve.DisplayXML, vectorStrings);
                    }
                }

                // Selecting, registering with the map's selection and raising to the selected
                // z-index all happen before text editing starts.
                if (mover != null && _editModeOnLoad)
                {
                    Selector.SetIsSelected(this, true);
                    _mapUserControl.AddSelectedObject(this);
                    Panel.SetZIndex(this, _mapUserControl.SelectedControlZindex);

                    //go into text edit mode
                    mover.textbox_Edit(this);
                }
            }

            // The disabled-alarm icon is chosen only for objects that are not maps, text, hotzones
            // or PTZ presets, and only when a parent map control is found.
            if (ve != null)
            {
                if (ve.ID != null)
                {
                    if (!ve.ID.Type.ToString().Equals(Constants.objectTypeMap))
                    {
                        if (!ve.ID.Type.ToString().Equals(Constants.objectTypeText))
                        {
                            var mapUserControl = Constants.GetMapUserControl(this);
                            if (mapUserControl != null)
                            {
                                if (!ve.ID.Type.ToString().Equals(Constants.objectTypeHotzone))
                                {
                                    if (!ve.ID.Type.ToString().Equals(Constants.objectTypePTZPreset) )
                                    {
                                        SelectDisableAlarmIcon(ve, mapUserControl);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Applies the hover visual state once the template is in place.
            InitializeShowOnHover();

            if (_relocate)
            {
                // The flag is cleared before UndoAndUpdateObject runs, so this step happens at
                // most once per relocation.
                _relocate = false;
                _mapUserControl.UndoAndUpdateObject(this);
            }
        }

        /// <summary>
        /// Larger size indices map to smaller icons: above 3 gives 16x16, 2 or 3 gives 32x32, and
        /// 0, 1 or anything lower gives 48x48. With no map control the index stays 0, so the 48x48
        /// image is used. A missing resource, or one that is not a BitmapImage, leaves the icon
        /// null.
        /// </summary>
        private void SelectDisableAlarmIcon(VisualElement ve, MapUserControl mapUserControl)
        {
            int iconSizeIndex = 0;
            if (mapUserControl != null)
            {
                iconSizeIndex = DisplayXmlUtil.GetIconSizeIndexFromDisplayXml(ve);
            }
            if (iconSizeIndex > 3)
            {
                DisableAlarmsIcon = TryFindResource("ImgDisableAlarms16x16") as System.Windows.Media.Imaging.BitmapImage;
            }
            else if (iconSizeIndex == 3 || iconSizeIndex == 2)
            {
                DisableAlarmsIcon = TryFindResource("ImgDisableAlarms32x32") as System.Windows.Media.Imaging.BitmapImage;
            }
            else
            {
                DisableAlarmsIcon = TryFindResource("ImgDisableAlarms48x48") as System.Windows.Media.Imaging.BitmapImage;
            }
        }

        /// <summary>
        /// An empty DisplayXML or a missing fill element both fall back to
        /// Constants.StatusStrokeHotZoneOK; otherwise the serialized brush is loaded through
        /// ColorSelection.
        /// </summary>
        private void ReadHotzoneFillColor(VisualElement ve)
        {
            if (ve != null && !string.IsNullOrEmpty(ve.DisplayXML))
            {
                var fillSerialized = XMLHandling.ReadSingleXMLElement(ve.DisplayXML, Constants.HotzoneFillXMLElementName);
                if (!string.IsNullOrEmpty(fillSerialized))
                {
                    _statusFillOk = ColorSelection.LoadBrush(fillSerialized);
                }
                else
                {
                    _statusFillOk = Constants.StatusStrokeHotZoneOK;
                }
            }
            else
            {
                _statusFillOk = Constants.StatusStrokeHotZoneOK;
            }
        }

        #region isLiveModeChanged

        /// <summary>
        /// Non-map objects get the hover cursor in live/playback mode, but only once a parent map
        /// control is found; back in edit mode they get the hand cursor. Map objects keep their
        /// cursor in both modes.
        /// </summary>
        private void MapContentControl_IsLiveOrPlaybackModeChanged(object sender, EventArgs e)
        {
            //called when map is switching from live/setup mode to playback
            if (IsLiveOrPlaybackMode)
            {
                var parentControl = Constants.GetMapUserControl(this);
                if (parentControl != null && Tag is VisualElement ve && ve.ID != null)
                {
                    if (!Constants.objectTypeMap.Equals(ve.ID.Type.ToString()))
                    {
                        Cursor = Constants.ObjectHoverCursor();
                    }
                }
            }
            else
            {
                //called when switching back to edit
                if (Tag is VisualElement tag && tag.ID != null)
                {
                    if (!Constants.objectTypeMap.Equals(tag.ID.Type.ToString()))
                    {
                        Cursor = Constants.LoadCursor("Hand pointing.cur");
                    }
                }
            }
        }

        /// <summary>
        /// Only hotzones react. Hiding status repaints with OK for both state and display state but
        /// keeps the alarm state, so a hotzone with new alarms still gets the alarm fill.
        /// </summary>
        private void MapContentControl_StatusVisibleChanged(object sender, EventArgs e)
        {
            var ve = Tag as VisualElement;
            if (ve != null && ve.ID != null)
            {
                if (Tag is VisualElement tag)
                {
                    if (Constants.objectTypeHotzone.Equals(tag.ID.Type.ToString()))
                    {
                        if (StatusVisible)
                        {
                            SetDisplayHotzone(_state, _state, _alarmObjectState);
                        }
                        else
                        {
                            SetDisplayHotzone(Constants.StatusStateOK, Constants.StatusStateOK, _alarmObjectState);
                        }
                    }
                }
            }
        }

        #endregion

        #region ShowOnHover

        /// <summary>
        /// Hide is applied only when hover mode is on and the map is in live/playback mode; every
        /// other case goes to "Show".
        /// </summary>
        private void InitializeShowOnHover()
        {
            if (ShowOnHover)
            {
                SetVisualState(true);
            }
            else
            {
                SetVisualState(false);
            }
        }

        /// <summary>
        /// GoToState without transitions switches at once; it does nothing unless the template
        /// defines "Hide" and "Show" states.
        /// </summary>
        private void SetVisualState(bool hide)
        {
            if (hide)
            {
                VisualStateManager.GoToState(this, "Hide", false);
            }
            else
            {
                VisualStateManager.GoToState(this, "Show", false);
            }
        }

        /// <summary>
        /// Lets the map toggle this object only while hover mode is active; otherwise the call is
        /// ignored and the object stays shown.
        /// </summary>
        internal void Hide(bool hide)
        {
            if (ShowOnHover)
            {
                SetVisualState(hide);
            }
        }
        #endregion

        /// <summary>
        /// Reverses every subscription made in the constructor and SetStatus, shuts down the
        /// template's thumbs, then drops the template and cached references so the control can be
        /// collected.
        /// </summary>
        internal void Shutdown()
        {
            Loaded -= MapContentControl_Loaded;
            MouseEnter -= MapContentControl_MouseEnter;
            MouseLeave -= MapContentControl_MouseLeave;
            MouseMove -= MapContentControl_MouseMove;
            ControllerManager.ThemeController.ThemeChangedEvent -= ThemeController_ThemeChangedEvent;
            var isLiveModeChangedEvent = DependencyPropertyDescriptor.FromProperty(_isLiveOrPlaybackMode, typeof(MapContentControl));
            if (isLiveModeChangedEvent != null)
            {
                isLiveModeChangedEvent.RemoveValueChanged(this, MapContentControl_IsLiveOrPlaybackModeChanged);
            }

            var stsVisibleChangedEvent = DependencyPropertyDescriptor.FromProperty(_statusVisible, typeof(MapContentControl));
            if (stsVisibleChangedEvent != null)
            {
                stsVisibleChangedEvent.RemoveValueChanged(this, MapContentControl_StatusVisibleChanged);
            }

            // The blink event lives on a singleton, so leaving this handler attached would keep
            // the control alive.
            if (_listeningToBlinkEvent)
            {
                _listeningToBlinkEvent = false;
                if (_statusVisualization != null)
                {
                    _statusVisualization.OnStatusBlinkChangedEvent -= _statusVisualization_OnStatusBlinkChangedEvent;
                }
            }

            // Thumb lookups use FindName and so must run before Template is set to null below.
            if (Template != null)
            {

                if (Template.FindName("Mover", this) is MoveThumb mover)
                {
                    mover.Shutdown();
                }

                //Resizer shutdown
                var resizerControl = Template.FindName("ResizeFrame", this) as System.Windows.Controls.Control;
                if (resizerControl != null)
                {
                    // The eight resize thumbs are shut down only if all eight are found with the
                    // expected names and type; if any one is missing, none of them is shut down.
                    if (resizerControl.Template.FindName("TopFrame", resizerControl) is ResizeThumb topThumb &&
                        resizerControl.Template.FindName("LeftFrame", resizerControl) is ResizeThumb leftThumb &&
                        resizerControl.Template.FindName("RightFrame", resizerControl) is ResizeThumb rightThumb &&
                        resizerControl.Template.FindName("BottomFrame", resizerControl) is ResizeThumb bottomThumb &&
                        resizerControl.Template.FindName("TopLeftCorner", resizerControl) is ResizeThumb topLeftThumb &&
                        resizerControl.Template.FindName("TopRightCorner", resizerControl) is ResizeThumb topRightThumb &&
                        resizerControl.Template.FindName("BottomLeftCorner", resizerControl) is ResizeThumb bottomleftThumb &&
                        resizerControl.Template.FindName("BottomRightCorner", resizerControl) is ResizeThumb bottomRightThumb)
                    {
                        topThumb.Shutdown();
                        leftThumb.Shutdown();
                        rightThumb.Shutdown();
                        bottomThumb.Shutdown();
                        topLeftThumb.Shutdown();
                        topRightThumb.Shutdown();
                        bottomleftThumb.Shutdown();
                        bottomRightThumb.Shutdown();
                    }
                }

                //Rotate Corners shutdown
                var rotateControl = Template.FindName("RotateCorners", this) as System.Windows.Controls.Control;
                if (rotateControl != null)
                {
                    // The same all-or-nothing rule applies to the four rotate thumbs.
                    if (rotateControl.Template.FindName("TopLeft", rotateControl) is RotateThumb topLeft &&
                        rotateControl.Template.FindName("TopRight", rotateControl) is RotateThumb topRight &&
                        rotateControl.Template.FindName("BottomRight", rotateControl) is RotateThumb bottomRight &&
                        rotateControl.Template.FindName("BottomLeft", rotateControl) is RotateThumb bottomLeft)
                    {
                        topLeft.Shutdown();
                        topRight.Shutdown();
                        bottomRight.Shutdown();
                        bottomLeft.Shutdown();
                    }
                }
            }

            Template = null;

            // The preview controller is disposed; the status-details controller is only
            // dereferenced.
            _floatingPreviewController?.Dispose();
            _floatingPreviewController = null;
            _floatingStatusDetailsController = null;
            _moveThumbTemplate = null;
            _statusVisualization = null;
            _suppressManageWindow = null;
            _mapUserControl = null;

            _alarmObjectState = null;
            _disableObjectState = null;
            _suppressObjectState = null;
            _disableManageWindow = null;
            DisplayStrokeDashArray = null;
        }

        /// <summary>
        /// Caches the new state, updates any open management windows, and then either paints once
        /// with no blinking or relies on the blink event. It reads objstate without a null check.
        /// </summary>
        public void SetStatus(MapObjectState objstate)
        {
            _state = objstate.State;
            _alarmObjectState = objstate.Alarms;
            _disableObjectState = objstate.Disable;
            _suppressObjectState = objstate.SuppressStatus;

            if (_suppressObjectState == null)
            {
                _suppressObjectState = new SuppressStatusObjectState();
                _suppressObjectState.Items = new SuppressStatusItem[0];
            }
            if (_alarmObjectState == null)
            {
                _alarmObjectState = new AlarmObjectState();
            }

            // The icon shows only when disable items exist; a null state, null Items or an empty
            // array all hide it.
            if (_disableObjectState != null && _disableObjectState.Items != null)
            {
                if (_disableObjectState.Items.Length != 0)
                {
                    ShowDisabledAlarmsIcon = true;
                }
                else
                {
                    ShowDisabledAlarmsIcon = false;
                }
            }
            else
            {
                ShowDisabledAlarmsIcon = false;
            }

            // The disable management window is refreshed only when it is open and the state
            // carries an Items array.
            if (_disableManageWindow != null && _disableObjectState != null && _disableObjectState.Items != null)
            {
                VideoOS.Platform.ServerId parentServerID = null;
                if (_mapUserControl != null)
                {
                    // The server id comes from the map's server Guid looked up in the platform
                    // configuration; with no map control every list item gets a null ServerId.
                    parentServerID = Constants.GetServerIdFromGuid(_mapUserControl.GuidMapServerID, VideoOS.Platform.Configuration.Instance.GetItems());
                }
                if (_disableObjectState.Items.Length == 0)
                {
                    // An empty list is still pushed so the open window can show that nothing is
                    // disabled, and then the reference is dropped.
                    DisableAlarmListItem[] newDisableAlarmList = new DisableAlarmListItem[0];
                    _disableManageWindow.Update(newDisableAlarmList);
                    _disableManageWindow = null;
                }
                else
                {
                    // Each DisableAlarmItem is copied into a list item, with its event types and
                    // available event types converted to strings through MapContextMenus.
                    DisableAlarmListItem[] newDisableAlarmList = new DisableAlarmListItem[_disableObjectState.Items.Length];
                    for (int i = 0; i < newDisableAlarmList.Length; i++)
                    {
                        DisableAlarmListItem newItem = new DisableAlarmListItem();
                        DisableAlarmItem item = _disableObjectState.Items[i];

                        newItem.Comment = item.Comment;
                        newItem.DisableAlarmItemId = item.DisableAlarmItemId;
                        
                        newItem.SetEventTypes(MapContextMenus.ConvertToStringTypes(item.EventTypes), MapContextMenus.ConvertToStringTypes(item.AvailableEventTypes));
                        
                        newItem.SourceId = item.SourceId;
                        newItem.SourceName = item.SourceName;
                        newItem.Time = item.Time;

                        newItem.ServerId = parentServerID;
                        newDisableAlarmList[i] = newItem;
                    }
                    // A window that is no longer visible is not updated; dropping the reference
                    // stops later SetStatus calls from rebuilding its list.
                    if (_disableManageWindow.IsVisible)
                    {
                        _disableManageWindow.Update(newDisableAlarmList);
                    }
                    else
                    {
                        _disableManageWindow = null;
                    }
                }
            }

            // The suppress window follows the same rules as the disable window, with the server id
            // passed to Update rather than stored on each item.
            if (_suppressManageWindow != null && _suppressObjectState != null && _suppressObjectState.Items != null)
            {
                VideoOS.Platform.ServerId parentServerID = null;
                if (_mapUserControl != null)
                {
                    parentServerID = Constants.GetServerIdFromGuid(_mapUserControl.GuidMapServerID, VideoOS.Platform.Configuration.Instance.GetItems());
                }
                if (_suppressObjectState.Items.Length == 0)
                {
                    SuppressStatusListItem[] newSuppressStatusList = new SuppressStatusListItem[0];
                    _suppressManageWindow.Update(newSuppressStatusList, parentServerID);
                    _suppressManageWindow = null;
                }
                else
                {
                    SuppressStatusListItem[] newSuppressStatusList = new SuppressStatusListItem[_suppressObjectState.Items.Length];
                    for (int i = 0; i < newSuppressStatusList.Length; i++)
                    {
                        SuppressStatusListItem newItem = new SuppressStatusListItem();
                        SuppressStatusItem item = _suppressObjectState.Items[i];

                        newItem.Comment = item.Comment;
                        newItem.SourceId = item.SourceId;
                        newItem.SourceName = item.SourceName;
                        newItem.SuppressStatusItemId = item.SuppressStatusItemId;
                        newItem.Time = item.Time;
                        newSuppressStatusList[i] = newItem;
                    }
                    if (_suppressManageWindow.IsVisible)
                    {
                        _suppressManageWindow.Update(newSuppressStatusList, parentServerID);
                    }
                    else
                    {
                        _suppressManageWindow = null;
                    }
                }
            }

            // Because && binds tighter than ||, this is true for Unknown in every case, or for OK
            // with no new alarms and an empty suppression array. For example, Unknown with 3 new
            // alarms takes this static branch, while OK with 1 new alarm does not. A null
            // suppression Items array counts as not empty here.
            if ((_state.Equals(Constants.StatusStateOK) && _alarmObjectState.NewAlarms == 0) && (_suppressObjectState.Items != null && _suppressObjectState.Items.Length == 0) || _state.Equals(Constants.StatusStateUnknown))
            {
                // Nothing needs to blink, so any blink subscription is removed before the object
                // is painted once.
                if (_listeningToBlinkEvent)
                {
                    _listeningToBlinkEvent = false;
                    if (_statusVisualization != null)
                    {
                        _statusVisualization.OnStatusBlinkChangedEvent -= _statusVisualization_OnStatusBlinkChangedEvent;
                    }
                }
                var ve = Tag as VisualElement;
                if (ve != null && ve.ID != null)
                {
                    if (Constants.objectTypeHotzone.Equals(ve.ID.Type.ToString()))
                    {
                        SetDisplayHotzone(_state, _state, _alarmObjectState);
                    }
                    else
                    {
                        SetDisplay(_state, _alarmObjectState, _suppressObjectState);
                    }
                }
            }
            else
            {
                // Paints straight away when no blink interval is configured, or when no blink
                // subscription exists yet so the first state is visible before the first blink
                // tick; otherwise the blink handler does the painting.
                if ((_statusVisualization != null && _statusVisualization.ErrorLineBlinkInterval == 0 && _statusVisualization.WarningLineBlinkInterval == 0 && _statusVisualization.AlarmsLineBlinkInterval == 0 && _statusVisualization.SuppressLineBlinkInterval == 0) || !_listeningToBlinkEvent)
                {
                    var visElement = Tag as VisualElement;
                    if (visElement != null && visElement.ID != null)
                    {
                        if (Constants.objectTypeHotzone.Equals(visElement.ID.Type.ToString()))
                        {
                            SetDisplayHotzone(_state, _state, _alarmObjectState);
                        }
                        else
                        {
                            SetDisplay(_state, _alarmObjectState, _suppressObjectState);
                        }
                    }
                }

                if (_statusVisualization != null)
                {
                    // Subscribes once if any blink interval is non-zero. The subscription stays in
                    // place through later non-OK states and is removed only by the static branch
                    // above or by Shutdown.
                    if (_statusVisualization.ErrorLineBlinkInterval != 0 || _statusVisualization.WarningLineBlinkInterval != 0 || _statusVisualization.AlarmsLineBlinkInterval != 0 || _statusVisualization.SuppressLineBlinkInterval != 0)
                    {
                        if (!_listeningToBlinkEvent)
                        {
                            _listeningToBlinkEvent = true;
                            _statusVisualization.OnStatusBlinkChangedEvent += _statusVisualization_OnStatusBlinkChangedEvent;
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Checks in a fixed priority order: Error, Warning, Disabled, then OK with suppressions,
        /// then OK with new alarms. For example, OK with 1 suppression and 2 new alarms gets the
        /// suppress style. Unknown, or OK with neither suppressions nor new alarms, only clears
        /// StatusShow and leaves the stroke properties as they were.
        /// </summary>
        private void SetDisplay(Guid state, AlarmObjectState alarmObjectState, SuppressStatusObjectState suppressObjectState)
        {
            if (state.Equals(Constants.StatusStateError))
            {
                DisplayStroke = _statusVisualization.StatusStrokeError;
                DisplayStrokeThickness = _statusVisualization.StatusStrokeThicknessError;
                DisplayStrokeDashArray = _statusVisualization.StatusStrokeDashesError;
                StatusShow = true;
            }
            else if (state.Equals(Constants.StatusStateWarning))
            {
                DisplayStroke = _statusVisualization.StatusStrokeWarning;
                DisplayStrokeThickness = _statusVisualization.StatusStrokeThicknessWarning;
                DisplayStrokeDashArray = _statusVisualization.StatusStrokeDashesWarning;
                StatusShow = true;
            }
            else if (state.Equals(Constants.StatusStateDisabled))
            {
                DisplayStroke = _statusVisualization.StatusStrokeDisabled;
                DisplayStrokeThickness = _statusVisualization.StatusStrokeThicknessDisabled;
                DisplayStrokeDashArray = _statusVisualization.StatusStrokeDashesDisabled;
                StatusShow = true;
            }
            else if (state.Equals(Constants.StatusStateOK) && suppressObjectState != null && suppressObjectState.Items != null && suppressObjectState.Items.Length != 0)
            {
                DisplayStroke = _statusVisualization.StatusStrokeSuppress;
                DisplayStrokeThickness = _statusVisualization.StatusStrokeThicknessSuppress;
                DisplayStrokeDashArray = _statusVisualization.StatusStrokeDashesSuppress;
                StatusShow = true;
            }
            else if (state.Equals(Constants.StatusStateOK) && alarmObjectState != null && alarmObjectState.NewAlarms > 0)
            {
                DisplayStroke = _statusVisualization.StatusStrokeAlarms;
                DisplayStrokeThickness = _statusVisualization.StatusStrokeThicknessAlarms;
                DisplayStrokeDashArray = _statusVisualization.StatusStrokeDashesAlarms;
                StatusShow = true;
            }
            else
            {
                StatusShow = false;
            }
        }

        /// <summary>
        /// state chooses the thickness and dash pattern, while displayState chooses whether the
        /// status colour fills the shape with a black outline or outlines the normal fill. For
        /// example, Error with displayState OK gives the OK fill inside an error-coloured stroke,
        /// which is the blink off phase.
        /// </summary>
        private void SetDisplayHotzone(Guid state, Guid displayState, AlarmObjectState alarmObjectState)
        {
            // The OK fill is reread from DisplayXML first, so edits to the hotzone colour show on
            // the next repaint.
            ReadHotzoneFillColor(Tag as VisualElement);

            if (Content is Path shape)
            {
                if (state.Equals(Constants.StatusStateError))
                {
                    shape.StrokeThickness = _statusVisualization.StatusStrokeThicknessError;
                    shape.StrokeDashArray = _statusVisualization.StatusStrokeDashesError;
                    if (displayState.Equals(Constants.StatusStateError))
                    {
                        shape.Fill = _statusVisualization.StatusStrokeError;
                        shape.Stroke = new SolidColorBrush(Colors.Black);
                    }
                    else
                    {
                        shape.Fill = _statusFillOk;
                        shape.Stroke = _statusVisualization.StatusStrokeError;
                    }
                }
                else if (state.Equals(Constants.StatusStateWarning))
                {
                    shape.StrokeThickness = _statusVisualization.StatusStrokeThicknessWarning;
                    shape.StrokeDashArray = _statusVisualization.StatusStrokeDashesWarning;
                    if (displayState.Equals(Constants.StatusStateWarning))
                    {
                        shape.Fill = _statusVisualization.StatusStrokeWarning;
                        shape.Stroke = new SolidColorBrush(Colors.Black);
                    }
                    else
                    {
                        shape.Fill = _statusFillOk;
                        shape.Stroke = _statusVisualization.StatusStrokeWarning;
                    }
                }
                else if (state.Equals(Constants.StatusStateDisabled))
                {
                    // Disabled uses only the disabled colour as fill and does not change the
                    // stroke.
                    shape.Fill = _statusVisualization.StatusStrokeDisabled;
                    shape.StrokeThickness = _statusVisualization.StatusStrokeThicknessDisabled;
                    shape.StrokeDashArray = _statusVisualization.StatusStrokeDashesDisabled;
                }
                else if (alarmObjectState != null && alarmObjectState.NewAlarms > 0)
                {
                    shape.StrokeThickness = _statusVisualization.StatusStrokeThicknessAlarms;
                    shape.StrokeDashArray = _statusVisualization.StatusStrokeDashesAlarms;
                    shape.Fill = _statusVisualization.StatusStrokeAlarms;
                    shape.Stroke = new SolidColorBrush(Colors.Black);
                }
                else
                {
                    // The OK branch resets fill, thickness and dashes but leaves Stroke as it was
                    // last set.
                    shape.Fill = _statusFillOk;
                    shape.StrokeThickness = Constants.StatusStrokeThicknessOK;
                    shape.StrokeDashArray = Constants.StatusStrokeDashesOK;
                }
            }
        }


        /// <summary>
        /// Works out what the current blink phase should show and leaves _state itself unchanged.
        /// For example, with state OK, 2 new alarms and alarmsShowBlink false, both the alarm and
        /// suppression states are dropped, so SetDisplay hides the outline for this phase.
        /// </summary>
        private void _statusVisualization_OnStatusBlinkChangedEvent(bool warningShowBlink, bool errorShowBlink, bool alarmsShowBlink, bool suppressShowBlink, bool disabledShowBlink)
        {
            Guid displayState = _state;
            var suppressState = _suppressObjectState;
            var alarmState = _alarmObjectState;
            if (_state.Equals(Constants.StatusStateWarning) && !warningShowBlink)
            {
                displayState = Constants.StatusStateOK;
            }
            if (_state.Equals(Constants.StatusStateError) && !errorShowBlink)
            {
                displayState = Constants.StatusStateOK;
            }
            if (_state.Equals(Constants.StatusStateDisabled) && !disabledShowBlink)
            {
                displayState = Constants.StatusStateOK;
            }
            // In the alarm off phase, suppressions are dropped too when there are new alarms,
            // because SetDisplay would otherwise show the suppress style in that gap.
            if (_state.Equals(Constants.StatusStateOK) && !alarmsShowBlink)
            {
                if (alarmState != null && alarmState.NewAlarms > 0)
                {
                    suppressState = null;
                }
                alarmState = null;
            }
            if (_state.Equals(Constants.StatusStateOK) && !suppressShowBlink)
            {
                suppressState = null;
            }
            // Queues the repaint on the control's Dispatcher so the dependency properties and the
            // Path are changed on its UI thread. displayState and the alarm and suppress values
            // are captured now, but _state is read when the queued work runs.
            Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() =>
            {
                var visElement = Tag as VisualElement;
                if (visElement != null && visElement.ID != null)
                {
                    if (Constants.objectTypeHotzone.Equals(visElement.ID.Type.ToString()))
                    {
                        SetDisplayHotzone(_state, displayState, alarmState);
                    }
                    else
                    {
                        SetDisplay(displayState, alarmState, suppressState);
                    }

                }
            }
                ));
        }

        /// <summary>
        /// Theme resources can differ, so the icon is looked up again. Unlike Loaded, this runs for
        /// every object type, and with no map control found the 48x48 image is chosen.
        /// </summary>
        private void ThemeController_ThemeChangedEvent(object sender, ThemeChangedEventArgs e)
        {
            var ve = Tag as VisualElement;
            var mapUserControl = Constants.GetMapUserControl(this);
            SelectDisableAlarmIcon(ve, mapUserControl);
        }
    }
}
