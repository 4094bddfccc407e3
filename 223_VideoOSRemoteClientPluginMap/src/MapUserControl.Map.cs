/*
 * Removes map objects from the map canvas and handles mouse, keyboard and drag events on the
 * hotzone and viewzone paths drawn on it. Removing an object clears its entry from the
 * _controlsOnTheMap lookup, the canvas children, the selection list, the hotzones-without-map set
 * and any fixed camera path stored under the same key. The hotzone and viewzone handlers first
 * check whether the workspace is in Setup state. In Setup a click applies color picking or
 * filling, or selects the object and adds draggable dot controls at its path points. Outside Setup
 * a click follows a hotzone's linked map, or clears selections and prepares panning or centering.
 * The _shouldPerformPan and _shouldCenterOnPoint flags are shared with the rest of the class and
 * are cleared whenever a press lands on an object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Xml.Serialization;

using Microsoft.Extensions.Logging;

using VideoOS.Platform;
using VideoOS.Platform.Messaging;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.EventServer.Communication.Map.Client;
using VideoOS.RemoteClient.Plugin.Map.Resources.Strings;
using VideoOS.RemoteClient.Plugin.Map.WPFObjects;
using VideoOS.UI.Common.WPF;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using WorkSpaceState = VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceState;

namespace VideoOS.RemoteClient.Plugin.Map
{
    /// <summary>
    /// The UserControl (UI panel) for rendering a maps hotzones.
    /// </summary>
    internal partial class MapUserControl
    {
        /// <summary>
        /// Does nothing when the ID is null or empty, when the lookup or canvas is null, or when no
        /// control is registered under the ID. Otherwise it closes the control's menu, releases the
        /// map image, removes the control from every collection that tracks it and removes any
        /// fixed camera path stored under the same key.
        /// </summary>
        private void RemoveMapObject(string visualElementID)
        {
            MapContentControl mapContent;
            // TryGetValue checks for the key and fetches the control in one lookup. A null value
            // stored under the key still passes this test, so the later steps check mapContent for
            // null before using it.
            if (!String.IsNullOrEmpty(visualElementID) && _controlsOnTheMap != null && _canvasMap != null && _controlsOnTheMap.TryGetValue(visualElementID, out mapContent))
            {
                if (mapContent != null && mapContent.ContextMenu != null)
                {
                    // Closes an open context menu before its owner leaves the canvas, so the menu
                    // does not stay on screen without a control behind it.
                    mapContent.ContextMenu.IsOpen = false;
                }

                // Only the entry whose key equals Constants.objectTypeMap has its Image content
                // cleared. Setting Source to null drops the control's reference to the bitmap.
                if (visualElementID.Equals(Constants.objectTypeMap))
                {
                    Image image = mapContent.Content as Image;
                    if (image != null)
                    {
                        image.Source = null;
                    }
                }

                // The lookup and the canvas children are updated together, so a control found
                // through the dictionary is always still on the canvas.
                _controlsOnTheMap.Remove(visualElementID);
                _canvasMap.Children.Remove(mapContent);

                // The hotzones-without-map set is keyed by the element's own ID read from the Tag,
                // not by the lookup key used above, and is skipped when that ID is null or empty.
                VisualElement visualElement = mapContent.Tag as VisualElement;
                if (visualElement != null && visualElement.ID != null && !String.IsNullOrEmpty(visualElement.ID.ID) && _hotZonesWithoutMap != null)
                {
                    _hotZonesWithoutMap.Remove(visualElement.ID.ID);
                }

                // The selection list may hold this control. Removing it keeps later selection
                // handling from acting on a control that is no longer on the canvas.
                if (_selectedControls != null)
                {
                    _selectedControls.Remove(mapContent);
                }

                // Clears any remaining references the class holds to this control, in addition to
                // the collections handled above.
                RemoveAllMapContentControlReferences(mapContent);
                // A fixed camera path is a separate canvas child stored under the same key as the
                // camera. It must be removed here, or it stays drawn after the camera's control is
                // gone.
                if (_fixedCameraPaths != null && _fixedCameraPaths.ContainsKey(visualElementID))
                {
                    _canvasMap.Children.Remove(_fixedCameraPaths[visualElementID]);
                    _fixedCameraPaths.Remove(visualElementID);
                }
            }
        }

        /// <summary>
        /// Batch form of RemoveMapObject. A null array does nothing, and null elements or elements
        /// with a null ID or null ID string are skipped. An empty ID string is passed on, and
        /// RemoveMapObject then ignores it.
        /// </summary>
        private void RemoveMapObjects(VisualElement[] visualElementIDs)
        {
            if (visualElementIDs != null)
            {
                foreach (VisualElement visualElementID in visualElementIDs)
                {
                    if (visualElementID != null && visualElementID.ID != null && visualElementID.ID.ID != null)
                    {
                        RemoveMapObject(visualElementID.ID.ID);
                    }
                }
            }
        }

        #region Hotzone Event Handlers

        #region MouseLeftButtonDown

        /// <summary>
        /// Left click on a hotzone path, handled in the preview phase. First, when the hotzone has
        /// a relation, it posts a Map.ObjectSelected message. In Setup, color picking or filling
        /// takes over and returns early; otherwise the control is selected and, on a single click,
        /// green dots are placed on its points for reshaping. Outside Setup, selections are cleared
        /// and a single click loads the linked map. A double click in Setup either loads the linked
        /// map or opens the hotzone dialog.
        /// </summary>
        private void Hotzone_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Path hotzone = sender as Path;
            // Stays true when the clicked control is not yet selected, so the old selection is
            // cleared and this control becomes selected. It is also true outside Setup, but the
            // select and dot steps below check for Setup again.
            bool shouldUndoSelections = true;

            if (hotzone != null)
            {
                // Select Map Object on remote server if clicked on a server object. Send message to show data
                MapContentControl mapContentControl = hotzone.Parent as MapContentControl;
                if (mapContentControl != null)
                {
                    VisualElement visualElement = mapContentControl.Tag as VisualElement;
                    if (visualElement != null && visualElement.ID != null && visualElement.ID.ID != null &&
                        visualElement.RelationID != null)
                    {
                        //Select the hotzone on server                        
                        ServerId visualElementServerID = new ServerId("", "", 0, visualElement.RelationID.ServerID);
                        // relationID stays Guid.Empty when the relation has no ID string. The Guid
                        // constructor throws FormatException for a string that is not a GUID, and
                        // the same applies to the element's own ID.
                        Guid relationID = Guid.Empty;
                        if (visualElement.RelationID != null && visualElement.RelationID.ID != null)
                            relationID = new Guid(visualElement.RelationID.ID);
                        // The FQID joins the relation's server and ID with the hotzone's own ID
                        // and type. The server part uses empty host strings and port 0, and only
                        // its server Guid is filled in.
                        FQID selectedFQID = new FQID(visualElementServerID, relationID, new Guid(visualElement.ID.ID), FolderType.No, visualElement.ID.Type);

                        // The message ID is added to MessageIdList only when it is not already
                        // present, so repeated clicks do not add duplicate entries.
                        Message newMessage = new Message("Map.ObjectSelected");
                        if (!EnvironmentManager.Instance.MessageIdList.Contains(newMessage.MessageId))
                            EnvironmentManager.Instance.MessageIdList.Add(newMessage.MessageId);
                        EnvironmentManager.Instance.PostMessage(newMessage, selectedFQID);
                    }
                }


                if (_workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup)
                {
                    if (_colorSelection != null)
                    {
                        // While a color is being picked, the click only samples a color.
                        // Background picking takes priority over foreground picking. Both return
                        // before selection, focus and e.Handled, so nothing gets selected.
                        if (_colorSelection.IsPickingColor)
                        {
                            if (_colorSelection.IsPickingBackgroundColor)
                            {
                                _colorSelection.PickColorBackground();
                                return;
                            }

                            // if picking color do not select the control
                            _colorSelection.PickColorForeground();
                            return;
                        }

                        // In fill mode the click paints the control. If the control was selected,
                        // all selections are undone. Otherwise its VisualElement is sent with
                        // UpdateObjectOnServer. Either way the handler returns without selecting
                        // anything.
                        if (_colorSelection.IsFillingColor)
                        {
                            _colorSelection.SetColorOnControl(mapContentControl);

                            // Clear out all selections to allow color fill button to work properly
                            if (IsControlSelected(mapContentControl))
                            {
                                UndoSelections(false, false);
                            }
                            else if (mapContentControl != null)
                            {
                                UpdateObjectOnServer(mapContentControl.Tag as VisualElement, false);
                            }

                            return;
                        }
                    }

                    // Clicking a control that is already selected leaves the current selection as
                    // it is, so a multi-selection survives a click on one of its members.
                    if (mapContentControl != null)
                        shouldUndoSelections = !IsControlSelected(mapContentControl);

                    if (shouldUndoSelections)
                        UndoSelections(false, false);

                    // The "Grap.cur" cursor is shown while the button is held on a hotzone in
                    // Setup. Hotzone_MouseLeftButtonUp resets it to the hover cursor.
                    hotzone.Cursor = Constants.LoadCursor("Grap.cur");
                }
                else
                {
                    // Outside Setup every click on a hotzone clears any existing selection.
                    UndoSelections(false, false);
                }

                // Focus lets keyboard input reach the hotzone. Marking the preview event handled
                // stops the bubbling MouseLeftButtonDown from reaching ordinary handlers on this
                // path and its ancestors.
                hotzone.Focus();
                e.Handled = true;
                CheckHotzoneDrawing();

                if (mapContentControl != null)
                {
                    // Both flags are cleared because the press landed on an object. The rest of
                    // the class reads them to decide whether to pan or recenter.
                    _shouldPerformPan = false;
                    _shouldCenterOnPoint = false;
                    if (shouldUndoSelections && _workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup)
                    {
                        // The control is added to the selection and raised to Z index 3, the same
                        // index used for the dot controls and for selected viewzones.
                        AddSelectedObject(mapContentControl);
                        Canvas.SetZIndex(mapContentControl, 3);
                    }

                    VisualElement visualElement = mapContentControl.Tag as VisualElement;
                    if (visualElement != null)
                    {
                        // A ClickCount of 2 marks the second press of a double click. The first
                        // press already went through the single-click path.
                        if (e.ClickCount == 2)
                        {
                            if (_workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup)
                            {
                                if (visualElement.RelationID != null)
                                {
                                    // A relation with a non-empty ServerID points to a map on
                                    // another server. In Setup such a hotzone cannot be followed,
                                    // so a message box is shown and the handler returns.
                                    if (visualElement.RelationID.ServerID != Guid.Empty)
                                    {
                                        WpfMessageBox.Show(this, MapResources.MapChangeToSlaveNotAllowed, MapResources.MapChangeToSlaveNotAllowed_Title);
                                        return;
                                    }

                                    //Cache the current map session, if it exists
                                    CacheMap(true);

                                    //Write out the current map session
                                    SaveMapInfo(false, false);

                                    //Load a new map
                                    Guid hotzoneMapId = Constants.ConvertStringToGuid(visualElement.RelationID.ID);
                                    // The current map is cached and then saved before LoadMap
                                    // replaces it, so its state is kept when the new map is
                                    // loaded.
                                    LoadMap(hotzoneMapId, visualElement.RelationID.ServerID);
                                }
                                else
                                {
                                    // A hotzone without a linked map is registered in
                                    // _hotzonesToUpdate under key -1, paired with its control,
                                    // just before the hotzone map selection dialog is opened.
                                    HotzoneToUpdate hotzoneToUpdate = new HotzoneToUpdate(-1, mapContentControl, false);
                                    _hotzonesToUpdate.Add(-1, hotzoneToUpdate);

                                    // Show the hotzone dialog box
                                    MapSelection(MapChange.HotzoneMap);
                                }
                            }
                        }
                        else
                        {
                            // Outside Setup a single click follows the hotzone's relation, if it
                            // has one. A hotzone without a relation does nothing beyond the
                            // earlier clearing of selections.
                            if (_workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup)
                            {
                                if (visualElement.RelationID != null)
                                {
                                    // If hotzone is a map hotzone
                                    // Save current image canvas into cache
                                    if (_guidMapServerID != visualElement.RelationID.ServerID)
                                    {
                                        // Log calls are moved here to minimize number of logs generated on map navigation.
                                        VideoOS.Log.SmartClient_en_US.SmartClient.Map.Navigation logger = _controllerManager.ApplicationController.LogServiceManager.GetMapLogger(_guidMapServerID);
                                        // Runs only when the target map lives on a different
                                        // server from the current one. A navigation log entry is
                                        // written when a logger exists for the current server, and
                                        // an audit entry is always written.
                                        string serverName = _controllerManager.ServerCommandController.GetServerName(visualElement.RelationID.ServerID);
                                        if (logger != null)
                                        {
                                            string loginToken = _controllerManager.ServerCommandController.GetLoginToken(_guidMapServerID);
                                            logger.MapNavigationServerChanged(loginToken, visualElement.ID.ID, visualElement.Name, _guidMap, _mapName, DateTime.Now, serverName);
                                        }

                                        Application.Managers.AuditLog.ServerLogBodies.AuditServerLogsBodyMapServerChanged ev = new Application.Managers.AuditLog.ServerLogBodies.AuditServerLogsBodyMapServerChanged(visualElement.ID.ID, visualElement.Name, _mapName, _guidMapServerID, serverName);
                                        _controllerManager.ApplicationController.AuditLogServiceManager.LogMessage(ev);
                                    }

                                    // Unlike the Setup double-click path, the current map is
                                    // cached but not saved with SaveMapInfo before the linked map
                                    // is loaded.
                                    CacheMap(false);

                                    // Load canvas from new map
                                    Guid hotzoneMapId = Constants.ConvertStringToGuid(visualElement.RelationID.ID);
                                    LoadMap(hotzoneMapId, visualElement.RelationID.ServerID);
                                }
                            }
                            else
                            {
                                // Dots are added only when the hotzone was not already selected,
                                // so clicking a selected hotzone again does not add a second set
                                // of dots.
                                if (shouldUndoSelections && _workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup)
                                {
                                    if (_colorSelection != null)
                                    {
                                        _colorSelection.SetSelectedControl(mapContentControl);
                                    }

                                    // Collects the figure's start point with segment and point
                                    // index -1, then each point of every PolyLineSegment with its
                                    // segment index and point index. Other segment types add no
                                    // dots.
                                    List<WPFObjects.HotzoneThumb.HotZoneLinesAndPoints> thumbPoints = new List<WPFObjects.HotzoneThumb.HotZoneLinesAndPoints>();

                                    PathGeometry geometry = hotzone.Data as PathGeometry;
                                    PathFigure figure = null;
                                    if (geometry != null && geometry.Figures.Count > 0)
                                        figure = geometry.Figures[0];

                                    if (figure != null)
                                        thumbPoints.Add(new WPFObjects.HotzoneThumb.HotZoneLinesAndPoints(hotzone, -1, figure.StartPoint, -1));

                                    if (figure != null)
                                    {
                                        foreach (PathSegment pathSegment in figure.Segments)
                                        {
                                            PolyLineSegment polyLineSegment = pathSegment as PolyLineSegment;

                                            if (polyLineSegment != null)
                                            {
                                                foreach (Point point in polyLineSegment.Points)
                                                {
                                                    // The segment index comes from
                                                    // figure.Segments.IndexOf and the point index from
                                                    // the polyline's Points.IndexOf. Each record also
                                                    // keeps the hotzone path it belongs to.
                                                    thumbPoints.Add(new WPFObjects.HotzoneThumb.HotZoneLinesAndPoints(hotzone, figure.Segments.IndexOf(pathSegment), point, polyLineSegment.Points.IndexOf(point)));
                                                }
                                            }
                                        }
                                    }

                                    // The dot size is divided by the zoom ScaleX so dots keep the
                                    // same on-screen size. For example, with PathWidthHeight 10
                                    // and ScaleX 2, a dot is 5 canvas units wide and appears 10
                                    // pixels wide.
                                    double dotSize = Constants.PathWidthHeight;
                                    if (_zoomScaleTransform != null)
                                    {
                                        dotSize = Constants.PathWidthHeight / _zoomScaleTransform.ScaleX;
                                    }

                                    foreach (WPFObjects.HotzoneThumb.HotZoneLinesAndPoints hLAP in thumbPoints)
                                    {
                                        MapContentControl dotControl = new MapContentControl(_workroom);

                                        dotControl.Name = Constants.HotzoneDotName;
                                        dotControl.Width = dotSize;
                                        dotControl.Height = dotSize;
                                        // The dot control's Tag carries the hotzone's
                                        // VisualElement, and the ellipse's Tag carries the point
                                        // record.
                                        dotControl.Tag = visualElement;
                                        dotControl.Cursor = Constants.LoadCursor("move.cur");

                                        Ellipse centerCircle = new Ellipse();
                                        centerCircle.Width = dotSize;
                                        centerCircle.Height = dotSize;
                                        centerCircle.Fill = Brushes.Green;
                                        // The ellipse ignores hit testing, so mouse input goes to
                                        // the dot control that holds it.
                                        centerCircle.IsHitTestVisible = false;
                                        centerCircle.Tag = hLAP;

                                        // Moving left and top back by half the dot size centers
                                        // the dot on its point. For example, the point (100, 50)
                                        // with dotSize 8 puts the dot at (96, 46).
                                        dotControl.SetValue(Canvas.LeftProperty, hLAP.Point.X - (dotSize / 2));
                                        dotControl.SetValue(Canvas.TopProperty, hLAP.Point.Y - (dotSize / 2));
                                        dotControl.Content = centerCircle;
                                        dotControl.Style = FindResource("HotzonePointStyle") as Style;

                                        Canvas.SetZIndex(dotControl, 3);
                                        _canvasMap.Children.Add(dotControl);

                                        RegisterResizeDotThumbControl(dotControl);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Right click on a hotzone. In color mode only a foreground color is picked, with no
        /// background pick as on left click, and the method returns before CheckHotzoneDrawing.
        /// </summary>
        private void Hotzone_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (IsInColorMode)
            {
                // Pick colors as a priority over context menus and such
                if (_colorSelection.IsPickingColor)
                {
                    _colorSelection.PickColorForeground();
                }
                return;
            }
            CheckHotzoneDrawing();
        }

        #endregion

        #region "MouseLeftButtonUp"

        /// <summary>
        /// Outside color mode, releasing the button restores the hover cursor on a hotzone whose
        /// element has an ID. The map cursor is reset unless a hotzone is being drawn. In color
        /// mode nothing changes, so color cursors stay in place.
        /// </summary>
        private void Hotzone_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!IsInColorMode)
            {
                Path currentPath = sender as Path;
                if (currentPath != null)
                {
                    MapContentControl mapContentControl = currentPath.Parent as MapContentControl;

                    if (mapContentControl != null)
                    {
                        VisualElement visualElement = mapContentControl.Tag as VisualElement;
                        if (visualElement != null && visualElement.ID != null)
                        {
                            currentPath.Cursor = Constants.ObjectHoverCursor();
                        }
                    }
                }

                if (_hotZoneHandler == null || !_hotZoneHandler.IsDrawing)
                {
                    SetMapCursor(SelectionCursor());
                }
            }
        }
        #endregion

        #region MouseEnter and MouseLeave

        /// <summary>
        /// In Setup the cursor is chosen in this order: color picker, color fill, "Grap.cur" while
        /// the button is pressed, then the hover cursor. Outside Setup a pressed button shows
        /// "Grap.cur" only when zoom and pan are allowed, and otherwise leaves the cursor
        /// unchanged.
        /// </summary>
        private void Hotzone_MouseEnter(object sender, MouseEventArgs e)
        {
            Path currentPath = sender as Path;
            if (currentPath != null)
            {
                if (_workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup)
                {
                    bool colorCursorSet = false;
                    if (_colorSelection != null)
                    {
                        if (_colorSelection.IsPickingColor)
                        {
                            currentPath.Cursor = Constants.LoadCursor("Color Picker.cur");
                            colorCursorSet = true;
                        }
                        else if (_colorSelection.IsFillingColor)
                        {
                            currentPath.Cursor = Constants.LoadCursor("Color Fill.cur");
                            colorCursorSet = true;
                        }
                    }

                    if (!colorCursorSet)
                    {
                        if (e.LeftButton == MouseButtonState.Pressed)
                        {
                            currentPath.Cursor = Constants.LoadCursor("Grap.cur");
                        }
                        else
                        {
                            currentPath.Cursor = Constants.ObjectHoverCursor();
                        }
                    }
                }
                else
                {
                    if (e.LeftButton == MouseButtonState.Pressed)
                    {
                        if (_mapViewItem != null && _mapViewItem.IsZoomPanAllowed)
                        {
                            currentPath.Cursor = Constants.LoadCursor("Grap.cur");
                        }
                    }
                    else
                    {
                        currentPath.Cursor = Constants.ObjectHoverCursor();
                    }
                }
            }
        }


        /// <summary>
        /// Leaving a hotzone resets its cursor to the hover cursor in every workspace state.
        /// </summary>
        private void Hotzone_MouseLeave(object sender, MouseEventArgs e)
        {
            Path currentPath = sender as Path;
            if (currentPath != null)
            {
                currentPath.Cursor = Constants.ObjectHoverCursor();
            }
        }
        #endregion
        /// <summary>
        /// In Setup, moving over a hotzone with the left button pressed sets "Grap Prevented.cur"
        /// on both the path and the map, unless color mode is on or a hotzone is being drawn.
        /// </summary>
        private void Hotzone_MouseMove(object sender, MouseEventArgs e)
        {
            if (!IsInColorMode)
            {
                if (_hotZoneHandler == null || !_hotZoneHandler.IsDrawing)
                {
                    if (e.LeftButton == MouseButtonState.Pressed && _workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup)
                    {
                        Path currentPath = sender as Path;
                        if (currentPath != null)
                        {
                            Cursor cursor = Constants.LoadCursor("Grap Prevented.cur");
                            currentPath.Cursor = cursor;
                            SetMapCursor(cursor);
                        }
                    }
                }
            }
        }


        #endregion

        #region ViewZone Event Handlers

        #region "MouseLeftButtonDown"
        /// <summary>
        /// Left press on a viewzone path. In Setup, the first press on an unselected viewzone
        /// handles color picking or filling, or else marks the viewzone selected, raises it and its
        /// camera control to Z index 3 and adds two dots to reshape it. A press on an already
        /// selected viewzone only clears the pan flags. Outside Setup, selections are cleared and
        /// the pan start position is recorded.
        /// </summary>
        private void viewzone_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (_workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup)
            {
                CheckHotzoneDrawing();

                Path viewzone = sender as Path;
                if (viewzone != null)
                {
                    // The grab cursor is set only when no color mode is active. When
                    // _colorSelection is null, the cursor is left unchanged.
                    if (_colorSelection != null && !_colorSelection.IsPickingColor && !_colorSelection.IsFillingColor)
                    {
                        viewzone.Cursor = Constants.LoadCursor("Grap.cur");
                    }

                    // Selector's attached IsSelected property serves as the viewzone's selected
                    // flag. It is set below once the press is not used for a color operation.
                    if (!Selector.GetIsSelected(viewzone))
                    {
                        if (_colorSelection != null)
                        {
                            if (_colorSelection.IsPickingColor)
                            {
                                if (_colorSelection.IsPickingBackgroundColor)
                                {
                                    _colorSelection.PickColorBackground();
                                    return;
                                }

                                // if picking color do not select the control
                                _colorSelection.PickColorForeground();
                                return;
                            }

                            if (_colorSelection.IsFillingColor)
                            {
                                _colorSelection.SetColorOnViewzone(viewzone);

                                // The viewzone's Tag is its camera's MapContentControl, and that
                                // control's Tag is the VisualElement sent to the server after the
                                // fill.
                                MapContentControl mapContentControl = viewzone.Tag as MapContentControl;
                                if (mapContentControl != null)
                                {
                                    UpdateObjectOnServer((mapContentControl != null) ? mapContentControl.Tag as VisualElement : null, false);
                                }

                                return;
                            }
                        }

                        Selector.SetIsSelected(viewzone, true);

                        // e.Handled is set only on the selection path. The color paths return
                        // without it, so the press continues to other handlers.
                        e.Handled = true;
                        viewzone.Focus();

                        MapContentControl viewzoneContent = viewzone.Tag as MapContentControl;

                        if (viewzoneContent != null)
                        {
                            if (_canvasMap != null)
                            {
                                if (_colorSelection != null)
                                {
                                    _colorSelection.SetSelectedViewZone(viewzone);
                                }

                                _shouldPerformPan = false;
                                _shouldCenterOnPoint = false;

                                Canvas.SetZIndex(viewzoneContent, 3);
                                Canvas.SetZIndex(viewzone, 3);

                                PathGeometry geometry = viewzone.Data as PathGeometry;
                                if (geometry != null)
                                {
                                    PathFigure figure = geometry.Figures[0];

                                    // Dots are added only when the figure has exactly one segment,
                                    // a polyline with exactly three points. Points 1 and 2 get
                                    // dots and point 0 does not. Any other shape is selected
                                    // without dots.
                                    if (figure != null && figure.Segments != null && figure.Segments.Count == 1)
                                    {
                                        PolyLineSegment polyline = figure.Segments[0] as PolyLineSegment;

                                        if (polyline != null && polyline.Points.Count == 3)
                                        {
                                            // As with hotzone dots, dividing by the zoom ScaleX
                                            // keeps the on-screen dot size fixed. For example, 12
                                            // at ScaleX 3 gives 4 canvas units.
                                            double dotSize = Constants.ViewzonePTZPresetDOTWidthHeight;
                                            if (_zoomScaleTransform != null)
                                            {
                                                dotSize = Constants.ViewzonePTZPresetDOTWidthHeight / _zoomScaleTransform.ScaleX;
                                            }

                                            // The loop runs for i = 1 and 2. The index is stored
                                            // in the ellipse's Tag as the polyline point the dot
                                            // stands for.
                                            for (int i = 1; i <= 2; i++)
                                            {
                                                MapContentControl dotControl = new MapContentControl(_workroom);
                                                dotControl.Name = Constants.ViewZoneDotName;
                                                dotControl.Width = dotSize;
                                                dotControl.Height = dotSize;
                                                dotControl.Cursor = Constants.LoadCursor("move.cur");

                                                MapContentControl viewZoneControl = viewzone.Tag as MapContentControl;
                                                if (viewZoneControl != null)
                                                {
                                                    VisualElement visualElement = viewZoneControl.Tag as VisualElement;
                                                    if (visualElement != null &&
                                                        visualElement.ID != null && visualElement.ID.ID != null)
                                                    {
                                                        // Unlike hotzone dots, which carry the
                                                        // VisualElement, a viewzone dot's Tag is the
                                                        // element's ID string. It stays null when the ID is
                                                        // missing.
                                                        dotControl.Tag = visualElement.ID.ID;
                                                    }
                                                }

                                                Ellipse centerCircle = new Ellipse();
                                                centerCircle.Width = dotSize;
                                                centerCircle.Height = dotSize;
                                                centerCircle.Fill = Brushes.Black;
                                                centerCircle.IsHitTestVisible = false;
                                                centerCircle.HorizontalAlignment = HorizontalAlignment.Left;
                                                centerCircle.VerticalAlignment = VerticalAlignment.Top;
                                                centerCircle.Tag = i;

                                                // rotate dot to map rotation
                                                RotateTransform rotateTransform = new RotateTransform();
                                                // The ellipse takes the camera control's rotation
                                                // angle and turns around its own center. When the
                                                // control's RenderTransform is not a
                                                // RotateTransform, the angle stays 0.
                                                RotateTransform viewTransform = viewzoneContent.RenderTransform as RotateTransform;
                                                if (viewTransform != null)
                                                {
                                                    rotateTransform.Angle = viewTransform.Angle;
                                                }

                                                centerCircle.RenderTransform = rotateTransform;
                                                centerCircle.RenderTransformOrigin = new Point(0.5, 0.5);

                                                dotControl.Content = centerCircle;

                                                Point ptPoint = polyline.Points[i];
                                                // TranslatePoint converts the point from the path's
                                                // coordinates to canvas coordinates, including any
                                                // transforms on the path. Canvas.SetLeft and SetTop
                                                // expect canvas coordinates.
                                                Point ptPointInCanvas = viewzone.TranslatePoint(ptPoint, _canvasMap);

                                                // A negative margin of half the dot size centers the
                                                // dot on the point, where hotzone dots shift their
                                                // Left and Top instead. For example, a dotSize of 10
                                                // gives a margin of -5 on the left and top.
                                                dotControl.Margin = new Thickness(-(dotSize / 2), -(dotSize / 2), 0, 0);
                                                Canvas.SetLeft(dotControl, ptPointInCanvas.X);
                                                Canvas.SetTop(dotControl, ptPointInCanvas.Y);
                                                Canvas.SetZIndex(dotControl, 3);
                                                dotControl.Style = FindResource("ViewzonePointStyle") as Style;
                                                _canvasMap.Children.Add(dotControl);

                                                RegisterResizeDotThumbControl(dotControl);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Pressing an already selected viewzone keeps the selection and only
                        // records that the press landed on an object.
                        _shouldPerformPan = false;
                        _shouldCenterOnPoint = false;
                    }
                }
            }
            else
            {
                // Outside Setup the press clears selections. When zoom and pan are allowed, it
                // records the mouse position relative to this control as the pan start and shows
                // either the center cursor or the grab cursor, depending on _shouldCenterOnPoint.
                if (_workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup)
                {
                    UndoSelections(false, false);

                    if (_mapViewItem != null && _mapViewItem.IsZoomPanAllowed)
                    {
                        _panMousePosition = Mouse.GetPosition(this);

                        Path zonePath = sender as Path;

                        if (zonePath != null)
                        {
                            if (_shouldCenterOnPoint)
                            {
                                zonePath.Cursor = Constants.LoadCursor("Center here.cur");
                            }
                            else
                            {
                                zonePath.Cursor = Constants.LoadCursor("Grap.cur");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the hotzone right-click handler, CheckHotzoneDrawing runs before the color-mode
        /// check here. A foreground color is then picked when picking is active.
        /// </summary>
        private void viewzone_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            CheckHotzoneDrawing();
            if (IsInColorMode)
            {
                // Pick colors as a priority over context menus and such
                if (_colorSelection.IsPickingColor)
                {
                    _colorSelection.PickColorForeground();
                }
                return;
            }
        }
        #endregion

        #region "MouseLeftButtonUp"
        /// <summary>
        /// Ignored in color mode. Outside Setup, releasing the button centers the map on the click
        /// through CenterOnPoint. In Setup, the pointing hand cursor is shown. The map cursor is
        /// reset unless a hotzone is being drawn.
        /// </summary>
        private void viewzone_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (IsInColorMode)
            {
                return;
            }

            Path zonePath = sender as Path;
            if (_controllerManager != null && zonePath != null)
            {
                if (_workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup)
                {
                    zonePath.Cursor = SelectionCursor();
                    CenterOnPoint(e);
                }
                else
                {
                    zonePath.Cursor = Constants.LoadCursor("Hand pointing.cur");
                }
            }

            if (_hotZoneHandler == null || !_hotZoneHandler.IsDrawing)
            {
                SetMapCursor(SelectionCursor());
            }
        }
        #endregion

        /// <summary>
        /// The cursor is changed only when _colorSelection exists. The viewzone storyboard is
        /// started on every entry regardless.
        /// </summary>
        private void viewzone_MouseEnter(object sender, MouseEventArgs e)
        {
            Path zonePath = sender as Path;
            if (zonePath != null)
            {
                if (_colorSelection != null)
                {
                    if (_workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup)
                    {
                        if (e.LeftButton == MouseButtonState.Pressed)
                        {
                            if (_mapViewItem != null && _mapViewItem.IsZoomPanAllowed)
                            {
                                zonePath.Cursor = Constants.LoadCursor("Grap.cur");
                            }
                        }
                        else
                        {
                            zonePath.Cursor = Constants.LoadCursor("Hand.cur");
                        }
                    }
                    else
                    {
                        if (_colorSelection.IsPickingColor)
                        {
                            zonePath.Cursor = Constants.LoadCursor("Color Picker.cur");
                        }
                        else if (_colorSelection.IsFillingColor)
                        {
                            zonePath.Cursor = Constants.LoadCursor("Color Fill.cur");
                        }
                        else if (e.LeftButton == MouseButtonState.Pressed)
                        {
                            zonePath.Cursor = Constants.LoadCursor("Grap.cur");
                        }
                        else
                        {
                            zonePath.Cursor = Constants.LoadCursor("Hand pointing.cur");
                        }
                    }
                }
                SetViewZoneStoryboard(zonePath, true);
            }
        }

        /// <summary>
        /// Leaving resets the cursor by workspace state. The storyboard is switched off only
        /// outside Setup when ShowViewZonesAndPresetsOnHover is set, so in Setup the hover effect
        /// started on entry stays on.
        /// </summary>
        private void viewzone_MouseLeave(object sender, MouseEventArgs e)
        {
            Path zonePath = sender as Path;
            if (zonePath != null)
            {
                if (_workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup)
                {
                    zonePath.Cursor = Constants.LoadCursor("Hand.cur");
                }
                else
                {
                    zonePath.Cursor = Constants.LoadCursor("Hand pointing.cur");
                }

                if (_mapViewItem.ShowViewZonesAndPresetsOnHover && _workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup)
                {
                    SetViewZoneStoryboard(zonePath, false);
                }
            }
        }

        /// <summary>
        /// The pressed state comes from Util.MouseUtilities rather than the event arguments.
        /// Outside Setup a drag calls MouseMoving to pan. In Setup the "Grap Prevented.cur" cursor
        /// is shown unless panning is active, color mode is on or a hotzone is being drawn. The
        /// storyboard is started on every move.
        /// </summary>
        private void viewzone_MouseMove(object sender, MouseEventArgs e)
        {
            Path zonePath = sender as Path;
            if (Util.MouseUtilities.IsLeftMouseButtonPressed)
            {
                if (_workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup)
                {
                    if (zonePath != null)
                    {
                        zonePath.Cursor = Constants.LoadCursor("Grap.cur");
                    }
                    MouseMoving();
                }
                else
                {
                    if (!IsInColorMode && _workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup && zonePath != null)
                    {
                        if (!_shouldPerformPan)
                        {
                            if (_hotZoneHandler == null || !_hotZoneHandler.IsDrawing)
                            {
                                Cursor cursor = Constants.LoadCursor("Grap Prevented.cur");
                                zonePath.Cursor = cursor;
                                SetMapCursor(cursor);
                            }
                        }
                        else
                        {
                            zonePath.Cursor = Constants.LoadCursor("Grap.cur");
                        }
                    }
                }
            }
            if (zonePath != null)
            {
                SetViewZoneStoryboard(zonePath, true);
            }
        }
        #endregion

        #region ViewZone Keyboard Events
        /// <summary>
        /// In Setup, Delete with no modifier keys passes the viewzone's camera control to
        /// UpdateCameraViewZone. The key is marked handled even when the sender is not a path.
        /// </summary>
        private void viewzone_KeyDown(object sender, KeyEventArgs e)
        {
            if (_workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup)
            {
                if (e.Key == Key.Delete && Keyboard.Modifiers == ModifierKeys.None)
                // need to check for modifiers cause of alt+f4
                {
                    Path viewzone = sender as Path;
                    if (viewzone != null)
                    {
                        MapContentControl viewzoneContent = viewzone.Tag as MapContentControl;
                        if (viewzoneContent != null)
                        {
                            UpdateCameraViewZone(viewzoneContent);
                        }
                    }
                    e.Handled = true;
                }
            }
        }
        #endregion

        #region ViewZone Drag and Drop Event Handlers
        /// <summary>
        /// Refuses drops onto a viewzone. Marking the event handled with no allowed effects keeps
        /// it from reaching targets underneath, and the No cursor is shown on entry.
        /// </summary>
        private void viewzone_DragEnter(object sender, DragEventArgs e)
        {
            e.Handled = true;
            e.Effects = DragDropEffects.None;
            Mouse.SetCursor(Cursors.No);
        }

        /// <summary>
        /// The drag effects are set again on every DragOver, because WPF asks for them each time
        /// the pointer moves during the drag.
        /// </summary>
        private void viewzone_DragOver(object sender, DragEventArgs e)
        {
            e.Handled = true;
            e.Effects = DragDropEffects.None;
        }
        #endregion
    }
}
