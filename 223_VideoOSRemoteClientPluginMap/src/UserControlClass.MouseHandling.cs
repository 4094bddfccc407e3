/*
 * Handles mouse, drag-and-drop and focus input on the map canvas, tears down a loaded map, and
 * keeps the zoom fitted to a locked area when the canvas changes size. The drag handlers sort each
 * payload through HandleDraggingInsideImage, which sets _dragContentType; Image_Drop reads that
 * flag before looking at the payload. The two viewzone focus handlers share
 * _viewzoneHasLostKeyboardFocus, so only one of them acts for a given focus change.
 * CalculateResizeLimits records the visible area in map units, and MapResizing later rescales
 * _zoomScaleTransform so that area stays in view. ClearAllMapData resets that record to -1, which
 * MapResizing treats as having nothing to fit.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data.DragDrop;
using VideoOS.RemoteClient.Application.DragDrop;
using VideoOS.EventServer.Communication.Map.Client;
using VideoOS.RemoteClient.Plugin.Map.Resources.Strings;
using VideoOS.RemoteClient.Plugin.Map.Util;
using static VideoOS.RemoteClient.Plugin.Map.Windows.ElementSelection;
using VideoOS.RemoteClient.Plugin.Map.WPFObjects;
using VideoOS.UI.Common.Data.DragDrop;
using VideoOS.UI.Common.WPF.Utils.MessageBox;

namespace VideoOS.RemoteClient.Plugin.Map
{
    /// <summary>
    /// Interaction logic for MapUserControl.xaml
    /// </summary>
    internal partial class MapUserControl
    {
        /// <summary>
        /// Passes true so the insertion cursor is set once, when the drag first enters the image.
        /// </summary>
        private void Image_DragEnter(object sender, DragEventArgs e)
        {
            HandleDraggingInsideImage(e, true);
        }

        /// <summary>
        /// Runs repeatedly during a drag. It passes false so the cursor chosen on entry is not set
        /// again on each move.
        /// </summary>
        private void Image_DragOver(object sender, DragEventArgs e)
        {
            HandleDraggingInsideImage(e, false);
        }

        /// <summary>
        /// Sends the event through the shared classifier first so its Effects and Handled values
        /// are set like the others.
        /// </summary>
        private void Image_DragLeave(object sender, DragEventArgs e)
        {
            HandleDraggingInsideImage(e, false);
            // The classifier may have just set the flag to true. It is cleared after that call, so
            // content dragged out of the image cannot block a later drop of another kind.
            _dragContentType = false;
        }

        /// <summary>
        /// Returns the ObjectOnMap payload, or null when the data is null or has no entry
        /// registered under that type's full name.
        /// </summary>
        private static ObjectOnMap getDraggedObjectOnMap(IDataObject dataObj)
        {
            if (dataObj != null && dataObj.GetDataPresent(typeof(ObjectOnMap).FullName))
                return dataObj.GetData(typeof(ObjectOnMap)) as ObjectOnMap;
            return null;
        }

        /// <summary>
        /// Sets Effects and, on entry, the cursor by checking the payload in a fixed order; the
        /// first match wins. Data that is not a DataObject leaves Effects as it came, but the event
        /// is still marked handled.
        /// </summary>
        private void HandleDraggingInsideImage(DragEventArgs dragDropEventArguments, bool setCursor)
        {
            if (dragDropEventArguments.Data != null)
            {
                DataObject dataObject = dragDropEventArguments.Data as DataObject;
                if (dataObject != null)
                {
                    // The string form is read first because it is deserialized to find platform
                    // content-type drag data. Other string payloads fall through to the checks
                    // below.
                    string draggedData = dragDropEventArguments.Data.GetData(typeof(string)) as string;
                    if (draggedData != null && DragDataBase.Deserialize(draggedData) is PlatformContentTypesDragData)
                    {
                        // Each of these three content kinds is accepted with Copy only so the drag
                        // cursor looks valid. Image_Drop reads the flag and shows a not-allowed
                        // message instead of inserting anything.
                        _dragContentType = true;
                        dragDropEventArguments.Effects = DragDropEffects.Copy;
                    }
                    else if (dragDropEventArguments.Data.GetDataPresent(typeof(DraggedDeviceIdList).FullName))
                    {
                        _dragContentType = true;
                        dragDropEventArguments.Effects = DragDropEffects.Copy;
                    }
                    else if (dragDropEventArguments.Data.GetDataPresent(typeof(VideoOS.RemoteClient.Application.DragDrop.DraggedContentTypeList).FullName))
                    {
                        _dragContentType = true;
                        dragDropEventArguments.Effects = DragDropEffects.Copy;
                    }
                    else if (dragDropEventArguments.Data.GetDataPresent(typeof(DraggedViewItem).FullName))
                    {
                        // DraggedViewItemEnteredHandler decides whether a dragged view item may be
                        // dropped, and its answer becomes Copy or None.
                        dragDropEventArguments.Effects = DraggedViewItemEnteredHandler() ? DragDropEffects.Copy : DragDropEffects.None;
                    }
                    else if (Workroom.WindowManager is IMainWindowManager)
                    {
                        // Map objects are only accepted when the window manager is an
                        // IMainWindowManager. In that branch Effects is not set for a valid
                        // object, so the event keeps the effects it arrived with.
                        ObjectOnMap oom = getDraggedObjectOnMap(dataObject);
                        if (oom != null)
                        {
                            if (setCursor)
                            {
                                // Plug-in object types share one plug-in insertion cursor. Every
                                // other type gets the cursor looked up from its own type GUID as a
                                // string.
                                System.Windows.Input.Cursor c = IsPlugIn(oom.ObjType)
                                    ? Constants.GetInsertionCursor(Constants.objectTypePlugIn)
                                    : Constants.GetInsertionCursor(oom.ObjType.ToString());
                                Mouse.SetCursor(c);
                            }
                        }
                        else
                        {
                            // The payload is not a map object, so the no-entry cursor is shown on
                            // entry and the drop is refused.
                            if (setCursor)
                            {
                                Mouse.SetCursor(Cursors.No);
                            }

                            dragDropEventArguments.Effects = DragDropEffects.None;
                        }
                    }
                    else
                    {
                        dragDropEventArguments.Effects = DragDropEffects.None;
                    }
                }
            }

            // Always marked handled, so elements further along the route do not also process the
            // drag.
            dragDropEventArguments.Handled = true;
        }

        /// <summary>
        /// The order of checks matters here. The _dragContentType flag set during the drag wins
        /// over any payload, and it is reset here or when the drag leaves the image.
        /// </summary>
        private void Image_Drop(object sender, DragEventArgs dragDropEventArguments)
        {
            // Runs first, so a content drag is rejected even when the data also carries a view
            // item or a map object.
            if (_dragContentType)
            {
                WpfMessageBox.Show(this, MapResources.Map_DragAndDropNewViewitemNotAllowed, MapResources.Map_DragAndDropNewViewitemNotAllowedTitle);
                // Cleared here as well as on DragLeave, because a drop ends the drag without a
                // leave event.
                _dragContentType = false;
            }
            else if (dragDropEventArguments.Data.GetDataPresent(typeof(DraggedViewItem).FullName))
            {
                DraggedViewItem draggedViewItem = dragDropEventArguments.Data.GetData(typeof(DraggedViewItem)) as DraggedViewItem;
                // Dropped view items are passed on through an event; nothing is inserted on the
                // map here.
                FireDraggedViewItemDroppedEvent(draggedViewItem);
            }
            else
            {
                ObjectOnMap oom = getDraggedObjectOnMap(dragDropEventArguments.Data);
                if (oom != null)
                {
                    // Measured against _canvasMap rather than the image, so the point is in canvas
                    // coordinates at the point under the cursor, whatever the zoom and pan.
                    Point scaledMousePosition = dragDropEventArguments.GetPosition(_canvasMap);
                    String dragDecideIdString = oom.ID;
                    Guid dragIdGuid = oom.ObjType;
                    String dragNameString = oom.Name;
                    Boolean isHomepreset = oom.IsHomePreset;
                    InitiateInsertionOfObject(dragIdGuid, dragDecideIdString, dragNameString, scaledMousePosition, isHomepreset);
                    // Puts the cursor back to the selection cursor once the object has been
                    // placed.
                    SetMapCursor(SelectionCursor());
                }
            }

            dragDropEventArguments.Handled = true;
        }

        /// <summary>
        /// Order of checks: colour picking, then colour mode, then double-click, and only then
        /// selection and insertion. Each earlier case returns before anything is deselected.
        /// </summary>
        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _mousePressedStartedOutsideImage = false;
            // Records the press point relative to this control as the starting point for a later
            // pan.
            _panMousePosition = Mouse.GetPosition(this);
            // Moves focus to the map image so that focus leaves any selected viewzone or hotzone.
            if (_mapImage != null && !_mapImage.IsFocused)
            {
                _mapImage.Focus();
            }

            // While picking a colour, the click only takes the colour. It goes to the background
            // or the foreground depending on which pick is active.
            if (_colorSelection != null && _colorSelection.IsPickingColor)
            {
                if (_colorSelection.IsPickingBackgroundColor)
                    _colorSelection.PickColorBackground();
                else
                    _colorSelection.PickColorForeground();
                return;
            }
            else if (IsInColorMode)
            {
                // In colour mode without an active pick, the click is ignored entirely, so nothing
                // is deselected.
                return;
            }
            else if (!_hotZoneHandler.IsDrawing && e.ClickCount == 2)
            {
                // A double-click is only handled while no hotzone is being drawn. Centring is
                // turned off only when a listener exists, and the method returns either way.
                if (OnDoubleClickEvent != null)
                {
                    OnDoubleClickEvent(this);
                    _shouldCenterOnPoint = false;
                }

                return;
            }

            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // Any plain left click on the background first clears the current selection.
                UndoSelections(false, false, Guid.Empty, false);

                if (_workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup)
                {
                    // In Setup the resize handles of the previous selection are removed before an
                    // insertion can start.
                    RemoveResizeDotThumbControls(true);
                    IInputElement element = sender as IInputElement;
                    if (element != null)
                    {
                        Point mousePosition = e.GetPosition(element);

                        ObjectOnMap sel = _mapToolBox.SelectedObject;
                        // A toolbox object with a non-empty ID is inserted at the click point.
                        // Clearing the pan and centre flags keeps this press from also panning or
                        // centring the map.
                        if (sel != null)
                        {
                            string dragDecideIdString = sel.ID;
                            Guid dragIdGuid = sel.ObjType;
                            string dragNameString = sel.Name;
                            Boolean isHomepreset = sel.IsHomePreset;
                            if (!string.IsNullOrEmpty(dragDecideIdString))
                            {
                                InitiateInsertionOfObject(dragIdGuid, dragDecideIdString, dragNameString, mousePosition, isHomepreset);
                                _shouldCenterOnPoint = false;
                                _shouldPerformPan = false;
                            }
                        }
                        else if (_mapToolBox._buttonText.IsChecked.HasValue)
                        {
                            // IsChecked is a nullable bool, so HasValue is checked first. Only a
                            // checked Text button inserts a text object.
                            if (_mapToolBox._buttonText.IsChecked.Value)
                            {
                                // Each text object gets a fresh GUID string as its ID and starts
                                // with an empty name.
                                InitiateInsertionOfObject(Constants.ConvertStringToGuid(Constants.objectTypeText), Guid.NewGuid().ToString(), "", mousePosition, true);
                                _shouldCenterOnPoint = false;
                                _shouldPerformPan = false;
                            }
                        }
                    }
                }

                // The centre cursor is shown only if no earlier branch cleared
                // _shouldCenterOnPoint, no hotzone is being drawn, and zooming is allowed or the
                // workspace is in Setup.
                if (_shouldCenterOnPoint && (_hotZoneHandler == null || !_hotZoneHandler.IsDrawing))
                {
                    if (_mapViewItem.IsZoomPanAllowed
                        || _workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup)
                    {
                        SetMapCursor(Constants.LoadCursor("Center here.cur"));
                    }
                }
            }
        }

        /// <summary>
        /// In colour mode a right click only picks the foreground colour and stops. Otherwise
        /// CheckHotzoneDrawing handles it.
        /// </summary>
        private void Image_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            _mousePressedStartedOutsideImage = false;
            if (IsInColorMode)
            {
                if (_colorSelection.IsPickingColor)
                {
                    _colorSelection.PickColorForeground();
                }

                return;
            }

            CheckHotzoneDrawing();
        }

        /// <summary>
        /// Decides whether the selection survives when keyboard focus leaves a viewzone path. It
        /// keeps the selection when focus moves to the same element's MapContentControl or to the
        /// path's own context menu.
        /// </summary>
        private void viewzone_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Tells viewzone_LostFocus that this handler has already run for the current focus
            // change, so that handler resets the flag instead of repeating the work.
            _viewzoneHasLostKeyboardFocus = true;
            bool shouldUndoSelections = true;
            // Focus that moves to the colour tool is left alone, so the selection stays while a
            // colour is chosen.
            if (!Constants.IsColorToolInvolved(e.NewFocus))
            {
                Path selectedPath = sender as Path;
                if (selectedPath != null)
                {
                    // A viewzone path carries its owning MapContentControl in Tag, and that
                    // control carries the VisualElement in its own Tag. These IDs are compared
                    // below.
                    MapContentControl leavingMapContentControl = selectedPath.Tag as MapContentControl;
                    if (leavingMapContentControl != null)
                    {
                        MapContentControl newlyFocusedControl = e.NewFocus as MapContentControl;
                        if (newlyFocusedControl == null)
                        {
                            // When focus lands on a child of a control, the grandparent in the
                            // visual tree is tried as the MapContentControl. This is the only step
                            // that viewzone_LostFocus does not also do.
                            DependencyObject d = e.NewFocus as DependencyObject;
                            if (d != null)
                            {
                                DependencyObject parentDep = VisualTreeHelper.GetParent(d);
                                if (parentDep != null)
                                {
                                    newlyFocusedControl = VisualTreeHelper.GetParent(parentDep) as MapContentControl;
                                }
                            }
                        }

                        // A context menu is not in the control's visual tree, so its
                        // PlacementTarget is used to find the control it was opened on.
                        if (newlyFocusedControl == null && e.NewFocus is ContextMenu)
                        {
                            ContextMenu sourceContextMenu = e.NewFocus as ContextMenu;
                            MapContentControl contextControl = sourceContextMenu.PlacementTarget as MapContentControl;
                            if (contextControl != null)
                            {
                                newlyFocusedControl = contextControl;
                            }
                        }

                        if (newlyFocusedControl != null)
                        {
                            VisualElement elementFromLeavingControl = leavingMapContentControl.Tag as VisualElement;
                            VisualElement elementFromFocusedControl = newlyFocusedControl.Tag as VisualElement;
                            // Both elements need non-empty IDs, and the IDs must match, so focus
                            // moving between parts of the same map element is recognised.
                            if (elementFromLeavingControl != null && elementFromLeavingControl.ID != null
                                && !String.IsNullOrEmpty(elementFromLeavingControl.ID.ID) && elementFromFocusedControl != null
                                && elementFromFocusedControl.ID != null && !String.IsNullOrEmpty(elementFromFocusedControl.ID.ID)
                                && elementFromLeavingControl.ID.ID.Equals(elementFromFocusedControl.ID.ID))
                            {
                                // The saved viewzone geometry is read from the element's display
                                // XML. The fixed-camera path is rebuilt from it, so the drawn
                                // shape matches what was stored.
                                String viewzonePath = XMLHandling.ReadSingleXMLElement(elementFromLeavingControl.DisplayXML, Constants.ViewzonePathXMLElementName);
                                if (!String.IsNullOrEmpty(viewzonePath))
                                {
                                    Path fixedCameraPath = _fixedCameraPaths[elementFromFocusedControl.ID.ID];
                                    if (fixedCameraPath != null)
                                    {
                                        fixedCameraPath.Data = XamlHandling.CreatePathGeometry(viewzonePath);
                                    }
                                }

                                // Focus stayed on the same element, so the selection is kept, but
                                // the resize handles are removed and the path no longer shows as
                                // selected.
                                shouldUndoSelections = false;
                                RemoveResizeDotThumbControls(false);
                                Selector.SetIsSelected(selectedPath, false);
                            }
                        }

                        // The path's own context menu opening also counts as staying on the
                        // element, provided the path has a context menu.
                        if (shouldUndoSelections && e.NewFocus is ContextMenu)
                        {
                            ContextMenu contextMenuFromEvent = e.NewFocus as ContextMenu;
                            Path newlyFocusedPath = contextMenuFromEvent.PlacementTarget as Path;
                            if (newlyFocusedPath != null && selectedPath.ContextMenu != null && newlyFocusedPath == selectedPath)
                            {
                                shouldUndoSelections = false;
                                RemoveResizeDotThumbControls(false);
                                Selector.SetIsSelected(selectedPath, false);
                            }
                        }
                    }
                }

                // Focus went somewhere unrelated, so every selection is cleared.
                if (shouldUndoSelections)
                {
                    UndoSelections(false, false, Guid.Empty, false);
                }
            }
        }

        /// <summary>
        /// Does the same checks from Keyboard.FocusedElement for logical focus loss, without the
        /// visual-tree parent lookup and without rebuilding viewzone geometry.
        /// </summary>
        private void viewzone_LostFocus(object sender, RoutedEventArgs e)
        {
            bool shouldUndoSelections = true;
            // When the keyboard-focus handler already ran, this one only clears the flag, so the
            // next focus change is handled again.
            if (!_viewzoneHasLostKeyboardFocus)
            {
                if (!Constants.IsColorToolInvolved(Keyboard.FocusedElement))
                {
                    Path selectedPath = sender as Path;
                    if (selectedPath != null)
                    {
                        MapContentControl leavingControl = selectedPath.Tag as MapContentControl;
                        if (leavingControl != null)
                        {
                            MapContentControl focusedControl = Keyboard.FocusedElement as MapContentControl;
                            // A context menu's PlacementTarget again stands in for the control it
                            // was opened on.
                            if (focusedControl == null && Keyboard.FocusedElement is ContextMenu)
                            {
                                ContextMenu sourceContextMenu = Keyboard.FocusedElement as ContextMenu;
                                MapContentControl contextControl = sourceContextMenu.PlacementTarget as MapContentControl;
                                if (contextControl != null)
                                {
                                    focusedControl = contextControl;
                                }
                            }

                            if (focusedControl != null)
                            {
                                VisualElement elementFromLeavingControl = leavingControl.Tag as VisualElement;
                                VisualElement elementFromFocusedControl = focusedControl.Tag as VisualElement;
                                // Matching non-empty element IDs mean focus stayed on the same map
                                // element.
                                if (elementFromLeavingControl != null && elementFromLeavingControl.ID != null && !String.IsNullOrEmpty(elementFromLeavingControl.ID.ID)
                                    && elementFromFocusedControl != null && elementFromFocusedControl.ID != null && !String.IsNullOrEmpty(elementFromFocusedControl.ID.ID)
                                    && elementFromLeavingControl.ID.ID.Equals(elementFromFocusedControl.ID.ID))
                                {
                                    shouldUndoSelections = false;
                                    RemoveResizeDotThumbControls(false);
                                    Selector.SetIsSelected(selectedPath, false);
                                }
                            }

                            if (shouldUndoSelections && Keyboard.FocusedElement is ContextMenu)
                            {
                                ContextMenu contextMenuFromEvent = Keyboard.FocusedElement as ContextMenu;
                                Path newlyFocusedPath = contextMenuFromEvent.PlacementTarget as Path;
                                if (newlyFocusedPath != null && selectedPath.ContextMenu != null && newlyFocusedPath == selectedPath)
                                {
                                    shouldUndoSelections = false;
                                    RemoveResizeDotThumbControls(false);
                                    Selector.SetIsSelected(selectedPath, false);
                                }
                            }
                        }
                    }
                    if (shouldUndoSelections)
                    {
                        UndoSelections(false, false, System.Guid.Empty, false);
                        return;
                    }
                }
            }
            else
            {
                _viewzoneHasLostKeyboardFocus = false;
            }
        }

        /// <summary>
        /// Removes all elements, event subscriptions and cached state of the current map.
        /// </summary>
        private void ClearAllMapData(string newmapID = null, bool saveMapData = false)
        {
            // Saving has to happen first, while the controls and state it reads still exist.
            if (saveMapData)
            {
                SaveMapInfo(false, false);
            }

            // DateTime.MinValue makes any element timestamp received next count as newer.
            _latestVisualElementTimestamp = DateTime.MinValue;
            _latestState = null;
            ServiceChannelEnabled = false;
            PlugInChannelEnabled = false;
            _latestMapState = Constants.StatusStateOK;

            // Child 0 of the canvas is taken to be the background control whose content is the map
            // image. Its mouse, drag and load handlers are detached before the canvas is emptied.
            if (_canvasMap != null && _canvasMap.Children != null && _canvasMap.Children.Count > 0)
            {
                MapContentControl backgroundControl = _canvasMap.Children[0] as MapContentControl;
                if (backgroundControl != null)
                {
                    Image backgroundImage = backgroundControl.Content as Image;
                    if (backgroundImage != null)
                    {
                        backgroundImage.MouseLeftButtonDown -= Image_MouseLeftButtonDown;
                        backgroundImage.MouseRightButtonDown -= Image_MouseRightButtonDown;
                        backgroundImage.MouseLeftButtonUp -= Image_MouseLeftButtonUp;
                        backgroundImage.MouseMove -= Image_MouseMove;
                        backgroundImage.MouseWheel -= Image_MouseWheel;
                        backgroundImage.MouseEnter -= Image_MouseEnter;
                        backgroundImage.MouseLeave -= image_MouseLeave;
                        backgroundImage.DragEnter -= Image_DragEnter;
                        backgroundImage.DragOver -= Image_DragOver;
                        backgroundImage.DragLeave -= Image_DragLeave;
                        backgroundImage.Drop -= Image_Drop;
                        backgroundImage.Loaded -= Image_Loaded;
                        // Clearing Source drops the image's reference to the bitmap.
                        backgroundImage.Source = null;
                    }

                    backgroundControl.Content = null;
                    backgroundControl.Tag = null;
                    // The background control is shut down after its content and tag are cleared.
                    backgroundControl.Shutdown();
                }
            }

            _searchRectangles.Clear();
            if (_canvasMap != null && _canvasMap.Children != null)
            {
                _canvasMap.Children.Clear();
            }

            // Each control's handlers are detached before the dictionary is cleared further down.
            // After that, the controls could no longer be reached to unhook them.
            if (_controlsOnTheMap != null)
            {
                foreach (KeyValuePair<string, MapContentControl> controlEntry in _controlsOnTheMap)
                {
                    RemoveAllMapContentControlReferences(controlEntry.Value);
                }
            }

            if (_canvasMap != null)
            {
                _canvasMap.SizeChanged -= _canvasMap_SizeChanged;
            }

            // Viewzone paths are removed from the canvas but stay in this collection until it is
            // cleared, so every handler added to them is detached first.
            if (_fixedCameraPaths != null)
            {
                foreach (Path viewzone in _fixedCameraPaths.Values)
                {
                    viewzone.PreviewMouseLeftButtonDown -= viewzone_PreviewMouseLeftButtonDown;
                    viewzone.MouseRightButtonDown -= viewzone_MouseRightButtonDown;
                    viewzone.MouseLeftButtonUp -= viewzone_MouseLeftButtonUp;
                    viewzone.MouseWheel -= Image_MouseWheel;
                    viewzone.MouseMove -= viewzone_MouseMove;
                    viewzone.MouseEnter -= viewzone_MouseEnter;
                    viewzone.MouseLeave -= viewzone_MouseLeave;
                    viewzone.KeyDown -= viewzone_KeyDown;
                    viewzone.DragEnter -= viewzone_DragEnter;
                    viewzone.DragOver -= viewzone_DragOver;
                    viewzone.LostKeyboardFocus -= viewzone_LostKeyboardFocus;
                    viewzone.LostFocus -= viewzone_LostFocus;
                    viewzone.ContextMenuOpening -= viewzone_ContextMenuOpening;
                }

                _fixedCameraPaths.Clear();
            }

            // All of these collections are cleared together and only when none is null. If one is
            // null, every one of them keeps its contents.
            if (_controlsOnTheMap != null && _waitingElementNames != null && _selectedControls != null
                && _selectedResizeDotThumbControls != null && _waitingElements != null && _hotZonesWithoutMap != null
                && _mapStatusBorder != null)
            {
                _controlsOnTheMap.Clear();
                _waitingElementNames.Clear();
                _selectedControls.Clear();
                _selectedResizeDotThumbControls.Clear();
                _waitingElements.Clear();
                _hotZonesWithoutMap.Clear();
                _mapStatusBorder.Stroke = Constants.StatusStrokeOK;
            }

            // Panning and centring are re-enabled for the next map's first click.
            _shouldPerformPan = true;
            _shouldCenterOnPoint = true;
            // -1 means no locked canvas size. MapResizing skips its zoom fitting until
            // CalculateResizeLimits stores a real width.
            _lockedCanvasWidth = -1;
            _lockedCanvasHeight = -1;
            _lockedCanvasCorner = new Point(-1, -1);

            if (_hotZoneHandler != null)
            {
                // Ends any hotzone drawing still in progress on the old map.
                _hotZoneHandler.DrawingStopped();
            }

            // A new hotzone handler is built only when a new map ID is given; without one, the
            // stopped handler stays in place.
            if (newmapID != null)
            {
                // The handler shares the canvas, waiting elements, logger and zoom transform with
                // this control. The last argument is passed as the number 4.
                _hotZoneHandler = new HotZoneHandling(_canvasMap, newmapID, _commThread, _controllerManager, _waitingElements, _clientLogger, _zoomScaleTransform, 4);
            }

            if (_mapToolBox != null)
            {
                // Puts the toolbox back into selection mode, so no insertion tool stays armed for
                // the next map.
                _mapToolBox.SelectionButtonClick();
            }

            if (_mapImage != null)
            {
                _mapImage.Source = null;
                _mapImage = null;
            }

            // Forces a garbage collection after the references to the old map's images and
            // controls have been dropped.
            GC.Collect();
        }

        /// <summary>
        /// Unhooks one map control so it does not stay reachable through event handlers. It does
        /// nothing for null.
        /// </summary>
        private void RemoveAllMapContentControlReferences(MapContentControl control)
        {
            if (control != null)
            {
                control.Shutdown();
                control.ContextMenuOpening -= control_ContextMenuOpening;
                control.MouseEnter -= mapObject_MouseEnter;
                control.MouseLeave -= mapObject_MouseLeave;
                control.MouseMove -= mapObject_MouseMove;
                // Removes the value-changed listener registered through _dpDescriptor. Otherwise
                // the descriptor would keep a reference to the control.
                _dpDescriptor.RemoveValueChanged(control, MapContentControl_IsUpdatingChanged);
                control.Tag = null;

                // Content is either an image or a hotzone path, and each has its own handlers to
                // detach.
                Image contentImage = control.Content as Image;
                if (contentImage != null)
                {
                    contentImage.SizeChanged -= image_SizeChanged;
                }

                Path hotzonePath = control.Content as Path;
                if (hotzonePath != null)
                {
                    hotzonePath.PreviewMouseLeftButtonDown -= Hotzone_PreviewMouseLeftButtonDown;
                    hotzonePath.MouseRightButtonDown -= Hotzone_MouseRightButtonDown;
                    hotzonePath.MouseLeftButtonUp -= Hotzone_MouseLeftButtonUp;
                    hotzonePath.MouseWheel -= Image_MouseWheel;
                    hotzonePath.MouseEnter -= Hotzone_MouseEnter;
                    hotzonePath.MouseLeave -= Hotzone_MouseLeave;
                    hotzonePath.MouseMove -= Hotzone_MouseMove;
                    hotzonePath.KeyDown -= Hotzone_KeyDown;
                    hotzonePath.DragEnter -= Hotzone_DragEnter;
                    hotzonePath.DragOver -= Hotzone_DragOver;
                    hotzonePath.LostKeyboardFocus -= Hotzone_LostKeyboardFocus;
                }

                // Clearing Content detaches the image or path from the control.
                control.Content = null;
            }
        }


        #region Map resizing

        /// <summary>
        /// Method to be called before map resizing which will calculate the resizing limits and lock canvas. 
        /// </summary>
        private void CalculateResizeLimits()
        {
            // Marks the map info as changed, so the new locked size counts as a change to the map.
            _isMapInfoChanged = true;

            // Makes the top-left corner the zoom centre before the offset is read. The corner
            // computed below then describes the visible area from that anchor.
            PerformCornerZoom(true, true);

            // Converts the render offset into map units. For example, OffsetX -200 at ScaleX 2
            // puts the visible left edge at x = 100.
            double cornerOfMapX = -_canvasMap.RenderTransform.Value.OffsetX / _zoomScaleTransform.ScaleX;
            double cornerOfMapY = -_canvasMap.RenderTransform.Value.OffsetY / _zoomScaleTransform.ScaleY;

            Point cornerOfLockedElement = new Point(cornerOfMapX, cornerOfMapY);

            // Visible size in map units. For example, an 800-pixel-wide canvas at ScaleX 2 shows
            // 400 map units.
            double lockedTotalWidth = _canvasMap.ActualWidth / _zoomScaleTransform.ScaleX;
            double lockedTotalHeight = _canvasMap.ActualHeight / _zoomScaleTransform.ScaleY;

            // A canvas that is not laid out yet has ActualWidth 0. In that case the earlier locked
            // values, or the -1 marker, are kept.
            if (lockedTotalWidth != 0)
            {
                _lockedCanvasWidth = lockedTotalWidth;
                _lockedCanvasHeight = lockedTotalHeight;
                _lockedCanvasCorner = cornerOfLockedElement;
            }
        }

        /// <summary>
        /// Moves the zoom centre to the chosen visible corner while keeping the current scale. The
        /// pan offset is adjusted so the map does not jump.
        /// </summary>
        private void PerformCornerZoom(bool isLeft, bool isUp)
        {
            // The starting point (0, 0) is the top-left corner. The branches below move X or Y to
            // the far edge for the other three corners, measured in unscaled visible units.
            Point stableCornerPoint = new Point(0, 0);
            double totalWidth = _canvasMap.ActualWidth / _zoomScaleTransform.ScaleX;
            double totalHeight = _canvasMap.ActualHeight / _zoomScaleTransform.ScaleY;

            if (!isLeft && isUp)
            {
                stableCornerPoint.X = totalWidth;
            }
            else if (isLeft && !isUp)
            {
                stableCornerPoint.Y = totalHeight;
            }
            else if (!isLeft && !isUp)
            {
                stableCornerPoint.X = totalWidth;
                stableCornerPoint.Y = totalHeight;
            }

            if (_canvasMap != null && _canvasMap.RenderTransform != null && _canvasMap.RenderTransform.Inverse != null
                && _panTranslateTransform != null && _zoomScaleTransform != null)
            {
                //This gets the position of the real world
                Point realWorldPosition = _canvasMap.RenderTransform.Inverse.Transform(stableCornerPoint);

                //For some reason, we have to do the transform twice to get accurate results.
                Point realWorldPosition2 = _canvasMap.RenderTransform.Inverse.Transform(realWorldPosition);


                //This calculates how far away the real world is from where we want it to be
                _panTranslateTransform.X = (realWorldPosition.X - realWorldPosition2.X) * _zoomScaleTransform.ScaleX;
                _panTranslateTransform.Y = (realWorldPosition.Y - realWorldPosition2.Y) * _zoomScaleTransform.ScaleY;

                //This updates where the map should zoom around or "center" to
                _zoomScaleTransform.CenterX = realWorldPosition.X;
                // The zoom centre now sits on the chosen corner, so later scale changes keep that
                // corner fixed on screen.
                _zoomScaleTransform.CenterY = realWorldPosition.Y;

                //This updates the scale of the map
                _zoomScaleTransform.ScaleX *= 1.0;
                // Multiplying by 1.0 leaves the scale as it is. Only the centre and the pan offset
                // change in this call.
                _zoomScaleTransform.ScaleY *= 1.0;

                //This updates to the maps to reflect the new scale and corner
                DoLimitedPan(0, 0);
            }
        }

        /// <summary>
        /// Fits the zoom once the map image has loaded, then shows the toolbox in Setup.
        /// </summary>
        private void Image_Loaded(object sender, RoutedEventArgs e)
        {
            // Fitting only applies when the user may not zoom or pan and the workspace is not in
            // Setup.
            if (!_mapViewItem.IsZoomPanAllowed && _workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup)
            {
                // The control's size is cut to whole pixels by the int casts.
                System.Drawing.Size imgSize = new System.Drawing.Size((int)this.ActualWidth, (int)this.ActualHeight);

                if (_borderNavigation != null)
                {
                    // The new height excludes the navigation border. The locked canvas size is
                    // passed as the old size, so the scale ratios compare against the locked area.
                    MapResizing(imgSize.Height - _borderNavigation.ActualHeight, imgSize.Width, _lockedCanvasHeight, _lockedCanvasWidth);
                }
            }
            // The handler removes itself, so this fitting runs only once after each load.
            _mapImage.Loaded -= new RoutedEventHandler(Image_Loaded);

            if (!IsToolBoxShown() && _workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup)
            {
                ShowToolBox();
            }
        }

        private void _canvasMap_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Forwards every canvas size change to MapResizing as new and previous width and
            // height.
            MapResizing(e.NewSize.Height, e.NewSize.Width, e.PreviousSize.Height, e.PreviousSize.Width);
        }

        /// <summary>
        /// Rescales the zoom so the area stored by CalculateResizeLimits stays in view. This
        /// happens only when the user may not zoom or pan, outside Setup, and when a locked size
        /// exists.
        /// </summary>
        private void MapResizing(double newHeight, double newWidth, double oldHeight, double oldWidth)
        {
            // Only lock the canvas when we need to.

            if (_shouldResizeLockedCanvas)
            {
                // Maps where zooming and panning are allowed are never rescaled here.
                if (_controllerManager != null && _mapViewItem != null && !_mapViewItem.IsZoomPanAllowed)
                {
                    //Table to keep track of what conditions to do calculations under
                    //\ (height/width)   |    Zero    |  Non-Zero  |
                    //Zero               |(new size)  |  One true  |
                    //Non-Zero           |  One true  |  Both true |
                    //\

                    bool shouldDoResizingCalculations = false;
                    bool shouldUseSavedSizeValues = false;

                    // A zero size cannot give a ratio, so the non-zero sides are saved across
                    // calls instead. For example, 800x600 collapsing to 0x0 saves the previous
                    // size (800, 600). A later 0x0 to 1000x600 change saves the new size (1000,
                    // 600). The saved pair then gives scalarX 1.25 and scalarY 1.
                    if (newHeight == 0 || newWidth == 0 || oldHeight == 0 || oldWidth == 0)
                    {
                        if (newHeight != 0 && newWidth != 0)
                        {
                            _newSizeSaved = new Point(newWidth, newHeight);

                        }
                        else if (oldHeight != 0 && oldWidth != 0)
                        {
                            _previousSaved = new Point(oldWidth, oldHeight);
                        }

                        if (_newSizeSaved.X != 0 && _newSizeSaved.Y != 0 && _previousSaved.X != 0 && _previousSaved.Y != 0)
                        {
                            shouldUseSavedSizeValues = true;
                            shouldDoResizingCalculations = true;
                        }
                    }
                    else //Case when the canvas has a non-zero width and height. (Row 2)
                    {
                        shouldDoResizingCalculations = true;
                    }

                    if (shouldDoResizingCalculations)
                    {
                        double neededScale = 1.0;
                        double scalarX = 0;
                        double scalarY = 0;

                        if (shouldUseSavedSizeValues)
                        {
                            scalarX = _newSizeSaved.X / _previousSaved.X;
                            scalarY = _newSizeSaved.Y / _previousSaved.Y;
                        }
                        else
                        {
                            scalarX = newWidth / oldWidth;
                            scalarY = newHeight / oldHeight;
                        }


                        // The current visible size in map units, compared below with the locked
                        // size.
                        double newTotalWidth = _canvasMap.ActualWidth / _zoomScaleTransform.ScaleX;
                        double newTotalHeight = _canvasMap.ActualHeight / _zoomScaleTransform.ScaleY;

                        // -1 is the marker for no locked size, set by ClearAllMapData.
                        if (_lockedCanvasWidth != -1)
                        {
                            //Used to determine the zoom amount
                            if (_workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup)
                            {
                                bool shouldResize = false;
                                bool shouldZoomOut = false;
                                bool shouldZoomOutBothAxis = false;
                                bool shouldZoomToFitEntireWidth = true;

                                // A ratio above 1 means more map than the locked area is visible
                                // along that axis.
                                double widthScale = newTotalWidth / _lockedCanvasWidth;
                                double heightScale = newTotalHeight / _lockedCanvasHeight;

                                //Determines if zoom is needed (Because width and height can be zero when initializing)
                                if (newTotalWidth > _lockedCanvasWidth)
                                {
                                    shouldZoomOut = true;
                                }
                                if (newTotalHeight > _lockedCanvasHeight)
                                {
                                    shouldZoomOutBothAxis = true;
                                }

                                //Decide if we need to perform full calcualtions or scale by a factor.
                                if (widthScale < heightScale)
                                {
                                    shouldZoomToFitEntireWidth = false;
                                }

                                // Zoom in only while the canvas grew along the axis that now shows
                                // too much.
                                if (shouldZoomOut && scalarX > 1)
                                {
                                    if (shouldZoomOutBothAxis)
                                    {
                                        //zoom out to fit both
                                        if (shouldZoomToFitEntireWidth)
                                        {
                                            neededScale = widthScale;
                                            shouldResize = true;
                                        }
                                        else
                                        {
                                            neededScale = heightScale;
                                            shouldResize = true;
                                        }
                                    }
                                    else
                                    {
                                        //zoom out x
                                        neededScale = widthScale;
                                        shouldResize = true;
                                    }
                                }
                                else if (shouldZoomOutBothAxis && scalarY > 1)
                                {
                                    neededScale = heightScale;
                                    shouldResize = true;
                                }
                                else if (!shouldZoomOut && scalarX < 1)
                                {
                                    if (heightScale < 1)
                                    {
                                        neededScale = widthScale;
                                        shouldResize = true;
                                    }
                                }
                                else if (!shouldZoomOutBothAxis && scalarY < 1 && widthScale < 1)
                                {
                                    neededScale = heightScale;
                                    shouldResize = true;
                                }

                                //If we should resize based off of calculations
                                if (shouldResize && _zoomScaleTransform != null)
                                {
                                    // Scaling around the locked top-left corner keeps that corner
                                    // where it is on screen.
                                    _zoomScaleTransform.CenterX = _lockedCanvasCorner.X;
                                    _zoomScaleTransform.CenterY = _lockedCanvasCorner.Y;
                                    _zoomScaleTransform.ScaleX *= neededScale;
                                    _zoomScaleTransform.ScaleY *= neededScale;

                                    // Rounding to 12 decimal places stops tiny floating-point
                                    // differences from being read as overshoot.
                                    int numberOfRoundedoutDigits = 12;
                                    //Round the totalwidths and _lockedcanvaslengths to reduce error
                                    double roundnewTotalWidth = Math.Round(_canvasMap.ActualWidth / _zoomScaleTransform.ScaleX, numberOfRoundedoutDigits);
                                    double roundnewTotalHeight = Math.Round(_canvasMap.ActualHeight / _zoomScaleTransform.ScaleY, numberOfRoundedoutDigits);

                                    double roundedLockCanvasWidth = Math.Round(_lockedCanvasWidth, numberOfRoundedoutDigits);
                                    double roundedLockCanvasHeight = Math.Round(_lockedCanvasHeight, numberOfRoundedoutDigits);

                                    //Check if the new dimensions are equal to the desired dimensions
                                    if (roundnewTotalWidth > roundedLockCanvasWidth || roundnewTotalHeight > roundedLockCanvasHeight)
                                    {
                                        bool shouldFixHeight = false;
                                        double WidthFixScale = roundnewTotalWidth / roundedLockCanvasWidth;
                                        double HeightFixScale = roundnewTotalHeight / roundedLockCanvasHeight;

                                        //Determine which axis to fix width or height
                                        if (roundnewTotalWidth > roundedLockCanvasWidth && roundnewTotalHeight > roundedLockCanvasHeight)
                                        {
                                            if (WidthFixScale > HeightFixScale)
                                            {
                                                shouldFixHeight = true;
                                            }
                                        }
                                        else if (roundnewTotalWidth > roundedLockCanvasWidth)
                                        {
                                            shouldFixHeight = true;
                                        }
                                        else if (roundnewTotalHeight > roundedLockCanvasHeight)
                                        {
                                            shouldFixHeight = false;
                                        }

                                        //Perform the correction in the axis's
                                        if (shouldFixHeight)
                                        {
                                            _zoomScaleTransform.ScaleX *= WidthFixScale;
                                            _zoomScaleTransform.ScaleY *= WidthFixScale;
                                        }
                                        else
                                        {
                                            _zoomScaleTransform.ScaleX *= HeightFixScale;
                                            _zoomScaleTransform.ScaleY *= HeightFixScale;
                                        }
                                    }


                                    // Applies the pan limits to the new scale and centre.
                                    DoLimitedPan(0, 0);
                                }
                            }
                        }
                    }

                    //Reset the saved values
                    if (shouldUseSavedSizeValues)
                    {
                        _newSizeSaved = new Point(0, 0);
                        _previousSaved = new Point(0, 0);
                    }
                }
            }
            else
            {
                // When the flag is off, this one size change is skipped and the flag is turned on,
                // so fitting resumes from the next change.
                _shouldResizeLockedCanvas = true;
            }
        }

        #endregion
    }
}
