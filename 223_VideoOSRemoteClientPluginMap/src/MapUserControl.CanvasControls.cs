/*
 * Part of the map control that manages the objects placed on the map canvas. AddControlToCanvas
 * records each element's MapContentControl in _controlsOnTheMap, adds it to _canvasMap and
 * registers an IsUpdating listener through _dpDescriptor. When a control starts updating,
 * MapContentControl_IsUpdatingChanged detaches that control's mouse, keyboard and drag handlers,
 * and those of its camera view zone or hotzone path. The remaining methods serve the canvas
 * objects: they pick styles and icons by type GUID, keep positions inside the map image (taken
 * from the first canvas child), open context menus, handle hotzone deletion and focus loss, raise
 * selection events and send a telemetry summary.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using ContextMenu = System.Windows.Controls.ContextMenu;
using Cursors = System.Windows.Input.Cursors;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using Point = System.Windows.Point;
using UserControl = System.Windows.Controls.UserControl;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.EventServer.Communication.Map.Client;
using VideoOS.RemoteClient.Plugin.Map.Util;
using VideoOS.RemoteClient.Plugin.Map.Windows;
using static VideoOS.RemoteClient.Plugin.Map.Windows.ElementSelection;
using VideoOS.RemoteClient.Plugin.Map.WPFObjects;
using VideoOS.Shared.ServerAPI;
using Image = System.Windows.Controls.Image;
using Microsoft.Extensions.Logging;

namespace VideoOS.RemoteClient.Plugin.Map
{
    /// <summary>
    /// Interaction logic for MapUserControl.xaml
    /// </summary>
    internal partial class MapUserControl : UserControl
    {
        #region Telemetry
        /// <summary>
        /// Function that builds and send the telemetry that
        /// contains information about how many elements the clients
        /// have on the map and which ones. Shall only be called
        /// when the map is closed and it summarizes
        /// the entire time that the user had the map open.
        /// </summary>
        /// <param name="amountHotzone"></param>
        /// <param name="amountEvent"></param>
        /// <param name="amountOutput"></param>
        /// <param name="amountText"></param>
        /// <param name="amountPTZPreset"></param>
        /// <param name="amountPTZCamera"></param>
        /// <param name="amountMap"></param>
        /// <param name="amountCamera"></param>
        /// <param name="amountIgnored"></param>
        /// <param name="amountElements"></param>
        /// <param name="amountPlugins"></param>
        private void BuildAndSendTelemetry(int amountElements, int amountIgnored, int amountMap,
            int amountCamera, int amountPTZCamera, int amountPTZPreset, int amountHotzone,
            int amountText, int amountOutput, int amountEvent, int amountPlugins)
        {
            // Without a telemetry client there is nowhere to report to, so the method returns
            // silently.
            if (Platform.ClientControl.Instance?.TelemetryClient == null)
            {
                return;
            }

            // A map with no objects still counts itself as one element of map type, so 1 element
            // and 1 map means nothing was placed on it.
            if (amountElements == 1 && amountMap == 1)
            {
                //Will not send telemetry for empty maps.
                return;
            }

            // Counts are formatted with the invariant culture so the values read the same whatever
            // the client's regional settings are. amountMap is used only in the empty-map check
            // above and is not included in the event data.
            Dictionary<string, string> customMap = new Dictionary<string, string>()
            {
                { "Amount elements", amountElements.ToString(CultureInfo.InvariantCulture)},
                { "Amount ignored", amountIgnored.ToString(CultureInfo.InvariantCulture) },
                { "Amount camera", amountCamera.ToString(CultureInfo.InvariantCulture) },
                { "Amount PTZ camera", amountPTZCamera.ToString(CultureInfo.InvariantCulture) },
                { "Amount PTZ preset", amountPTZPreset.ToString(CultureInfo.InvariantCulture) },
                { "Amount hotzone", amountHotzone.ToString(CultureInfo.InvariantCulture) },
                { "Amount text", amountText.ToString(CultureInfo.InvariantCulture) },
                { "Amount output", amountOutput.ToString(CultureInfo.InvariantCulture) },
                { "Amount event", amountEvent.ToString(CultureInfo.InvariantCulture) },
                { "Amount plugins", amountPlugins.ToString(CultureInfo.InvariantCulture) }
            };

            // The event has only custom string properties and passes null for the third argument.
            Platform.ClientControl.Instance.TelemetryClient.TrackEvent("Legacy Map initialized", customMap, null);
        }

        #endregion
        #region Properties
        /// <summary>
        /// Sizes an existing control from the element's display data, measured against the current
        /// map image _mapImage. The same control is returned so calls can be chained, and a null
        /// control gives back null without reading the element.
        /// </summary>
        private VideoOS.RemoteClient.Plugin.Map.WPFObjects.MapContentControl SetElementHightWidth(VideoOS.EventServer.Communication.Map.Client.VisualElement ve, VideoOS.RemoteClient.Plugin.Map.WPFObjects.MapContentControl mapObject)
        {
            // The null check comes before the conversions, so an absent control never triggers the
            // width and height parsing.
            if (mapObject == null)
            {
                return null;
            }
            DisplayXmlUtil.ConvertWidth(ve, _mapImage, out double width);
            DisplayXmlUtil.ConvertHeight(ve, _mapImage, out double height);
            mapObject.Width = width;
            mapObject.Height = height;
            return mapObject;
        }
        /// <summary>
        /// Runs when the IsUpdating property watched through _dpDescriptor changes, because
        /// AddControlToCanvas registers it for each control. Once the control reports that it is
        /// updating, its interaction handlers are detached so it no longer reacts to the user.
        /// </summary>
        void MapContentControl_IsUpdatingChanged(object sender, EventArgs e)
        {
            var mapObject = sender as VideoOS.RemoteClient.Plugin.Map.WPFObjects.MapContentControl;

            // Only the switch into updating matters here. A change back to false leaves everything
            // untouched.
            if (mapObject != null && mapObject.IsUpdating == true)
            {
                mapObject.ContextMenuOpening -= control_ContextMenuOpening;
                mapObject.MouseEnter -= mapObject_MouseEnter;
                mapObject.MouseLeave -= mapObject_MouseLeave;
                mapObject.MouseMove -= mapObject_MouseMove;

                // The listener removes itself, so it runs at most once for each registration made
                // in AddControlToCanvas.
                _dpDescriptor.RemoveValueChanged(mapObject, MapContentControl_IsUpdatingChanged);
                var visualElemet = mapObject.Tag as VisualElement;
                if (visualElemet != null && visualElemet.ID != null)
                {
                    // The element type GUID is compared as a string with the type constants, the
                    // same way as in GetControlStyle and PrepareIcon.
                    string type = visualElemet.ID.Type.ToString();

                    if (type.Equals(Constants.objectTypeCamera))
                    {
                        // Cameras keep their fixed view zone as a separate Path in
                        // _fixedCameraPaths, keyed by the element ID. It has its own handlers,
                        // which must be detached one by one.
                        Path fixedViewzone;
                        // An empty ID cannot be used as a lookup key, so the view zone step is
                        // skipped for it.
                        if (!string.IsNullOrEmpty(visualElemet.ID.ID))
                        {
                            if (_fixedCameraPaths.TryGetValue(visualElemet.ID.ID, out fixedViewzone))
                            {
                                if (fixedViewzone != null)
                                {
                                    // Dimming the view zone to half opacity marks it visually as
                                    // inactive while its handlers are removed.
                                    fixedViewzone.Opacity = 0.5;

                                    fixedViewzone.PreviewMouseLeftButtonDown -= viewzone_PreviewMouseLeftButtonDown;
                                    fixedViewzone.MouseRightButtonDown -= viewzone_MouseRightButtonDown;
                                    fixedViewzone.MouseLeftButtonUp -= viewzone_MouseLeftButtonUp;
                                    fixedViewzone.MouseWheel -= Image_MouseWheel;
                                    fixedViewzone.MouseMove -= viewzone_MouseMove;
                                    fixedViewzone.MouseEnter -= viewzone_MouseEnter;
                                    fixedViewzone.MouseLeave -= viewzone_MouseLeave;
                                    fixedViewzone.KeyDown -= viewzone_KeyDown;
                                    fixedViewzone.DragEnter -= viewzone_DragEnter;
                                    fixedViewzone.DragOver -= viewzone_DragOver;
                                    fixedViewzone.LostKeyboardFocus -= viewzone_LostKeyboardFocus;
                                    fixedViewzone.LostFocus -= viewzone_LostFocus;
                                    fixedViewzone.ContextMenuOpening -= viewzone_ContextMenuOpening;
                                }
                            }
                        }
                    }
                    else if (type.Equals(Constants.objectTypeHotzone))
                    {
                        // For a hotzone, the clickable shape is the Path set as the control's
                        // content, and its handlers hang on that Path and not on the control.
                        Path path = null;
                        path = mapObject.Content as Path;
                        if (path != null)
                        {
                            path.PreviewMouseLeftButtonDown -= Hotzone_PreviewMouseLeftButtonDown;
                            path.MouseRightButtonDown -= Hotzone_MouseRightButtonDown;
                            path.MouseLeftButtonUp -= Hotzone_MouseLeftButtonUp;
                            path.MouseWheel -= Image_MouseWheel;
                            path.MouseEnter -= Hotzone_MouseEnter;
                            path.MouseLeave -= Hotzone_MouseLeave;
                            path.MouseMove -= Hotzone_MouseMove;
                            path.KeyDown -= Hotzone_KeyDown;
                            path.DragEnter -= Hotzone_DragEnter;
                            path.DragOver -= Hotzone_DragOver;
                            path.LostKeyboardFocus -= Hotzone_LostKeyboardFocus;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deletes a hotzone with the Delete key, but only while the workspace is in Setup state
        /// and no modifier key is held. In any other state the key event is left unhandled.
        /// </summary>
        private void Hotzone_KeyDown(object sender, KeyEventArgs e)
        {
            if (_workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup)
            {
                if (e.Key == Key.Delete && Keyboard.Modifiers == ModifierKeys.None)
                {
                    // The element data is reached by walking from the Path to its parent
                    // MapContentControl and then to the VisualElement in that control's Tag. A
                    // break anywhere in this chain skips the delete without any message.
                    Path path = sender as Path;
                    if (path != null)
                    {
                        MapContentControl control = path.Parent as MapContentControl;
                        if (control != null)
                        {
                            VisualElement ve = control.Tag as VisualElement;
                            if (ve != null)
                            {
                                // The resize dots are removed before the element is deleted, so no
                                // thumbs are left behind around a shape that no longer exists.
                                RemoveResizeDotThumbControls(true);

                                DeleteObjectAndRelatedObjectsFromMap(ve);
                            }
                        }
                    }
                    // The key is marked handled even when the chain above did not resolve, so
                    // Delete never reaches other handlers while a hotzone has focus.
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Hotzones refuse every drop. The effect is set to None and the cursor shows the no-entry
        /// sign for as long as the drag is over the shape.
        /// </summary>
        private void Hotzone_DragEnter(object sender, System.Windows.DragEventArgs e)
        {
            e.Handled = true;
            e.Effects = System.Windows.DragDropEffects.None;
            System.Windows.Input.Mouse.SetCursor(Cursors.No);
        }

        /// <summary>
        /// DragOver has to repeat the None effect because WPF evaluates drop effects again on each
        /// move.
        /// </summary>
        private void Hotzone_DragOver(object sender, System.Windows.DragEventArgs e)
        {
            e.Handled = true;
            e.Effects = System.Windows.DragDropEffects.None;
        }
        /// <summary>
        /// When a hotzone loses keyboard focus, the selection is cleared unless one of three things
        /// is true: the hotzone is in _hotzonesToUpdate (it is being edited), its context menu is
        /// open, or focus moved to the color tool.
        /// </summary>
        private void Hotzone_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Matching is by reference. The sender must be the very Path held as content by one of
            // the hotzones in _hotzonesToUpdate.
            bool found = false;
            if (_hotzonesToUpdate != null)
            {
                foreach (var h in _hotzonesToUpdate.Values)
                {
                    Path path;
                    path = h.Pathcontrol.Content as Path;
                    if (path != null)
                    {
                        Path path2;
                        path2 = sender as Path;
                        if (path2 != null)
                        {
                            if (path2 == path)
                            {
                                found = true;
                                break;
                            }
                        }

                    }
                }
            }
            // Opening a context menu takes focus from the hotzone. Without this check,
            // right-clicking would clear the selection that the menu acts on.
            bool openContextMenu = false;
            Path pathSend = sender as Path;
            if(pathSend!=null)
            {
                MapContentControl parent = pathSend.Parent as MapContentControl;
                if (parent != null)
                {
                    if (parent.ContextMenu != null)
                    {
                        if (parent.ContextMenu.IsOpen == true)
                        {
                            openContextMenu = true;
                        }
                    }
                }
            }

            if (found == false && openContextMenu == false)
            {
                if (Constants.IsColorToolInvolved(e.NewFocus) == false)
                {
                    UndoSelections(false, false, Guid.Empty, false);
                }
            }
        }

        /// <summary>
        /// Runs when an icon image changes size. It reapplies the move thumb template and scales
        /// the thumb's "ClickArea" path so that the clickable area keeps matching the icon.
        /// </summary>
        private void image_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            Image image = sender as Image;

            if (image != null)
            {
                BitmapSource source = image.Source as BitmapSource;
                if (source != null)
                {
                    MapContentControl control = image.Parent as MapContentControl;
                    if (control != null)
                    {
                        // Resource id is not the same everytime, that's why this code is needed
                        ControlTemplate ct = control.MoveThumbTemplate;

                        // The thumb is looked up by name inside the control's applied template. If
                        // the lookup fails, or the template or element is missing, nothing is
                        // changed.
                        MoveThumb mt = control.Template.FindName("Mover", control) as MoveThumb;
                        VisualElement ve = control.Tag as VisualElement;

                        if (mt != null && ct != null && ve != null)
                        {
                            // ApplyTemplate is called right away so that the "ClickArea" part
                            // exists before FindName searches the thumb's template below.
                            mt.Template = ct;
                            mt.ApplyTemplate();

                            try
                            {
                                // The icon size index is read from the element's display XML and
                                // turned into a pixel size by DisplayXmlUtil.IconSize. That size
                                // is divided by Constants.ScalingFactor to give the size the click
                                // area was drawn for.
                                int imageSize = int.Parse(XMLHandling.ReadSingleXMLElement(ve.DisplayXML, Constants.IconSizeIndexXMLElementName), CultureInfo.InvariantCulture);
                                int size = DisplayXmlUtil.IconSize(imageSize);
                                double DPISize = size / Constants.ScalingFactor;

                                // The scale is the ratio of the rendered size to that base size.
                                // For example, an icon shown 80 units wide over a base size of 40
                                // gives scaleX 2, which doubles the click area horizontally.
                                double scaleX = (image.ActualWidth / DPISize);
                                double scaleY = (image.ActualHeight / DPISize);

                                // resize the clickarea to fit the new size of the object
                                Path path = mt.Template.FindName("ClickArea", mt) as Path;
                                if (path != null)
                                {
                                    path.RenderTransform = new ScaleTransform(scaleX, scaleY);
                                }
                            }
                            catch (ArgumentNullException ex)
                            {
                                // int.Parse throws ArgumentNullException when the XML value is
                                // missing. Like the two cases below, this only logs the problem
                                // and leaves the click area at its previous scale.
                                _clientLogger?.LogError(@"MAP: When resizing an object the correct clickarea could not be set. This was the error message: {ExceptionMessage}", ex.Message);
                            }
                            catch (FormatException ex)
                            {
                                // FormatException comes from int.Parse when the stored size index
                                // is not a whole number.
                                _clientLogger?.LogError(@"MAP: When resizing an object the correct clickarea could not be set. This was the error message: {ExceptionMessage}", ex.Message);
                            }
                            catch (OverflowException ex)
                            {
                                // OverflowException comes from int.Parse when the stored size
                                // index is too large for an int.
                                _clientLogger?.LogError(@"MAP: When resizing an object the correct clickarea could not be set. This was the error message: {ExceptionMessage}", ex.Message);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Puts one element's control on the map. The control, the ID, the lookup dictionary and
        /// the canvas must all be present; otherwise the call does nothing. Each ID may occur only
        /// once in _controlsOnTheMap.
        /// </summary>
        private void AddControlToCanvas(MapContentControl control, string visualElementID, int zIndex)
        {
            if (control != null && visualElementID != null && _controlsOnTheMap != null && _canvasMap != null)
            {
                try
                {
                    // The z-index is set before the control joins the canvas, so it is drawn at
                    // its proper depth from the first frame.
                    Panel.SetZIndex(control, zIndex);

                    // Map objects are taken out of the Tab order, so keyboard focus reaches them
                    // only through explicit focusing.
                    control.IsTabStop = false;
                    if (_dpDescriptor != null)
                    {
                        // This registration is what later lets MapContentControl_IsUpdatingChanged
                        // detach the control's handlers when it starts updating.
                        _dpDescriptor.AddValueChanged(control, MapContentControl_IsUpdatingChanged);
                    }
                    // Dictionary.Add throws ArgumentException for an ID that is already present.
                    // Because this comes before the canvas insertion, a duplicate is not added to
                    // the canvas either.
                    _controlsOnTheMap.Add(visualElementID, control);
                    _canvasMap.Children.Add(control);
                    // The control is switched to the current map mode only after it is on the
                    // canvas.
                    SetCorrectModeInElement(control);
                }
                catch (ArgumentException)
                {
                    // The ArgumentException thrown for a duplicate ID is turned into a log entry
                    // instead of reaching the caller.
                    _clientLogger?.LogError(@"MAP: It was attempted to insert an object onto the map that was already there.");
                }
            }
        }
        /// <summary>
        /// Builds the menu again each time it opens, so the entries reflect the current state of
        /// the object and of the map's server, found through _guidMapServerID.
        /// </summary>
        private void control_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            MapContentControl control = sender as MapContentControl;
            if (control != null)
            {
                // Do not allow context menu in color mode
                if(IsInColorMode)
                {
                    // In color mode the menu is removed and the method returns before e.Handled is
                    // set.
                    control.ContextMenu = null;
                    return;
                }

                // Tot prevent focusing on an object when doubleclicking with the contextmenu open.
                _shouldCenterOnPoint = false;
                // Both flags are cleared so that a double-click made while the menu is open does
                // not center or pan the map onto the object.
                _shouldPerformPan = false;

                IServerInfo serverInfo = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetServerInfo(_guidMapServerID);
                // The menu comes from _mapContextMenus, based on the control and the server
                // information. A null result means no menu is shown.
                control.ContextMenu = _mapContextMenus.GetContextMenu(control, serverInfo);

                if (control.ContextMenu != null)
                {
                    control.ContextMenu.Style = TryFindResource("ScContextMenu") as Style;
                    control.ContextMenu.PlacementTarget = control;
                    // The event is marked handled below, which stops WPF from opening the menu
                    // itself. The style and placement target are therefore set here and the menu
                    // is opened directly.
                    control.ContextMenu.IsOpen = true;
                }
            }
            e.Handled = true;
        }
        /// <summary>
        /// Works like control_ContextMenuOpening but for a camera view zone. The view zone's Tag
        /// holds the MapContentControl it belongs to, and that control is what the menu is built
        /// for.
        /// </summary>
        private void viewzone_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            FrameworkElement control = sender as FrameworkElement;
            if (control != null)
            {
                // Do not allow context menu in color mode
                if(IsInColorMode)
                {
                    control.ContextMenu = null;
                    return;
                }

                // Tot prevent focusing on an object when doubleclicking with the contextmenu open.
                _shouldCenterOnPoint = false;
                _shouldPerformPan = false;

                // A Tag that is not a MapContentControl is passed on as null to the menu factory.
                control.ContextMenu = _mapContextMenus.GetContextMenuViewZone(control.Tag as MapContentControl);
                
                if (control.ContextMenu != null)
                {
                    control.ContextMenu.Style = TryFindResource("ScContextMenu") as Style;
                    control.ContextMenu.PlacementTarget = control;
                    control.ContextMenu.IsOpen = true;
                }
            }
            e.Handled = true;
        }
        /// <summary>
        /// Loads the hand cursor file again on each call; nothing is cached here.
        /// </summary>
        internal Cursor SelectionCursor()
        {
            return Constants.LoadCursor(@"Hand.cur");
        }
        /// <summary>
        /// Chooses the WPF style for a new map object from its type GUID. PTZ presets get move and
        /// rotate only, text gets the text block style, hotzones get the hotzone style, and all the
        /// other listed types get move, resize and rotate.
        /// </summary>
        private Style GetControlStyle(Guid typeGuid)
        {
            Style style = null;
            string guidType = typeGuid.ToString();

            if (guidType.Equals(Constants.objectTypeCamera))
            {
                // FindResource throws when the key cannot be found, so each named style must exist
                // in the resources reachable from this control.
                style = FindResource("MoveResizeRotateStyle") as Style;
            }
            else if (guidType.Equals(Constants.objectTypePTZCamera))
            {
                style = FindResource("MoveResizeRotateStyle") as Style;
            }
            else if (guidType.Equals(Constants.objectTypeEvent))
            {
                style = FindResource("MoveResizeRotateStyle") as Style;
            }
            else if (guidType.Equals(Constants.objectTypePTZPreset))
            {
                style = FindResource("MoveRotateStyle") as Style;
            }
            else if (guidType.Equals(Constants.objectTypeMicrophone))
            {
                style = FindResource("MoveResizeRotateStyle") as Style;
            }
            else if (guidType.Equals(Constants.objectTypeServer))
            {
                style = FindResource("MoveResizeRotateStyle") as Style;
            }
            else if (guidType.Equals(Constants.objectTypeSpeaker))
            {
                style = FindResource("MoveResizeRotateStyle") as Style;
            }
            else if (guidType.Equals(Constants.objectTypeOutput))
            {
                style = FindResource("MoveResizeRotateStyle") as Style;
            }
            else if (guidType.Equals(Constants.objectTypeText))
            {
                style = FindResource("MapObjectTextBlockStyle") as Style;
            }
            else if (guidType.Equals(Constants.objectTypeHotzone))
            {
                style = FindResource("HotzoneStyle") as Style;
            }
            else if (guidType.Equals(Constants.objectTypePlugIn))
            {
                style = FindResource("MoveResizeRotateStyle") as Style;
            }
            else if (guidType.Equals(Constants.objectTypeInterconnectedHardware))
            {
                style = FindResource("MoveResizeRotateStyle") as Style;
            }

            if (style != null)
            {
                return style;
            }

            // An unknown type GUID is logged, and the object then falls back to the move and
            // rotate style rather than going without a style.
            _clientLogger?.LogError(@"MAP: GetControlStyle() could not find a matching style for this guid: {Guid}", guidType?.ToString() ?? "null");

            style = FindResource("MoveRotateStyle") as Style;
            return style;
        }
        /// <summary>
        /// Preview handlers tunnel down from the outer element, so this runs for any mouse press on
        /// the map, before the objects underneath handle it. Listeners always receive a selection
        /// of the map itself, then the "Background" marker.
        /// </summary>
        private void mapUserControl_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (OnSelectionChanged != null)
            {
                // With no map GUID loaded, listeners receive Guid.Empty instead of a converted map
                // ID.
                if (_guidMap == null)
                {
                    //event
                    OnSelectionChanged(this, Guid.Empty);
                }
                else
                {
                    //event
                    OnSelectionChanged(this, Constants.ConvertStringToGuid(_guidMap));
                }
            }
            if (OnSelected != null)
            {
                OnSelected("Background");
            }
        }

        /// <summary>
        /// After a font change, the text object can be larger than before. Its stored position is
        /// clamped to the map first, and the control is then moved to the clamped point.
        /// </summary>
        private void fontSelection_OnFontChanged(object sender, FontChangedEventArgs e)
        {
            VisualElement ve = e.Control.Tag as VisualElement;
            if (ve != null)
            {
                // Move text object when toolbox is opened
                BoundsLocationOfTextObjects(ve);
                if (ve.Bounds != null && ve.Bounds.UpperLeftOrCenterPosition != null)
                {
                    // Latitude is used as the canvas X coordinate (Left) and Longitude as the Y
                    // coordinate (Top).
                    e.Control.SetValue(Canvas.LeftProperty, ve.Bounds.UpperLeftOrCenterPosition.Latitude);
                    e.Control.SetValue(Canvas.TopProperty, ve.Bounds.UpperLeftOrCenterPosition.Longitude);
                }
            }
        }

        /// <summary>
        /// Clamps the upper-left position of a non-text object so that the object stays inside the
        /// map image. Negative coordinates become 0, and an object that would stick out past the
        /// right or bottom edge is pulled back in.
        /// </summary>
        private VideoOS.EventServer.Communication.Map.Client.Position BoundsLocationOtherThanText(VideoOS.EventServer.Communication.Map.Client.Position upperleft,
            VideoOS.EventServer.Communication.Map.Client.VisualElement visualElement,
            Guid selectedType,
            double newImgWidth = 0,
            double newImgHeight = 0)
        {
            VideoOS.EventServer.Communication.Map.Client.Position position = upperleft;

            // double.MaxValue means "no limit". If no map size can be found, only the clamping at
            // zero takes effect.
            double causeX = double.MaxValue;
            double causeY = double.MaxValue;


            // An explicit new image size is used only when both width and height are non-zero.
            // Otherwise the limits come from the displayed map image.
            if (newImgWidth != 0 && newImgHeight != 0)
            {
                causeX = newImgWidth;
                causeY = newImgHeight;
            }
            else
            {
                // In this part we calculate the boarders of the content control
                if (_canvasMap != null)
                {
                    // The first canvas child is taken to be the control holding the map background
                    // image, and its rendered size sets the right and bottom limits.
                    MapContentControl firstChild = _canvasMap.Children[0] as MapContentControl;
                    if (firstChild != null)
                    {
                        Image im = firstChild.Content as Image;

                        if (im != null)
                        {
                            causeX = im.ActualWidth;
                            causeY = im.ActualHeight;
                        }
                    }
                }
            }
            // The object's own width and height come from its display data.
            Size size = VideoOS.RemoteClient.Plugin.Map.Util.DisplayXmlUtil.GetControlSize(visualElement);

            if (upperleft.Latitude < 0)
            {
                position.Latitude = 0;
            }
            if (upperleft.Longitude < 0)
            {
                position.Longitude = 0;
            }

            double iconMargin = 0;
            double clickAreaMargin = 0;
            if (selectedType.ToString() == Constants.objectTypeCamera)
            {
                // Cameras need extra room for their icon and click area, and it shrinks as the
                // icon size grows. With SetIconSize 2, iconMargin is 80 − 27.2 = 52.8 and
                // clickAreaMargin is 2·3 + 2 = 8.
                iconMargin = 80 - 13.6 * _mapViewItem.SetIconSize;
                clickAreaMargin = 2 * (5 - _mapViewItem.SetIconSize) + 2;
            }

            // Example: map height 600, object height 40, iconMargin 52.8 and top 520. Then 520 +
            // 40 + 52.8 = 612.8 exceeds 600, so the top becomes 600 − 40 − ObjectMargin − 52.8,
            // which is 507.2 − ObjectMargin.
            if (upperleft.Longitude + size.Height + iconMargin > causeY)
            {
                position.Longitude = causeY - size.Height - Constants.ObjectMargin - iconMargin;
            }
            // The horizontal check works the same way, using the object's width and
            // clickAreaMargin.
            if (upperleft.Latitude + size.Width + clickAreaMargin > causeX)
            {
                position.Latitude = causeX - size.Width - Constants.ObjectMargin - clickAreaMargin;
            }

            return position;
        }

        /// <summary>
        /// Function checks if the bounderies are still inside the content
        /// control when returning from the toobox.
        /// </summary>
        /// <param name="ve"></param>
        private void BoundsLocationOfTextObjects(VisualElement ve)
        {
            // Changes ve.Bounds directly and returns nothing. The text is measured with its
            // current font, and its position is kept within the size of the map image.
            if (ve != null && !string.IsNullOrEmpty(ve.DisplayXML))
            {
                // Nothing is clamped unless the font selection tool exists and the canvas holds at
                // least one child to take the map size from.
                if (_fontSelection != null
                    && _canvasMap != null)
                {
                    if (_canvasMap.Children != null && _canvasMap.Children.Count > 0)
                    {
                        double causeX = double.MaxValue;
                        double causeY = double.MaxValue;

                        // In this part we calculate the boarders of the content control
                        if (_canvasMap != null)
                        {
                            MapContentControl firstChild = _canvasMap.Children[0] as MapContentControl;
                            if (firstChild != null)
                            {
                                Image im = firstChild.Content as Image;

                                if (im != null)
                                {
                                    causeX = im.ActualWidth;
                                    causeY = im.ActualHeight;
                                }
                            }
                        }

                        // The text and font settings come from a text box loaded from the
                        // element's display XML. If it cannot be loaded, the bounds stay as they
                        // are.
                        MapObjectTextBox mapObject = XamlHandling.LoadTextBox(ve.DisplayXML);
                        if (mapObject != null)
                        {
                            // Current Dpi
                            double dpi = VisualTreeHelper.GetDpi(System.Windows.Application.Current.MainWindow).PixelsPerDip;

                            // Create a FormattedText that is used to calculate heighth and width
                            FormattedText formattedText = new FormattedText(mapObject.Text,
                                VideoOS.RemoteClient.Application.Common.LanguageControl.SelectedLanguage,
                                mapObject.FlowDirection,
                                new Typeface(mapObject.FontFamily, mapObject.FontStyle, mapObject.FontWeight, mapObject.FontStretch),
                                mapObject.FontSize,
                                Brushes.Black,
                                dpi);

                            if (ve.Bounds.UpperLeftOrCenterPosition.Latitude < 0)
                            {
                                ve.Bounds.UpperLeftOrCenterPosition.Latitude = 0;
                            }
                            // The right edge is clamped with the measured width. Example: map
                            // width 800, text width 120 and left 750 give a new left of 680.
                            if (ve.Bounds.UpperLeftOrCenterPosition.Latitude + formattedText.Width > causeX)
                            {
                                ve.Bounds.UpperLeftOrCenterPosition.Latitude = causeX - formattedText.Width;
                            }
                            if (ve.Bounds.UpperLeftOrCenterPosition.Longitude < 0)
                            {
                                ve.Bounds.UpperLeftOrCenterPosition.Longitude = 0;
                            }
                            // The bottom edge is clamped the same way, using the measured text
                            // height.
                            if (ve.Bounds.UpperLeftOrCenterPosition.Longitude + formattedText.Height > causeY)
                            {
                                ve.Bounds.UpperLeftOrCenterPosition.Longitude = causeY - formattedText.Height;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Sets the hand cursor unless a hotzone is being drawn or the toolbox has an object
        /// selected whose ID is empty. In those cases the current cursor is left unchanged rather
        /// than reset.
        /// </summary>
        internal void CheckCursorState()
        {
            bool shouldSetHandCursor = true;

            if (_hotZoneHandler != null && _hotZoneHandler.IsDrawing)
            {
                shouldSetHandCursor = false;
            }

            ObjectOnMap objectOnMap = _mapToolBox.SelectedObject;

            if (objectOnMap != null)
            {
                string textType = objectOnMap.ID;
                if (string.IsNullOrEmpty(textType))
                {
                    shouldSetHandCursor = false;
                }
            }

            if (shouldSetHandCursor)
            {
                SetMapCursor(Constants.LoadCursor(@"Hand.cur"));
            }
        }
        /// <summary>
        /// Records the mouse position relative to this control in _panMousePosition.
        /// </summary>
        internal void UpdateMouseDownPosition()
        {
            _panMousePosition = System.Windows.Input.Mouse.GetPosition(this);
        }

        /// <summary>
        /// Prepares the frozen icon for an element of the given type.
        /// </summary>
        /// <param name="typeGuid"></param>
        /// <param name="outpoutIconType"></param>
        /// <param name="iconSizeIndex"></param>
        /// <returns></returns>
        private System.Windows.Media.ImageSource PrepareIcon(Guid typeGuid, Constants.OutputIconType outpoutIconType, int iconSizeIndex)
        {
            // Maps the object type GUID to an .ico resource and loads it at the requested size
            // index. Event and output types also depend on the output icon type.
            ImageSource iconSource;
            Uri imageUri = null;

            if (typeGuid != Guid.Empty)
            {
                string guidType = typeGuid.ToString();

                if (guidType.Equals(Constants.objectTypeCamera))
                {
                    imageUri = new Uri(Constants.ResourcePath + Constants.ResourceIcons + @"camera.ico");
                }
                else if (guidType.Equals(Constants.objectTypeEvent))
                {
                    switch (outpoutIconType)
                    {
                        case Constants.OutputIconType.Lamp:
                            imageUri = new Uri(Constants.ResourcePath + Constants.ResourceIcons + @"bulb.ico");
                            break;
                        case Constants.OutputIconType.Door:
                            imageUri = new Uri(Constants.ResourcePath + Constants.ResourceIcons + @"Door_closed.ico");
                            break;
                        case Constants.OutputIconType.Gate:
                            imageUri = new Uri(Constants.ResourcePath + Constants.ResourceIcons + @"Gate.ico");
                            break;
                        case Constants.OutputIconType.Switch:
                            imageUri = new Uri(Constants.ResourcePath + Constants.ResourceIcons + @"Switch.ico");
                            break;
                        // For events, NotOutput shows the switch icon, while for outputs further
                        // down the same value shows the bulb icon.
                        case Constants.OutputIconType.NotOutput:
                            imageUri = new Uri(Constants.ResourcePath + Constants.ResourceIcons + @"Switch.ico");
                            break;
                        // An icon type not listed leaves imageUri null, so the method returns null
                        // without logging.
                        default:
                            break;
                    }
                }
                else if (guidType.Equals(Constants.objectTypeMicrophone))
                {
                    imageUri = new Uri(Constants.ResourcePath + Constants.ResourceIcons + @"Microphone.ico");
                }
                else if (guidType.Equals(Constants.objectTypeOutput))
                {
                    switch (outpoutIconType)
                    {
                        case Constants.OutputIconType.Lamp:
                            imageUri = new Uri(Constants.ResourcePath + Constants.ResourceIcons + @"bulb.ico");
                            break;
                        case Constants.OutputIconType.Door:
                            imageUri = new Uri(Constants.ResourcePath + Constants.ResourceIcons + @"Door_closed.ico");
                            break;
                        case Constants.OutputIconType.Gate:
                            imageUri = new Uri(Constants.ResourcePath + Constants.ResourceIcons + @"Gate.ico");
                            break;
                        case Constants.OutputIconType.Switch:
                            imageUri = new Uri(Constants.ResourcePath + Constants.ResourceIcons + @"Switch.ico");
                            break;
                        case Constants.OutputIconType.NotOutput:
                            imageUri = new Uri(Constants.ResourcePath + Constants.ResourceIcons + @"bulb.ico");
                            break;
                        default:
                            break;
                    }
                }
                else if (guidType.Equals(Constants.objectTypePTZCamera))
                {
                    imageUri = new Uri(Constants.ResourcePath + Constants.ResourceIcons + @"PTZ_cam_dark.ico");
                }
                else if (guidType.Equals(Constants.objectTypeServer))
                {
                    imageUri = new Uri(Constants.ResourcePath + Constants.ResourceIcons + @"Server.ico");
                }
                else if (guidType.Equals(Constants.objectTypeSpeaker))
                {
                    imageUri = new Uri(Constants.ResourcePath + Constants.ResourceIcons + @"Speaker.ico");
                }
                else if (guidType.Equals(Constants.objectTypeInterconnectedHardware))
                {
                    imageUri = new Uri(Constants.ResourcePath + Constants.ResourceIcons + @"Interconnected_hardware.ico");
                }
                else
                {
                    // Any type not listed above still gets an icon: the error icon, together with
                    // a warning in the log.
                    imageUri = new Uri(Constants.ResourcePath + Constants.ResourceIcons + @"Error.ico");
                    _clientLogger?.LogWarning(@"MAP: An icon could not be prepared because the type provided was unknown. The error icon is used.");
                }

                if (imageUri != null)
                {
                    iconSource = Constants.LoadIcon(iconSizeIndex, imageUri, true, "MAP: An icon could not be prepared for this type: " + guidType + ".");

                    if (iconSource != null)
                    {
                        // Freezing makes the image immutable, which lets WPF share it and use it
                        // from other threads. LoadIcon may return null, so freezing only happens
                        // when an image was loaded.
                        iconSource.Freeze();
                    }

                    return iconSource;
                }
            }
            else
            {
                // An empty type GUID is logged as an error and gives a null icon.
                _clientLogger?.LogError(@"MAP: PrepareIcon() An icon could not be prepared because no type was provided.");
            }
            return null;
        }
        #endregion
    }
}
