namespace VideoOS.RemoteClient.Plugin.Map.WPFObjects
{
    #region Namespaces

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Shapes;

    using Microsoft.Extensions.Logging;

    using VideoOS.RemoteClient.Application;
    // 240's internals are visible to the map (its hidden mouse pointer); its own Constants stays the map's.
    using Constants = VideoOS.RemoteClient.Plugin.Map.Constants;
    using VideoOS.RemoteClient.Application.Controllers;
    using VideoOS.RemoteClient.Application.Controllers.AudioController;
    using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
    using VideoOS.RemoteClient.Application.Helper;
    using VideoOS.RemoteClient.Application.Interface;
    using VideoOS.EventServer.Communication.Map.Client;
    using VideoOS.RemoteClient.Plugin.Map.Util;
    using VideoOS.RemoteClient.Plugin.Map.Windows;
    using VideoOS.RemoteClient.UI.Common.WPF.Util;
    using VideoOS.Shared.ServerAPI;

    #endregion

    /// <summary>
    /// Represents a movethumb.
    /// </summary>
    public class MoveThumb : System.Windows.Controls.Primitives.Thumb
    {
        /// <summary>
        /// One logger per thumb, created from the process logger factory under the map's client log
        /// name; it records type formatting failures on drag start, PTZ preset failures and missing
        /// output or event actions.
        /// </summary>
        private readonly Microsoft.Extensions.Logging.ILogger _logger = VideoOS.Common.Telemetry.Telemetry
            .ProcessLoggerFactoryInstance.CreateLogger(Constants.LogClientLogName);

        /// <summary>
        /// Cached from DataContext on drag start and on every mouse enter. DragDelta,
        /// DragCompleted, OnMouseLeave, the color fill branch of the left press and
        /// DrawPTZPresetThumbPoints read it instead of DataContext, so they depend on one of those
        /// events having run first.
        /// </summary>
        private MapContentControl _control;
        /// <summary>
        /// Cached on drag start, on mouse wheel and on setup-mode mouse enter. LosingFocus does
        /// nothing while this is null, so focus changes before the first drag or enter never
        /// deselect anything.
        /// </summary>
        private MapUserControl _mapUserControl;
        /// <summary>
        /// True from a left press on a speaker the user may speak to until the matching left
        /// release. Both audio controller handlers ignore every event while it is false.
        /// </summary>
        private bool _talkToSpeakInProgress;
        /// <summary>
        /// Set when a speaker press replaced the active outgoing speaker list. The next
        /// transmit-enable event that reports "not enabled" is then ignored instead of stopping
        /// transmission, and every transmit-enable event clears the flag again.
        /// </summary>
        private bool _talkToSpeakerChangingSpeak;
        /// <summary>
        /// Incoming microphone mute state saved when a live microphone is pressed; the view-mode
        /// left release writes it back so listening ends in the state it started from.
        /// </summary>
        private bool _lastMicrophoneMuteState;
        /// <summary>
        /// Fixed camera path of the element being dragged, looked up on drag start. DragDelta
        /// passes it to MapMath.GetGlobalBounds so the clamp covers it too, and moves it by the
        /// same applied offset as the control.
        /// </summary>
        private Path _fixedCameraPath;
        /// <summary>
        /// Element of the control cached on drag start. LosingFocus and IsViewzoneClicked compare
        /// other elements' IDs against its ID, and DragCompleted uses it to find related controls.
        /// </summary>
        private VideoOS.EventServer.Communication.Map.Client.VisualElement _visualElement;
        /// <summary>
        /// Marks a press that should pan the map. It is set on view-mode drag start for server and
        /// text objects and on mouse enter with the left button held, and only the view-mode left
        /// release clears it. While set, DragDelta pans instead of changing the cursor, and the
        /// release skips the microphone and speaker cleanup.
        /// </summary>
        private bool _performPan;
        /// <summary>
        /// Pairs the keyboard and logical focus-loss events so LosingFocus runs once per focus
        /// change. The keyboard handler sets it and runs LosingFocus; the following LostFocus sees
        /// it set, clears it and does nothing. A LostFocus with no keyboard event before it runs
        /// LosingFocus itself.
        /// </summary>
        private bool _thumbHasLostKeyboardFocus;
        /// <summary>
        /// Shared by every MoveThumb. A left press that clears other selections to select a new
        /// object sets it false, so the focus loss that press causes on the previously focused
        /// thumb does not undo the new selection. LosingFocus sets it back to true whenever it
        /// skips, so one suppression covers exactly one focus loss.
        /// </summary>
        private static bool _allowLostFocus = true;

        /// <summary>
        /// Property for dragenabled.
        /// </summary>
        public static readonly DependencyProperty _dragEnabled =
            DependencyProperty.Register("DragEnabled", typeof(bool), typeof(MoveThumb), new PropertyMetadata(false));

        /// <summary>
        /// Gets the dragenabled.
        /// </summary>
        public bool DragEnabled
        {
            // Defaults to false, so a new thumb starts in view behaviour. Every handler branches
            // on this value, and switching it changes behaviour immediately because nothing else
            // is cached per mode.
            get { return (bool) GetValue(_dragEnabled); }
            set { SetValue(_dragEnabled, value); }
        }

        #region constructors with support methods

        /// <summary>
        /// Initializes a new instance of the <see cref="MoveThumb"/> class.
        /// </summary>
        public MoveThumb()
        {
            // The same handlers are removed in Shutdown, and the two lists must stay in step or a
            // shut-down thumb keeps reacting and stays referenced by its own events.
            DragStarted += MoveThumb_DragStarted;
            DragDelta += MoveThumb_DragDelta;
            DragCompleted += MoveThumb_DragCompleted;
            KeyDown += MoveThumb_KeyDown;
            MouseRightButtonDown += MoveThumb_MouseRightButtonDown;
            MouseWheel += MoveThumb_MouseWheel;
            LostKeyboardFocus += MoveThumb_LostKeyboardFocus;
            LostFocus += MoveThumb_LostFocus;

            // Accepting drops but answering DragEnter and DragOver with Handled and effect None
            // makes any drag-and-drop over a map object show a refusal, and keeps the event from
            // bubbling to the map's own drop handling.
            AllowDrop = true;
            DragEnter += MoveThumb_DragEnter;
            DragOver += MoveThumb_DragOver;
        }

        /// <summary>
        /// Reverses the constructor's subscriptions and drops the cached map objects. Handlers on
        /// the audio controller and on an edited text box are not tracked here; they are removed by
        /// the view-mode left release and by the text box's focus loss.
        /// </summary>
        internal void Shutdown()
        {
            DragStarted -= MoveThumb_DragStarted;
            DragDelta -= MoveThumb_DragDelta;
            DragCompleted -= MoveThumb_DragCompleted;
            KeyDown -= MoveThumb_KeyDown;
            MouseRightButtonDown -= MoveThumb_MouseRightButtonDown;
            MouseWheel -= MoveThumb_MouseWheel;
            LostKeyboardFocus -= MoveThumb_LostKeyboardFocus;
            LostFocus -= MoveThumb_LostFocus;

            DragEnter -= MoveThumb_DragEnter;
            DragOver -= MoveThumb_DragOver;

            // With these cleared, LosingFocus, DragDelta and DragCompleted do nothing until a new
            // drag or mouse enter caches fresh objects.
            _control = null;
            _mapUserControl = null;
            _fixedCameraPath = null;
            _visualElement = null;
        }
        #endregion

        #region EventHandlers

        /// <summary>
        /// Sets the refusal effect and the no-entry cursor when a drag first reaches the object.
        /// </summary>
        private void MoveThumb_DragEnter(object sender, DragEventArgs e)
        {
            e.Handled = true;
            e.Effects = DragDropEffects.None;
            Mouse.SetCursor(Cursors.No);
        }

        /// <summary>
        /// Repeats the None effect on every move, because each DragOver starts with the effect the
        /// source allows and would otherwise show a drop as possible.
        /// </summary>
        private void MoveThumb_DragOver(object sender, DragEventArgs e)
        {
            e.Handled = true;
            e.Effects = DragDropEffects.None;
        }

