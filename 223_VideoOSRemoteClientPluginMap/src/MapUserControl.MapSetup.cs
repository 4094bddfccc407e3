/*
 * Keeps the server copy of a map and its objects in step with edits made in this map control. The
 * edits covered are a new map, a replaced background image, renames, text labels, view zone
 * visibility, icon choices and hot zone targets. Each change is written into a VisualElement's
 * DisplayXML through XMLHandling and then sent through _commThread. Create and rename requests
 * take a request number from _commThread and register the element in _waitingElements under that
 * number, so a later reply can be matched to it. SetupWindowHasInformation turns the outcome of
 * the map setup dialog into one of these operations. Zoom, title, selection and cursor helpers
 * complete the control's setup state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using VideoOS.Platform.Util;
using VideoOS.RemoteClient.Plugin.Map.Util;
using VideoOS.EventServer.Communication.Map.Client;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;
using VideoOS.RemoteClient.Plugin.Map.Communication;
using VideoOS.RemoteClient.Plugin.Map.Windows;
using VideoOS.RemoteClient.Plugin.Map.Resources.Strings;
using VideoOS.RemoteClient.Plugin.Map.WPFObjects;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using Microsoft.Extensions.Logging;
using Path = System.Windows.Shapes.Path;
using MapCommandToken = VideoOS.EventServer.Communication.Map.Client;

namespace VideoOS.RemoteClient.Plugin.Map
{
    /// <summary>
    /// Interaction logic for MapUserControl.xaml
    /// </summary>
    internal partial class MapUserControl : UserControl
    {
        /// <summary>
        /// Replaces the map background and rescales the objects on the map to fit the new image.
        /// Nothing happens when background is null or empty, when the canvas has no children, or
        /// when the first child is not a MapContentControl tagged with a VisualElement. Canvas
        /// child zero is treated as the map itself. pixelWidth, pixelHeight, dpiX and dpiY describe
        /// the new image, and the old size is read from the Image now shown. The map element and
        /// every rescaled object are sent in one batch, and only when _commThread is set.
        /// </summary>
        internal void UpdateMapImageOnServer(string background, double pixelWidth, double pixelHeight, double dpiX, double dpiY)
        {
            if (!string.IsNullOrEmpty(background))
            {
                if (_canvasMap != null && _canvasMap.Children != null && _canvasMap.Children.Count > 0)
                {
                    MapContentControl mcc = _canvasMap.Children[0] as MapContentControl;
                    if (mcc != null)
                    {
                        VisualElement ve = mcc.Tag as VisualElement;
                        if (ve != null)
                        {
                            List<KeyValuePair<string, string>> listOfMapinfo = new List<KeyValuePair<string, string>>();
                            KeyValuePair<string, string> pairMapg = new KeyValuePair<string, string>(Constants.MapImageXMLElementName, background);
                            listOfMapinfo.Add(pairMapg);

                            // The current DisplayXML is passed in as the base, so the new image
                            // entry is generated on top of the map's existing settings.
                            ve.DisplayXML = XMLHandling.GenerateDisplayXML(ve.DisplayXML, listOfMapinfo);

                            // Looking for the newest updates
                            double nativeImageWidth;
                            double nativeImageHeight;
                            double newMapPixelWidth = pixelWidth;
                            double newMapPixelHeight = pixelHeight;
                            // If the map content is not an Image, the map's DisplayXML has already
                            // been changed locally, but no object is rescaled and nothing is sent.
                            Image img = mcc.Content as Image;

                            if (img != null)
                            {
                                // The rendered size is only a fallback for the old image size. It
                                // is replaced by the real pixel size whenever the source is a
                                // BitmapFrame.
                                nativeImageWidth = img.ActualWidth;
                                nativeImageHeight = img.ActualHeight;

                                double dpiRatioX = 1;
                                double dpiRatioY = 1;

                                BitmapFrame bmpFrame = img.Source as BitmapFrame;
                                if (bmpFrame != null)
                                {
                                    // The DPI ratio is the old bitmap's DPI divided by the new
                                    // image's DPI. For example, an old image at 96 dpi and a new
                                    // one at 192 dpi gives 0.5 on that axis.
                                    dpiRatioX = bmpFrame.DpiX / dpiX;
                                    dpiRatioY = bmpFrame.DpiY / dpiY;
                                    int pixelWdth = bmpFrame.PixelWidth;
                                    nativeImageWidth = pixelWdth;
                                    int pixelHght = bmpFrame.PixelHeight;
                                    nativeImageHeight = pixelHght;
                                }

                                // Per-axis factor = new pixel size / old pixel size * DPI ratio.
                                // Example: old 1000x500 px and new 2000x1000 px, both at 96 dpi,
                                // give 2 on each axis, so an icon at (100, 50) moves to (200,
                                // 100).
                                double realMapSizeReductionX = newMapPixelWidth / nativeImageWidth * dpiRatioX;
                                double realMapSizeReductionY = newMapPixelHeight / nativeImageHeight * dpiRatioY;

                                // The capacity is one entry for the map element plus one per
                                // placed control. The map element is always first in the batch.
                                List<MapCommandToken.VisualElement> veList = new List<MapCommandToken.VisualElement>(_controlsOnTheMap.Values.Count + 1);
                                veList.Add(ve);

                                foreach (MapContentControl mccWPF in _controlsOnTheMap.Values)
                                {
                                    if (mccWPF != null)
                                    {
                                        VisualElement veWPF = mccWPF.Tag as VisualElement;
                                        // A control without a VisualElement, bounds or a stored
                                        // position is neither rescaled nor added to the batch.
                                        if (veWPF != null && veWPF.Bounds != null && veWPF.Bounds.UpperLeftOrCenterPosition != null)
                                        {
                                            // A hot zone is a polygon, so its path points are
                                            // scaled. Every other object type has one stored
                                            // position, and that position is scaled instead.
                                            if (veWPF.ID.Type == Constants.ConvertStringToGuid(Constants.objectTypeHotzone))
                                            {
                                                Path hotzonePath = mccWPF.Content as Path;
                                                if (hotzonePath != null)
                                                {
                                                    PathGeometry geom = hotzonePath.Data as PathGeometry;
                                                    PathFigure pathOfhotZone = null;
                                                    if (geom != null && geom.Figures.Count > 0)
                                                    {
                                                        // A frozen geometry cannot be edited in place. A
                                                        // clone therefore replaces it in the Path before the
                                                        // figure is reached.
                                                        if (geom.IsFrozen)
                                                        {
                                                            geom = geom.Clone();
                                                            hotzonePath.Data = geom;
                                                        }
                                                        // Only the first figure of the hot zone geometry is
                                                        // rescaled.
                                                        pathOfhotZone = geom.Figures[0];
                                                        // A frozen PathFigure cannot be modified in place,
                                                        // so a clone is taken and put back into the
                                                        // geometry before its points are rewritten.
                                                        if (pathOfhotZone != null && pathOfhotZone.IsFrozen)
                                                        {
                                                            pathOfhotZone = pathOfhotZone.Clone();
                                                            geom.Figures[0] = pathOfhotZone;
                                                        }
                                                    }

                                                    if (pathOfhotZone != null)
                                                    {
                                                        Point p = new Point();
                                                        // The start point is scaled separately because it is
                                                        // not part of any segment's point list.
                                                        p.X = pathOfhotZone.StartPoint.X * realMapSizeReductionX;
                                                        p.Y = pathOfhotZone.StartPoint.Y * realMapSizeReductionY;
                                                        pathOfhotZone.StartPoint = p;
                                                        // Each segment is taken as a PolyLineSegment. Point
                                                        // is a struct, so each point is rebuilt and written
                                                        // back by index rather than changed through the
                                                        // collection.
                                                        foreach (PolyLineSegment segment in pathOfhotZone.Segments)
                                                        {
                                                            for (int i = 0; i < segment.Points.Count; i++)
                                                            {
                                                                Point b = segment.Points[i];
                                                                Point newPoint = new Point();
                                                                newPoint.X = b.X * realMapSizeReductionX;
                                                                newPoint.Y = b.Y * realMapSizeReductionY;
                                                                segment.Points[i] = newPoint;
                                                            }
                                                        }
                                                    }

                                                    List<KeyValuePair<string, string>> listOfMapHotzone = new List<KeyValuePair<string, string>>();
                                                    // The path geometry is read from hotzonePath, not
                                                    // from pathOfhotZone. A cloned figure has been put
                                                    // back into hotzonePath, so its scaled points are
                                                    // included.
                                                    string saveHotzonePointsPath = XamlHandling.ExtractGeometryDescripingPath(hotzonePath);
                                                    // The path text, with its scaled points, is stored
                                                    // under the hot zone path key.
                                                    listOfMapHotzone.Add(new KeyValuePair<string, string>(Constants.HotzonePathXMLElementName, saveHotzonePointsPath));
                                                    veWPF.DisplayXML = XMLHandling.GenerateDisplayXML(veWPF.DisplayXML, listOfMapHotzone);
                                                }
                                            }
                                            else
                                            {
                                                // For these objects Latitude holds the canvas X and
                                                // Longitude the canvas Y, as AddNameToObject also
                                                // stores them. Scaling them keeps the icon on the
                                                // same spot of the picture.
                                                double centerX = veWPF.Bounds.UpperLeftOrCenterPosition.Latitude;
                                                double centerY = veWPF.Bounds.UpperLeftOrCenterPosition.Longitude;
                                                veWPF.Bounds.UpperLeftOrCenterPosition.Latitude = centerX * realMapSizeReductionX;
                                                veWPF.Bounds.UpperLeftOrCenterPosition.Longitude = centerY * realMapSizeReductionY;

                                                List<KeyValuePair<string, string>> listOfRelocateIconsInfo = new List<KeyValuePair<string, string>>();
                                                // An object with a RelationID gets the relocate flag
                                                // "false", and one without gets "true". The flag is
                                                // stored as text in DisplayXML.
                                                if (veWPF.RelationID != null)
                                                {
                                                    listOfRelocateIconsInfo.Add(new KeyValuePair<string, string>(Constants.ControlRelocateXMLElementName, "false"));
                                                }
                                                else
                                                {
                                                    listOfRelocateIconsInfo.Add(new KeyValuePair<string, string>(Constants.ControlRelocateXMLElementName, "true"));
                                                }
                                                veWPF.DisplayXML = XMLHandling.GenerateDisplayXML(veWPF.DisplayXML, listOfRelocateIconsInfo);
                                            }

                                            // Hot zones and point objects both join the batch
                                            // after their DisplayXML or bounds have been updated.
                                            veList.Add(veWPF);
                                        }
                                    }
                                }

                                if (_commThread != null)
                                {
                                    // The whole batch goes out in one call, tagged with the
                                    // communication thread's server ID.
                                    UpdateObjectsOnServer(veList, false, _commThread.ServerID);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resends the current map's name, taken from the element on canvas child zero, as a rename
        /// that is not a home map rename.
        /// </summary>
        internal void UpdateMapNameOnServer()
        {
            if (_canvasMap.Children.Count > 0)
            {
                MapContentControl mcc = _canvasMap.Children[0] as MapContentControl;
                if (mcc != null)
                {
                    VisualElement ve = mcc.Tag as VisualElement;

                    UpdateNameOnServer(ve, false);
                }
            }
        }

        /// <summary>
        /// Starts an asynchronous rename on the server. It is skipped unless a communication thread
        /// exists and the element has an ID object, a non-empty ID string and a non-null name. The
        /// request number keys the element in _waitingElements so the reply can be matched. For a
        /// home map the number is also kept in _homeMapBeingUpdatedRequestID. The element's
        /// Timestamp is sent with the request.
        /// </summary>
        internal void UpdateNameOnServer(VisualElement visualElement, bool homeMap)
        {
            if (_commThread != null && visualElement != null && visualElement.ID != null && !string.IsNullOrEmpty(visualElement.ID.ID) && visualElement.Name != null)
            {
                int requestNumber = _commThread.RequestNumber;
                _waitingElements.Add(requestNumber, new VisualElement[] { visualElement } );
                if (homeMap)
                {
                    _homeMapBeingUpdatedRequestID = requestNumber;
                }
                _commThread.BeginUpdateName(requestNumber, visualElement.ID.ID, null, visualElement.Name, visualElement.Timestamp);
            }
        }

        /// <summary>
        /// Creates a text label tied to another map object and asks the server to create it.
        /// relationID links the label to that object, and point is its canvas position. Nothing
        /// happens when relationID or name is null. Font choices come from _fontSelection when it
        /// exists. The text box is only used to write those font settings into DisplayXML.
        /// Afterwards the toolbox is told that the insertion is complete.
        /// </summary>
        internal void AddNameToObject(TypeID relationID, string name, Point point)
        {
            if (relationID != null && name != null)
            {
                // Setting up position
                Position pos = new Position();
                pos.Latitude = point.X;
                // The label is shifted down by NameOffset. With point (120, 40) and a NameOffset
                // of 15, the stored position would be (120, 55).
                pos.Longitude = point.Y + this.NameOffset;

                // Save information
                Position missing = null;

                Bounds newBounds = new Bounds();
                newBounds.UpperLeftOrCenterPosition = pos;
                // A label has only one anchor point and no lower-right corner.
                newBounds.LowerRightPosition = missing;
                newBounds.IsRealGPS = false;

                VisualElement newVisual = new VisualElement();
                newVisual.ID = new TypeID();
                // ID is auto generated!!!
                newVisual.ID.ID = null;
                // The label is typed as a text object and owned by the map currently shown
                // (_guidMap).
                newVisual.ID.Type = new Guid(Constants.objectTypeText);
                newVisual.VisualOwnerID = new TypeID();
                newVisual.VisualOwnerID.ID = this._guidMap;
                newVisual.VisualOwnerID.Type = new Guid(Constants.objectTypeMap);
                newVisual.RelationID = relationID;

                MapObjectTextBox tw = new MapObjectTextBox();

                tw.IsHitTestVisible = false;
                if (_fontSelection != null)
                {
                    if (_fontSelection.FontFamilySelected != null)
                        tw.FontFamily = _fontSelection.FontFamilySelected;
                    tw.FontSize = _fontSelection.FontSizeSelected;
                    tw.FontStyle = _fontSelection.FontStyleSelected;
                    tw.FontWeight = _fontSelection.FontWeightSelected;
                    tw.TextDecorations = _fontSelection.TextDecorationSelected;
                }
                // The serialised font settings of the text box become the label's DisplayXML.
                newVisual.DisplayXML = XamlHandling.SaveTextbox(tw, newVisual.DisplayXML);

                newVisual.Name = name;
                newVisual.Bounds = newBounds;

                // This is called only after Name, Bounds and DisplayXML are filled in, because it
                // receives the finished element.
                BoundsLocationOfTextObjects(newVisual);

                CreateObjectOnServer(newVisual);

                _mapToolBox.InsertionHasCompleted();
            }
        }

        /// <summary>
        /// Toggles a camera's view zone visibility flag in DisplayXML and sends the change. A
        /// missing or unreadable flag is logged and treated as false, so the toggle then writes
        /// "True". A stored "True" is written back as "False". The control is ignored if it is null
        /// or not tagged with a VisualElement.
        /// </summary>
        internal void UpdateCameraViewZone(MapContentControl control)
        {
            if (control != null)
            {
                MapCommandToken.VisualElement ve = control.Tag as VisualElement;
                if (ve != null)
                {
                    string viewzonevisible = XMLHandling.ReadSingleXMLElement(ve.DisplayXML, Constants.ViewzoneVisibleXMLElementName);
                    bool visible;
                    if (!bool.TryParse(viewzonevisible, out visible))
                    {
                        visible = false;
                        ViewZoneLoggingIncorrectStorage(ve);
                        // Neccesary for backwards and forwards compatibility in release 11.
                    }
                    string displayXML = XMLHandling.GenerateDisplayXML(ve.DisplayXML, (!visible).ToString(), Constants.ViewzoneVisibleXMLElementName);
                    ve.DisplayXML = displayXML;

                    // If the camera's fixed view zone path is currently selected, false is passed
                    // to RemoveResizeDotThumbControls; otherwise true is passed.
                    bool viewZoneToTheFore = true;
                    Path fixedCameraPath = null;
                    if (_fixedCameraPaths.TryGetValue(ve.ID.ID, out fixedCameraPath))
                    {
                        if (Selector.GetIsSelected(fixedCameraPath))
                        {
                            viewZoneToTheFore = false;
                        }
                    }

                    RemoveResizeDotThumbControls(viewZoneToTheFore);
                    // This is done to prevent dual update of visibility of viewzones.
                    if (!_selectedControls.Contains(control))
                    {
                        UpdateObjectOnServer(ve, false, null);
                    }

                    // Selections are undone after the toggle, whether or not the server was
                    // updated here.
                    UndoSelections(false, false, Guid.Empty, false);
                }
            }
        }

        /// <summary>
        /// Reads the view zone flag. A null element or an unreadable value counts as visible. This
        /// differs from UpdateCameraViewZone, which treats an unreadable value as hidden before
        /// toggling. A null element is not logged.
        /// </summary>
        internal bool IsViewZoneVisible(MapCommandToken.VisualElement ve)
        {
            bool visible = true;

            if(ve != null)
            { 
                string viewzonevisible = XMLHandling.ReadSingleXMLElement(ve.DisplayXML, Constants.ViewzoneVisibleXMLElementName);
                if (!bool.TryParse(viewzonevisible, out visible))
                {
                    visible = true;
                    ViewZoneLoggingIncorrectStorage(ve);
                    // Neccesary for backwards and forwards compatibility in release 11.
                }
            }

            return visible;
        }

        /// <summary>
        /// Writes an error through _clientLogger when one is present. The object's ID and type are
        /// added when an ID string exists. ve itself must not be null.
        /// </summary>
        private void ViewZoneLoggingIncorrectStorage(MapCommandToken.VisualElement ve)
        {
            if (ve.ID != null && ve.ID.ID != null)
            {
                _clientLogger?.LogError("MAP: A viewzone was not stored correctly in XML. This was the ID of the object: {ID} and this was the type: {Type}", ve.ID.ID, ve.ID.Type.ToString());
            }
            else
            {
                _clientLogger?.LogError("MAP: A viewzone was not stored correctly in XML.");
            }
        }

        /// <summary>
        /// Converts the icon type to its stored string through Constants, writes it into DisplayXML
        /// and sends the element. A null element is ignored after the conversion.
        /// </summary>
        internal void UpdateOutputOrEventIcon(Constants.OutputIconType icontype, MapCommandToken.VisualElement ve)
        {
            string outputiconstring = Constants.ConvertFromOutputIconType(icontype);

            if (ve != null)
            {
                string displayXML = XMLHandling.GenerateDisplayXML(ve.DisplayXML, outputiconstring, Constants.Outputiconelementname);
                ve.DisplayXML = displayXML;

                UpdateObjectOnServer(ve, false, null);
            }
        }

        /// <summary>
        /// Builds the window title from the map name. " - " and MapStatusText are appended when the
        /// workspace is not connected, a status text exists and the map name is not the
        /// server-unavailable text. Example: name "Floor 1" with status "Offline" gives "Floor 1 -
        /// Offline".
        /// </summary>
        internal void UpdateMapTitleText()
        {
            string titlestringtoset = this.MapName;

            // CI or CS Lobby check and then add the MapStatusText string to the Title
            if (this._workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Connected && !string.IsNullOrEmpty(MapStatusText) && MapName != MapResources.Map_ServerUnavailable)
            {
                titlestringtoset = titlestringtoset + " - " + this.MapStatusText;
            }

            if (_mapTitle != null)
            {
                _mapTitle.Text = titlestringtoset;
            }
        }

        /// <summary>
        /// Returns true when the image, scaled by the zoom transform, fits inside the canvas on
        /// both axes. It also returns true when the transform, image or canvas is missing. Example:
        /// an 800x600 image at scale 0.5 is 400x300, so on a 500x400 canvas the result is true; at
        /// scale 1 the width of 800 exceeds 500 and the result is false.
        /// </summary>
        internal bool IsInnerZoomLimitReached()
        {
            if (_zoomScaleTransform != null && _mapImage != null && _canvasMap != null)
            {
                double scaledImageX = _mapImage.ActualWidth * _zoomScaleTransform.ScaleX;
                double scaledImageY = _mapImage.ActualHeight * _zoomScaleTransform.ScaleY;

                bool xBoundaryReached = false; 
                if(scaledImageX <= _canvasMap.ActualWidth)
                {
                    xBoundaryReached = true;
                }

                if(xBoundaryReached && scaledImageY <= _canvasMap.ActualHeight)
                {
                    return true;
                }
                else
                {
                    // Not small enough yet, so we allow to zoom more inward.
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Sets _isMapInfoChanged even when no transform exists. It then puts zoom and pan back to
        /// the initial constants.
        /// </summary>
        internal void ResetZoomLevels()
        {
            _isMapInfoChanged = true;
            if (_zoomScaleTransform != null)
            {
                _zoomScaleTransform.CenterX = Constants.InitialCenterX;
                _zoomScaleTransform.CenterY = Constants.InitialCenterY;
                _zoomScaleTransform.ScaleX = Constants.InitialScaleX;
                _zoomScaleTransform.ScaleY = Constants.InitialScaleY;
                // This runs after the new scale and center are set, so it works with the reset
                // values.
                ScaleToCurrentZoom();
            }
            if (_panTranslateTransform != null)
            {
                _panTranslateTransform.X = Constants.InitialPanX;
                _panTranslateTransform.Y = Constants.InitialPanY;
            }
        }

        /// <summary>
        /// Shows the map setup dialog modally, owned by the window that holds this control, and
        /// hands its outcome to SetupWindowHasInformation. For a home map change the dialog opens
        /// with the home map name; otherwise it opens with the current map name. A null dialog
        /// result counts as cancel. The return value is whatever SetupWindowHasInformation returns.
        /// </summary>
        internal bool MapSelection(MapChange changeType)
        {
            try
            {
                string name = this.MapName;
                if (changeType == MapChange.HomeMap)
                    name = this.NavigationHomeName;
                var mapPopup = new CreateMapPopup(_workroom, name, changeType, _commController);
                
                mapPopup.Owner = Window.GetWindow(this);
                var result = mapPopup.ShowDialog();
                bool setResult;

                // OK or cancel
                if (result.GetValueOrDefault())
                {
                    setResult = SetupWindowHasInformation(mapPopup, true, changeType);
                }
                else
                {
                    setResult = SetupWindowHasInformation(mapPopup, false, changeType);
                }
                return setResult;
            }
            catch (OutOfMemoryException)   //For loading a corapted bitmap image, api throws 'Out of memory' exception sometimes
            {
                _clientLogger?.LogError("MAP: While creating a new map or renaming an existing map an out of memory exception was raised");

                // On out of memory, all map data is cleared and the user is shown an error, and
                // the method returns false.
                ClearAllMapData(null, false);
                VideoOS.UI.Common.WPF.Utils.MessageBox.WpfMessageBox.Show(this, MapResources.Error_OutOfMemoryException, MapResources.Error_Caption);
                return false;
            }
        }

        /// <summary>
        /// Applies the dialog outcome according to changeType. It returns true after any OK with a
        /// non-null dialog, even when the chosen branch ends up doing nothing. It returns false on
        /// cancel or a null dialog. Cancel resets _changingMap. For NewMap with no current map it
        /// also shows the "not selected" name, and for HotzoneMap it drops the hot zone entry
        /// waiting under key -1.
        /// </summary>
        internal bool SetupWindowHasInformation(CreateMapPopup cmp, bool wasOkClicked, MapChange changeType)
        {
            if (wasOkClicked)
            {
                if (cmp != null)
                {
                    switch (changeType)
                    {
                        case MapChange.Image:
                            {
                                // The selected image is encoded as base64 JPEG and sent with its
                                // pixel size and DPI. The dialog's reference to the image is then
                                // cleared.
                                string background = ConvertMapImageToString(cmp.SelectedImage);

                                UpdateMapImageOnServer(background, cmp.SelectedImage.PixelWidth, cmp.SelectedImage.PixelHeight, cmp.SelectedImage.DpiX, cmp.SelectedImage.DpiY);
                                cmp.SelectedImage = null;
                            }
                            break;
                        case MapChange.Rename:
                            {
                                // Can not use a name with zero length
                                if (!string.IsNullOrEmpty(cmp._textBoxMapName.Text))
                                {
                                    //Nothing should happen if we don't have a map loaded!
                                    if (_canvasMap != null && _canvasMap.Children != null && _canvasMap.Children.Count > 0)
                                    {
                                        MapContentControl mcc = _canvasMap.Children[0] as MapContentControl;
                                        if (mcc != null)
                                        {
                                            VisualElement vepopup = mcc.Tag as VisualElement;

                                            if (vepopup != null)
                                            {
                                                // A new element carrying only ID, type, new name and
                                                // the current timestamp is sent. The displayed map
                                                // element itself is not changed here.
                                                VisualElement veRename = new VisualElement();
                                                veRename.ID = new TypeID();
                                                veRename.ID.ID = vepopup.ID.ID; // Should be this._guidMap;
                                                veRename.ID.Type = new Guid(Constants.objectTypeMap);
                                                veRename.Name = cmp._textBoxMapName.Text;
                                                veRename.Timestamp = vepopup.Timestamp;
                                                // NavigationHome's string form is compared with the
                                                // map ID to decide whether this rename is of the
                                                // home map.
                                                if (NavigationHome.ToString().Equals(veRename.ID.ID))
                                                {
                                                    UpdateNameOnServer(veRename, true);
                                                }
                                                else
                                                {
                                                    UpdateNameOnServer(veRename, false);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                        // For every other change type, a checked new-map box takes priority over a
                        // checked existing-map box.
                        default:
                            {
                                if (cmp._checkBoxNewMap.IsChecked.HasValue)
                                {
                                    if (cmp._checkBoxNewMap.IsChecked.Value)
                                    {
                                        string mapNewName = cmp._textBoxMapName.Text;
                                        // After the new map is set up, break leaves the switch, so
                                        // the existing-map box is not read.
                                        SetupNewMap(cmp.SelectedImage, mapNewName, changeType);
                                        cmp.SelectedImage = null;
                                        break;
                                    }
                                }

                                if (cmp._checkBoxExistingMap.IsChecked.HasValue)
                                {
                                    if (cmp._checkBoxExistingMap.IsChecked.Value)
                                    {
                                        MapCommandToken.TypeForTree typeselected = cmp.SelectedExistingMap;
                                        if (typeselected != null)
                                        {
                                            if (changeType == MapChange.HotzoneMap)
                                            {
                                                HotzoneToUpdate hotzoneToUpdate;
                                                // The hot zone waiting for a target map is held
                                                // under key -1 until a map is chosen.
                                                if (_hotzonesToUpdate.TryGetValue(-1, out hotzoneToUpdate))
                                                {
                                                    // The update is queued on the dispatcher rather than
                                                    // run inline. The disposal check inside skips it if
                                                    // the workroom is gone by the time it runs.
                                                    this.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                                                        new ThreadStart(
                                                            delegate
                                                            {
                                                                //In case Workspace Dispose happens during Invoke, skip execution otherwise blank window remains open.
                                                                if (_workroom.IsDisposed)
                                                                    return;

                                                                UpdateHotZone(typeselected.ID.ID, cmp.SelectedMapServerID, hotzoneToUpdate.Pathcontrol);
                                                                _hotzonesToUpdate.Remove(-1);
                                                            }
                                                    ));
                                                }
                                            }
                                            else if (_commThread != null)
                                            {
                                                // For a home map or a plain map switch, the selected
                                                // map's ID string is turned into a Guid.
                                                Guid mapID = Constants.ConvertStringToGuid(typeselected.ID.ID);

                                                if (changeType == MapChange.HomeMap)
                                                {
                                                    // The chosen map becomes the navigation home on the
                                                    // current server and the view item's map Guid. Its
                                                    // timestamp starts at DateTime.MinValue.
                                                    NavigationHome = mapID;
                                                    NavigationHomeServerID = _commThread.ServerID;
                                                    NavigationHomeName = typeselected.Name;
                                                    NavigationHomeTimestamp = DateTime.MinValue;
                                                    _mapViewItem.MapGuid = NavigationHome;
                                                }
                                                // Cache the current map and save its map info before loading the selected map.
                                                CacheMap(true);
                                                SaveMapInfo(false, false);
                                                // Loading happens only after the current map has
                                                // been cached and its info saved.
                                                LoadMap(mapID, _commThread.ServerID);
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                    }
                }
                else  // == null
                {
                    return false;
                }
            }
            else  // Cancel
            {
                if (changeType == MapChange.NewMap)
                {
                    if (string.IsNullOrEmpty(_guidMap) || _guidMap.Equals(Guid.Empty.ToString()))
                        this.MapName = MapResources.Map_NotSelected;
                }
                else if (changeType == MapChange.HotzoneMap)
                {
                    _hotzonesToUpdate.Remove(-1);
                }
                    
                this._changingMap = false;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds a new map element holding the image and the default view settings, and asks the
        /// server to create it. It needs both _commThread and _waitingElements. The ID string is
        /// left unset for the server to assign. The element is registered in _waitingElements under
        /// the request number so the reply can complete it. Plug-in items are fetched at the end.
        /// </summary>
        internal void SetupNewMap(BitmapImage selectedImage, string mapName, MapChange changeType)
        {
            if (_commThread != null && _waitingElements != null)
            {
                string background;
                background = ConvertMapImageToString(selectedImage);


                // Setting up position
                Position pos = new Position();
                // The map itself is anchored at the origin and not placed by GPS.
                pos.Latitude = 0;
                pos.Longitude = 0;

                Bounds newBounds = new Bounds();
                newBounds.UpperLeftOrCenterPosition = pos;
                newBounds.LowerRightPosition = null;
                newBounds.IsRealGPS = false;

                List<KeyValuePair<string, string>> listOfMapinfo = new List<KeyValuePair<string, string>>();
                // Every number is written with the "G" format under en-US, so the decimal
                // separator is always a dot. Under a comma-decimal culture, 1.5 would otherwise be
                // written "1,5".
                KeyValuePair<string, string> pairScaleX = new KeyValuePair<string, string>(Constants.CanvasZoomScaleXXMLElementName, Constants.InitialScaleX.ToString("G", new System.Globalization.CultureInfo("en-US", false)));
                listOfMapinfo.Add(pairScaleX);
                KeyValuePair<string, string> pairScaleY = new KeyValuePair<string, string>(Constants.CanvasZoomScaleYXMLElementName, Constants.InitialScaleY.ToString("G", new System.Globalization.CultureInfo("en-US", false)));
                listOfMapinfo.Add(pairScaleY);
                KeyValuePair<string, string> pairCenterX = new KeyValuePair<string, string>(Constants.CanvasZoomCenterXXMLElementName, Constants.InitialCenterX.ToString("G", new System.Globalization.CultureInfo("en-US", false)));
                listOfMapinfo.Add(pairCenterX);
                KeyValuePair<string, string> pairCenterY = new KeyValuePair<string, string>(Constants.CanvasZoomCenterYXMLElementName, Constants.InitialCenterY.ToString("G", new System.Globalization.CultureInfo("en-US", false)));
                listOfMapinfo.Add(pairCenterY);
                KeyValuePair<string, string> pairPanX = new KeyValuePair<string, string>(Constants.CanvasPanXXMLElementName, Constants.InitialPanX.ToString("G", new System.Globalization.CultureInfo("en-US", false)));
                listOfMapinfo.Add(pairPanX);
                KeyValuePair<string, string> pairPanY = new KeyValuePair<string, string>(Constants.CanvasPanYXMLElementName, Constants.InitialPanY.ToString("G", new System.Globalization.CultureInfo("en-US", false)));
                listOfMapinfo.Add(pairPanY);
                // The value is cast to IFormattable so the culture-aware ToString overload can be
                // called.
                KeyValuePair<string, string> pairLockedCorner = new KeyValuePair<string, string>(Constants.LockedCanvasCornerXMLElementName, ((IFormattable)Constants.InitialLockedCorner).ToString("G", new System.Globalization.CultureInfo("en-US", false)));
                listOfMapinfo.Add(pairLockedCorner);
                KeyValuePair<string, string> pairLockedWidth = new KeyValuePair<string, string>(Constants.LockedCanvasWidthXMLElementName, Constants.InitialLockedWidth.ToString("G", new System.Globalization.CultureInfo("en-US", false)));
                listOfMapinfo.Add(pairLockedWidth);
                KeyValuePair<string, string> pairLockedHeight = new KeyValuePair<string, string>(Constants.LockedCanvasHeightXMLElementName, Constants.InitialLockedHeight.ToString("G", new System.Globalization.CultureInfo("en-US", false)));
                listOfMapinfo.Add(pairLockedHeight);
                KeyValuePair<string, string> pairMapg = new KeyValuePair<string, string>(Constants.MapImageXMLElementName, background);
                listOfMapinfo.Add(pairMapg);

                VisualElement newMap = new VisualElement();
                newMap.ID = new TypeID();
                // ID Received from Server
                newMap.ID.Type = new Guid(Constants.objectTypeMap);
                newMap.VisualOwnerID = null;
                // Null is passed as the base because a new map has no earlier XML.
                newMap.DisplayXML = XMLHandling.GenerateDisplayXML(null, listOfMapinfo);
                newMap.Name = mapName;
                newMap.Bounds = newBounds;

                listOfMapinfo.Clear();
                listOfMapinfo = null;
                background = null;

                // This single request number serves as the create request, the re-key target for a
                // waiting hot zone, and the home map request ID.
                int requestID = _commThread.RequestNumber;

                // Cameras could be associated with the hotzone selector if they didn't have a map selected, so they need updates.
                if (changeType == MapChange.HotzoneMap && _hotzonesToUpdate != null)
                {
                    //There should only ever be one of these because it is temp and removed on within miliseconds.
                    foreach(HotzoneToUpdate hzToUpdate in _hotzonesToUpdate.Values)
                    {
                        // A hot zone entry that has no request ID yet is re-keyed from its old key
                        // to this create request's number, so the hot zone can be found when the
                        // reply arrives. Only the first such entry is handled. The break also
                        // stops the enumeration right after the dictionary has been changed.
                        if(!hzToUpdate.HasRequestId)
                        {
                            int oldTempHotZoneUpdateID = hzToUpdate.RequestID;
                            hzToUpdate.RequestID = requestID;
                            hzToUpdate.HasRequestId = true;
                            _hotzonesToUpdate.Remove(oldTempHotZoneUpdateID);
                            _hotzonesToUpdate.Add(hzToUpdate.RequestID, hzToUpdate);
                            if(hzToUpdate.Pathcontrol != null)
                            {
                                VisualElement ve = hzToUpdate.Pathcontrol.Tag as VisualElement;
                                UpdateObjectCursor(ve);
                                RemoveResizeDotThumbControls(false);
                            }
                            break;
                        }
                    }
                }

                if(changeType == MapChange.HomeMap)
                {
                    // For a home map, the request ID is kept so that the reply can be recognised
                    // as the home map creation.
                    _homeMapBeingUpdatedRequestID = requestID;
                }
                _waitingElements.Add(requestID, new VisualElement[] { newMap });
                _commThread.BeginCreateObject(requestID, newMap);

                GetPlugInItems();
            }
        }

        /// <summary>
        /// Encodes the image as JPEG and returns the bytes as base64. A null image gives an empty
        /// string. The frame is frozen before it is added to the encoder.
        /// </summary>
        private string ConvertMapImageToString(BitmapImage image)
        {
            string background = "";
            if (image != null)
            {
                JpegBitmapEncoder jpgEncoder = new JpegBitmapEncoder();
                BitmapFrame b = BitmapFrame.Create(image);
                b.Freeze();
                jpgEncoder.Frames.Add(b);

                using (MemoryStream ms = new MemoryStream())
                {                   
                    jpgEncoder.Save(ms);
                    byte[] data = ms.ToArray();
                    background = System.Convert.ToBase64String(data);
                    data = null;
                    jpgEncoder.Frames[0] = null;
                    jpgEncoder = null;
                    ms.Close();
                    ms.Dispose();
                }
            }

            return background;
        }

        /// <summary>
        /// Points a hot zone at a map. RelationID is set to the map ID, the map type and the given
        /// server. The stroke dash, thickness and color are then cleared so the dotted outline is
        /// dropped, and the change is sent. Elements without an ID string are skipped. Finally the
        /// hot zone is removed from _hotZonesWithoutMap.
        /// </summary>
        private void UpdateHotZone(string hotzonePointsTo, Guid serverID, MapContentControl hotzoneControl)
        {
            if (hotzoneControl != null)
            {
                VisualElement ve = hotzoneControl.Tag as VisualElement;
                if (ve != null && ve.ID != null && !string.IsNullOrEmpty(ve.ID.ID))
                {
                    ve.RelationID = new TypeID();
                    ve.RelationID.ID = hotzonePointsTo;
                    ve.RelationID.Type = new Guid(Constants.objectTypeMap);
                    ve.RelationID.ServerID = serverID;

                    //Remove dotted line;
                    List<KeyValuePair<string, string>> dottedInfo = new List<KeyValuePair<string, string>>();
                    var emptyDottedLine = "";
                    dottedInfo.Add(new KeyValuePair<string, string>(Constants.HotzoneStrokeDashArrayXMLElementName, emptyDottedLine));
                    var emptyThickness = "0.0";
                    dottedInfo.Add(new KeyValuePair<string, string>(Constants.HotzoneStrokeThicknessXMLElementName, emptyThickness));
                    var emptyPathColor = "";
                    dottedInfo.Add(new KeyValuePair<string, string>(Constants.HotzoneStrokeXMLElementName, emptyPathColor));

                    ve.DisplayXML = XMLHandling.GenerateDisplayXML(ve.DisplayXML, dottedInfo);

                    // Only update the server if it is NOT selected.
                    // If the control is selected you will get two updates, one now, and one when deselected.
                    if (IsControlSelected(hotzoneControl))
                        UndoSelections(false, true, Guid.Empty, true);
                    else
                        UpdateObjectOnServer(ve, false, null);

                    // This runs whether the change was sent directly or through UndoSelections.
                    _hotZonesWithoutMap.Remove(ve.ID.ID);
                }
            }
        }

        /// <summary>
        /// Stores the hot zone under its current RequestID. SetupWindowHasInformation looks such an
        /// entry up under key -1, and SetupNewMap re-keys it once a request number exists.
        /// </summary>
        internal void SetHotZoneToUpdate(HotzoneToUpdate hottoup)
        {
            _hotzonesToUpdate.Add(hottoup.RequestID, hottoup);
        }

        /// <summary>
        /// Adds a control to the selection once; a control already selected is ignored. While the
        /// workspace is connected, a text object is bound to both the font and the color selection,
        /// and a PTZ preset object only to the color selection.
        /// </summary>
        internal void AddSelectedObject(MapContentControl control)
        {
            if (control != null && _selectedControls != null)
            {
                int index = _selectedControls.IndexOf(control);

                if (index == -1)
                {
                    _selectedControls.Add(control);

                    // Attach the FontSelection options (especially for Text) with the selected MapUserControl once it is clicked.
                    if (_workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Connected)
                    {
                        MapCommandToken.VisualElement ve = control.Tag as VisualElement;
                        if (ve != null && ve.ID != null)
                        {
                            // The type Guid is compared with the constants in its string form.
                            string type = ve.ID.Type.ToString();
                            if (type.Equals(Constants.objectTypeText))
                            {
                                if (_fontSelection != null && _colorSelection != null)
                                {
                                    _fontSelection.SetSelectedText(control);

                                    _colorSelection.SetSelectedControl(control);
                                }
                            }
                            else if (type.Equals(Constants.objectTypePTZPreset))
                            {
                                if (_colorSelection != null)
                                {
                                    _colorSelection.SetSelectedControl(control);
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns the view zone path stored for a camera ID, or null when none is stored.
        /// </summary>
        internal Path FindFixedCameraPath(string cameraId)
        {
            Path returnPath = null;

            if(_fixedCameraPaths.TryGetValue(cameraId, out returnPath))
            {
                return returnPath;
            }
            return null;
        }

        /// <summary>
        /// The cursor is set only when the canvas exists.
        /// </summary>
        internal void SetMapCursor(Cursor cursor)
        {
            if (_canvasMap != null)
            {
                _canvasMap.Cursor = cursor;
            }
        }
    }
}
