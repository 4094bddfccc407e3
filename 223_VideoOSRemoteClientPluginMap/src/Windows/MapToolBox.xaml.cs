/*
 * Runs the map editor's floating toolbox as one lazily created window shared by every registered
 * map control. A radio-button click resets the shared color selector's modes, chooses an
 * element-selector state or tool, and pushes a matching cursor to every registered map control;
 * choosing an item in the element selector's tree view checks the matching button in turn.
 * SetSelectors must run before the first RegisterMapUserControl, because only the first
 * registration binds the font, color and element selectors to a map control. When the last map
 * control unregisters, the selectors are hidden and released, the window closes, and the singleton
 * is discarded so the next access builds a new one.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using VideoOS.RemoteClient.Plugin.Map.Properties;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;

namespace VideoOS.RemoteClient.Plugin.Map.Windows
{
    /// <summary>
    /// Interaction logic for MapToolBox.xaml
    /// </summary>
    internal partial class MapToolBox : MapFloatingWindowBase
    {
        /// <summary>
        /// Cleared when the last map control unregisters, so a later Instance access constructs a
        /// fresh toolbox.
        /// </summary>
        private static MapToolBox _instance = null;
        private static readonly object _padlock = new object();

        private ElementSelection _objectSelector;
        private FontSelection _fontSelector;
        private ColorSelection _colorSelector;

        /// <summary>
        /// Assigned from MapOverview.Instance only when the map-overview button is clicked.
        /// </summary>
        private MapOverview _mapOverview;

        /// <summary>
        /// Every map control currently using the toolbox; the first registered one becomes
        /// MapUserControl, and after a removal the entry at index 0 takes over that role.
        /// </summary>
        private List<MapUserControl> _mapUserControls = new List<MapUserControl>();

        /// <summary>
        /// True while hotzone drawing is active on the registered map controls; CheckHotzoneDrawing
        /// uses it to decide whether drawing must be stopped.
        /// </summary>
        private bool _isDrawing = false;

        /// <summary>
        /// Makes SetSelectors run only once per toolbox instance, so the tree-view handler is
        /// subscribed a single time.
        /// </summary>
        private bool _selectorsInitialized = false;

        internal ElementSelection.ObjectOnMap SelectedObject
        {
            // Yields null both when no element selector has been set yet and when nothing is
            // selected.
            get { return (_objectSelector != null && _objectSelector.SelectedObject != null)
                    ? _objectSelector.SelectedObject
                    : null; }
        }

        /// <summary>
        /// Obtains the instace of this class.
        /// The instance is created when this property is accesed the first time
        /// </summary>
        internal static MapToolBox Instance
        {
            get
            {
                // The lock serializes first access, so concurrent callers cannot each construct a
                // separate window.
                lock (_padlock)
                {
                    if (_instance == null)
                    {
                        _instance = new MapToolBox();
                    }
                    return _instance;
                }
            }
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        private MapToolBox()
            : base()
        {
            InitializeComponent();
        }

        #region MapButton click events

        /// <summary>
        /// Handles clicks on every tool radio button. The element-type buttons set the element
        /// selector's State, record a telemetry event with that state's name and show the selector;
        /// the other buttons switch on a color mode, start hotzone drawing, open the map overview
        /// or font window, or clear the insertion selection. Nothing past the cursor update happens
        /// until SetSelectors has supplied an element selector.
        /// </summary>
        private void button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (sender != null && sender is RadioButton button)
            {
                // The singleton color selector is used here rather than the _colorSelector field;
                // both modes are cleared first so only the clicked tool can turn one back on.
                ColorSelection colorSelector = ColorSelection.Instance;
                colorSelector.IsPickingColor = false;
                colorSelector.IsFillingColor = false;

                // Stops any hotzone drawing in progress before the cursors change, unless the
                // hotzone button itself was clicked.
                CheckHotzoneDrawing(button, true);
                ChangeMapCursors(button);

                if (_objectSelector != null)
                {
                    // A new tool discards whatever element the selector had chosen for insertion.
                    _objectSelector.UnselectItems();

                    if (button.Equals(_buttonCamera) || button.Equals(_buttonEvent) || button.Equals(_buttonMicrophone) ||
                        button.Equals(_buttonOutput) || button.Equals(_buttonRecorder) || button.Equals(_buttonSpeaker) || button.Equals(_buttonPlugIn) || 
                        button.Equals(_buttonInterconnectedHardware) || button.Equals(_buttonAccessControl))
                    {
                        if (button.Equals(_buttonCamera))
                        {
                            _objectSelector.State = ObjectSelectionState.Camera;
                        }
                        else if (button.Equals(_buttonEvent))
                        {
                            _objectSelector.State = ObjectSelectionState.Event;
                        }
                        else if (button.Equals(_buttonMicrophone))
                        {
                            _objectSelector.State = ObjectSelectionState.Microphone;
                        }
                        else if (button.Equals(_buttonOutput))
                        {
                            _objectSelector.State = ObjectSelectionState.Output;
                        }
                        else if (button.Equals(_buttonRecorder))
                        {
                            _objectSelector.State = ObjectSelectionState.Recorder;
                        }
                        else if (button.Equals(_buttonSpeaker))
                        {
                            _objectSelector.State = ObjectSelectionState.Speaker;
                        }
                        else if (button.Equals(_buttonPlugIn))
                        {
                            _objectSelector.State = ObjectSelectionState.PlugIn;
                        }
                        else if (button.Equals(_buttonInterconnectedHardware))
                        {
                            _objectSelector.State = ObjectSelectionState.InterconnectedHardware;
                        }
                        else if (button.Equals(_buttonAccessControl))
                        {
                            _objectSelector.State = ObjectSelectionState.AccessControl;
                        }

                        VideoOS.Platform.ClientControl.Instance.TelemetryClient.TrackEvent(
                            "Legacy Map ToolBox button clicked",
                            new Dictionary<string, string>
                            {
                                { "Button", _objectSelector.State.ToString() }
                            },
                            null);

                        // ShowWindow is called only when the selector is hidden, so repeated
                        // clicks on element buttons just change its State.
                        if (!_objectSelector.IsVisible)
                        {
                            WindowManager.Instance.ShowWindow(_objectSelector);
                        }

                    }
                    else if (button.Equals(_buttonColorFill))
                    {
                        colorSelector.IsFillingColor = true;

                        WindowManager.Instance.ShowWindow(colorSelector);
                    }
                    else if (button.Equals(_buttonColorPicker))
                    {
                        colorSelector.IsPickingColor = true;

                        // Unlike color fill, the picker opens the color window with foreground and
                        // background both enabled.
                        colorSelector.ShowWithForegroundAndBackgroundEnabled();
                    }
                    else if (button.Equals(_buttonHotzone))
                    {
                        if (_mapUserControls != null)
                        {
                            Guid objectType = Constants.ConvertStringToGuid(Constants.objectTypeHotzone);
                            // A hotzone selection uses a fixed identifier string together with the
                            // hotzone object type, so map controls treat hotzone insertion like
                            // inserting a selected element.
                            _objectSelector.SelectedObject = new ElementSelection.ObjectOnMap("12345678-9012-3456-7890-123456789012", "", objectType);

                            // Set before the controls enter drawing mode so that any later click
                            // on another button passes the check in CheckHotzoneDrawing.
                            _isDrawing = true;

                            foreach (MapUserControl usercontrol in _mapUserControls)
                            {
                                usercontrol.IsDrawingHotzone = true;
                            }
                        }
                    }


                    else if (button.Equals(_buttonMapOverview))
                    {
                        _mapOverview = MapOverview.Instance;
                        if (_mapOverview != null)
                        {
                            if (!_mapOverview.IsVisible)
                            {
                                WindowManager.Instance.ShowWindow(_mapOverview);
                            }
                        }
                    }

                    else if (button.Equals(_buttonSelection))
                    {
                        // An empty identifier and Guid.Empty object type mark the plain selection
                        // tool, with no element pending insertion.
                        _objectSelector.SelectedObject = new ElementSelection.ObjectOnMap(String.Empty, "", Guid.Empty);
                    }

                    else if (button.Equals(_buttonText))
                    {
                        WindowManager.Instance.ShowWindow(FontSelection.Instance);
                    }
                }
            }
        }

        /// <summary>
        /// Lets other classes switch the toolbox back to the selection tool as if it were clicked.
        /// </summary>
        internal void SelectionButtonClick()
        {
            _buttonSelection.IsChecked = true;
            // Setting IsChecked alone does not raise Click, so the event is raised explicitly to
            // drive the same handling as a user click.
            _buttonSelection.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent));
        }

        /// <summary>
        /// Ends hotzone drawing on every map control when a button other than the hotzone button
        /// becomes active. With resetElementSelector true (a button click) it also clears the
        /// pending selection, resets cursors and re-enables panning; the tree-view path passes
        /// false so the element just chosen in the tree stays selected.
        /// </summary>
        private void CheckHotzoneDrawing(RadioButton buttonActive, bool resetElementSelector)
        {
            if (buttonActive != null 
                && _mapUserControls != null
                && _isDrawing
                && !buttonActive.Equals(_buttonHotzone))
            {

                foreach (MapUserControl usercontrol in _mapUserControls)
                {
                    usercontrol.StopHotzoneDrawing();
                }
                _isDrawing = false;

                if (resetElementSelector)
                {
                    _objectSelector.SelectedObject = null;

                    ChangeMapCursors(buttonActive);
                    foreach (MapUserControl usercontrol in _mapUserControls)
                    {
                        usercontrol.ShouldPerformPan = true;
                    }
                }
            }
        }

        /// <summary>
        /// Called by the map control that is drawing a hotzone so the drawing visuals are removed
        /// from all other registered controls; the comparison is by reference.
        /// </summary>
        internal void StopVisualPartOfHotzoneDrawingForAllButMe(MapUserControl usercontrol)
        {
            if (_mapUserControls != null)
            {
                foreach (MapUserControl mapUserControl in _mapUserControls)
                {
                    if (mapUserControl != usercontrol)
                    {
                        mapUserControl.StopVisualPartOfHotzoneDrawing();
                    }
                }
            }
        }

        /// <summary>
        /// Applies one cursor to every registered map control. The color-fill tool gets the "Color
        /// Fill Prevented" cursor here rather than the one PrepareCursor would give it.
        /// </summary>
        private void ChangeMapCursors(RadioButton button)
        {
            Cursor newCursor;
            if (button == _buttonColorFill)
            {
                newCursor = Constants.LoadCursor("Color Fill Prevented.cur");
            }
            else
            {
                newCursor = PrepareCursor(button);
            }

            if (_mapUserControls != null)
            {
                foreach (MapUserControl usercontrol in _mapUserControls)
                {
                    usercontrol.SetMapCursor(newCursor);
                }
            }
        }

        /// <summary>
        /// Maps a tool button to a cursor file name and loads it through Constants.LoadCursor.
        /// Every element-type button in the list, plus the overview and selection buttons, share
        /// the hand cursor.
        /// </summary>
        private Cursor PrepareCursor(RadioButton button)
        {
            Cursor newCursor = System.Windows.Input.Cursors.Arrow;

            string filename = null;

            if ((button == _buttonCamera)
                || (button == _buttonRecorder)
                || (button == _buttonMicrophone)
                || (button == _buttonSpeaker)
                || (button == _buttonOutput)
                || (button == _buttonEvent)
                || (button == _buttonPlugIn)
                || (button == _buttonInterconnectedHardware))
            {
                filename = "Hand.cur";
            }
            else if (button == _buttonColorFill)
            {
                filename = "Color Fill.cur";
            }
            else if (button == _buttonColorPicker)
            {
                filename = "Color Picker.cur";
            }
            else if (button == _buttonHotzone)
            {
                filename = "Hot-zone add.cur";
            }
            else if (button == _buttonMapOverview)
            {
                filename = "Hand.cur";
            }
            else if (button == _buttonSelection)
            {
                filename = "Hand.cur";
            }
            else if (button == _buttonText)
            {
                filename = "Text.cur";
            }

            newCursor = Constants.LoadCursor(filename);
            return newCursor;
        }

        #endregion

        #region Methods called from other classes

        /// <summary>
        /// Stores the three selector windows and subscribes to the element selector's tree-view
        /// change event. Calls after the first are ignored until the toolbox is discarded on final
        /// shutdown, so the selectors cannot be swapped on a live instance.
        /// </summary>
        internal void SetSelectors(ElementSelection objectSelector, FontSelection fontSelector,
                                        ColorSelection colorSelector)
        {
            if (!_selectorsInitialized)
            {
                _objectSelector = objectSelector;
                _fontSelector = fontSelector;
                _colorSelector = colorSelector;

                _objectSelector.TreeViewElementSelectorChangedEvent += new ElementSelection.TreeViewElementSelectorChanged(_objectSelector_TreeViewElementSelectorChangedEvent);
                _selectorsInitialized = true;
            }
        }

        /// <summary>
        /// Keeps the toolbox in step with a choice made in the element selector's tree view: for a
        /// non-empty object type it stops hotzone drawing without clearing the selection and checks
        /// the button that matches the selector's State. The cursor is updated in every case,
        /// including Guid.Empty.
        /// </summary>
        private void _objectSelector_TreeViewElementSelectorChangedEvent(object sender, Guid objectType)
        {
            if (objectType != Guid.Empty)
            {
                switch (_objectSelector.State)
                {
                    // The All state has no button of its own, so it checks the camera button.
                    case ObjectSelectionState.All:
                    case ObjectSelectionState.Camera:
                        CheckHotzoneDrawing(_buttonCamera, false);
                        _buttonCamera.IsChecked = true;
                        break;

                    case ObjectSelectionState.Event:
                        CheckHotzoneDrawing(_buttonEvent, false);
                        _buttonEvent.IsChecked = true;
                        break;

                    case ObjectSelectionState.Microphone:
                        CheckHotzoneDrawing(_buttonMicrophone, false);
                        _buttonMicrophone.IsChecked = true;
                        break;

                    case ObjectSelectionState.Output:
                        CheckHotzoneDrawing(_buttonOutput, false);
                        _buttonOutput.IsChecked = true;
                        break;

                    case ObjectSelectionState.Recorder:
                        CheckHotzoneDrawing(_buttonRecorder, false);
                        _buttonRecorder.IsChecked = true;
                        break;

                    case ObjectSelectionState.Speaker:
                        CheckHotzoneDrawing(_buttonSpeaker, false);
                        _buttonSpeaker.IsChecked = true;
                        break;
                    case ObjectSelectionState.PlugIn:
                        CheckHotzoneDrawing(_buttonPlugIn, false);
                        _buttonPlugIn.IsChecked = true;
                        // Plug-in choices are replaced by the plug-in object type from Constants
                        // before the cursor is looked up, so every plug-in item gets the same
                        // insertion cursor.
                        objectType = new Guid(Constants.objectTypePlugIn);
                        break;
                    case ObjectSelectionState.InterconnectedHardware:
                        CheckHotzoneDrawing(_buttonInterconnectedHardware, false);
                        _buttonInterconnectedHardware.IsChecked = true;
                        break;
                    case ObjectSelectionState.AccessControl:
                        CheckHotzoneDrawing(_buttonAccessControl, false);
                        _buttonAccessControl.IsChecked = true;
                        break;
                }
            }

            UpdateCursors(objectType);
        }

        /// <summary>
        /// Looks up the insertion cursor by the Guid's standard string form (lowercase, hyphenated)
        /// and applies it to every registered map control.
        /// </summary>
        private void UpdateCursors(Guid objectType)
        {
            Cursor newCursor = Constants.GetInsertionCursor(objectType.ToString());

            foreach (MapUserControl usercontrol in _mapUserControls)
            {
                usercontrol.SetMapCursor(newCursor);
            }
        }

        /// <summary>
        /// Clears whichever tool button is currently checked, as returned by FindSelectedButton.
        /// </summary>
        internal void UncheckSelectedButton()
        {
            RadioButton selectedButton = FindSelectedButton();
            selectedButton.IsChecked = false;
        }

        /// <summary>
        /// Walks the button grid's children, skipping anything that is not a RadioButton, and stops
        /// at the first one whose IsChecked is true.
        /// </summary>
        private RadioButton FindSelectedButton()
        {
            RadioButton result = null;

            foreach (UIElement button in _gridButtons.Children)
            {
                result = button as RadioButton;
                if (result != null)
                {
                    if (result.IsChecked.HasValue)
                    {
                        if (result.IsChecked.Value)
                        {
                            break;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Adds a map control and, only when it is the first one, makes it the toolbox's
        /// MapUserControl and binds the selector windows to it. Later registrations just join the
        /// list, so selectors set after the first registration stay unbound.
        /// </summary>
        internal void RegisterMapUserControl(MapUserControl mapUserControl, bool restoreWindowStates)
        {
            if (_mapUserControls != null)
            {
                _mapUserControls.Add(mapUserControl);

                if (_mapUserControls.Count == 1)
                {
                    MapUserControl = mapUserControl;

                    var workSpaceController = mapUserControl.Workroom.WorkSpaceController;

                    if (_objectSelector != null)
                    {
                        _objectSelector.UpdateElementSelector();
                        _objectSelector.MapUserControl = mapUserControl;
                        // Visibility saved by UnRegisterMapUserControl at final shutdown is
                        // restored only when the caller asks for it and the workspace is in Setup.
                        if (workSpaceController.WorkSpaceState == VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceState.Setup && restoreWindowStates)
                        {
                            _objectSelector.Visibility = _objectSelector.VisibilityStateOnClose;
                        }
                    }

                    if (_fontSelector != null)
                    {
                        _fontSelector.MapUserControl = mapUserControl;
                        if (workSpaceController.WorkSpaceState == VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceState.Setup && restoreWindowStates)
                        {
                            _fontSelector.Visibility = _fontSelector.VisibilityStateOnClose;
                        }
                    }

                    if (_colorSelector != null)
                    {
                        _colorSelector.MapUserControl = mapUserControl;
                        if (workSpaceController.WorkSpaceState == VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceState.Setup && restoreWindowStates)
                        {
                            _colorSelector.Visibility = _colorSelector.VisibilityStateOnClose;
                        }
                    }

                    // Only the first control's support decides this, and nothing here shows the
                    // button again once collapsed.
                    if (!mapUserControl.IsAccessControlSupported)
                    {
                        _buttonAccessControl.Visibility = Visibility.Collapsed;
                    }
                }
            }
        }

        /// <summary>
        /// Removes a map control and either shuts the toolbox down or hands the primary role to the
        /// first remaining control. Shutdown saves each selector's visibility into
        /// VisibilityStateOnClose before collapsing it, which RegisterMapUserControl later reads
        /// back.
        /// </summary>
        internal void UnRegisterMapUserControl(MapUserControl mapUserControl)
        {
            if (_mapUserControls != null)
            {
                _mapUserControls.Remove(mapUserControl);

                // Unless some remaining control has a ControllerManager and a window manager
                // implementing IMainWindowManager, the remaining controls are dropped as well,
                // forcing the shutdown branch below.
                bool isMapDesigner = true;
                foreach (MapUserControl usercontrol in _mapUserControls)
                {
                    if (usercontrol.ControllerManager != null
                        && usercontrol.Workroom.WindowManager is IMainWindowManager)
                    {
                        isMapDesigner = false;
                        break;
                    }
                }

                if (isMapDesigner)
                {
                    _mapUserControls.Clear();
                }

                if (_mapUserControls.Count == 0)
                {
                    Visibility = Visibility.Collapsed;
                    if (_objectSelector != null)
                    {
                        _objectSelector.VisibilityStateOnClose = _objectSelector.Visibility;
                        _objectSelector.Visibility = Visibility.Collapsed;
                        // Unsubscribing undoes SetSelectors; with the selector reference then
                        // cleared, a later toolbox instance can subscribe again.
                        _objectSelector.TreeViewElementSelectorChangedEvent -= new ElementSelection.TreeViewElementSelectorChanged(_objectSelector_TreeViewElementSelectorChangedEvent);
                        _objectSelector = null;
                    }
                    if (_fontSelector != null)
                    {
                        _fontSelector.VisibilityStateOnClose = _fontSelector.Visibility;
                        _fontSelector.Visibility = Visibility.Collapsed;
                        _fontSelector.Shutdown();
                        _fontSelector = null;
                    }
                    if (_colorSelector != null)
                    {
                        _colorSelector.VisibilityStateOnClose = _colorSelector.Visibility;
                        _colorSelector.Visibility = Visibility.Collapsed;
                        _colorSelector.Shutdown();
                        _colorSelector = null;
                    }

                    // Set before Close so the base window treats this close as final.
                    _finalShutdown = true;

                    Close();
                    // Discarded after Close so Instance builds a new toolbox, with SetSelectors
                    // re-enabled, the next time it is accessed.
                    _instance = null;
                }
                else
                {
                    // Each binding that pointed at the removed control moves to the first
                    // remaining control, so nothing stays bound to a control that has left the
                    // list.
                    if (MapUserControl == mapUserControl)
                    {
                        MapUserControl = _mapUserControls[0];
                    }

                    if (_objectSelector != null && _objectSelector.MapUserControl == mapUserControl)
                    {
                        _objectSelector.MapUserControl = _mapUserControls[0];
                    }

                    if (_fontSelector != null && _fontSelector.MapUserControl == mapUserControl)
                    {
                        _fontSelector.MapUserControl = _mapUserControls[0];
                    }

                    if (_colorSelector != null && _colorSelector.MapUserControl == mapUserControl)
                    {
                        _colorSelector.MapUserControl = _mapUserControls[0];
                    }
                }
            }
        }

        /// <summary>
        /// Returns true as soon as one registered control with a controller manager and application
        /// controller is in the Setup workspace state; an empty list gives false.
        /// </summary>
        internal bool AreAnyMapsInSetup()
        {
            if (_mapUserControls != null)
            {
                foreach (MapUserControl mapUserControl in _mapUserControls)
                {
                    if (mapUserControl != null && mapUserControl.ControllerManager != null &&
                        mapUserControl.ControllerManager.ApplicationController != null &&
                        mapUserControl.Workroom.WorkSpaceController.WorkSpaceState == VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceState.Setup)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Clears the element selector's chosen item once a map control has finished inserting it,
        /// so the next click on the map does not insert it again.
        /// </summary>
        internal void InsertionHasCompleted()
        {
            if (_objectSelector != null)
            {
                _objectSelector.UnselectItems();
            }
        }
        #endregion
    }
}