        /// <summary>
        /// Handles move thumb key down event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">KeyEventArgs.</param>
        private void MoveThumb_KeyDown(object sender, KeyEventArgs e)
        {
            // Keys are only acted on in setup mode; in view mode they pass through untouched.
            if (DragEnabled)
            {
                // Do nothing if ctrl key is pressed
                if (e.Key == Key.Delete && Keyboard.Modifiers == ModifierKeys.None)
                {
                    // Delete reads the object from DataContext rather than the cached _control, so
                    // it works on a focused object that was never dragged. It does nothing while
                    // the control IsUpdating. The order is cursor update, deletion of the element
                    // with its related objects, then removal of any resize dots still on the
                    // canvas.
                    MapContentControl mapContentControl = DataContext as MapContentControl;
                    if (mapContentControl != null && !mapContentControl.IsUpdating)
                    {
                        VideoOS.EventServer.Communication.Map.Client.VisualElement ve = mapContentControl.Tag as VideoOS.EventServer.Communication.Map.Client.VisualElement;
                        if (ve != null)
                        {
                            var mapUserControl = Constants.GetMapUserControl(mapContentControl);
                            mapUserControl.UpdateObjectCursor(ve);
                            mapUserControl.DeleteObjectAndRelatedObjectsFromMap(ve);
                            mapUserControl.RemoveResizeDotThumbControls(true);
                        }
                    }
                    // Delete is marked handled even when nothing was deleted (no context,
                    // updating, or no element), so ancestors never see an unmodified Delete from a
                    // map object. F2 is not marked handled.
                    e.Handled = true;
                }
                else if (e.Key == Key.F2 && Keyboard.Modifiers == ModifierKeys.None)
                {
                    // Reads DataContext directly, like Delete, so F2 also works before any drag
                    // or mouse enter has run.
                    MapContentControl mapContentControl = DataContext as MapContentControl;
                    if (mapContentControl != null && !mapContentControl.IsUpdating)
                    {
                        VideoOS.EventServer.Communication.Map.Client.VisualElement ve = mapContentControl.Tag as VideoOS.EventServer.Communication.Map.Client.VisualElement;
                        // Only free text objects are edited: the element must have an ID, its type
                        // must be the text type and RelationID must be null, so text entries tied
                        // to another object through RelationID are left alone.
                        if (ve != null && ve.ID != null)
                        {
                            string type = ve.ID.Type.ToString();
                            if (type.Equals(Constants.objectTypeText) && ve.RelationID == null)
                            {
                                textbox_Edit(mapContentControl);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The new focus element comes from the keyboard event and decides in LosingFocus whether
        /// the selection survives, for example when focus moves into a context menu or a color or
        /// font tool.
        /// </summary>
        private void MoveThumb_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            _thumbHasLostKeyboardFocus = true;
            LosingFocus(e.NewFocus);
        }

        /// <summary>
        /// Handles logical focus loss that was not preceded by a keyboard focus loss, using the
        /// currently keyboard-focused element as the new focus; when the keyboard event already
        /// ran, it only resets the pairing flag.
        /// </summary>
        private void MoveThumb_LostFocus(object sender, RoutedEventArgs e)
        {
            if (_thumbHasLostKeyboardFocus == false)
            {
                LosingFocus(Keyboard.FocusedElement);
            }
            else
            {
                _thumbHasLostKeyboardFocus = false;
            }
        }

        /// <summary>
        /// Decides whether losing focus should deselect the last selected object. It acts only in
        /// Setup workspace state and only with a cached map control and element. The selection is
        /// kept when focus went to this object's own context menu, to a color tool, to this
        /// camera's viewzone (directly or as the context menu's target), or to the font tool while
        /// the element is text. Otherwise every selection is undone.
        /// </summary>
        private void LosingFocus(IInputElement newFocus)
        {
            //Ensure last selected control is deselected.
            if (_mapUserControl != null && _visualElement != null && _visualElement.ID != null)
            {
                bool viewzoneClicked = false;
                bool lookedUp = false;
                // Viewzone paths only exist for camera elements, so other types never count as a
                // viewzone click.
                if (_visualElement.ID.Type.ToString().Equals(Constants.objectTypeCamera))
                {
                    viewzoneClicked = IsViewzoneClicked(newFocus as Path);
                }

                // Runs when the static flag allows it or a viewzone of this camera got focus, and
                // never during text editing. The else branch resets the flag, so a press that
                // suppressed one focus loss does not suppress the next.
                if ((_allowLostFocus || viewzoneClicked) && !MapUserControl.IsEditingText) // When allowing right-click menus
                {
                    if (_mapUserControl.Workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup)
                    {
                        bool mapContentControllerIsOpeningContextMenu = false;

                        //Right-clicking on a mapObject will lose the focus on the last chosen mapObject and give it to the context menu.
                        //We want the right click menu to be user selectable - this means that the last chosen mapObject can't deselect itself.
                        MapContentControl mapContentControl = DataContext as MapContentControl;
                        // A context menu that gets focus belongs to a right-clicked object. If its
                        // PlacementTarget is this very control, the selection must stay so the
                        // menu's commands apply to it. If the target is not a MapContentControl,
                        // it may be this camera's viewzone path, which is checked through
                        // IsViewzoneClicked.
                        if (mapContentControl != null && newFocus is System.Windows.Controls.ContextMenu)
                        {
                            var contextMenu = (newFocus as System.Windows.Controls.ContextMenu);
                            var mapContentControllerForContextMenu = contextMenu.PlacementTarget as MapContentControl;
                            if (mapContentControllerForContextMenu == null)
                            {
                                lookedUp = IsViewzoneClicked(contextMenu.PlacementTarget as Path);
                            }
                            if (mapContentControl == mapContentControllerForContextMenu)
                            {
                                mapContentControllerIsOpeningContextMenu = true;
                            }
                        }

                        // All four exemptions must fail before UndoSelections runs. Example: focus
                        // moves to a text box in the font tool while a camera is selected; the
                        // font exemption only protects text elements, so the camera is still
                        // deselected.
                        if (!mapContentControllerIsOpeningContextMenu && !Constants.IsColorToolInvolved(newFocus) 
                            && (!viewzoneClicked && !lookedUp) &&
                            (!IsFontToolInvolved(newFocus) || !_visualElement.ID.Type.ToString().Equals(Constants.objectTypeText)))
                        {
                            //This removes the last selection
                            _mapUserControl.UndoSelections(false, false, Guid.Empty, false);
                        }
                        else if (viewzoneClicked && mapContentControl != null)
                        {
                            // When this camera's own viewzone took focus, only this control is
                            // unselected and removed from SelectedControls directly, instead of
                            // undoing every selection. If others are still selected, each control
                            // related to this element's ID is then undone and updated one by one.
                            mapContentControl.SetValue(Selector.IsSelectedProperty, false); //Odd but needed in worker setup in satellite maps. Every second click is not deselected. Works in normal maps. Play room is impossible to trace....
                            _mapUserControl.SelectedControls.Remove(mapContentControl); //Odd but needed in worker setup in satellite maps. Every second click is not deselected. Works in normal maps. Play room is impossible to trace....

                            if (_mapUserControl.CountOfControlsSelected() > 0)
                            {
                                var ve = mapContentControl.Tag as VideoOS.EventServer.Communication.Map.Client.VisualElement;
                                if (ve != null && ve.ID != null && !string.IsNullOrEmpty(ve.ID.ID))
                                {
                                    var relatedControls = _mapUserControl.GetRelatedControls(ve.ID.ID);
                                    if (relatedControls != null)
                                    {
                                        foreach (MapContentControl mcc in relatedControls)
                                        {
                                            _mapUserControl.UndoAndUpdateObject(mcc);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    _allowLostFocus = true;
                }
            }
        }

        /// <summary>
        /// Returns true when the element is the FontSelection singleton itself, or when walking the
        /// logical Parent chain from a FrameworkElement stops at a Window that is that singleton.
        /// The walk stops at the first Window or at the first missing parent, so an element with no
        /// Window above it, or one that is not a FrameworkElement, yields false.
        /// </summary>
        private bool IsFontToolInvolved(System.Windows.IInputElement element)
        {
            if (element == FontSelection.Instance)
            {
                return true;
            }

            if (element is FrameworkElement)
            {
                FrameworkElement fe = element as FrameworkElement;
                FrameworkElement pfe = fe.Parent as FrameworkElement;
                while (true)
                {
                    if (pfe == null)
                        break;
                    if (pfe is Window)
                        break;

                    pfe = pfe.Parent as FrameworkElement;
                }
                if (pfe == FontSelection.Instance)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A viewzone path carries its camera's MapContentControl in Tag. The click counts only
        /// when that control's element ID string equals the cached element's ID, so another
        /// camera's viewzone returns false. A null path also returns false. It reads the cached
        /// element's ID, so callers must have that element set, as LosingFocus checks.
        /// </summary>
        private bool IsViewzoneClicked(Path viewzone)
        {
            if (viewzone != null)
            {
                MapContentControl mapContentControl = viewzone.Tag as MapContentControl;
                if (mapContentControl != null)
                {
                    VideoOS.EventServer.Communication.Map.Client.VisualElement ve =
                        mapContentControl.Tag as VideoOS.EventServer.Communication.Map.Client.VisualElement;
                    if (ve != null && ve.ID != null && !string.IsNullOrEmpty(ve.ID.ID) && ve.ID.ID.Equals(_visualElement.ID.ID))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Caches the control, its element, the map user control and the fixed camera path for
        /// DragDelta and DragCompleted, then records the mouse-down position on the map. Nothing is
        /// cached while the control IsUpdating, so the later handlers keep working on the previous
        /// objects or do nothing.
        /// </summary>
        private void MoveThumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            _control = DataContext as MapContentControl;
            if (_control != null && !_control.IsUpdating)
            {
                _visualElement = _control.Tag as VideoOS.EventServer.Communication.Map.Client.VisualElement;
                if (_visualElement != null)
                {
                    _mapUserControl = Constants.GetMapUserControl(_control);
                    if (_mapUserControl != null)
                    {
                        // The lookup uses the element ID; when no fixed camera path exists the
                        // result is null and DragDelta skips moving it.
                        _fixedCameraPath = _mapUserControl.FindFixedCameraPath(_visualElement.ID.ID);

                        _mapUserControl.UpdateMouseDownPosition();

                        // In view mode only server and text objects turn the drag into a map pan;
                        // an empty type GUID never does. _performPan is only set here, never
                        // cleared, so it stays set until the next view-mode left release.
                        if (!DragEnabled && _visualElement != null && _visualElement.ID != null && !(_visualElement.ID.Type == System.Guid.Empty))
                        {
                            string type = "";
                            try
                            {
                                type = _visualElement.ID.Type.ToString();
                            }
                            catch (FormatException fe)
                            {
                                // A type that cannot be formatted is logged with the element's ID
                                // and type, and the handler returns without enabling pan.
                                _logger.LogError(fe, "MAP: A type was not formatted correctly when trying to perform a pan over an object. This was the ID: {VisualElementId} and this was the type: {VisualElementIdType} The error message was: {ExceptionMessage}", _visualElement.ID.ID, _visualElement.ID.Type, fe.Message);
                                return;
                            }

                            if (Constants.objectTypeServer.Equals(type) || Constants.objectTypeText.Equals(type))
                            {
                                _performPan = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Setup-mode drag moves the object in canvas coordinates, limited to the map image.
        /// View-mode drag either starts a drag-and-drop for cameras, pans for marked objects, or
        /// only changes the cursor.
        /// </summary>
        private void MoveThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            if (DragEnabled)
            {
                // Setup mode
                if (ColorSelection.Instance.IsFillingColor || ColorSelection.Instance.IsPickingColor) 
                {
                    // While a color tool is active the drag moves nothing, because the press is
                    // used for picking or filling.
                    return;
                }

                if (_control != null && !_control.IsUpdating)
                {
                    MapUserControl mapUserControl = Constants.GetMapUserControl(_control);
                    if (mapUserControl != null)
                    {
                        // Resize dots belong to the previous position, so they are removed before
                        // any move.
                        mapUserControl.RemoveResizeDotThumbControls(true);

                        Point change = new Point(e.HorizontalChange, e.VerticalChange);

                        // Thumb drag changes are measured in the thumb's coordinates, which rotate
                        // with the control, so they are rotated back into canvas axes. Example:
                        // for a control with a 90 degree RotateTransform, a horizontal change of
                        // (10, 0) becomes (0, 10) on the canvas.
                        RotateTransform rotateTransform = _control.RenderTransform as RotateTransform;
                        if (rotateTransform != null)
                        {
                            change = rotateTransform.Transform(change);
                        }

                        double control_Left = Canvas.GetLeft(_control);
                        double control_Top = Canvas.GetTop(_control);

                        Canvas canvas = Constants.GetCanvas(_control);
                        if (canvas != null && canvas.Children.Count > 0)
                        {
                            // The map background must be the canvas's first child: a
                            // MapContentControl whose content is an Image. Its actual size gives
                            // the allowed rectangle from (0, 0) to (width, height); without that
                            // layout no object moves.
                            MapContentControl parent = canvas.Children[0] as MapContentControl;
                            if (parent != null)
                            {
                                Image image = parent.Content as Image;
                                if (image != null)
                                {
                                    double im_width = image.ActualWidth;
                                    double im_height = image.ActualHeight;

                                    // The bounds include the object margin and the fixed camera
                                    // path, and CalculateLimitedDragChange returns the limited
                                    // change for those bounds inside the image rectangle. Only
                                    // this limited change is applied, never the raw one.
                                    Rect globBounds = MapMath.GetGlobalBounds(_control, canvas, new Thickness(Constants.ObjectMargin), _fixedCameraPath);
                                    Point changeRestricted = MapMath.CalculateLimitedDragChange(change, new System.Windows.Rect(0, 0, im_width, im_height), globBounds);

                                    double newLeft = control_Left + changeRestricted.X;
                                    double newTop = control_Top + changeRestricted.Y;

                                    if (mapUserControl != null && _visualElement != null)
                                    {
                                        List<MapContentControl> relatedControls = mapUserControl.GetRelatedControls(_visualElement.ID.ID);

                                        // A single disabled related control blocks the whole move
                                        // for this step, including the dragged control itself.
                                        bool ok = true;
                                        if (relatedControls != null && relatedControls.Count > 0)
                                        {
                                            foreach (MapContentControl mcc in relatedControls)
                                            {
                                                if (mcc.IsEnabled == false)
                                                {
                                                    ok = false;
                                                    break;
                                                }
                                            }
                                        }

                                        if (ok) 
                                        {
                                            Canvas.SetLeft(_control, newLeft);
                                            Canvas.SetTop(_control, newTop);

                                            if (relatedControls != null && relatedControls.Count > 0)
                                            {
                                                foreach (MapContentControl mcc in relatedControls)
                                                {
                                                    // Each related control clamps the main control's
                                                    // already limited change again against its own
                                                    // bounds, so it can move less than the main control
                                                    // near an image edge. Every moved related control is
                                                    // also added to the selection.
                                                    globBounds = MapMath.GetGlobalBounds(mcc, canvas, new Thickness(Constants.ObjectMargin), null);
                                                    Point changeRestr = MapMath.CalculateLimitedDragChange(changeRestricted, new System.Windows.Rect(0, 0, im_width, im_height), globBounds);
                                                    Canvas.SetLeft(mcc, Canvas.GetLeft(mcc) + changeRestr.X);
                                                    Canvas.SetTop(mcc, Canvas.GetTop(mcc) + changeRestr.Y);

                                                    // make sure it "moves along"
                                                    mapUserControl.AddSelectedObject(mcc);
                                                }
                                            }
                                        }
                                    }

                                    // The fixed camera path moves by newLeft and newTop minus the
                                    // old position, which equals the limited change, so it stays
                                    // aligned with where the control was meant to go.
                                    if (_fixedCameraPath != null)
                                    {
                                        double changeLeft = newLeft - control_Left;
                                        double changeTop = newTop - control_Top;

                                        Canvas.SetTop(_fixedCameraPath, Canvas.GetTop(_fixedCameraPath) + changeTop);
                                        Canvas.SetLeft(_fixedCameraPath, Canvas.GetLeft(_fixedCameraPath) + changeLeft);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // View mode: the element's type decides between drag-and-drop of a camera,
                // panning, or a cursor change.
                if (_visualElement != null && _visualElement.ID != null)
                {
                    string type = _visualElement.ID.Type.ToString();
                    if (type.Equals(Constants.objectTypeCamera) || type.Equals(Constants.objectTypePTZCamera))
                    {
                        // Camera view mode
                        GiveFeedback += MoveThumb_GiveFeedback;

                        DragDropEffects dragdropeffects = DragDropEffects.Copy;
                        // The data format name is the runtime type name of the ID, which is a
                        // string, so a drop target reads the camera ID under the string type's
                        // full name. Only Copy is offered.
                        DataObject dataObj = new DataObject(_visualElement.ID.ID.GetType().ToString(), _visualElement.ID.ID);
                        VideoOS.RemoteClient.Application.Common.Utils.DragDropHelper.DoDragDropSafe(this, dataObj, dragdropeffects);

                        GiveFeedback -= MoveThumb_GiveFeedback;
                    }
                    else if (_mapUserControl != null && _performPan)
                    {
                        // For server and text objects the grab cursor is shown and the map is
                        // asked to follow the mouse on every delta.
                        _control.Cursor = Constants.LoadCursor("Grap.cur");
                        _mapUserControl.MouseMoving();
                    }
                    // Prevent the cursor from changing from grap to default if the drag starts outside the map object.
                    else if (type.Equals(Constants.objectTypeEvent) ||
                        type.Equals(Constants.objectTypeMicrophone) ||
                        type.Equals(Constants.objectTypeOutput) ||
                        type.Equals(Constants.objectTypeSpeaker))
                    {
                    }
                    else
                    {
                        // Any other type shows the prevented-grab cursor; event, microphone,
                        // output and speaker objects keep the cursor their left press set.
                        _control.Cursor = Constants.LoadCursor("Grap Prevented.cur");
                    }
                }
            }
        }

        /// <summary>
        /// Lets the drag-and-drop show the default drop cursors instead of the object's own cursor.
        /// </summary>
        private void MoveThumb_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            e.UseDefaultCursors = true;
            e.Handled = true;
        }

        /// <summary>
        /// Setup mode writes the final canvas positions back into the elements of the dragged
        /// control and each related control; nothing is sent to the server here. View mode only
        /// restores the hand cursor.
        /// </summary>
        private void MoveThumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            if (DragEnabled)
            {
                // Camera setup mode
                if (_control != null && !_control.IsUpdating)
                {
                    double left = Canvas.GetLeft(_control);
                    double top = Canvas.GetTop(_control);

                    VideoOS.EventServer.Communication.Map.Client.VisualElement ve = _control.Tag as VideoOS.EventServer.Communication.Map.Client.VisualElement;
                    if (ve != null)
                    {
                        // The canvas left value is stored in Latitude and the canvas top value in
                        // Longitude of UpperLeftOrCenterPosition. Example: a control left at Left
                        // 120, Top 45 ends with Latitude 120 and Longitude 45; the values are only
                        // assigned when either differs.
                        double vLat = ve.Bounds.UpperLeftOrCenterPosition.Latitude;
                        double vLng = ve.Bounds.UpperLeftOrCenterPosition.Longitude;
                        if (vLat != left || vLng != top)
                        {
                            ve.Bounds.UpperLeftOrCenterPosition.Latitude = left;
                            ve.Bounds.UpperLeftOrCenterPosition.Longitude = top;
                        }

                        //Move related controls...
                        MapUserControl userControl = Constants.GetMapUserControl(_control);
                        if (userControl != null)
                        {
                            // Related controls are looked up by the element cached on drag start;
                            // ve is reused as the loop variable for each related control's own
                            // element.
                            List<MapContentControl> relatedControls = userControl.GetRelatedControls(_visualElement.ID.ID);
                            if (relatedControls != null && relatedControls.Count > 0)
                            {
                                foreach (var mcc in relatedControls)
                                {
                                    ve = mcc.Tag as VideoOS.EventServer.Communication.Map.Client.VisualElement;
                                    if (ve != null)
                                    {
                                        left = Canvas.GetLeft(mcc);
                                        top = Canvas.GetTop(mcc);
                                        vLat = ve.Bounds.UpperLeftOrCenterPosition.Latitude;
                                        vLng = ve.Bounds.UpperLeftOrCenterPosition.Longitude;
                                        if (vLat != left || vLng != top)
                                        {
                                            ve.Bounds.UpperLeftOrCenterPosition.Latitude = left;
                                            ve.Bounds.UpperLeftOrCenterPosition.Longitude = top;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Camera view mode
                if (_control != null && !_control.IsUpdating && _mapUserControl != null)
                {
                    _control.Cursor = Constants.LoadCursor("Hand.cur");
                }
            }
        }

        /// <summary>
        /// A setup-mode right press lets the map user control check its hotzone drawing state; view
        /// mode ignores it.
        /// </summary>
        private void MoveThumb_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (DragEnabled)
            {
                MapContentControl mapContentControl = DataContext as MapContentControl;
                if (mapContentControl != null)
                {
                    MapUserControl mapUserControl = Constants.GetMapUserControl(mapContentControl);
                    if (mapUserControl != null)
                    {
                        mapUserControl.CheckHotzoneDrawing();
                    }
                }
            }
        }

        /// <summary>
        /// Zooms around the mouse position measured relative to the map user control, passing the
        /// raw wheel delta. The map user control is cached lazily here, so wheel zoom works even
        /// before any drag or enter.
        /// </summary>
        private void MoveThumb_MouseWheel(object sender, MouseWheelEventArgs e)
        {
			MapContentControl mapContentControl = DataContext as MapContentControl;
			if (_mapUserControl == null && mapContentControl != null)
            {
				_mapUserControl = Constants.GetMapUserControl(mapContentControl);
			}
            if (_mapUserControl != null)
			{
				_mapUserControl.ZoomOnMap(Mouse.GetPosition(_mapUserControl), e.Delta);
			}
        }
        #endregion

        #region Thumb event and support methods

        /// <summary>
        /// Called before the <see cref="E:System.Windows.Controls.Primitives.Thumb.MouseLeftButtonDown"/> event occurs.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected override void OnMouseLeftButtonDown(System.Windows.Input.MouseButtonEventArgs e)
        {
            // The press reads DataContext directly; only the color fill branch below uses the
            // cached _control.
            MapContentControl mapContentControl = DataContext as MapContentControl;
            if (DragEnabled)
            {
                // Setup mode
                ColorSelection colorSelection = ColorSelection.Instance;

                // A pick consumes the press: the base Thumb handler is never reached, so no drag
                // starts and no selection changes. The background or foreground color is picked
                // depending on which one the picker is set to.
                if (colorSelection.IsPickingColor)
                {
                    if (colorSelection.IsPickingBackgroundColor)
                    {
                        colorSelection.PickColorBackground();
                    }
                    else
                    {
                        colorSelection.PickColorForeground();
                    }
                    return;
                }

                if (mapContentControl != null && !mapContentControl.IsUpdating)
                {
                    //The colorSelection is reset to off after use...
                    if (colorSelection.IsFillingColor)
                    {
                        // Only PTZ preset and text objects take a fill color, which is then pushed
                        // to the server. For an element with an ID the press is consumed even when
                        // the type cannot be filled, so no selection or drag follows.
                        VideoOS.EventServer.Communication.Map.Client.VisualElement ve = _control.Tag as VideoOS.EventServer.Communication.Map.Client.VisualElement;
                        if (ve != null && ve.ID != null)
                        {
                            string type = ve.ID.Type.ToString();
                            if (type.Equals(Constants.objectTypePTZPreset) || type.Equals(Constants.objectTypeText))
                            {
                                colorSelection.SetColorOnControl(mapContentControl);
                                _mapUserControl.UpdateObjectOnServer(mapContentControl.Tag as VideoOS.EventServer.Communication.Map.Client.VisualElement, false, null);
                            }
                            return;
                        }
                    }

                    // The grab cursor is set before selection so it is showing when the base
                    // handler starts the drag.
                    mapContentControl.Cursor = Constants.LoadCursor("Grap.cur");

                    MapUserControl mapUserControl = Constants.GetMapUserControl(mapContentControl);
                    if (mapUserControl != null)
                    {
                        // Selection changes only when this control is not selected or more than
                        // one control is selected. Example: B is selected and A is pressed; the
                        // count is 1 and A is unselected, so B is cleared, A is focused, marked
                        // selected, added and raised to the selected z-index.
                        bool shouldSelectMapObject = true;
                        VideoOS.EventServer.Communication.Map.Client.VisualElement vm = mapContentControl.Tag as VideoOS.EventServer.Communication.Map.Client.VisualElement;
                        if (!mapUserControl.IsControlSelected(mapContentControl) || mapUserControl.CountOfControlsSelected() > 1)
                        {
                            if (mapUserControl.CountOfControlsSelected() > 1) // Only Partners with lists fails this test
                            {
                                // With several objects selected, a press on an element with a
                                // RelationID (a list entry) does not select it, and the
                                // selection-dependent steps further down are skipped.
                                if (vm != null && vm.RelationID != null)
                                {
                                    shouldSelectMapObject = false; // don't change text color if user clicked on a list item (tried to do this by right-clicking list)
                                }
                            }

                            var isSelected = mapUserControl.IsControlSelected(mapContentControl);
                            if (shouldSelectMapObject && mapUserControl.CountOfControlsSelected() > 0 && !isSelected) // When right clicking an MapObject allow "reselection"
                            {
                                // The flag stops the previously focused thumb's LosingFocus from
                                // undoing the selection this press is about to make.
                                _allowLostFocus = false; // In one special case the focus-change should not be allowed
                                mapUserControl.UndoSelections(false, false, Guid.Empty);
                            }

                            isSelected = mapUserControl.IsControlSelected(mapContentControl);
                            if (!isSelected)
                            {
                                // Focusing an unselected object moves focus and the scroll
                                // position to it; already selected objects are not refocused.
                                mapContentControl.Focus();// This sets the scrollbars right and probably has a low overhead.
                            }

                            mapContentControl.SetValue(Selector.IsSelectedProperty, shouldSelectMapObject);
                            if (shouldSelectMapObject)
                            {
                                mapUserControl.AddSelectedObject(mapContentControl);

                                // The selected object is raised to the z-index the map reserves
                                // for selections so it draws and hit-tests above the others.
                                Panel.SetZIndex((UIElement)mapContentControl, mapUserControl.SelectedControlZindex);
                            }
                        }

                        // After a selecting press the map stops panning and centering for it, then
                        // the type decides the extra step: a double-click on text starts editing,
                        // a PTZ preset draws its point dots, and a camera brings its fixed camera
                        // path to the same front z-index.
                        if (shouldSelectMapObject)
                        {
                            mapUserControl.CheckHotzoneDrawing();

                            mapUserControl.ShouldPerformPan = false;
                            mapUserControl.ShouldCenterOnPoint = false;

                            if (vm != null && vm.ID != null)
                            {
                                Guid type = vm.ID.Type;
                                if (type.ToString().Equals(Constants.objectTypeText))
                                {
                                    //Edit text in textblock
                                    if (e.ClickCount == 2)
                                    {
                                        textbox_Edit(mapContentControl);
                                    }
                                }
                                else if (type.ToString().Equals(Constants.objectTypePTZPreset))
                                {
                                    // Draw ptz thumb points on viewzone only for today.
                                    DrawPTZPresetThumbPoints(mapContentControl);
                                }
                                else if (type.ToString().Equals(Constants.objectTypeCamera) && !string.IsNullOrEmpty(vm.ID.ID))
                                {
                                    Path fixedCameraPath = mapUserControl.FindFixedCameraPath(vm.ID.ID);

                                    // Bring FixedCameraPath to front as with the viewzone.
                                    if (fixedCameraPath != null)
                                    {
                                        Panel.SetZIndex(fixedCameraPath, mapUserControl.SelectedControlZindex);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Camera view mode
                if (mapContentControl != null && !mapContentControl.IsUpdating)
                {
                    // View mode: the grab cursor is shown only when the map view allows zoom and
                    // pan.
                    MapUserControl mapUserControl = Constants.GetMapUserControl(mapContentControl);
                    if (mapUserControl != null && mapUserControl.MapViewItem != null && mapUserControl.MapViewItem.IsZoomPanAllowed)
                    {
                        mapContentControl.Cursor = Constants.LoadCursor("Grap.cur");
                    }

                    VideoOS.EventServer.Communication.Map.Client.VisualElement ve = mapContentControl.Tag as VideoOS.EventServer.Communication.Map.Client.VisualElement;
                    if (ve != null && ve.ID != null)
                    {
                        string type = ve.ID.Type.ToString();
                        if (!string.IsNullOrEmpty(type))
                        {
                            // Pressing any non-camera object clears the selection. Cameras clear
                            // it too unless Ctrl is held, so Ctrl-clicking builds a multi-camera
                            // selection before sending actions.
                            if (!type.Equals(Constants.objectTypeCamera) && !type.Equals(Constants.objectTypePTZCamera))
                            {
                                if (mapUserControl != null)
                                {
                                    mapUserControl.UndoSelections(false, false, Guid.Empty);
                                }
                            }

                            // Selecting some parent's first before allowing sendon of action.
                            if (type.Equals(Constants.objectTypeCamera) || type.Equals(Constants.objectTypePTZCamera))
                            {
                                if (mapUserControl != null)
                                {
                                    if (Keyboard.Modifiers != ModifierKeys.Control)
                                    {
                                        mapUserControl.UndoSelections(false, false, Guid.Empty);
                                    }
                                    mapUserControl.ShouldPerformPan = false;
                                    mapUserControl.ShouldCenterOnPoint = false;
                                    mapContentControl.SetValue(Selector.IsSelectedProperty, true);
                                    mapUserControl.AddSelectedObject(mapContentControl);
                                }

                                // The camera is found in the server configuration by the element's
                                // ID converted to a GUID; the hotspot is only updated when a
                                // camera is found.
                                Guid guid = Constants.ConvertStringToGuid(ve.ID.ID);
                                VideoOS.Shared.ServerAPI.Camera camera =
                                    mapContentControl.ControllerManager.ApplicationController.SystemInformation
                                        .ServerConfiguration.GetCamera(guid);
                                if (camera != null)
                                {
                                    mapContentControl.Workroom.HotspotController.UpdateHotspotCamera(camera);
                                }   
                            }
                            else if (type.Equals(Constants.objectTypePTZPreset))
                            {
                                // A PTZ preset's RelationID holds its camera's ID. Any exception
                                // in this block is logged and the press continues to the base
                                // handler.
                                mapContentControl.Cursor = Constants.LoadCursor("Goto_Camera_Preset.cur");
                                try
                                {
                                    Guid guid = Constants.ConvertStringToGuid(ve.RelationID.ID);
                                    Camera camera = mapContentControl.ControllerManager.ApplicationController
                                        .SystemInformation.ServerConfiguration.GetCamera(guid);
                                    if (camera != null)
                                    {
                                        // The camera moves only when the user has preset control,
                                        // PTZ is enabled, the camera is neither an Ipix nor a
                                        // panoramic lens camera and the preset has a name.
                                        // PTZPresetUtil.ShouldCallMoveTo chooses between moving to
                                        // the named preset and moving home. The hotspot is updated
                                        // whenever the camera exists, even when it does not move.
                                        if (camera.CameraAccess.PtzSecurity.PresetControl && camera.PtzSettings.PtzEnabled && camera.IpixSettings.IpixEnabled == false &&
                                            camera.PanoramicLensSettings.PanoramicLensEnabled == false && ve.Name != null)
                                        {
                                            var shouldCallMoveTo = PTZPresetUtil.ShouldCallMoveTo(ve);
                                            MapContentHolder.Camera = camera;
                                            if (shouldCallMoveTo)
                                            {
                                                mapContentControl.ControllerManager.ServerCommandController
                                                    .AsyncPtzPresetMoveTo(guid, ve.Name, null, true);
                                            }
                                            else
                                            {
                                                mapContentControl.ControllerManager.ServerCommandController
                                                    .AsyncPtzMoveHome(guid, null, true);
                                            }
                                           
                                        }
                                        mapContentControl.Workroom.HotspotController.UpdateHotspotCamera(camera);
                                    }
                                }
                                catch (System.Exception ex)
                                {
                                    _logger.LogError(ex, "MAP: PTZPreset could not be used due to a critical failure. This was the error message: {ExceptionMessage}", ex.Message);
                                }
                            }
                            else if (type.Equals(Constants.objectTypeOutput))
                            {
                                // An output is activated only with Activate access. The notify
                                // variant of the action is preferred and the plain one is the
                                // fallback; the action is invoked with the output ID string.
                                // Without access the red-cross lightning cursor is shown instead.
                                Guid guid = Constants.ConvertStringToGuid(ve.ID.ID);
                                Output output = mapContentControl.ControllerManager.ApplicationController
                                    .SystemInformation.ServerConfiguration.GetOutput(guid);
                                if (output != null && output.OutputAccess != null && output.OutputAccess.Activate)
                                {
                                    mapContentControl.Cursor = Constants.LoadCursor("Lightning.cur");
                                    VideoOS.RemoteClient.Application.Common.Plugin.IAction action = VideoOS.RemoteClient.Application.Actions.ActionsManager.GetAction(typeof(VideoOS.RemoteClient.Application.Actions.ActivateOutputNotifyAction));
                                    if (action == null)
                                    {
                                        action = VideoOS.RemoteClient.Application.Actions.ActionsManager.GetAction(typeof(VideoOS.RemoteClient.Application.Actions.ActivateOutputAction));
                                    }

                                    if (action != null)
                                    {
                                        VideoOS.RemoteClient.Application.Actions.ActionsManager.Invoke(action.Id, new object[] { ve.ID.ID });
                                    }
                                    else 
                                    {
                                        _logger.LogError("MAP: Could not activate output - ActivateOutputNotifyAction and ActivateOutputAction missing");
                                    }
                                }
                                else
                                {
                                    mapContentControl.Cursor = Constants.LoadCursor("lightening-with-red-cross-cursor.cur");
                                }
                            }
                            else if (type.Equals(Constants.objectTypeEvent))
                            {
                                // Events use the same action lookup as outputs but with no access
                                // check, so every press on an event tries to activate it.
                                mapContentControl.Cursor = Constants.LoadCursor("Lightning.cur");
                                VideoOS.RemoteClient.Application.Common.Plugin.IAction action = VideoOS.RemoteClient.Application.Actions.ActionsManager.GetAction(typeof(VideoOS.RemoteClient.Application.Actions.ActivateEventNotifyAction));
                                if (action == null)
                                {
                                    action = VideoOS.RemoteClient.Application.Actions.ActionsManager.GetAction(typeof(VideoOS.RemoteClient.Application.Actions.ActivateEventAction));
                                }

                                if (action != null)
                                {
                                    VideoOS.RemoteClient.Application.Actions.ActionsManager.Invoke(action.Id, new object[] { ve.ID.ID });
                                }
                                else
                                {
                                    _logger.LogError("MAP: Could not activate event - ActivateEventNotifyAction and ActivateEventAction missing");
                                }
                            }
                            else if (type.Equals(Constants.objectTypeMicrophone))
                            {
                                // Listening works only live outside setup. The current mute state
                                // is saved first so release can restore it; a disabled or errored
                                // microphone only shows the disconnected cursor. Otherwise this
                                // single microphone becomes the active incoming one and is
                                // unmuted. Outside live, only the centering cursor may be shown.
                                if (mapContentControl.Workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup && mapContentControl.Workroom.WorkSpaceController.IsLive == true)
                                {
                                    _lastMicrophoneMuteState = mapContentControl.ControllerManager.AudioController.IncomingMicrophonesMute;
                                    if (mapContentControl.State.Equals(Constants.StatusStateDisabled) || mapContentControl.State.Equals(Constants.StatusStateError))
                                    {
                                        mapContentControl.Cursor = Constants.LoadCursor("Speaker disconnected.cur");
                                    }
                                    else
                                    {
                                        Guid guid = Constants.ConvertStringToGuid(ve.ID.ID);
                                        Microphone microphone = mapContentControl.ControllerManager.ApplicationController
                                            .SystemInformation.ServerConfiguration.GetMicrophone(guid);
                                        if (microphone != null && microphone.MicrophoneAccess != null && microphone.MicrophoneAccess.Live)
                                        {
                                            mapContentControl.Cursor = Constants.LoadCursor("Speaker.cur");
                                            mapContentControl.ControllerManager.AudioController.ActiveIncomingMicrophones = new List<Microphone>() { microphone };
                                            mapContentControl.ControllerManager.AudioController.IncomingMicrophonesMute = false;
                                        }
                                        else
                                        {
                                            mapContentControl.Cursor = Constants.LoadCursor("Speaker disconnected.cur");
                                        }
                                    }
                                }
                                else if (mapUserControl != null && mapUserControl.ShouldCenterOnPoint && mapUserControl.MapViewItem != null && mapUserControl.MapViewItem.IsZoomPanAllowed)
                                {
                                    mapContentControl.Cursor = Constants.LoadCursor("Center here.cur");
                                }
                            }
                            else if (type.Equals(Constants.objectTypeSpeaker))
                            {
                                // Setup mode not allowed - right click won't go through due to a selection or z-index selected will be pressed down
                                if (mapContentControl.Workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup && mapContentControl.Workroom.WorkSpaceController.IsLive == true)
                                {
                                    // Push-to-talk starts with the unable cursor and subscribes to
                                    // the audio controller's transmit-enable and connection-state
                                    // events; the view-mode left release removes both
                                    // subscriptions.
                                    mapContentControl.Cursor = Constants.LoadCursor("Unable_to_use_speaker.cur");
                                    Guid guid = Constants.ConvertStringToGuid(ve.ID.ID);
                                    Speaker speaker = mapContentControl.ControllerManager.ApplicationController
                                        .SystemInformation.ServerConfiguration.GetSpeaker(guid);
                                    if (speaker != null && speaker.SpeakerAccess != null && speaker.SpeakerAccess.Speak)
                                    {
                                        _talkToSpeakInProgress = true;
                                        mapContentControl.ControllerManager.AudioController.OutgoingAudioTransmitEnableStateChangedEvent += AudioController_OutgoingAudioTransmitEnableStateChangedEvent;
                                        mapContentControl.ControllerManager.AudioController.OutgoingAudioConnectionStateChangeEvent += AudioController_OutgoingAudioConnectionStateChangeEvent;
                                        // Example: with active speakers [S], pressing S keeps the
                                        // list and starts transmitting at once if transmission is
                                        // enabled. Pressing T instead replaces the list with [T],
                                        // marks the change and waits for the transmit-enable event
                                        // to start.
                                        if (mapContentControl.ControllerManager.AudioController.ActiveOutgoingSpeakers.Count == 1 && mapContentControl.ControllerManager.AudioController.ActiveOutgoingSpeakers.Contains(speaker))
                                        {
                                            _talkToSpeakerChangingSpeak = false;
                                            if (mapContentControl.ControllerManager.AudioController.OutgoingAudioTransmitEnableState)
                                            {
                                                mapContentControl.ControllerManager.AudioController.OutgoingAudioTransmissionStart();
                                                mapContentControl.Cursor = Constants.LoadCursor("Network connecting.ani");
                                            }
                                        }
                                        else
                                        {
                                            _talkToSpeakerChangingSpeak = true;
                                            mapContentControl.Cursor = Constants.LoadCursor("Network connecting.ani");
                                            mapContentControl.ControllerManager.AudioController.ActiveOutgoingSpeakers = new ArrayList() { speaker };
                                        }
                                    }
                                }
                                else if (mapUserControl != null && mapUserControl.ShouldCenterOnPoint && mapUserControl.MapViewItem != null && mapUserControl.MapViewItem.IsZoomPanAllowed)
                                {
                                    mapContentControl.Cursor = Constants.LoadCursor("Center here.cur");
                                }
                            }
                            else if (type.Equals(Constants.objectTypeServer) || type.Equals(Constants.objectTypeText) || type.Equals(Constants.objectTypeInterconnectedHardware))
                            {
                                // Setup mode not allowed
                                if (mapUserControl != null && mapUserControl.ShouldCenterOnPoint && mapUserControl.MapViewItem != null && mapUserControl.MapViewItem.IsZoomPanAllowed)
                                {
                                    // Server, text and interconnected hardware objects only get
                                    // the centering cursor here; the centering itself happens on
                                    // release.
                                    mapContentControl.Cursor = Constants.LoadCursor("Center here.cur");
                                }
                            }
                        }
                    }
                }
            }

            //This event might be necessary for r-click menues etc... 
            if (!MapUserControl.IsEditingText)
            {
                // The base Thumb handler captures the mouse and starts the drag, so it is skipped
                // while text is being edited; every early return above (color pick, color fill)
                // also skips it.
                base.OnMouseLeftButtonDown(e);
            }
        }

        /// <summary>
        /// Connection changes only matter during push-to-talk: transmitting shows the microphone
        /// cursor, an error shows the unable cursor, and other states change nothing.
        /// </summary>
        private void AudioController_OutgoingAudioConnectionStateChangeEvent(object sender, OutgoingAudioConnectionStateEventArgs e)
        {
            MapContentControl mapContentControl = DataContext as MapContentControl;
            if (mapContentControl != null && _talkToSpeakInProgress == true)
            {
                switch (e.State)
                {
                    case VideoOS.UI.Common.Controllers.OutgoingAudioConnectionState.Transmitting:
                        {
                            mapContentControl.Cursor = Constants.LoadCursor("Microphone.cur");
                        }
                        break;
                    case VideoOS.UI.Common.Controllers.OutgoingAudioConnectionState.Error:
                        {
                            mapContentControl.Cursor = Constants.LoadCursor("Unable_to_use_speaker.cur");
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Editing needs the control's content to be a TextBox. The static editing flag blocks
        /// LosingFocus deselection and the base mouse-down for all thumbs. Hit testing is turned
        /// off on the thumb and the control before the text box takes focus, so clicks reach the
        /// text box and cannot start drags.
        /// </summary>
        internal void textbox_Edit(MapContentControl control)
        {
            if (control != null && !control.IsUpdating)
            {
                TextBox textBox = control.Content as TextBox;
                if (textBox != null)
                {
                    MapUserControl.IsEditingText = true;
                    textBox.LostKeyboardFocus += textbox_LostKeyboardFocus;
                    textBox.TextChanged += textbox_TextChanged;

                    // Ensure no other controls can drag a thumb when user is editing a text...
                    this.IsHitTestVisible = false;
                    // Hit testing is turned off on the item here; textbox_LostKeyboardFocus
                    // turns it back on for this thumb and the item.
                    control.IsHitTestVisible = false;

                    textBox.Focus();
                }
            }
        }

        /// <summary>
        /// Ends editing: unhooks both text box handlers, restores hit testing on the thumb and on
        /// the DataContext control, clears the editing flag, then undoes every selection.
        /// </summary>
        private void textbox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            TextBox tb = sender as TextBox;
            if (tb != null)
            {
                tb.TextChanged -= textbox_TextChanged;
                tb.LostKeyboardFocus -= textbox_LostKeyboardFocus;
            }

            // Re-enable hit test visible
            this.IsHitTestVisible = true;
            MapUserControl.IsEditingText = false;

            // Use existing procedures.
            MapContentControl mcc = DataContext as MapContentControl;
            if (mcc != null)
            {
                mcc.IsHitTestVisible = true;
                MapUserControl mapUserControl = Constants.GetMapUserControl(mcc);
                if (mapUserControl != null)
                {
                    mapUserControl.UndoSelections(false, false, Guid.Empty);
                }
            }
        }

        /// <summary>
        /// Runs on every keystroke of an edited text object. It first marks the text-changed
        /// element as "True" in DisplayXML, then saves the text box content into that updated XML,
        /// so the saved XML always carries the flag. It only acts when the content is a
        /// MapObjectTextBox.
        /// </summary>
        internal void textbox_TextChanged(object sender, TextChangedEventArgs e)
        {
            MapContentControl mcc = DataContext as MapContentControl;
            if (mcc != null && !mcc.IsUpdating)
            {
                VideoOS.EventServer.Communication.Map.Client.VisualElement ve = mcc.Tag as VideoOS.EventServer.Communication.Map.Client.VisualElement;
                if (ve != null && ve.ID != null)
                {
                    string type = ve.ID.Type.ToString();
                    if (type.Equals(Constants.objectTypeText))
                    {
                        var textbox = mcc.Content as VideoOS.RemoteClient.Plugin.Map.WPFObjects.MapObjectTextBox;
                        if (textbox != null)
                        {
                            //Update textbox-text
                            var changeList = new List<KeyValuePair<string, string>>();
                            changeList.Add(new KeyValuePair<string, string>(Constants.TextblockTextHasChangedXMLElementName, "True"));
                            ve.DisplayXML = XMLHandling.GenerateDisplayXML(ve.DisplayXML, changeList);
                            
                            // Update textblock element
                            ve.DisplayXML = VideoOS.RemoteClient.Plugin.Map.Util.XamlHandling.SaveTextbox(textbox, ve.DisplayXML);
                        }
                    }
                }
            }
        }
        protected override void OnMouseRightButtonDown(MouseButtonEventArgs e)
        {
            // The base handler runs first, so the right press is never swallowed by the color
            // tool.
            base.OnMouseRightButtonDown(e);

            if (DragEnabled)
            {
                // Setup mode
                ColorSelection colorSelection = ColorSelection.Instance;

                // In setup, a right press while picking always picks the foreground color, unlike
                // the left press, which follows the picker's background setting.
                if (colorSelection.IsPickingColor)
                {
                    colorSelection.PickColorForeground();
                }
                return;
            }
        }

        /// <summary>
        /// Only acts during push-to-talk. When transmission becomes enabled it starts and the
        /// microphone cursor is shown. When it is not enabled, transmission stops unless a speaker
        /// switch is in progress. Example: after switching to a new speaker, a first "not enabled"
        /// event is ignored and a later "enabled" event starts transmission; the switch flag is
        /// cleared after each event.
        /// </summary>
        private void AudioController_OutgoingAudioTransmitEnableStateChangedEvent(object sender, EventArgs e)
        {
            MapContentControl mapContentControl = DataContext as MapContentControl;
            if (mapContentControl != null && _talkToSpeakInProgress == true)
            {
                var audioController = sender as VideoOS.RemoteClient.Application.Controllers.AudioController.IAudioController;
                if (audioController != null && audioController.OutgoingAudioTransmitEnableState == true)
                {
                    audioController.OutgoingAudioTransmissionStart();
                    mapContentControl.Cursor = Constants.LoadCursor("Microphone.cur");
                }
                // Don't abort
                else if (audioController != null && _talkToSpeakerChangingSpeak == false)
                {
                    audioController.OutgoingAudioTransmissionStop();
                    mapContentControl.Cursor = Constants.LoadCursor("Unable_to_use_speaker.cur");
                }
                _talkToSpeakerChangingSpeak = false;
            }
        }

        /// <summary>
        /// Called before the <see cref="E:System.Windows.UIElement.MouseLeftButtonUp"/> event occurs.
        /// </summary>
        /// <param name="e">The event data.</param>
        /// <remarks>
        /// WorkSpace setup mode: Sets mouse hand pointing if DragEnabled is true. Sets the object hover cursor otherwise. 
        /// WorkSpace live or playback: Sets the object hover cursor and, for server, text and playback speaker objects, centers the map on the point. 
        /// </remarks>
        protected override void OnMouseLeftButtonUp(System.Windows.Input.MouseButtonEventArgs e)
        {
            // The base handler runs first so the thumb ends its drag and releases capture before
            // the map state below changes.
            base.OnMouseLeftButtonUp(e);

            MapContentControl mapContentControl = DataContext as MapContentControl;
            if (mapContentControl != null && !mapContentControl.IsUpdating)
            {
                MapUserControl mapUserControl = Constants.GetMapUserControl(mapContentControl);
                // Setup release outside color tools shows the pointing hand, re-enables panning on
                // the map and refreshes the cursors of every element GetRelatedVEsToBeUpdated
                // returns for this one. It needs the element cached by a drag start.
                if (DragEnabled)
                {
                    // Show float preview is false if "Colorfiller"
                    if (!ColorSelection.Instance.IsPickingColor && !ColorSelection.Instance.IsFillingColor)
                    {
                        mapContentControl.Cursor = Constants.LoadCursor("Hand pointing.cur");
                        if (mapUserControl != null && _visualElement != null)
                        {
                            mapUserControl.ShouldPerformPan = true;

                            // Changed to make updates of related objects faster
                            VideoOS.EventServer.Communication.Map.Client.VisualElement ve = mapContentControl.Tag as VideoOS.EventServer.Communication.Map.Client.VisualElement;
                            if (ve != null)
                            {
                                List<VideoOS.EventServer.Communication.Map.Client.VisualElement> vesToBeUpdated = mapUserControl.GetRelatedVEsToBeUpdated(ve);
                                foreach (VideoOS.EventServer.Communication.Map.Client.VisualElement veA in vesToBeUpdated)
                                {
                                    mapUserControl.UpdateObjectCursor(veA);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Camera view mode
                    VideoOS.EventServer.Communication.Map.Client.VisualElement ve = mapContentControl.Tag as VideoOS.EventServer.Communication.Map.Client.VisualElement;
                    // View release: a pan restores the map's hand cursor and the object returns to
                    // its hover cursor.
                    if (mapUserControl != null && _performPan)
                    {
                        mapUserControl.SetMapCursor(Constants.LoadCursor("Hand.cur"));
                    }
                    mapContentControl.Cursor = Constants.ObjectHoverCursor();

                    // Listening and talking are only ended when the press did not become a pan.
                    // The microphone mute state goes back to what it was before the press.
                    if (!_performPan && ve != null && ve.ID != null)
                    {
                        Guid type = ve.ID.Type;
                        if (mapContentControl.Workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup && mapContentControl.Workroom.WorkSpaceController.IsLive == true)
                        {
                            if (type.ToString().Equals(Constants.objectTypeMicrophone))
                            {
                                mapContentControl.ControllerManager.AudioController.IncomingMicrophonesMute = _lastMicrophoneMuteState;
                            }
                            else if (type.ToString().Equals(Constants.objectTypeSpeaker))
                            {
                                // The flag is cleared and the handlers added on the speaker press
                                // are removed before transmission stops, so no late audio event
                                // changes the cursor.
                                _talkToSpeakInProgress = false;
                                mapContentControl.ControllerManager.AudioController.OutgoingAudioTransmitEnableStateChangedEvent -= AudioController_OutgoingAudioTransmitEnableStateChangedEvent;
                                mapContentControl.ControllerManager.AudioController.OutgoingAudioConnectionStateChangeEvent -= AudioController_OutgoingAudioConnectionStateChangeEvent;
                                mapContentControl.ControllerManager.AudioController.OutgoingAudioTransmissionStop();
                            }
                        }
                    }
                    // The pan flag is cleared on every view release, so the next press starts
                    // without a pan.
                    _performPan = false;

                    if (ve != null && ve.ID != null && mapUserControl != null)
                    {
                        string type = ve.ID.Type.ToString();
                        // Setup mode not allowed - right click won't go through due to a selection or z-index selected will be pressed down
                        if (type.Equals(Constants.objectTypeServer) || type.Equals(Constants.objectTypeText) ||
                            (type.Equals(Constants.objectTypeSpeaker) && mapContentControl.Workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup && mapContentControl.Workroom.WorkSpaceController.IsPlayback))
                        {
                            // Server and text objects, and speakers during playback outside setup,
                            // center the map on the release point.
                            mapUserControl.CenterOnPoint(e);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called before the <see cref="E:System.Windows.UIElement.MouseEnter"/> event occurs.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected override void OnMouseEnter(System.Windows.Input.MouseEventArgs e)
        {
            // View mode: entering refreshes the cached control and may show floating previews.
            if (!DragEnabled)
            {
                // Camera view mode
                base.OnMouseEnter(e);
                _control = DataContext as MapContentControl;
                if (_control != null && !_control.IsUpdating)
                {
                    VideoOS.EventServer.Communication.Map.Client.VisualElement ve = _control.Tag as VideoOS.EventServer.Communication.Map.Client.VisualElement;
                    if (ve != null)
                    {
                        MapUserControl mapUserControl = Constants.GetMapUserControl(_control);
                        if (mapUserControl != null)
                        {
                            // Entering with the left button already held means a drag started
                            // elsewhere passed over the object, so it is treated as a pan when
                            // zoom and pan are allowed or the workspace is in setup.
                            if (e.LeftButton == MouseButtonState.Pressed)
                            {
                                if ((mapUserControl.MapViewItem != null && mapUserControl.MapViewItem.IsZoomPanAllowed) || mapUserControl.Workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup)
                                {
                                    // This does not work correctly in fullscreen, since it gets all mouse events. 
                                    _control.Cursor = Constants.LoadCursor("Grap.cur");
                                    _performPan = true;
                                }
                            }

                            // With Ctrl held, cameras, PTZ cameras, servers, interconnected
                            // hardware and plug-in types show status details if the view enables
                            // them. Without Ctrl, only cameras and PTZ cameras show their preview
                            // if enabled.
                            if (Keyboard.Modifiers == ModifierKeys.Control)
                            {
                                // Focus is too difficult
                                if (ve.ID.Type.ToString().Equals(Constants.objectTypeCamera) ||
                                    ve.ID.Type.ToString().Equals(Constants.objectTypePTZCamera) ||
                                    ve.ID.Type.ToString().Equals(Constants.objectTypeServer) ||
                                    ve.ID.Type.ToString().Equals(Constants.objectTypeInterconnectedHardware) ||
                                    mapUserControl.IsPlugIn(ve.ID.Type))
                                {
                                    if (mapUserControl.MapViewItem != null && mapUserControl.MapViewItem.ShowStatusDetails)
                                    {
                                        // Show statusdetails
                                        _control.FloatingStatusDetailsController.ShowPreview();
                                    }
                                }
                            }
                            else
                            {
                                if (ve.ID.Type.ToString().Equals(Constants.objectTypeCamera) || ve.ID.Type.ToString().Equals(Constants.objectTypePTZCamera))
                                {
                                    if (mapUserControl.MapViewItem != null && mapUserControl.MapViewItem.ShowPreview)
                                    {
                                        // Show camerapreview
                                        _control.FloatingPreviewController.ShowPreview();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Setup mode
                _control = DataContext as MapContentControl;
                if (_control != null && !_control.IsUpdating)
                {
                    if (_mapUserControl == null)
                    {
                        _mapUserControl = Constants.GetMapUserControl(_control);
                    }
                    VideoOS.EventServer.Communication.Map.Client.VisualElement ve = _control.Tag as VideoOS.EventServer.Communication.Map.Client.VisualElement;
                    if (ve != null && ve.ID != null)
                    {
                        string type = ve.ID.Type.ToString();

                        // setzoom records that a color tool cursor was chosen, which skips the pan
                        // and hover cursor logic below.
                        bool setzoom = false;

                        if (ColorSelection.Instance.IsPickingColor)
                        {
                            _control.Cursor = Constants.LoadCursor("Color Picker.cur");
                            setzoom = true;
                        }
                        else if (ColorSelection.Instance.IsFillingColor)
                        {
                            setzoom = true;
                            // Only PTZ presets and text accept a fill, matching the press handler;
                            // other types show the prevented fill cursor.
                            if (type.Equals(Constants.objectTypePTZPreset) || type.Equals(Constants.objectTypeText))
                            {
                                _control.Cursor = Constants.LoadCursor("Color Fill.cur");
                            }
                            else
                            {
                                _control.Cursor = Constants.LoadCursor("Color Fill Prevented.cur");
                            }
                        }

                        if (!setzoom && _mapUserControl != null)
                        {
                            // Setup mode.
                            if (e.LeftButton == MouseButtonState.Pressed)
                            {
                                if ((_mapUserControl.MapViewItem != null && _mapUserControl.MapViewItem.IsZoomPanAllowed) || _mapUserControl.Workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup)
                                {
                                    // A held button shows grab only while the map allows panning,
                                    // otherwise the prevented-grab cursor, and in both cases marks
                                    // the press as a pan.
                                    if (!_mapUserControl.ShouldPerformPan)
                                    {
                                        _control.Cursor = Constants.LoadCursor("Grap Prevented.cur");
                                    }
                                    else
                                    {
                                        _control.Cursor = Constants.LoadCursor("Grap.cur");
                                    }

                                    // This does not work correctly in fullscreen, since it gets all mouse events. 
                                    _performPan = true;
                                }
                            }
                            else
                            {
                                _control.Cursor = Constants.ObjectHoverCursor();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called before the <see cref="E:System.Windows.UIElement.MouseLeave"/> event occurs.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected override void OnMouseLeave(System.Windows.Input.MouseEventArgs e)
        {
            // Acts only with a control cached by an earlier enter or drag. View mode hides both
            // floating previews; both modes reset the hover cursor. The base leave handler only
            // runs in view mode.
            if (_control != null && !_control.IsUpdating)
            {
                if (!DragEnabled)
                {
                    // Camera view mode
                    base.OnMouseLeave(e);
                    if (_control.FloatingPreviewController != null)
                    {
                        _control.FloatingPreviewController.HidePreview(false);
                    }
                    if (_control.FloatingStatusDetailsController != null)
                    {
                        _control.FloatingStatusDetailsController.HidePreview(false);
                    }
                }
                _control.Cursor = Constants.ObjectHoverCursor();
            }
        }

        /// <summary>
        /// The PTZ preset's content is its viewzone Path inside a parent MapContentControl. The
        /// figure's start point and every PolyLineSegment point are collected; the start point
        /// carries -1 for both segment and point index. Each one becomes a black round dot control
        /// on the map canvas, placed over the point, rotated with the element and registered with
        /// the map.
        /// </summary>
        private void DrawPTZPresetThumbPoints(MapContentControl mapContentControl)
        {
            // Finding viewzone for preset
            Path path = mapContentControl.Content as Path;

            // The map user control and the new dots' Workroom come from the cached _control, not
            // from the preset passed in.
            MapUserControl mapUserControl = Constants.GetMapUserControl(_control);
            if (mapUserControl != null)
            {
                // Existing dots are removed first, so repeated presses never stack dots.
                mapUserControl.RemoveResizeDotThumbControls(true);

                VideoOS.EventServer.Communication.Map.Client.VisualElement ve = mapContentControl.Tag as VideoOS.EventServer.Communication.Map.Client.VisualElement;
                if (ve != null && ve.ID != null && path != null)
                {
                    MapContentControl parent = path.Parent as MapContentControl;
                    if (parent != null)
                    {
                        // Iterate across points in path
                        PathGeometry pathGeometry = path.Data as PathGeometry;
                        if (pathGeometry != null)
                        {
                            // Only the first figure of the viewzone geometry gets dots.
                            PathFigure pathFigure = pathGeometry.Figures[0];
                            if (pathFigure != null)
                            {
                                List<HotzoneThumb.HotZoneLinesAndPoints> list = new List<HotzoneThumb.HotZoneLinesAndPoints>();
                                list.Add(new HotzoneThumb.HotZoneLinesAndPoints(path, -1, pathFigure.StartPoint, -1));

                                foreach (PathSegment pathSegment in pathFigure.Segments)
                                {
                                    // polylinesegments is what the added points are - might not be necesarry to test this.
                                    PolyLineSegment polyLineSegment = pathSegment as PolyLineSegment;
                                    if (polyLineSegment != null)
                                    {
                                        foreach (Point point in polyLineSegment.Points)
                                        {
                                            // Each entry records the path, the segment's position
                                            // in the figure, the point and the point's position in
                                            // its segment, so a dot can later be matched to the
                                            // point it edits.
                                            list.Add(new HotzoneThumb.HotZoneLinesAndPoints(path, pathFigure.Segments.IndexOf(pathSegment), point, polyLineSegment.Points.IndexOf(point)));
                                        }
                                    }
                                }

                                // Draw thumb at point with 
                                double realDotWidthAndHeight = Constants.ViewzonePTZPresetDOTWidthHeight;
                                // The dot size is divided by the map zoom so dots keep the same
                                // on-screen size. Example: at ScaleX 2 a dot gets half the
                                // constant size in canvas units and appears at the constant size
                                // on screen.
                                if (mapUserControl.ZoomScaleTransform != null)
                                {
                                    realDotWidthAndHeight = Constants.ViewzonePTZPresetDOTWidthHeight / mapUserControl.ZoomScaleTransform.ScaleX;
                                }

                                foreach (var hzlap in list)
                                {
                                    MapContentControl newControl = new MapContentControl(_control.Workroom);
                                    newControl.Name = Constants.PtzpresetDotName;
                                    newControl.Width = realDotWidthAndHeight;
                                    newControl.Height = realDotWidthAndHeight;

                                    newControl.Cursor = Constants.LoadCursor("move.cur");
                                    newControl.Tag = parent; // Controls

                                    System.Windows.Shapes.Ellipse dotEllipse = new Ellipse();
                                    dotEllipse.Width = realDotWidthAndHeight;
                                    dotEllipse.Height = realDotWidthAndHeight;
                                    dotEllipse.Fill = new SolidColorBrush(Colors.Black);
                                    dotEllipse.IsHitTestVisible = false;

                                    dotEllipse.HorizontalAlignment = HorizontalAlignment.Left;
                                    dotEllipse.VerticalAlignment = VerticalAlignment.Top;
                                    dotEllipse.Tag = hzlap;

                                    Point newPoint = new Point();

                                    Canvas mapCanvas = Constants.GetCanvas(mapContentControl);
                                    // The point is converted from the parent control's coordinates
                                    // to map canvas coordinates, which applies the parent's
                                    // rotation and position.
                                    newPoint = parent.TranslatePoint(hzlap.Point, mapCanvas);


                                    //Draw the thumb at the correct spot.
                                    newControl.Content = dotEllipse;

                                    newControl.Style = this.FindResource("PtzPointStyle") as System.Windows.Style;

                                    // This gave wrong calculation before...
                                    string xmlString = ve.DisplayXML;
                                    // A dot is only placed and registered when the element has
                                    // DisplayXML; otherwise the new control is never added to the
                                    // canvas.
                                    if (xmlString != null)
                                    {
                                        // The offset of minus half the width and height, rotated
                                        // by the element's angle, puts the dot's center on the
                                        // point in the rotated frame. Example: an 8 unit dot at
                                        // angle 0 is shifted by (-4, -4).
                                        Point move = new Point(-dotEllipse.Width / 2, -dotEllipse.Height / 2);
                                        Point rotatedMove = MapMath.RotateVector(move, ve.Bounds.UpperLeftOrCenterPosition.Angle);
                                        newPoint.X += rotatedMove.X;
                                        newPoint.Y += rotatedMove.Y;

                                        newControl.SetValue(Canvas.LeftProperty, newPoint.X);
                                        newControl.SetValue(Canvas.TopProperty, newPoint.Y);
                                        RotateTransform rotateTransform = new RotateTransform(ve.Bounds.UpperLeftOrCenterPosition.Angle);
                                        newControl.RenderTransform = rotateTransform;
                                        Panel.SetZIndex((UIElement)newControl, mapUserControl.SelectedControlZindex);
                                        mapCanvas.Children.Add(newControl);

                                        // Registration lets RemoveResizeDotThumbControls delete
                                        // these dots on the next drag, delete or preset press.
                                        mapUserControl.RegisterResizeDotThumbControl(newControl); // mapuser must keep track of thumbs for deleting...
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
