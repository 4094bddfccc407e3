/*
 * Builds the map view from an array of VisualElement records. A map element decodes its base64
 * JPEG into the background image, restores the saved zoom, pan and locked-area values, updates the
 * back/forward navigation history and can start a request for the objects on that map. Camera, PTZ
 * camera, PTZ preset, hotzone, text, output, event and plug-in elements become MapContentControl
 * instances on the same canvas. Object elements are drawn only when the canvas already holds
 * children, so a map element has to be handled first. Text and camera elements share names through
 * _waitingElementNames, and per-type counts go to telemetry at the end.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.EventServer.Communication.Map.Client;
using VideoOS.RemoteClient.Plugin.Map.Resources.Strings;
using VideoOS.RemoteClient.Plugin.Map.Util;
using VideoOS.RemoteClient.Plugin.Map.WPFObjects;
using VideoOS.RemoteClient.Plugin.Map.Windows;

namespace VideoOS.RemoteClient.Plugin.Map
{
    /// <summary>
    /// Interaction logic for MapUserControl.xaml
    /// </summary>
    internal partial class MapUserControl
    {
        /// <summary>
        /// Processes elements in array order, with one branch per type string. editMode only
        /// affects text controls, through EditModeOnLoad. loadMapElements makes a map element also
        /// fetch plug-in items and start the request for that map's objects. saveMap=false stops
        /// ClearAllMapData from saving the previous map's element. A null array does nothing, not
        /// even telemetry. A NullReferenceException inside one element is logged and the loop moves
        /// on to the next element.
        /// </summary>
        private void HandleUIElement(VisualElement[] elements, bool editMode, bool loadMapElements, bool saveMap = true)
        {
            // Float allows leading and trailing white space, a leading sign, a decimal point and
            // an exponent, but no thousands separators. So "1.5E2" parses to 150 while "1,000"
            // fails. Together with _cultureInfoEnglish it decides which stored zoom/pan strings
            // are accepted.
            NumberStyles usedStyle = NumberStyles.Float;

            if (elements != null)
            {
                // count is the full array length, including elements skipped for a null ID. The
                // num* counters grow only in the branches below, and all of them go to
                // BuildAndSendTelemetry after the loop.
                int count = elements.Length;
                int numCamera = 0;
                int numMap = 0;
                int numOutput = 0;
                int numHotzone = 0;
                int numPTZCamera = 0;
                int numPTZPreset = 0;
                int numText = 0;
                int numPlugIn = 0;
                int numEvent = 0;
                int numRect = 0;

                foreach (VisualElement element in elements)
                {
                    // Elements without an ID are skipped silently. They are neither drawn nor
                    // counted in a num* counter, but they are still part of count.
                    if (element.ID != null)
                    {
                        try
                        {
                            // The type is compared as a string against the Constants.objectType*
                            // values, so the branches below depend on ID.Type formatting the same
                            // way those constants are written.
                            string itemType = element.ID.Type.ToString();

                            // A non-map element whose owner is not the map held in _guidMap is
                            // only counted as numRect and is not drawn. Map elements always pass,
                            // and so do objects owned by the current map. A map element earlier in
                            // the same array replaces _guidMap, which changes what later elements
                            // are compared with.
                            if (!itemType.Equals(Constants.objectTypeMap) && element.VisualOwnerID.ID != _guidMap)
                            {
                                numRect++;
                            }
                            else
                            {
                                Brush rectangleStrokeBrush = Brushes.Transparent;

                                if (IsObjectSelected(element))
                                {
                                    rectangleStrokeBrush = Brushes.Blue;
                                }

                                // Map element: replaces the displayed map. Order matters here.
                                // Navigation history is updated while _guidMap still holds the
                                // previous map, then the new ID is stored, old selections and map
                                // data are cleared, and only then is the new background control
                                // built.
                                if (itemType.Equals(Constants.objectTypeMap))
                                {
                                    numMap++;

                                    // With no home map configured, history is switched off in the
                                    // else branch. With one set, the previous map is pushed onto
                                    // the back stack only for an ordinary load, meaning none of
                                    // the three navigation flags is set and a map was already
                                    // shown. Back, forward and home moves do not record
                                    // themselves.
                                    if (!NavigationHome.Equals(Guid.Empty))
                                    {
                                        if (!_isNavigatingBackwards && !_isNavigatingForward && !_isNavigatingHome && _isAMapLoaded)
                                        {
                                            // The back button is enabled when the stack goes from
                                            // empty to one entry; later pushes leave it as it is.
                                            // The TypeID stores the previous map's ID and server,
                                            // because _guidMap and _guidMapServerID are
                                            // overwritten just below.
                                            if (_navigationsBack.Count == 0)
                                            {
                                                SetButtonBackEnabled(true);
                                            }

                                            TypeID typeID = new TypeID();
                                            typeID.ID = _guidMap;
                                            typeID.ServerID = _guidMapServerID;
                                            _navigationsBack.Add(typeID);
                                        }

                                        // At most one pending navigation flag is consumed per map
                                        // load, checked in the order forward, backwards, home. If
                                        // none was set the load was a direct jump, so the forward
                                        // history is dropped and its button disabled. For example,
                                        // after going back, opening a map directly discards the
                                        // forward entries.
                                        if (_isNavigatingForward)
                                        {
                                            _isNavigatingForward = false;
                                        }
                                        else if (_isNavigatingBackwards)
                                        {
                                            _isNavigatingBackwards = false;
                                        }
                                        else if (_isNavigatingHome)
                                        {
                                            _isNavigatingHome = false;
                                        }
                                        else if (_navigationsForward.Count > 0)
                                        {
                                            SetButtonForwardEnabled(false);
                                            _navigationsForward.Clear();
                                        }
                                    }
                                    else
                                    {
                                        SetButtonBackEnabled(false);
                                        SetButtonForwardEnabled(false);
                                    }

                                    // Kept so that a change of server can be detected after
                                    // _guidMapServerID is replaced by the comm thread's current
                                    // server below.
                                    Guid oldGuidMapServerID = _guidMapServerID;

                                    _guidMap = element.ID.ID;
                                    _guidMapServerID = _commThread.ServerID;

                                    // When the loaded map is the home map, its display name is
                                    // refreshed. NavigationHomeTimestamp moves forward only if
                                    // this element is newer, so an older copy of the home map
                                    // never lowers the stored timestamp.
                                    if (_navigationHome.Equals(Constants.ConvertStringToGuid(_guidMap)))
                                    {
                                        NavigationHomeName = element.Name;
                                        if (element.Timestamp.CompareTo(NavigationHomeTimestamp) > 0)
                                        {
                                            NavigationHomeTimestamp = element.Timestamp;
                                        }
                                    }

                                    // Status is requested only when the view item shows status and
                                    // the workspace is not in Setup.
                                    if (_guidMap != null && _mapViewItem.ShowStatus && _workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup)
                                    {
                                        GetStatus();
                                    }

                                    // Set before the image is decoded. Each failure handler below
                                    // sets it back to false, and the check after the try uses it
                                    // to decide whether the pending _loadMapGuid is cleared.
                                    _isAMapLoaded = true;

                                    // Always do the undo selection - call it explicit - forwards it to mapsetup which this is linked to
                                    Guid usedGuid = Guid.Empty;
                                    // UndoSelections receives the old server ID only when the
                                    // server changed, and Guid.Empty otherwise. For example,
                                    // switching from a map on server S1 to one on S2 passes S1.
                                    if (oldGuidMapServerID != _commThread.ServerID)
                                    {
                                        usedGuid = oldGuidMapServerID;
                                    }
                                    UndoSelections(false, false, usedGuid, false);

                                    bool shouldSaveVisualElement = true;
                                    // Saving the previous map is skipped when the caller passed
                                    // saveMap=false. It is also skipped when the flag is false and
                                    // the previous workspace state was not Setup. In both cases
                                    // the flag is then set to true, so the second condition skips
                                    // one save until something else clears the flag.
                                    if (!saveMap || (!_hasNotSavedWhenGoingFromLiveToSetup && _oldWorkSpaceState != WorkSpaceState.Setup))
                                    {
                                        // In these situations we do not need to save the previous element as there is nothing worth saving
                                        shouldSaveVisualElement = false;
                                        _hasNotSavedWhenGoingFromLiveToSetup = true;
                                    }

                                    // Clears the canvas and related state for the new map before
                                    // anything is added. The object branches use a non-empty
                                    // canvas as their sign that a map is present, which holds once
                                    // the control built here is added.
                                    ClearAllMapData(_guidMap, shouldSaveVisualElement);

                                    _mapStatusBorder.Stroke = Constants.StatusStrokeOK;

                                    // This control holds the background image. Its Tag keeps the
                                    // map element so handlers such as control_ContextMenuOpening
                                    // can reach it.
                                    MapContentControl control = new MapContentControl(_workroom);
                                    control.Tag = element;
                                    control.ContextMenuOpening += new ContextMenuEventHandler(control_ContextMenuOpening);
                                    control.IsTabStop = false;

                                    try
                                    {
                                        // The map image is stored base64-encoded inside
                                        // DisplayXML. Convert.FromBase64String throws
                                        // ArgumentNullException for a null string and
                                        // FormatException for invalid base64. The handlers at the
                                        // end of this try catch both: they log, clear the map and
                                        // show the bad-storage message.
                                        string encodedImage = XMLHandling.ReadSingleXMLElement(element.DisplayXML, Constants.MapImageXMLElementName);
                                        byte[] decodedImage = System.Convert.FromBase64String(encodedImage);
                                        encodedImage = null; // No longer needed

                                        using (MemoryStream memoryStream = new MemoryStream(decodedImage))
                                        {
                                            try
                                            {
                                                // Create the main map image.
                                                JpegBitmapDecoder decoder = new JpegBitmapDecoder(memoryStream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);

                                                // The image itself takes the mouse, wheel,
                                                // drag-and-drop and Loaded handlers, so clicks and
                                                // drops on the empty map area go to the Image_*
                                                // handlers. It stays focusable but is skipped by tab
                                                // navigation and draws no focus rectangle.
                                                Image tempImage = new Image();
                                                tempImage.AllowDrop = true;
                                                tempImage.Focusable = true;
                                                tempImage.FocusVisualStyle = null;
                                                KeyboardNavigation.SetIsTabStop(tempImage, false);

                                                // Only the first JPEG frame is used. Freezing makes
                                                // the bitmap read-only, so WPF can share it without
                                                // tracking changes.
                                                BitmapFrame frame = decoder.Frames[0];
                                                frame.Freeze();
                                                tempImage.Source = frame;

                                                tempImage.MouseLeftButtonDown += new MouseButtonEventHandler(Image_MouseLeftButtonDown);
                                                tempImage.MouseRightButtonDown += new MouseButtonEventHandler(Image_MouseRightButtonDown);
                                                tempImage.MouseLeftButtonUp += new MouseButtonEventHandler(Image_MouseLeftButtonUp);
                                                tempImage.MouseMove += new MouseEventHandler(Image_MouseMove);
                                                tempImage.MouseWheel += new MouseWheelEventHandler(Image_MouseWheel);

                                                tempImage.MouseEnter += new MouseEventHandler(Image_MouseEnter);
                                                tempImage.MouseLeave += new MouseEventHandler(image_MouseLeave);

                                                tempImage.DragEnter += new DragEventHandler(Image_DragEnter);
                                                tempImage.DragOver += new DragEventHandler(Image_DragOver);
                                                tempImage.DragLeave += new DragEventHandler(Image_DragLeave);
                                                tempImage.Drop += new DragEventHandler(Image_Drop);

                                                tempImage.Loaded += new RoutedEventHandler(Image_Loaded);

                                                control.Content = tempImage;
                                                _mapImage = tempImage;
                                                frame = null;
                                                decoder = null;
                                                // The decoder was created with
                                                // BitmapCacheOption.OnLoad, which reads all pixel
                                                // data while decoding. That is why the memory stream
                                                // can be closed here while the frame stays usable as
                                                // the image source.
                                                memoryStream.Close();
                                                memoryStream.Dispose();
                                            }
                                            catch (ArgumentNullException)
                                            {
                                                // These handlers reset the loaded flag, clear the
                                                // map and set the title back to the select-map text
                                                // before showing a message. Execution then continues
                                                // after the using block, so the canvas add, MapName,
                                                // the map-set event and the zoom/pan read below
                                                // still run for this element.
                                                _isAMapLoaded = false;
                                                _clientLogger.LogError("MAP: While loading the map image an argument null exception was raised");
                                                ClearAllMapData();
                                                MapName = MapResources.Map_TitlebarSelectMap;
                                                VideoOS.UI.Common.WPF.Utils.MessageBox.WpfMessageBox.Show(this, MapResources.Error_ImageBadStorage, MapResources.Error_Caption);
                                            }
                                            catch (FileFormatException)
                                            {
                                                _isAMapLoaded = false;
                                                _clientLogger.LogError("MAP: While loading the map image a file format exception was raised");
                                                ClearAllMapData();
                                                MapName = MapResources.Map_TitlebarSelectMap;
                                                VideoOS.UI.Common.WPF.Utils.MessageBox.WpfMessageBox.Show(this, MapResources.Error_ImageBadStorage, MapResources.Error_Caption);
                                            }
                                            catch (OutOfMemoryException)
                                            {
                                                _isAMapLoaded = false;
                                                _clientLogger.LogError("MAP: While loading the map image an out of memory exception was raised");
                                                ClearAllMapData();
                                                MapName = MapResources.Map_TitlebarSelectMap;
                                                VideoOS.UI.Common.WPF.Utils.MessageBox.WpfMessageBox.Show(this, MapResources.Error_OutOfMemoryException, MapResources.Error_Caption);
                                            }
                                            catch (NotSupportedException)
                                            {
                                                _isAMapLoaded = false;
                                                _clientLogger.LogError("MAP: While loading the map image an out of memory exception was raised");
                                                ClearAllMapData();
                                                MapName = MapResources.Map_TitlebarSelectMap;
                                                VideoOS.UI.Common.WPF.Utils.MessageBox.WpfMessageBox.Show(this, MapResources.Error_ImageBadStorage, MapResources.Error_Caption);
                                            }
                                        }
                                        decodedImage = null;

                                        // The automation ID lets UI automation find the background
                                        // map control.
                                        control.SetValue(AutomationProperties.AutomationIdProperty, "_mapItem");

                                        // Z-index 0 keeps the background under camera viewzones,
                                        // which are set to 1 below, and under hotzone controls,
                                        // which are set to 2.
                                        Canvas.SetZIndex(control, 0);
                                        try
                                        {
                                            _canvasMap.Children.Add(control);
                                        }
                                        catch (OutOfMemoryException)
                                        {
                                            // An out-of-memory failure while adding the control
                                            // also clears the map and shows a message. MapName is
                                            // not reset here, and it is set to the element name
                                            // right after.
                                            _isAMapLoaded = false;
                                            _clientLogger.LogError("MAP: While adding the map image to canvas an out of memory exception was raised");
                                            ClearAllMapData();
                                            VideoOS.UI.Common.WPF.Utils.MessageBox.WpfMessageBox.Show(this, MapResources.Error_OutOfMemoryException, MapResources.Error_Caption);
                                        }

                                        MapName = element.Name;

                                        // new Guid(_guidMap) throws FormatException when the map
                                        // ID is not a GUID string. That exception goes to the
                                        // FormatException handler at the end of this try.
                                        FireOnMapSetEvent(new Guid(_guidMap), MapName, element.Timestamp, _commThread.ServerID);

                                        // Set the canvas onto the correct starting point - depending on settings
                                        _canvasMap.SizeChanged += new SizeChangedEventHandler(_canvasMap_SizeChanged); // To center properly in GetStateObjectCallback, size must be initialized.

                                        // Defaults from Constants. They are copied into the
                                        // transforms only if every stored value below parses, so a
                                        // partial read never leaves a mix of stored and default
                                        // values.
                                        double initializedCanvasZoomScaleX = Constants.InitialScaleX;
                                        double initializedCanvasZoomScaleY = Constants.InitialScaleY;
                                        double initializedCanvasZoomCenterX = Constants.InitialCenterX;
                                        double initializedCanvasZoomCenterY = Constants.InitialCenterY;

                                        double initializedCanvasPanX = Constants.InitialPanX;
                                        double initializedCanvasPanY = Constants.InitialPanY;

                                        Point initializedLockedCanvasCorner = Constants.InitialLockedCorner;
                                        double initializedLockedCanvasWidth = Constants.InitialLockedWidth;
                                        double initializedLockedCanvasHeight = Constants.InitialLockedHeight;

                                        bool readMapZoomPanInformation = true;
                                        try
                                        {
                                            // Nine keys are read in one pass over DisplayXML.
                                            // Indexing the result with a key the dictionary lacks
                                            // throws KeyNotFoundException, and the catch below
                                            // turns that into a failed read.
                                            List<string> valuesToRead = new List<string>();
                                            valuesToRead.Add(Constants.CanvasZoomScaleXXMLElementName);
                                            valuesToRead.Add(Constants.CanvasZoomScaleYXMLElementName);
                                            valuesToRead.Add(Constants.CanvasZoomCenterXXMLElementName);
                                            valuesToRead.Add(Constants.CanvasZoomCenterYXMLElementName);
                                            valuesToRead.Add(Constants.CanvasPanXXMLElementName);
                                            valuesToRead.Add(Constants.CanvasPanYXMLElementName);
                                            valuesToRead.Add(Constants.LockedCanvasCornerXMLElementName);
                                            valuesToRead.Add(Constants.LockedCanvasWidthXMLElementName);
                                            valuesToRead.Add(Constants.LockedCanvasHeightXMLElementName);
                                            Dictionary<string, string> valuesRead = XMLHandling.ReadMultipleXMLElement(element.DisplayXML, valuesToRead);

                                            string valueRead = valuesRead[Constants.CanvasZoomScaleXXMLElementName];
                                            // Each value is parsed only if all earlier ones
                                            // succeeded, so the first failure stops the chain.
                                            // TryParse writes 0 into its out variable on failure,
                                            // but nothing is applied unless
                                            // readMapZoomPanInformation is still true, so that 0
                                            // never reaches a transform. Example: a stored ScaleX
                                            // of "2.5" parses to 2.5, while "2,5" fails with
                                            // _cultureInfoEnglish and leads to the error path.
                                            readMapZoomPanInformation = double.TryParse(valueRead, usedStyle, _cultureInfoEnglish, out initializedCanvasZoomScaleX); // If the value cannot be parsed do not show the map correctly
                                            if (readMapZoomPanInformation)
                                            {
                                                valueRead = valuesRead[Constants.CanvasZoomScaleYXMLElementName];
                                                readMapZoomPanInformation = double.TryParse(valueRead, usedStyle, _cultureInfoEnglish, out initializedCanvasZoomScaleY); // If the value cannot be parsed do not show the map correctly
                                            }
                                            if (readMapZoomPanInformation)
                                            {
                                                valueRead = valuesRead[Constants.CanvasZoomCenterXXMLElementName];
                                                readMapZoomPanInformation = double.TryParse(valueRead, usedStyle, _cultureInfoEnglish, out initializedCanvasZoomCenterX); // If the value cannot be parsed do not show the map correctly
                                            }
                                            if (readMapZoomPanInformation)
                                            {
                                                valueRead = valuesRead[Constants.CanvasZoomCenterYXMLElementName];
                                                readMapZoomPanInformation = double.TryParse(valueRead, usedStyle, _cultureInfoEnglish, out initializedCanvasZoomCenterY); // If the value cannot be parsed do not show the map correctly
                                            }
                                            if (readMapZoomPanInformation)
                                            {
                                                valueRead = valuesRead[Constants.CanvasPanXXMLElementName];
                                                readMapZoomPanInformation = double.TryParse(valueRead, usedStyle, _cultureInfoEnglish, out initializedCanvasPanX); // If the value cannot be parsed do not show the map correctly
                                            }
                                            if (readMapZoomPanInformation)
                                            {
                                                valueRead = valuesRead[Constants.CanvasPanYXMLElementName];
                                                readMapZoomPanInformation = double.TryParse(valueRead, usedStyle, _cultureInfoEnglish, out initializedCanvasPanY); // If the value cannot be parsed do not show the map correctly
                                            }
                                            if (readMapZoomPanInformation)
                                            {
                                                // The locked corner is stored as a point string and
                                                // parsed with Point.Parse, which expects two numbers
                                                // separated by a comma or a space, such as "10,20".
                                                // Bad text throws FormatException or
                                                // InvalidOperationException, and both are treated as
                                                // a failed read.
                                                valueRead = valuesRead[Constants.LockedCanvasCornerXMLElementName];
                                                try
                                                {
                                                    initializedLockedCanvasCorner = Point.Parse(valueRead);
                                                    readMapZoomPanInformation = true;
                                                }
                                                catch (FormatException fe)
                                                {
                                                    _clientLogger.LogError("Map: The lockedcorner of a map had a bad format. This was the error message: {ExceptionMessage}", fe.Message);
                                                    readMapZoomPanInformation = false;
                                                }
                                                catch (InvalidOperationException ioe)
                                                {
                                                    _clientLogger.LogError("Map: The lockedcorner of a map could not be parsed. This was the error message: {ExceptionMessage}", ioe.Message);
                                                    readMapZoomPanInformation = false;
                                                }
                                            }
                                            if (readMapZoomPanInformation)
                                            {
                                                valueRead = valuesRead[Constants.LockedCanvasWidthXMLElementName];
                                                readMapZoomPanInformation = double.TryParse(valueRead, usedStyle, _cultureInfoEnglish, out initializedLockedCanvasWidth); // If the value cannot be parsed do not show the map correctly
                                            }
                                            if (readMapZoomPanInformation)
                                            {
                                                valueRead = valuesRead[Constants.LockedCanvasHeightXMLElementName];
                                                readMapZoomPanInformation = double.TryParse(valueRead, usedStyle, _cultureInfoEnglish, out initializedLockedCanvasHeight); // If the value cannot be parsed do not show the map correctly
                                            }
                                            valuesRead.Clear();
                                        }
                                        catch (KeyNotFoundException)
                                        {
                                            readMapZoomPanInformation = false;
                                        }
                                        // All nine values are applied together. The scale and its
                                        // center go to the zoom transform, the pan offsets to the
                                        // translate transform, and the locked corner and size to
                                        // their fields.
                                        if (readMapZoomPanInformation)
                                        {
                                            _zoomScaleTransform.ScaleX = initializedCanvasZoomScaleX;
                                            _zoomScaleTransform.ScaleY = initializedCanvasZoomScaleY;
                                            _zoomScaleTransform.CenterX = initializedCanvasZoomCenterX;
                                            _zoomScaleTransform.CenterY = initializedCanvasZoomCenterY;
                                            _panTranslateTransform.X = initializedCanvasPanX;
                                            _panTranslateTransform.Y = initializedCanvasPanY;
                                            _lockedCanvasCorner = initializedLockedCanvasCorner;
                                            _lockedCanvasWidth = initializedLockedCanvasWidth;
                                            _lockedCanvasHeight = initializedLockedCanvasHeight;
                                        }
                                        // Unreadable zoom/pan data counts as a failed map load.
                                        // The flag is cleared, the map data removed and the
                                        // bad-storage message shown, even though the background
                                        // control was already added above.
                                        if (!readMapZoomPanInformation)
                                        {
                                            _isAMapLoaded = false;
                                            _clientLogger.LogError("MAP: The Zoom/Pan information could not be retrieved correctly from the server.");
                                            ClearAllMapData();
                                            VideoOS.UI.Common.WPF.Utils.MessageBox.WpfMessageBox.Show(this, MapResources.Error_ImageBadStorage, MapResources.Error_Caption);
                                        }
                                    }
                                    catch (ArgumentNullException ane)
                                    {
                                        // These handlers cover the base64 read and conversion and
                                        // the GUID built for the map-set event. Each one logs,
                                        // clears the loaded flag and the map data, and shows the
                                        // bad-storage message.
                                        _isAMapLoaded = false;
                                        _clientLogger.LogError("MAP: The map image was not stored correctly in the DB. This was the error message: {ExceptionMessage}", ane.Message);
                                        ClearAllMapData();
                                        VideoOS.UI.Common.WPF.Utils.MessageBox.WpfMessageBox.Show(this, MapResources.Error_ImageBadStorage, MapResources.Error_Caption);
                                    }
                                    catch (FormatException fe)
                                    {
                                        _isAMapLoaded = false;
                                        _clientLogger.LogError("MAP: The map image was stored in an incorrect format. This was the error message: {ExceptionMessage}", fe.Message);
                                        ClearAllMapData();
                                        VideoOS.UI.Common.WPF.Utils.MessageBox.WpfMessageBox.Show(this, MapResources.Error_ImageBadStorage, MapResources.Error_Caption);
                                    }
                                    catch (ArgumentOutOfRangeException aore)
                                    {
                                        _isAMapLoaded = false;
                                        _clientLogger.LogError("MAP: The map image could not be decoded correctly. This was the error message: {ExceptionMessage}", aore.Message);
                                        ClearAllMapData();
                                        VideoOS.UI.Common.WPF.Utils.MessageBox.WpfMessageBox.Show(this, MapResources.Error_ImageBadStorage, MapResources.Error_Caption);
                                    }

                                    // The pending map to load is forgotten only after a successful
                                    // load, so after a failure _loadMapGuid keeps its value.
                                    if (_isAMapLoaded)
                                    {
                                        _loadMapGuid = Guid.Empty;
                                    }

                                    // This block is outside the try above, so it runs even when
                                    // loading the image failed. GetPlugInItems is called first, so
                                    // the plug-in channel flag can be set from its outcome before
                                    // the map's objects are requested.
                                    if (loadMapElements)
                                    {
                                        // Done on every map, even if the last view was live....
                                        GetPlugInItems();
                                        if (_plugInCommThread != null && _getPluginsRetrieved && !_getPluginItemsFailed)
                                        {
                                            PlugInChannelEnabled = true;
                                        }

                                        // Starts the request for the objects on the new map under
                                        // the comm thread's current request number. This call only
                                        // begins the request; the objects are not drawn here.
                                        int requestNumber = _commThread.RequestNumber;
                                        _commThread.BeginGetAllObjectsOnVisualElement(requestNumber, _guidMap);
                                    }
                                }
                                else if (itemType.Equals(Constants.objectTypeCamera))
                                {
                                    // Camera: an icon control plus, unless hidden, a viewzone path
                                    // placed relative to the icon and tracked in
                                    // _fixedCameraPaths.
                                    numCamera++;

                                    // The non-empty canvas is the only check that a map is
                                    // present. Elements that arrive while it is empty are counted
                                    // but not drawn.
                                    if (_canvasMap.Children.Count > 0) // Without a map no elements are supposed to be shown
                                    {
                                        MapContentControl control = new MapContentControl(_workroom);

                                        // See if waitingelementname contains this visualelement - if it does set the name to here - to avoid redundancy when it is moved.
                                        string newName = null;
                                        // A text element linked to this camera may have stored a
                                        // name while the camera was not yet on the map; see the
                                        // text branch. That name is applied here and the entry
                                        // removed, so it is used only once.
                                        if (_waitingElementNames.TryGetValue(element.ID.ID, out newName))
                                        {
                                            element.Name = newName;
                                            _waitingElementNames.Remove(element.ID.ID);
                                        }

                                        control.Tag = element;
                                        control.ContextMenuOpening += new ContextMenuEventHandler(control_ContextMenuOpening);
                                        control.MouseEnter += new MouseEventHandler(mapObject_MouseEnter);
                                        control.MouseLeave += new MouseEventHandler(mapObject_MouseLeave);
                                        control.MouseMove += new MouseEventHandler(mapObject_MouseMove);
                                        control.Cursor = Constants.ObjectHoverCursor();

                                        // If a floating status details window is open for this
                                        // camera, its controller is handed to the new control so
                                        // the window stays connected to the recreated control. If
                                        // several windows match, the last one wins.
                                        foreach (IClosingStatusDetailsWindow window in _closingStatusDetailsWindows)
                                        {
                                            string id = window.ID();
                                            if (element.ID.ID.Equals(id) && window.StatusDetailsController() != null)
                                            {
                                                control.FloatingStatusDetailsController = window.StatusDetailsController();
                                            }
                                        }

                                        // bool.TryParse accepts "True" or "false" in any case but
                                        // fails on null or other text. A missing or unreadable
                                        // value makes the viewzone visible and is logged.
                                        string lookAtVisible = XMLHandling.ReadSingleXMLElement(element.DisplayXML, Constants.ViewzoneVisibleXMLElementName);
                                        bool visiblePath;
                                        if (!bool.TryParse(lookAtVisible, out visiblePath))
                                        {
                                            visiblePath = true;

                                            _clientLogger.LogError("MAP: Whether or not a viewzone should be visible could not be decided for the camera with this id: {CameraId}", element.ID.ID);
                                        }

                                        // Read whether or not the icon size has been retrieved in the displayxml and thus should be able to be changed...
                                        int iconSizeIndex = DisplayXmlUtil.GetIconSizeIndexFromDisplayXml(element);

                                        control.ShowViewZone = visiblePath;
                                        control.ShowOnHover = _mapViewItem.ShowViewZonesAndPresetsOnHover;

                                        // SetElementHightWidth returns the control it worked on.
                                        // The result is assigned back before any position or
                                        // content is set.
                                        control = SetElementHightWidth(element, control);

                                        // Latitude is used as the horizontal canvas coordinate and
                                        // Longitude as the vertical one. The other object branches
                                        // follow the same convention.
                                        control.SetValue(Canvas.LeftProperty, element.Bounds.UpperLeftOrCenterPosition.Latitude);
                                        control.SetValue(Canvas.TopProperty, element.Bounds.UpperLeftOrCenterPosition.Longitude);

                                        Style cs = GetControlStyle(element.ID.Type);
                                        control.Style = cs;

                                        Image tempImage = new Image();
                                        tempImage.IsHitTestVisible = false;

                                        tempImage.Source = PrepareIcon(element.ID.Type, Constants.OutputIconType.NotOutput, iconSizeIndex);
                                        tempImage.Stretch = Stretch.Fill;
                                        BitmapSource src = tempImage.Source as BitmapSource;

                                        // The move thumb gets a template shaped after the icon
                                        // bitmap, so the draggable area follows the icon as
                                        // MapObjectTransparencyHandling computes it from the
                                        // image.
                                        ControlTemplate tmpl = MapObjectTransparencyHandling.CreateControlTemplateToMatchImage(src);
                                        control.MoveThumbTemplate = tmpl;

                                        tempImage.SizeChanged += new SizeChangedEventHandler(image_SizeChanged);

                                        control.Content = tempImage;

                                        // Only cameras are clamped to MinWidth/MinHeight here,
                                        // after SetElementHightWidth and the style have set their
                                        // size.
                                        if (control.Width < control.MinWidth)
                                        {
                                            control.Width = control.MinWidth;
                                        }
                                        if (control.Height < control.MinHeight)
                                        {
                                            control.Height = control.MinHeight;
                                        }

                                        // The stored angle is in degrees, as RotateTransform
                                        // expects. The same angle later rotates the viewzone and
                                        // the resize cursors.
                                        control.RenderTransform = new RotateTransform(element.Bounds.UpperLeftOrCenterPosition.Angle);

                                        // The element ID goes into HelpText, so UI automation can
                                        // tell object controls apart.
                                        control.SetValue(AutomationProperties.HelpTextProperty, element.ID.ID);

                                        AddControlToCanvas(control, element.ID.ID, 2);

                                        // The viewzone is built after the camera control so it can
                                        // be positioned from the control's final Width and Height.
                                        // Its z-index of 1 puts it under the camera icon.
                                        if (visiblePath)
                                        {
                                            // Lastly draw the viewzone - as it has to be below the rest
                                            List<string> valuesToRead = new List<string>();
                                            valuesToRead.Add(Constants.ViewzonePathXMLElementName);
                                            valuesToRead.Add(Constants.ViewzoneFillXMLElementName);
                                            valuesToRead.Add(Constants.ViewzoneStrokeThicknessXMLElementName);
                                            Dictionary<string, string> valuesRead = XMLHandling.ReadMultipleXMLElement(element.DisplayXML, valuesToRead);

                                            string viewzonePath = valuesRead[Constants.ViewzonePathXMLElementName];
                                            string viewzoneFill = valuesRead[Constants.ViewzoneFillXMLElementName];
                                            string viewzoneStrokeThickness = valuesRead[Constants.ViewzoneStrokeThicknessXMLElementName];

                                            System.Windows.Shapes.Path path = null;

                                            // Stored path, fill and stroke thickness are used only
                                            // when all three are present. Otherwise a default
                                            // shape is drawn and written back into DisplayXML, so
                                            // the next load takes this branch.
                                            if (!string.IsNullOrEmpty(viewzonePath) && !string.IsNullOrEmpty(viewzoneFill) && !string.IsNullOrEmpty(viewzoneStrokeThickness))
                                            {
                                                try
                                                {
                                                    // The stroke thickness is stored with '.' as the
                                                    // decimal separator, so it is parsed with en-US
                                                    // regardless of the user's culture. For example,
                                                    // "1.5" gives 1.5.
                                                    CultureInfo culture = new CultureInfo("en-US", false); // The number should have a '.'

                                                    path = new System.Windows.Shapes.Path();
                                                    path.Style = FindResource("ViewzonePathStyle") as Style;
                                                    path.StrokeThickness = Double.Parse(viewzoneStrokeThickness, culture);
                                                    path.Fill = ColorSelection.LoadBrush(viewzoneFill);
                                                    path.Data = XamlHandling.CreatePathGeometry(viewzonePath);
                                                }
                                                catch (NotSupportedException nse)
                                                {
                                                    // Errors in color, geometry or number parsing are
                                                    // logged, and processing of the camera continues.
                                                    _clientLogger.LogError("MAP: A viewzone that was being changed had a color in an incorrect format. This was the error message: {ExceptionMessage}", nse.Message);
                                                }
                                                catch (FormatException fe)
                                                {
                                                    _clientLogger.LogError("MAP: The geometry descriping the viewzone could not be parsed as points. This was the error message: {ExceptionMessage}", fe.Message);
                                                }
                                                catch (InvalidOperationException ioe)
                                                {
                                                    _clientLogger.LogError("MAP: The geometry descriping the viewzone could not be parsed as points. This was the error message: {ExceptionMessage}", ioe.Message);
                                                }
                                            }
                                            else
                                            {
                                                // Draw a standard viewzone
                                                path = new System.Windows.Shapes.Path();
                                                // Default viewzone: the shape's geometry is computed
                                                // from the icon size index, and its fill from the
                                                // camera's control color.
                                                path.Style = FindResource("ViewzonePathStyle") as Style;
                                                PathGeometry quadGeometry = new PathGeometry();
                                                PathFigure quadPath = new PathFigure();

                                                // The default shape is a closed four-point figure.
                                                // Its top edge, 2*extraWidth wide, is centered at
                                                // x=40, and its bottom edge, 2*triangleLength wide,
                                                // lies at y=triangleLength. Example: iconSizeIndex 0
                                                // gives triangleLength 80 and extraWidth 12, so the
                                                // points are (28,0), (52,0), (120,80) and (-40,80).
                                                // Index 2 gives 52.8 and 8, so the points are
                                                // (32,0), (48,0), (92.8,52.8) and (-12.8,52.8).
                                                double triangleLength = 80 - (13.6 * iconSizeIndex);
                                                double extraWidth = 2 * (5 - iconSizeIndex) + 2;

                                                // x=40 is the horizontal middle of the drawing. The
                                                // placement code below shifts the path 40 to the
                                                // left, so this point lines up with the camera's
                                                // center.
                                                double centerOfDrawing = 40;
                                                quadPath.StartPoint = new Point(centerOfDrawing - extraWidth, 0);

                                                PolyLineSegment lineSegments = new PolyLineSegment();
                                                lineSegments.Points.Add(new Point(centerOfDrawing + extraWidth, 0));
                                                lineSegments.Points.Add(new Point(centerOfDrawing + triangleLength, triangleLength));
                                                lineSegments.Points.Add(new Point(centerOfDrawing - triangleLength, triangleLength));

                                                quadPath.Segments.Add(lineSegments);
                                                quadPath.IsClosed = true;
                                                quadGeometry.Figures.Add(quadPath);

                                                path.Data = quadGeometry;

                                                // The fill comes from the camera's control color
                                                // when one is defined. Otherwise Fill stays as the
                                                // style leaves it.
                                                ColorSelection.ControlColor color = ColorSelection.GetControlColor(element);
                                                if (color != null)
                                                {
                                                    path.Fill = color.BackgroundColor;
                                                }

                                                // GenerateDisplayXML needs a root to work on, so one
                                                // is created when the element has no DisplayXML yet.
                                                if (string.IsNullOrEmpty(element.DisplayXML))
                                                {
                                                    element.DisplayXML = XMLHandling.CreateXMLRootForDisplayXML();
                                                }

                                                // Save the strokethickness
                                                string strokeThickness = path.StrokeThickness.ToString(_cultureInfoEnglish);
                                                // Nothing above sets StrokeThickness on this path,
                                                // so the saved value is whatever ViewzonePathStyle
                                                // or the Shape default gives. It is written with
                                                // _cultureInfoEnglish so it matches the en-US
                                                // parsing of stored values.
                                                element.DisplayXML = XMLHandling.GenerateDisplayXML(element.DisplayXML, strokeThickness, Constants.ViewzoneStrokeThicknessXMLElementName);

                                                // Save the fill
                                                string fill = ColorSelection.PrepareBrushForSave(path.Fill);
                                                // The fill and the geometry text are written next,
                                                // so all three viewzone keys exist in DisplayXML
                                                // afterwards.
                                                element.DisplayXML = XMLHandling.GenerateDisplayXML(element.DisplayXML, fill, Constants.ViewzoneFillXMLElementName);

                                                // Save the path
                                                string geometryPath = XamlHandling.ExtractGeometryDescripingPath(path);
                                                element.DisplayXML = XMLHandling.GenerateDisplayXML(element.DisplayXML, geometryPath, Constants.ViewzonePathXMLElementName);
                                            }

                                            if (path != null)
                                            {
                                                path.Tag = control; // Used to connect it to the camera

                                                // Viewzones can be clicked and focused only when
                                                // editing is allowed. Otherwise mouse input passes
                                                // through to what lies below.
                                                if (EditAllowed)
                                                {
                                                    path.IsHitTestVisible = true;
                                                    path.Focusable = true;
                                                }
                                                else
                                                {
                                                    path.IsHitTestVisible = false;
                                                    path.Focusable = false;
                                                }
                                                // The viewzone starts out not selected.
                                                Selector.SetIsSelected(path, false);

                                                path.AllowDrop = true;
                                                KeyboardNavigation.SetIsTabStop(path, false);

                                                // Viewzones get their own mouse, key, drag and focus
                                                // handlers, but share Image_MouseWheel with the
                                                // background, so the wheel acts over a viewzone the
                                                // same way it does over the map.
                                                path.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(viewzone_PreviewMouseLeftButtonDown);
                                                path.MouseRightButtonDown += new MouseButtonEventHandler(viewzone_MouseRightButtonDown);
                                                path.MouseLeftButtonUp += new MouseButtonEventHandler(viewzone_MouseLeftButtonUp);
                                                path.MouseWheel += new MouseWheelEventHandler(Image_MouseWheel);
                                                path.MouseMove += new MouseEventHandler(viewzone_MouseMove);

                                                path.MouseEnter += new MouseEventHandler(viewzone_MouseEnter);
                                                path.MouseLeave += new MouseEventHandler(viewzone_MouseLeave);

                                                path.KeyDown += new KeyEventHandler(viewzone_KeyDown);

                                                path.DragEnter += new DragEventHandler(viewzone_DragEnter);
                                                path.DragOver += new DragEventHandler(viewzone_DragOver);
                                                path.LostKeyboardFocus += new KeyboardFocusChangedEventHandler(viewzone_LostKeyboardFocus);
                                                path.LostFocus += new RoutedEventHandler(viewzone_LostFocus);

                                                path.ContextMenuOpening += new ContextMenuEventHandler(viewzone_ContextMenuOpening);

                                                // When show-on-hover is on and the workspace is not
                                                // in Setup, the viewzone gets a storyboard from
                                                // SetViewZoneStoryboard with false.
                                                if (_mapViewItem.ShowViewZonesAndPresetsOnHover && _workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup)
                                                {
                                                    SetViewZoneStoryboard(path, false);
                                                }

                                                // The cursor differs between Setup and other
                                                // workspace states. Both cursors are loaded by file
                                                // name.
                                                if (_workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup)
                                                {
                                                    path.Cursor = Constants.LoadCursor("Hand.cur");
                                                }
                                                else
                                                {
                                                    path.Cursor = Constants.LoadCursor("Hand pointing.cur");
                                                }

                                                Canvas.SetZIndex(path, 1);
                                                // A camera can be drawn again for the same ID. The
                                                // old path is then removed from the canvas and
                                                // replaced in the dictionary, so one viewzone per
                                                // camera stays on the map.
                                                if (_fixedCameraPaths.ContainsKey(element.ID.ID))
                                                {
                                                    _canvasMap.Children.Remove(_fixedCameraPaths[element.ID.ID]);

                                                    _fixedCameraPaths[element.ID.ID] = path;
                                                }
                                                else
                                                {
                                                    _fixedCameraPaths.Add(element.ID.ID, path);
                                                }

                                                Point markOffset = new Point(0, 0);
                                                markOffset.X += control.Width / 2;
                                                markOffset.X -= 40;
                                                markOffset.Y += control.Height;

                                                // topleft ends up as the center of the camera
                                                // control: its canvas position plus half its width
                                                // and height.
                                                Point topleft = new Point();
                                                topleft.X += element.Bounds.UpperLeftOrCenterPosition.Latitude;
                                                topleft.Y += element.Bounds.UpperLeftOrCenterPosition.Longitude;

                                                topleft.X += control.Width / 2;
                                                topleft.Y += control.Height / 2;

                                                // The offset from the camera center to the path's
                                                // origin is (-40, Height/2). That is 40 to the left,
                                                // to match the drawing's middle at x=40, and down to
                                                // the control's bottom edge. It is rotated by the
                                                // camera angle through MapMath.RotateVector and then
                                                // added to the center. Example at angle 0: a control
                                                // at (100,200) sized 40x40 has center (120,220) and
                                                // gives origin (80,240), so the shape's top edge,
                                                // centered at x=40, lands at canvas x=120, right
                                                // under the camera.
                                                Point markerOffset = new Point(-40, control.Height / 2);
                                                Point offset = MapMath.RotateVector(markerOffset, element.Bounds.UpperLeftOrCenterPosition.Angle);
                                                offset.X += topleft.X;
                                                offset.Y += topleft.Y;

                                                Canvas.SetLeft(path, offset.X);
                                                Canvas.SetTop(path, offset.Y);

                                                // The path rotates about its own origin, since
                                                // CenterX is 0 and CenterY keeps its default of 0.
                                                // That origin is the point computed above, so the
                                                // shape turns with the camera.
                                                RotateTransform rt = new RotateTransform(element.Bounds.UpperLeftOrCenterPosition.Angle);
                                                rt.CenterX = 0;
                                                path.RenderTransform = rt;

                                                _canvasMap.Children.Add(path);
                                            }
                                        }
                                        else
                                        {
                                            // Remove the path from the map if it exists
                                            if (_fixedCameraPaths.ContainsKey(element.ID.ID))
                                            {
                                                // When the viewzone is hidden, a viewzone still on
                                                // the canvas for this camera is removed from both
                                                // the canvas and _fixedCameraPaths.
                                                _canvasMap.Children.Remove(_fixedCameraPaths[element.ID.ID]);

                                                _fixedCameraPaths.Remove(element.ID.ID);
                                            }
                                        }

                                        // Set correct value for relocate
                                        string relocateCamera = XMLHandling.ReadSingleXMLElement(element.DisplayXML, Constants.ControlRelocateXMLElementName);
                                        // Relocate is set only when the stored value parses as a
                                        // bool. Otherwise the control keeps its default.
                                        bool relocateCameraBool;
                                        if (bool.TryParse(relocateCamera, out relocateCameraBool))
                                        {
                                            control.Relocate = relocateCameraBool;
                                        }

                                        // ApplyTemplate returns true when it built the template's
                                        // visual tree in this call. The resize frame cursors are
                                        // then turned to match the camera angle. If no new tree
                                        // was built, the cursors are left as they are.
                                        if (control.ApplyTemplate())
                                        {
                                            RotateThumb.ChangeResizeFrameCursors(element.Bounds.UpperLeftOrCenterPosition.Angle, control);
                                        }
                                    }
                                }
                                else if (itemType.Equals(Constants.objectTypePTZCamera))
                                {
                                    // PTZ camera: built like a fixed camera, but with no viewzone,
                                    // no minimum size clamp and no lookup in _waitingElementNames.
                                    numPTZCamera++;

                                    if (_canvasMap.Children.Count > 0) // Without a map no elements are supposed to be shown
                                    {
                                        MapContentControl control = new MapContentControl(_workroom);
                                        control.Tag = element;
                                        control.ContextMenuOpening += new ContextMenuEventHandler(control_ContextMenuOpening);
                                        control.MouseEnter += new MouseEventHandler(mapObject_MouseEnter);
                                        control.MouseLeave += new MouseEventHandler(mapObject_MouseLeave);
                                        control.MouseMove += new MouseEventHandler(mapObject_MouseMove);
                                        control.Cursor = Constants.ObjectHoverCursor();

                                        foreach (IClosingStatusDetailsWindow window in _closingStatusDetailsWindows)
                                        {
                                            string id = window.ID();
                                            if (element.ID.ID.Equals(id) && window.StatusDetailsController() != null)
                                            {
                                                control.FloatingStatusDetailsController = window.StatusDetailsController();
                                            }
                                        }

                                        // Read whether or not the icon size has been retrieved in the displayxml and thus should be able to be changed...
                                        int iconSizeIndex = DisplayXmlUtil.GetIconSizeIndexFromDisplayXml(element);

                                        control = SetElementHightWidth(element, control);

                                        control.SetValue(Canvas.LeftProperty, element.Bounds.UpperLeftOrCenterPosition.Latitude);
                                        control.SetValue(Canvas.TopProperty, element.Bounds.UpperLeftOrCenterPosition.Longitude);

                                        Style cs = GetControlStyle(element.ID.Type);
                                        control.Style = cs;

                                        Image tempImage = new Image();
                                        tempImage.IsHitTestVisible = false;

                                        tempImage.Source = PrepareIcon(element.ID.Type, Constants.OutputIconType.NotOutput, iconSizeIndex);
                                        tempImage.Stretch = Stretch.Fill;
                                        BitmapSource src = tempImage.Source as BitmapSource;

                                        ControlTemplate tmpl = MapObjectTransparencyHandling.CreateControlTemplateToMatchImage(src);
                                        control.MoveThumbTemplate = tmpl;

                                        tempImage.SizeChanged += new SizeChangedEventHandler(image_SizeChanged);

                                        control.Content = tempImage;

                                        control.RenderTransform = new RotateTransform(element.Bounds.UpperLeftOrCenterPosition.Angle);

                                        control.SetValue(AutomationProperties.HelpTextProperty, element.ID.ID);

                                        AddControlToCanvas(control, element.ID.ID, 2);

                                        // Set correct value for relocate
                                        string relocatePtzCamera = XMLHandling.ReadSingleXMLElement(element.DisplayXML, Constants.ControlRelocateXMLElementName);
                                        bool relocatePtzCameraBool;
                                        if (bool.TryParse(relocatePtzCamera, out relocatePtzCameraBool))
                                        {
                                            control.Relocate = relocatePtzCameraBool;
                                        }

                                        if (control.ApplyTemplate())
                                        {
                                            RotateThumb.ChangeResizeFrameCursors(element.Bounds.UpperLeftOrCenterPosition.Angle, control);
                                        }
                                    }
                                }
                                else if (itemType.Equals(Constants.objectTypePTZPreset))
                                {
                                    // PTZ preset: the control's shape and size come from a
                                    // geometry stored in DisplayXML. Without both a stored path
                                    // and a stored fill, the control is built but never added to
                                    // the canvas.
                                    numPTZPreset++;

                                    if (_canvasMap.Children.Count > 0) // Without a map no elements are supposed to be shown
                                    {
                                        MapContentControl control = new MapContentControl(_workroom);
                                        control.Tag = element;
                                        control.ContextMenuOpening += new ContextMenuEventHandler(control_ContextMenuOpening);
                                        control.Cursor = Constants.ObjectHoverCursor();
                                        control.ShowOnHover = _mapViewItem.ShowViewZonesAndPresetsOnHover;

                                        // This fixed square size is a starting value. A preset
                                        // whose geometry parses replaces it with the geometry's
                                        // bounds below.
                                        control.Width = _controlWidthHeight;
                                        control.Height = _controlWidthHeight;

                                        control.SetValue(Canvas.LeftProperty, element.Bounds.UpperLeftOrCenterPosition.Latitude);
                                        control.SetValue(Canvas.TopProperty, element.Bounds.UpperLeftOrCenterPosition.Longitude);

                                        Style cs = GetControlStyle(element.ID.Type);
                                        control.Style = cs;

                                        // A red 1-pixel border on a black background, with the
                                        // element name as tooltip, is set before the
                                        // style-independent content is added.
                                        control.BorderBrush = Brushes.Red;
                                        control.BorderThickness = new Thickness(1);
                                        control.Background = Brushes.Black;
                                        control.ToolTip = element.Name;

                                        List<string> valuesToRead = new List<string>();
                                        valuesToRead.Add(Constants.PtzPresetPathXMLElementName);
                                        valuesToRead.Add(Constants.PtZPresetFillXMLElementName);
                                        Dictionary<string, string> valuesRead = XMLHandling.ReadMultipleXMLElement(element.DisplayXML, valuesToRead);

                                        string presetPath = valuesRead[Constants.PtzPresetPathXMLElementName];
                                        string presetFill = valuesRead[Constants.PtZPresetFillXMLElementName];

                                        if (!string.IsNullOrEmpty(presetPath) && !string.IsNullOrEmpty(presetFill))
                                        {
                                            try
                                            {
                                                // Make the move control - that adorns the object invisible...
                                                string presetGeometry = Geometry.Parse(presetPath).ToString(CultureInfo.InvariantCulture);
                                                // Geometry.Parse followed by
                                                // ToString(InvariantCulture) rewrites the stored
                                                // path in invariant notation so it can go into XAML
                                                // text. That text is wrapped in
                                                // Constants.PathTemplate with a transparent brush,
                                                // then in ControlTemplateEmpty, and XamlReader turns
                                                // it into the move thumb template. The draggable
                                                // area therefore has the preset's shape but shows
                                                // nothing.
                                                string tempString = string.Format(CultureInfo.InvariantCulture, Constants.PathTemplate, Brushes.Transparent.ToString(CultureInfo.InvariantCulture), presetGeometry);
                                                string tempString2 = string.Format(CultureInfo.InvariantCulture, Constants.ControlTemplateEmpty, tempString);
                                                ControlTemplate tempCT = XamlReader.Parse(tempString2) as ControlTemplate;
                                                control.MoveThumbTemplate = tempCT;

                                                // ... then add the clickable path on top - as this is only displayed when hovering
                                                System.Windows.Shapes.Path tempPath = new System.Windows.Shapes.Path();
                                                // The visible copy of the shape is the control's
                                                // content. It is not hit-testable, so clicks and
                                                // drags fall through to the control and its thumb.
                                                tempPath.Data = XamlHandling.CreatePathGeometry(presetPath);
                                                tempPath.StrokeThickness = 0;
                                                tempPath.IsHitTestVisible = false; // Make the inside of the control click and dragable
                                                tempPath.Fill = ColorSelection.LoadBrush(presetFill);

                                                // The size comes from the geometry's bounds. For
                                                // example, "M0,0 L30,0 L15,20 Z" gives a 30 by 20
                                                // control.
                                                control.Width = tempPath.Data.Bounds.Width;
                                                control.Height = tempPath.Data.Bounds.Height;

                                                control.Content = tempPath;

                                                control.RenderTransform = new RotateTransform(element.Bounds.UpperLeftOrCenterPosition.Angle);

                                                control.SetValue(AutomationProperties.HelpTextProperty, element.ID.ID);

                                                AddControlToCanvas(control, element.ID.ID, 2);

                                                if (control.ApplyTemplate())
                                                {
                                                    RotateThumb.ChangeResizeFrameCursors(element.Bounds.UpperLeftOrCenterPosition.Angle, control);
                                                }
                                            }
                                            catch (ArgumentNullException ane)
                                            {
                                                // Failures while building the template or the
                                                // visible path are logged together with the
                                                // DisplayXML. When they happen before
                                                // AddControlToCanvas, the preset does not appear on
                                                // the map.
                                                _clientLogger.LogError("MAP: A ptzPreset could not have its clickarea set. This was the DisplayXML used: {DisplayXML}. This was the error message: {ExceptionMessage}", element.DisplayXML, ane.Message);
                                            }
                                            catch (System.Security.SecurityException se)
                                            {
                                                _clientLogger.LogError("MAP: A ptzPreset could not have its clickarea set. This was the DisplayXML used: {DisplayXML}. This was the error message: {ExceptionMessage}", element.DisplayXML, se.Message);
                                            }
                                            catch (FormatException fe)
                                            {
                                                _clientLogger.LogError("MAP: A ptzPreset could not have its clickarea set. This was the DisplayXML used: {DisplayXML}. This was the empty template: {Template} This was the error message: {ExceptionMessage}", element.DisplayXML, Constants.ControlTemplateEmpty, fe.Message);
                                            }
                                            catch (System.Windows.Markup.XamlParseException xpe)
                                            {
                                                _clientLogger.LogError("MAP: A ptzPreset could not be shown because the DisplayXML caused a XamlParseException. DisplayXML used: { DisplayXML}. This was the error message: { ExceptionMessage}", element.DisplayXML, xpe.Message);
                                            }
                                        }
                                    }
                                }
                                else if (itemType.Equals(Constants.objectTypeHotzone))
                                {
                                    // Hotzone: the shape comes from _hotZoneHandler.LoadHotzone. A
                                    // null result means nothing is drawn or registered.
                                    numHotzone++;

                                    if (_canvasMap.Children.Count > 0) // Without a map no elements are supposed to be shown
                                    {
                                        MapContentControl control = new MapContentControl(_workroom);

                                        System.Windows.Shapes.Path hotzone = _hotZoneHandler.LoadHotzone(element.DisplayXML);
                                        if (hotzone != null)
                                        {
                                            control.Tag = element;
                                            control.ContextMenuOpening += new ContextMenuEventHandler(control_ContextMenuOpening);
                                            control.IsTabStop = false;

                                            Style cs = GetControlStyle(element.ID.Type);
                                            // The style for the type is set on the hotzone path
                                            // itself, not on the wrapping control as in the other
                                            // branches.
                                            hotzone.Style = cs;

                                            hotzone.AllowDrop = true;
                                            KeyboardNavigation.SetIsTabStop(hotzone, false);

                                            // Mouse, key, drag and focus handlers go on the
                                            // hotzone path. Image_MouseWheel is shared with the
                                            // background, so the wheel acts the same over a
                                            // hotzone.
                                            hotzone.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(Hotzone_PreviewMouseLeftButtonDown);
                                            hotzone.MouseRightButtonDown += new MouseButtonEventHandler(Hotzone_MouseRightButtonDown);
                                            hotzone.MouseLeftButtonUp += new MouseButtonEventHandler(Hotzone_MouseLeftButtonUp);
                                            hotzone.MouseWheel += new MouseWheelEventHandler(Image_MouseWheel);

                                            hotzone.MouseEnter += new MouseEventHandler(Hotzone_MouseEnter);
                                            hotzone.MouseLeave += new MouseEventHandler(Hotzone_MouseLeave);
                                            hotzone.MouseMove += new MouseEventHandler(Hotzone_MouseMove);

                                            hotzone.KeyDown += new KeyEventHandler(Hotzone_KeyDown);

                                            hotzone.DragEnter += new DragEventHandler(Hotzone_DragEnter);
                                            hotzone.DragOver += new DragEventHandler(Hotzone_DragOver);
                                            hotzone.LostKeyboardFocus += new KeyboardFocusChangedEventHandler(Hotzone_LostKeyboardFocus);

                                            hotzone.Cursor = Constants.ObjectHoverCursor();

                                            // When the descriptor exists,
                                            // MapContentControl_IsUpdatingChanged is notified
                                            // whenever the watched property changes on this
                                            // control.
                                            if (_dpDescriptor != null)
                                            {
                                                _dpDescriptor.AddValueChanged(control, MapContentControl_IsUpdatingChanged);
                                            }

                                            // A hotzone without RelationID has no target, so it
                                            // gets a dashed black outline to make it visible.
                                            // Dividing by ScaleX keeps the outline the same width
                                            // on screen at any zoom. At ScaleX 2 the thickness is
                                            // halved, and the zoom transform doubles it again.
                                            if (element.RelationID == null)
                                            {
                                                // Very small hotzone - set strokethickness for simplicity in viewing
                                                double strokeThickness = Constants.HotzoneStandardStroke;

                                                if (_zoomScaleTransform != null)
                                                {
                                                    strokeThickness = strokeThickness / _zoomScaleTransform.ScaleX;
                                                }

                                                hotzone.Stroke = Brushes.Black;
                                                hotzone.StrokeThickness = strokeThickness;

                                                // StrokeDashArray values are multiples of the stroke
                                                // thickness, so 2,2 gives dashes and gaps twice the
                                                // line width. Round caps round off the dash ends.
                                                DoubleCollection dc = new DoubleCollection();
                                                dc.Add(2);
                                                dc.Add(2);
                                                hotzone.StrokeDashArray = dc;
                                                hotzone.StrokeDashCap = PenLineCap.Round;
                                            }
                                            else
                                            {
                                                // Just a normal hotzone
                                                hotzone.Stroke = null;
                                                // A hotzone with a target is drawn without an
                                                // outline, and earlier dash settings are cleared.
                                                hotzone.StrokeThickness = 0;
                                                hotzone.StrokeDashArray = null;
                                            }

                                            control.Content = hotzone;

                                            // Z-index 2 keeps hotzones above viewzones at 1 and
                                            // the background map at 0.
                                            Canvas.SetZIndex(control, 2);
                                            try
                                            {
                                                // The control is registered in _controlsOnTheMap
                                                // whether or not it is shown, replacing an earlier
                                                // control for the same ID.
                                                if (_controlsOnTheMap.ContainsKey(element.ID.ID))
                                                {
                                                    _controlsOnTheMap[element.ID.ID] = control;
                                                }
                                                else
                                                {
                                                    _controlsOnTheMap.Add(element.ID.ID, control);
                                                }
                                            }
                                            catch (ArgumentException)
                                            {
                                                _clientLogger.LogError("MAP: It was attempted to insert a hotzone onto the map that was already there.");
                                            }

                                            // Hotzones without a target are also kept in
                                            // _hotZonesWithoutMap, and they go onto the canvas
                                            // only in Setup. Hotzones with a target are always
                                            // added. SetCorrectModeInElement runs after each add.
                                            if (element.RelationID == null)
                                            {
                                                if (_hotZonesWithoutMap.ContainsKey(element.ID.ID))
                                                {
                                                    _hotZonesWithoutMap[element.ID.ID] = element;
                                                }
                                                else
                                                {
                                                    _hotZonesWithoutMap.Add(element.ID.ID, element);
                                                }

                                                // Only show these in setup mode
                                                if (_workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup)
                                                {
                                                    _canvasMap.Children.Add(control);
                                                    SetCorrectModeInElement(control);
                                                }
                                            }
                                            else
                                            {
                                                _canvasMap.Children.Add(control);
                                                SetCorrectModeInElement(control);
                                            }
                                        }
                                    }
                                }
                                else if (itemType.Equals(Constants.objectTypeText))
                                {
                                    // Text: the text box is loaded from XAML stored in DisplayXML.
                                    // A text linked through RelationID shows the related item's
                                    // name when its own text is blank, and that name is shared
                                    // with the related object's control.
                                    numText++;

                                    if (_canvasMap.Children.Count > 0) // Without a map no elements are supposed to be shown
                                    {
                                        MapObjectTextBox textbox;
                                        bool relocateText = false;

                                        // When DisplayXML is missing, or LoadTextBox returns null
                                        // for it, the box shows the parse-error text instead.
                                        if (!string.IsNullOrEmpty(element.DisplayXML))
                                        {
                                            textbox = XamlHandling.LoadTextBox(element.DisplayXML);
                                            if (textbox != null)
                                            {
                                                // UndoLimit 0 turns off undo history for the box,
                                                // and the box is skipped in tab navigation.
                                                textbox.UndoLimit = 0;
                                                KeyboardNavigation.SetIsTabStop(textbox, false);

                                                // A box saved with no text comes back holding a
                                                // single newline. It is treated as empty so the name
                                                // lookup below can fill it.
                                                if (textbox.Text == "\n")
                                                {
                                                    textbox.Text = ""; // An empty text box only contains \n
                                                }

                                                // Retrieving info from input element
                                                if (element.RelationID != null)
                                                {
                                                    // RelationID.Type is parsed as a GUID string. For
                                                    // plug-in types the related ID is not converted and
                                                    // id stays Guid.Empty, which also skips the name
                                                    // sharing further down.
                                                    string type = element.RelationID.Type.ToString();
                                                    Guid id = Guid.Empty;
                                                    if (!IsPlugIn(new Guid(type)))
                                                    {
                                                        id = Constants.ConvertStringToGuid(element.RelationID.ID);
                                                    }

                                                    // Make sure there is room to write the text
                                                    textbox.IsReadOnly = false;

                                                    // Only blank text is replaced, so text the user
                                                    // typed is kept. The lookup depends on the related
                                                    // type: devices through GetDevice, events through
                                                    // GetEventType, servers by matching RecorderId,
                                                    // interconnected hardware through GetHardware,
                                                    // plug-in items from _plugInItems, and anything else
                                                    // falls back to the element's own name. A lookup
                                                    // that finds nothing leaves the text blank.
                                                    if (string.IsNullOrWhiteSpace(textbox.Text))
                                                    {
                                                        // Only change the name if the text is empty!
                                                        if (type.Equals(Constants.objectTypeCamera) ||
                                                            type.Equals(Constants.objectTypeHotzone) ||
                                                            type.Equals(Constants.objectTypeMicrophone) ||
                                                            type.Equals(Constants.objectTypeOutput) ||
                                                            type.Equals(Constants.objectTypePTZCamera) ||
                                                            type.Equals(Constants.objectTypePTZPreset) ||
                                                            type.Equals(Constants.objectTypeSpeaker))
                                                        {
                                                            // Each of these seven types is looked up as a device
                                                            // by the converted GUID.
                                                            VideoOS.Shared.ServerAPI.Device device = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetDevice(id);
                                                            if (device != null)
                                                            {
                                                                textbox.Text = device.Name;
                                                            }
                                                        }
                                                        else if (type.Equals(Constants.objectTypeEvent))
                                                        {
                                                            VideoOS.Shared.ServerAPI.EventType eventType = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetEventType(id);
                                                            if (eventType != null)
                                                            {
                                                                textbox.Text = eventType.Name;
                                                            }
                                                        }
                                                        else if (type.Equals(Constants.objectTypeServer))
                                                        {
                                                            var recorders = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.Recorders;
                                                            if (recorders != null)
                                                            {
                                                                // The first recorder with a matching ID supplies the
                                                                // name.
                                                                foreach (var recorder in recorders)
                                                                {
                                                                    if (recorder.RecorderId == id)
                                                                    {
                                                                        textbox.Text = recorder.Name;
                                                                        break;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        else if (type.Equals(Constants.objectTypeInterconnectedHardware))
                                                        {
                                                            VideoOS.Shared.ServerAPI.Hardware interconnectedHardware = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetHardware(id);
                                                            if (interconnectedHardware != null)
                                                            {
                                                                textbox.Text = interconnectedHardware.Name;
                                                            }
                                                        }
                                                        else if (IsPlugIn(new Guid(type)))
                                                        {
                                                            string itemId = element.RelationID.ID;

                                                            // Retrieving Plugin MapItem
                                                            MapPlugInItem mapPlugInItem = null;
                                                            // _plugInItems is read under a lock on the
                                                            // dictionary itself, the same object the plug-in
                                                            // branch below locks.
                                                            lock (_plugInItems)
                                                            {
                                                                if (_plugInItems.TryGetValue(itemId, out mapPlugInItem))
                                                                {
                                                                    textbox.Text = mapPlugInItem.Name;
                                                                }
                                                                else
                                                                {
                                                                    textbox.Text = element.Name;
                                                                }
                                                            }
                                                        }
                                                        else
                                                        {
                                                            textbox.Text = element.Name;
                                                        }
                                                    }

                                                    MapContentControl existingControl = null;
                                                    // The name is passed on to the related object. If
                                                    // its control is already on the map, that control's
                                                    // VisualElement takes the text as its name.
                                                    // Otherwise the name is stored in
                                                    // _waitingElementNames, replacing an older entry,
                                                    // and the camera branch picks it up when that camera
                                                    // is drawn.
                                                    if (!id.Equals(Guid.Empty))
                                                    {
                                                        string nameID = id.ToString();
                                                        if (_controlsOnTheMap.TryGetValue(id.ToString(), out existingControl))
                                                        {
                                                            if (existingControl.Tag is VisualElement ve)
                                                            {
                                                                ve.Name = textbox.Text;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            if (_waitingElementNames.ContainsKey(nameID))
                                                            {
                                                                _waitingElementNames.Remove(nameID);
                                                            }

                                                            // so not in the map and therefore it ought to be saved. Save - for now - in the format id:name
                                                            _waitingElementNames.Add(id.ToString(), textbox.Text);
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // Unlinked texts read their Relocate flag from
                                                    // DisplayXML. Linked ones keep relocateText at
                                                    // false, and a value that does not parse also leaves
                                                    // it false.
                                                    string relocateTextString = XMLHandling.ReadSingleXMLElement(element.DisplayXML, Constants.ControlRelocateXMLElementName);
                                                    bool.TryParse(relocateTextString, out relocateText);
                                                }
                                            }
                                            else
                                            {
                                                textbox = new MapObjectTextBox();
                                                textbox.Text = MapResources.Map_TextXamlParseError;
                                            }
                                        }
                                        else
                                        {
                                            textbox = new MapObjectTextBox();
                                            textbox.Text = MapResources.Map_TextXamlParseError;
                                        }

                                        MapContentControl control = new MapContentControl(_workroom);

                                        // Fixed automation IDs name the text control and its box.
                                        // The related item's ID, if any, goes into HelpText.
                                        control.SetValue(AutomationProperties.AutomationIdProperty, "_textItem");
                                        textbox.SetValue(AutomationProperties.AutomationIdProperty, "_mapTextBox");
                                        if (element.RelationID != null)
                                        {
                                            AutomationProperties.SetHelpText(control, element.RelationID.ID);
                                        }

                                        // The caller's editMode decides whether the text control
                                        // starts in edit mode.
                                        if (editMode)
                                        {
                                            control.EditModeOnLoad = true;
                                        }
                                        else
                                        {
                                            control.EditModeOnLoad = false;
                                        }

                                        control.Tag = element;
                                        control.ContextMenuOpening += new ContextMenuEventHandler(control_ContextMenuOpening);
                                        control.IsTabStop = false;
                                        control.Cursor = Constants.ObjectHoverCursor();

                                        // top receives Latitude and left receives Longitude, and
                                        // they are set as Canvas.Left and Canvas.Top. This keeps
                                        // Latitude horizontal, as in the other branches.
                                        double top = element.Bounds.UpperLeftOrCenterPosition.Latitude;
                                        double left = element.Bounds.UpperLeftOrCenterPosition.Longitude;

                                        control.SetValue(Canvas.LeftProperty, top);
                                        control.SetValue(Canvas.TopProperty, left);

                                        Style cs = GetControlStyle(element.ID.Type);
                                        control.Style = cs;

                                        control.Content = textbox;
                                        // Relocate is always set for text, and it is false for
                                        // linked texts.
                                        control.Relocate = relocateText;

                                        control.RenderTransform = new RotateTransform(element.Bounds.UpperLeftOrCenterPosition.Angle);

                                        AddControlToCanvas(control, element.ID.ID, 2);
                                    }
                                }
                                else if (itemType.ToString().Equals(Constants.objectTypeOutput) ||
                                         itemType.ToString().Equals(Constants.objectTypeEvent))
                                {
                                    // Output and event elements share one branch. Which counter
                                    // grows depends on the type, and the icon variant comes from
                                    // DisplayXML.
                                    if (itemType.ToString().Equals(Constants.objectTypeOutput))
                                    {
                                        numOutput++;
                                    }
                                    else if (itemType.ToString().Equals(Constants.objectTypeEvent))
                                    {
                                        numEvent++;
                                    }

                                    if (_canvasMap.Children.Count > 0) // Without a map no elements are supposed to be shown
                                    {
                                        MapContentControl control = new MapContentControl(_workroom);
                                        control.Tag = element;
                                        control.ContextMenuOpening += new ContextMenuEventHandler(control_ContextMenuOpening);
                                        control.Cursor = Constants.ObjectHoverCursor();

                                        // Read output icon type retrieved from the Displayxml
                                        string outputIconString = XMLHandling.ReadSingleXMLElement(element.DisplayXML, Constants.Outputiconelementname);
                                        // ConvertToOutputIconType turns the stored string into the
                                        // icon variant passed to PrepareIcon. The variant used
                                        // when the element is missing is decided inside that
                                        // method.
                                        Constants.OutputIconType outputIconType = Constants.ConvertToOutputIconType(outputIconString);

                                        // Read whether or not the icon size has been retrieved in the displayxml and thus should be able to be changed...
                                        int iconSizeIndex = DisplayXmlUtil.GetIconSizeIndexFromDisplayXml(element);

                                        control = SetElementHightWidth(element, control);

                                        control.SetValue(Canvas.LeftProperty, element.Bounds.UpperLeftOrCenterPosition.Latitude);
                                        control.SetValue(Canvas.TopProperty, element.Bounds.UpperLeftOrCenterPosition.Longitude);

                                        Style cs = GetControlStyle(element.ID.Type);
                                        control.Style = cs;

                                        Image tempImage = new Image();
                                        tempImage.IsHitTestVisible = false;

                                        tempImage.Source = PrepareIcon(element.ID.Type, outputIconType, iconSizeIndex);
                                        tempImage.Stretch = Stretch.Fill;
                                        BitmapSource src = tempImage.Source as BitmapSource;

                                        ControlTemplate tmpl = MapObjectTransparencyHandling.CreateControlTemplateToMatchImage(src);
                                        control.MoveThumbTemplate = tmpl;

                                        tempImage.SizeChanged += new SizeChangedEventHandler(image_SizeChanged);

                                        control.Content = tempImage;

                                        control.RenderTransform = new RotateTransform(element.Bounds.UpperLeftOrCenterPosition.Angle);

                                        control.SetValue(AutomationProperties.HelpTextProperty, element.ID.ID);

                                        AddControlToCanvas(control, element.ID.ID, 2);

                                        // Set correct value for relocate
                                        string relocateOutput = XMLHandling.ReadSingleXMLElement(element.DisplayXML, Constants.ControlRelocateXMLElementName);
                                        bool relocateOutputBool;
                                        if (bool.TryParse(relocateOutput, out relocateOutputBool))
                                        {
                                            control.Relocate = relocateOutputBool;
                                        }

                                        if (control.ApplyTemplate())
                                        {
                                            RotateThumb.ChangeResizeFrameCursors(element.Bounds.UpperLeftOrCenterPosition.Angle, control);
                                        }
                                    }
                                }
                                else
                                {
                                    // This can be either a plugin item or something unknown
                                    numPlugIn++;

                                    // Anything not matched above lands here and is counted as a
                                    // plug-in, even when IsPlugIn later says it is not one.
                                    if (_canvasMap.Children.Count > 0) // Without a map no elements are supposed to be shown
                                    {
                                        // Cast this guid to be of type PlugIn if that is what it is
                                        if (IsPlugIn(new Guid(itemType)))
                                        {
                                            itemType = Constants.objectTypePlugIn;
                                        }

                                        MapContentControl control = new MapContentControl(_workroom);
                                        control.Tag = element;
                                        control.ContextMenuOpening += new ContextMenuEventHandler(control_ContextMenuOpening);
                                        control.Cursor = Constants.ObjectHoverCursor();

                                        // Read whether or not the icon size has been retrieved in the displayxml and thus should be able to be changed...
                                        int iconSizeIndex = DisplayXmlUtil.GetIconSizeIndexFromDisplayXml(element);

                                        control = SetElementHightWidth(element, control);

                                        control.SetValue(Canvas.LeftProperty, element.Bounds.UpperLeftOrCenterPosition.Latitude);
                                        control.SetValue(Canvas.TopProperty, element.Bounds.UpperLeftOrCenterPosition.Longitude);

                                        // The style is looked up from itemType after that
                                        // replacement. Plug-ins therefore share the generic
                                        // plug-in style, while other types use their own.
                                        Style cs = GetControlStyle(Constants.ConvertStringToGuid(itemType));
                                        control.Style = cs;

                                        Image tempImage = new Image();
                                        tempImage.IsHitTestVisible = false;

                                        if (itemType.Equals(Constants.objectTypePlugIn))
                                        {
                                            lock (_plugInItems)
                                            {
                                                string itemId = element.ID.ID;
                                                MapPlugInItem mapPlugInItem = null;
                                                // A known plug-in item uses its own icon from the
                                                // cache. If that icon is not cached yet, the default
                                                // icon for the item's type is shown when
                                                // DefaultPlugInIcon returns one, and the icon data
                                                // is requested through the comm thread.
                                                if (_plugInItems.TryGetValue(itemId, out mapPlugInItem))
                                                {
                                                    tempImage.Source = Constants.GetCachedIcon(iconSizeIndex, mapPlugInItem.Icon.ToString(), "MAP: Getting the proper icon from icon cache failed.", true);
                                                    if (tempImage.Source == null)
                                                    {
                                                        // If the icon cannot be found, give it a default icon
                                                        Guid defaultIconGuid = DefaultPlugInIcon(element.ID.Type);
                                                        if (defaultIconGuid != Guid.Empty)
                                                        {
                                                            tempImage.Source = Constants.GetCachedIcon(iconSizeIndex, defaultIconGuid.ToString(), "MAP: Getting the proper icon from icon cache failed.", true);
                                                        }

                                                        // See if the icon can be retrieved
                                                        _commThread.BeginGetIconData(_commThread.RequestNumber, mapPlugInItem.ItemType, mapPlugInItem.Icon);
                                                    }
                                                }
                                                else
                                                {
                                                    // A plug-in item not found in _plugInItems gets the
                                                    // icon PrepareIcon returns for this fixed type GUID.
                                                    tempImage.Source = PrepareIcon(new Guid("BF8B2EC0-0113-4D0A-B433-CDB75C112903"), Constants.OutputIconType.NotOutput, iconSizeIndex);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Non-plug-in types that reach this branch get the
                                            // icon PrepareIcon returns for their own type.
                                            tempImage.Source = PrepareIcon(element.ID.Type, Constants.OutputIconType.NotOutput, iconSizeIndex);
                                        }
                                        tempImage.Stretch = Stretch.Fill;
                                        BitmapSource src = tempImage.Source as BitmapSource;

                                        ControlTemplate tmpl = MapObjectTransparencyHandling.CreateControlTemplateToMatchImage(src);
                                        control.MoveThumbTemplate = tmpl;

                                        tempImage.SizeChanged += new SizeChangedEventHandler(image_SizeChanged);

                                        // As in the other icon branches, the image fills the
                                        // control, and the move thumb template is shaped after the
                                        // chosen bitmap.
                                        control.Content = tempImage;

                                        control.RenderTransform = new RotateTransform(element.Bounds.UpperLeftOrCenterPosition.Angle);

                                        control.SetValue(AutomationProperties.HelpTextProperty, element.ID.ID);

                                        AddControlToCanvas(control, element.ID.ID, 2);

                                        // Set correct value for relocate
                                        string relocatePlugIn = XMLHandling.ReadSingleXMLElement(element.DisplayXML, Constants.ControlRelocateXMLElementName);
                                        bool relocatePlugInBool;
                                        if (bool.TryParse(relocatePlugIn, out relocatePlugInBool))
                                        {
                                            control.Relocate = relocatePlugInBool;
                                        }

                                        if (control.ApplyTemplate())
                                        {
                                            RotateThumb.ChangeResizeFrameCursors(element.Bounds.UpperLeftOrCenterPosition.Angle, control);
                                        }
                                    }
                                }

                                // Tracks the newest timestamp among the elements processed for
                                // this map. Elements skipped as numRect do not count.
                                if (element.Timestamp.CompareTo(_latestVisualElementTimestamp) > 0)
                                {
                                    _latestVisualElementTimestamp = element.Timestamp;
                                }
                            }
                        }
                        catch (NullReferenceException nre)
                        {
                            // A NullReferenceException ends work on the current element only. It
                            // is logged with its stack trace and the loop continues. Controls that
                            // element had already added to the canvas stay there.
                            _clientLogger?.LogError(nre, "MAP: While trying to insert something to the map a nullreference was detected and thus the insertion was stopped. This was the error message: {Message} This was the stacktrace: {StackTrace}", nre.Message, nre.StackTrace);
                        }
                    }
                }
                // Sends the totals for this call once, after the loop. count includes elements
                // skipped for a null ID, and numRect holds the elements owned by another map.
                BuildAndSendTelemetry(count, numRect, numMap, numCamera, numPTZCamera, numPTZPreset, numHotzone, numText, numOutput, numEvent, numPlugIn);
            }
        }
    }
}
