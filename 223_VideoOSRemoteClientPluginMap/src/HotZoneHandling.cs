/*
 * Lets the user draw a hotzone polygon on a WPF canvas one point at a time, then turns the
 * finished shape into a new map object request. The first point creates a path, a rubber-band line
 * that follows the mouse and a clickable start-point ellipse; each later point extends the
 * polyline. Clicking the ellipse once at least two points follow the start point closes the
 * figure, writes its style and geometry into display XML and records the element in the shared
 * waiting dictionary under the comm thread's request number. It then sends a create request and
 * removes the drawing visuals. LoadHotzone rebuilds a Path from such XML. Stroke and marker sizes
 * are divided by the map zoom so they keep the same size on screen.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Microsoft.Extensions.Logging;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Plugin.Map.Communication;
using VideoOS.EventServer.Communication.Map.Client;
using VideoOS.RemoteClient.Plugin.Map.Util;
using VideoOS.RemoteClient.Plugin.Map.Windows;
using MapCommandToken = VideoOS.EventServer.Communication.Map.Client;

namespace VideoOS.RemoteClient.Plugin.Map
{
    /// <summary>
    /// Class, that handles editing of hotzones on a map
    /// </summary>
    internal class HotZoneHandling
    {
        #region Private fields

        /// <summary>
        /// Set through IsDrawing and cleared by DrawingStopped; the drawing methods below do not
        /// check it.
        /// </summary>
        private bool _isDrawing;
        /// <summary>
        /// The geometry chain is _path.Data, then _pathGeometry, then _pathFigure, then
        /// _polyLineSegment. The figure holds the start point and the segment holds every later
        /// vertex.
        /// </summary>
        private PolyLineSegment _polyLineSegment;
        private PathFigure _pathFigure;
        private PathGeometry _pathGeometry;
        private Path _path;
        /// <summary>
        /// A non-null ellipse marks a drawing in progress, and HandleNewPoint uses it to choose
        /// between starting a polygon and extending it.
        /// </summary>
        private Ellipse _hotzoneEllipse;
        /// <summary>
        /// Rubber-band line that runs from the newest vertex to the current mouse position.
        /// </summary>
        private Line _lineToBeDrawn;
        private int _hotzoneDrawingZindex;
        private ILogger _logger;
        private System.Windows.Controls.Canvas _canvas;
        private string _guidMap;
        private CommThread _commThread;
        private ScaleTransform _mapZoom;
        private IControllerManager _controllerManager;
        /// <summary>
        /// The constructor replaces this instance with the caller's dictionary, so entries added
        /// here are visible to whoever supplied it.
        /// </summary>
        private Dictionary<int, MapCommandToken.VisualElement[]> _waitingElements = new Dictionary<int, MapCommandToken.VisualElement[]>();
        /// <summary>
        /// Fixed en-US culture created with useUserOverride false, so the user's regional settings
        /// cannot change the decimal separator. Saving and loading share it so number strings
        /// round-trip.
        /// </summary>
        private CultureInfo _cultureInfoEnglish;

        #endregion Private fields

        #region Internal properties

        internal bool IsDrawing
        {
            get { return _isDrawing; }
            set { _isDrawing = value; }
        }

        internal Ellipse HotZoneEllipse
        {
            get
            {
                return _hotzoneEllipse;
            }
        }

        internal Line HotzoneLine
        {
            get
            {
                return _lineToBeDrawn;
            }
        }

        internal Path HotZonePath
        {
            get
            {
                return _path;
            }
        }

        #endregion Internal properties

        #region Constructor

        /// <summary>
        /// mapZoom may be null, in which case the sizes are used unscaled.
        /// </summary>
        internal HotZoneHandling(System.Windows.Controls.Canvas canvas, string guidMap, CommThread commThread, IControllerManager controllerManager, Dictionary<int, MapCommandToken.VisualElement[]> waitingElements, ILogger logger, ScaleTransform mapZoom, int hotzoneDrawingZindex)
        {
            _canvas = canvas;
            _guidMap = guidMap;
            _commThread = commThread;
            _controllerManager = controllerManager;
            _waitingElements = waitingElements;
            _logger = logger;
            _mapZoom = mapZoom;
            _hotzoneDrawingZindex = hotzoneDrawingZindex;
            _cultureInfoEnglish = new CultureInfo("en-US", false);
        }

        #endregion Constructor

        #region internal methods

        /// <summary>
        /// Point is in canvas coordinates. The first call builds every drawing visual at that
        /// point. Each later call appends a vertex and moves the rubber band's anchor to it.
        /// </summary>
        internal void HandleNewPoint(Point point)
        {
            if (_hotzoneEllipse == null)
            {
                _pathFigure = new PathFigure();
                _pathFigure.StartPoint = point;

                _polyLineSegment = new PolyLineSegment();
                _pathFigure.Segments.Add(_polyLineSegment);

                _pathGeometry = new PathGeometry();
                _pathGeometry.Figures.Add(_pathFigure);

                // Dividing by ScaleX counters the zoom: at ScaleX 2 the thickness is halved, so it
                // renders at the standard width once scaled.
                double strokeThickness = Constants.HotzoneStandardStroke;
                if (_mapZoom != null)
                {
                    strokeThickness = strokeThickness / _mapZoom.ScaleX;
                }

                _path = new Path();
                _path.Stroke = Brushes.Black;
                _path.StrokeThickness = strokeThickness;
                _path.Data = _pathGeometry;
                Panel.SetZIndex(_path, _hotzoneDrawingZindex);
                _canvas.Children.Add(_path);

                _lineToBeDrawn = new Line();
                // Not hit-testable, so the line lying under the cursor cannot intercept clicks
                // meant for the canvas or the ellipse.
                _lineToBeDrawn.IsHitTestVisible = false;
                Panel.SetZIndex(_lineToBeDrawn, _hotzoneDrawingZindex);
                _lineToBeDrawn.Stroke = Brushes.Black;
                // Both ends start at the first point, giving a zero-length line until
                // UpdateMousePosition moves the end.
                _lineToBeDrawn.X1 = point.X;
                _lineToBeDrawn.Y1 = point.Y;
                _lineToBeDrawn.X2 = point.X;
                _lineToBeDrawn.Y2 = point.Y;
                _lineToBeDrawn.HorizontalAlignment = HorizontalAlignment.Left;
                _lineToBeDrawn.VerticalAlignment = VerticalAlignment.Center;
                _lineToBeDrawn.StrokeThickness = strokeThickness;
                _canvas.Children.Add(_lineToBeDrawn);

                double widthHeight = Constants.HotzoneStartPointWidthHeight;
                if (_mapZoom != null)
                {
                    widthHeight = widthHeight / _mapZoom.ScaleX;
                }

                _hotzoneEllipse = new Ellipse();
                _hotzoneEllipse.Width = widthHeight;
                _hotzoneEllipse.Height = widthHeight;
                _hotzoneEllipse.Fill = new SolidColorBrush(Colors.Blue);
                _hotzoneEllipse.MouseEnter += _hotzoneEllipse_MouseEnter;
                _hotzoneEllipse.MouseLeave += _hotzoneEllipse_MouseLeave;
                _hotzoneEllipse.MouseLeftButtonDown += _hotzoneEllipse_MouseLeftButtonDown;
                // Canvas position is the top-left corner, so half the size is subtracted to centre
                // the marker: with size 10 at x 100, Left is 95.
                _hotzoneEllipse.SetValue(Canvas.LeftProperty, (point.X - widthHeight / 2));
                _hotzoneEllipse.SetValue(Canvas.TopProperty, (point.Y - widthHeight / 2));
                Panel.SetZIndex(_hotzoneEllipse, _hotzoneDrawingZindex);
                _canvas.Children.Add(_hotzoneEllipse);
            }
            else
            {
                // Adds a vertex and moves the line's start here, so the rubber band always leaves
                // from the last placed vertex.
                _polyLineSegment.Points.Add(point);

                _lineToBeDrawn.X1 = point.X;
                _lineToBeDrawn.Y1 = point.Y;
            }
        }

        /// <summary>
        /// Only the free end moves; before the first point the line is null and this does nothing.
        /// </summary>
        internal void UpdateMousePosition(Point point)
        {
            if (_lineToBeDrawn != null)
            {
                _lineToBeDrawn.X2 = point.X;
                _lineToBeDrawn.Y2 = point.Y;
            }
        }

        /// <summary>
        /// Orange means clicking will close the shape: two points in the segment plus the start
        /// point make at least a triangle. Red means there are too few points yet.
        /// </summary>
        private void _hotzoneEllipse_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (_polyLineSegment != null && _polyLineSegment.Points.Count >= 2)
            {
                _hotzoneEllipse.Stroke = new SolidColorBrush(Colors.Orange);
            }
            else
            {
                _hotzoneEllipse.Stroke = new SolidColorBrush(Colors.Red);
            }

            double strokeThickness = Constants.HotzoneStartPointStroke;
            if (_mapZoom != null)
            {
                strokeThickness = strokeThickness / _mapZoom.ScaleX;
            }

            _hotzoneEllipse.StrokeThickness = strokeThickness;
        }

        /// <summary>
        /// Clearing the stroke removes the hover highlight that MouseEnter set.
        /// </summary>
        private void _hotzoneEllipse_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (_hotzoneEllipse != null)
            {
                _hotzoneEllipse.Stroke = null;
            }
        }

        /// <summary>
        /// Closes the polygon only with enough points; the pan and centre flags are cleared and the
        /// event is handled on every click, even when too few points exist.
        /// </summary>
        private void _hotzoneEllipse_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (_path != null && _polyLineSegment != null && _polyLineSegment.Points.Count >= 2)
            {
                // The position is measured relative to the ellipse that raised the event.
                var point = e.GetPosition(sender as IInputElement);

                // IsClosed adds the implicit edge from the last vertex back to the start point.
                _pathFigure.IsClosed = true;

                var strokeDashArray = new DoubleCollection();
                strokeDashArray.Add(2);
                strokeDashArray.Add(2);
                // The dash pattern and fill are set before SaveHotzone is called, so the saved XML
                // includes them.
                _path.StrokeDashArray = strokeDashArray;
                _path.StrokeDashCap = PenLineCap.Round;

                // Alpha 178 of 255 gives roughly 70 percent opacity.
                _path.Fill = new SolidColorBrush(Color.FromArgb((byte)178, (byte)176, (byte)196, (byte)222));

                // upper left corner
                var upperLeft = new Position();
                // X is stored in Latitude and Y in Longitude, and IsRealGPS false marks these as
                // map coordinates rather than GPS.
                upperLeft.Latitude = point.X;
                upperLeft.Longitude = point.Y;

                // lower right corner
                Position lowerRight = null;

                var bounds = new Bounds();
                bounds.UpperLeftOrCenterPosition = upperLeft;
                bounds.LowerRightPosition = lowerRight;
                bounds.IsRealGPS = false;

                var element = new VisualElement();
                element.ID = new TypeID();
                element.ID.ID = null;
                element.ID.Type = new Guid(Constants.objectTypeHotzone);
                element.VisualOwnerID = new TypeID();
                element.VisualOwnerID.ID = _guidMap;
                element.VisualOwnerID.Type = new Guid(Constants.objectTypeMap);
                // If DisplayXML is still null or empty, SaveHotzone starts from a fresh XML root.
                element.DisplayXML = SaveHotzone(_path, element.DisplayXML);
                element.Bounds = bounds;

                ColorSelection.SetControlColorOnNewObject(element);

                // request for the new object is being sent
                int requestNumber = _commThread.RequestNumber;
                var tempElements = new MapCommandToken.VisualElement[1];
                tempElements[0] = element;
                _waitingElements.Add(requestNumber, tempElements);
                _commThread.BeginCreateObject(requestNumber, element);

                // Handlers are detached before the visuals are dropped. Nulling _hotzoneEllipse
                // makes the next HandleNewPoint start a new polygon, and it replaces the stale
                // figure and segment.
                _hotzoneEllipse.MouseEnter -= _hotzoneEllipse_MouseEnter;
                _hotzoneEllipse.MouseLeave -= _hotzoneEllipse_MouseLeave;
                _hotzoneEllipse.MouseLeftButtonDown -= _hotzoneEllipse_MouseLeftButtonDown;

                _canvas.Children.Remove(_path);
                _path = null;

                _canvas.Children.Remove(_hotzoneEllipse);
                _hotzoneEllipse = null;

                _canvas.Children.Remove(_lineToBeDrawn);
                _lineToBeDrawn = null;
            }

            var mapUserControl = Constants.GetMapUserControl(_canvas);
            if (mapUserControl != null)
            {
                mapUserControl.ShouldPerformPan = false;
                mapUserControl.ShouldCenterOnPoint = false;
            }

            // Marking the routed event handled stops handlers further up the element tree from
            // receiving it as an ordinary click.
            e.Handled = true;
        }

        /// <summary>
        /// Builds key/value pairs for fill, stroke, thickness, dash cap, dash array, z-index and
        /// geometry and merges them into displayXML. It returns null when path or the canvas is
        /// null.
        /// </summary>
        private string SaveHotzone(Path path, string displayXML)
        {
            if (path != null && _canvas != null)
            {
                var xmlResult = "";
                if (string.IsNullOrEmpty(displayXML))
                {
                    xmlResult = XMLHandling.CreateXMLRootForDisplayXML();
                }
                else
                {
                    xmlResult = displayXML;
                }

                var listWithElements = new List<KeyValuePair<string, string>>();

                var fillXMLString = ColorSelection.PrepareBrushForSave(path.Fill);
                listWithElements.Add(new KeyValuePair<string, string>(Constants.HotzoneFillXMLElementName, fillXMLString));

                var strokeXMLString = ColorSelection.PrepareBrushForSave(path.Stroke);
                listWithElements.Add(new KeyValuePair<string, string>(Constants.HotzoneStrokeXMLElementName, strokeXMLString));

                // Thickness and dash array use the en-US culture and z-index uses the invariant
                // culture. LoadHotzone parses each with the same culture.
                var strokeThickness = path.StrokeThickness.ToString(_cultureInfoEnglish);
                listWithElements.Add(new KeyValuePair<string, string>(Constants.HotzoneStrokeThicknessXMLElementName, strokeThickness));

                // The enum name, e.g. "Round", is what LoadHotzone later hands to Enum.Parse.
                var strokeDashCap = path.StrokeDashCap.ToString();
                listWithElements.Add(new KeyValuePair<string, string>(Constants.HotzoneStrokeDashCapXMLElementName, strokeDashCap));

                var strokeDashArray = path.StrokeDashArray.ToString(_cultureInfoEnglish);
                listWithElements.Add(new KeyValuePair<string, string>(Constants.HotzoneStrokeDashArrayXMLElementName, strokeDashArray));

                var zIndex = Panel.GetZIndex(path).ToString(CultureInfo.InvariantCulture);
                listWithElements.Add(new KeyValuePair<string, string>(Constants.HotzoneZIndexXMLElementName, zIndex));

                var pathString = XamlHandling.ExtractGeometryDescripingPath(path);
                listWithElements.Add(new KeyValuePair<string, string>(Constants.HotzonePathXMLElementName, pathString));

                xmlResult = XMLHandling.GenerateDisplayXML(xmlResult, listWithElements);

                return xmlResult;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns a new Path that is not added to the canvas. It returns null when the canvas is
        /// null, when fill or geometry text is missing or empty, or when one of the caught
        /// exceptions occurs; each of these failures except a null canvas is logged. Other
        /// exception types propagate.
        /// </summary>
        internal Path LoadHotzone(string displayXML)
        {
            if (_canvas != null)
            {
                try
                {
                    NumberStyles style = NumberStyles.Float;
                    var namesToGet = new List<string>();
                    namesToGet.Add(Constants.HotzoneFillXMLElementName);
                    namesToGet.Add(Constants.HotzoneStrokeXMLElementName);
                    namesToGet.Add(Constants.HotzoneStrokeThicknessXMLElementName);
                    namesToGet.Add(Constants.HotzoneStrokeDashCapXMLElementName);
                    namesToGet.Add(Constants.HotzoneStrokeDashArrayXMLElementName);
                    namesToGet.Add(Constants.HotzoneZIndexXMLElementName);
                    namesToGet.Add(Constants.HotzonePathXMLElementName);

                    var dict = XMLHandling.ReadMultipleXMLElement(displayXML, namesToGet);

                    // The indexer throws KeyNotFoundException for any name missing from the
                    // result, and the catch below handles it.
                    var fillString = dict[Constants.HotzoneFillXMLElementName];
                    var strokeString = dict[Constants.HotzoneStrokeXMLElementName];
                    var strokeThicknessString = dict[Constants.HotzoneStrokeThicknessXMLElementName];
                    var strokeDashCapString = dict[Constants.HotzoneStrokeDashCapXMLElementName];
                    var strokeDashArrayString = dict[Constants.HotzoneStrokeDashArrayXMLElementName];
                    var zIndexString = dict[Constants.HotzoneZIndexXMLElementName];
                    var pathString = dict[Constants.HotzonePathXMLElementName];

                    // Only fill and geometry are required up front; a null or bad value in the
                    // other fields fails later in its own parse call.
                    if (!string.IsNullOrEmpty(fillString) && !string.IsNullOrEmpty(pathString))
                    {
                        var path = new Path();
                        path.Fill = ColorSelection.LoadBrush(fillString);
                        path.Stroke = ColorSelection.LoadBrush(strokeString);
                        double temp = 0;
                        // An unparsable thickness is skipped silently and leaves the Path default,
                        // unlike the other fields, which throw.
                        if (double.TryParse(strokeThicknessString, style, _cultureInfoEnglish, out temp))
                        {
                            path.StrokeThickness = temp;
                        }
                        // Enum.Parse throws ArgumentNullException for null and ArgumentException
                        // for an unknown name, and both are caught below.
                        path.StrokeDashCap = (PenLineCap)Enum.Parse(typeof(PenLineCap), strokeDashCapString);
                        path.StrokeDashArray = DoubleCollection.Parse(strokeDashArrayString);
                        // Int32.Parse throws FormatException for non-numeric text and
                        // OverflowException for values outside Int32.
                        Panel.SetZIndex(path, Int32.Parse(zIndexString, CultureInfo.InvariantCulture));
                        path.Data = XamlHandling.CreatePathGeometry(pathString);

                        return path;
                    }
                    else
                    {
                        Microsoft.Extensions.Logging.LoggerExtensions.LogError(_logger, "MAP: An unknown error caused that a hotzone could not be loaded.");
                    }
                }
                catch (ArgumentNullException ane)
                {
                    Microsoft.Extensions.Logging.LoggerExtensions.LogError(_logger, "MAP: An argument was null and this caused that a hotzone could not be loaded correctly. This was the error message: {ExceptionMessage}", ane.Message);
                }
                catch (ArgumentException ae)
                {
                    Microsoft.Extensions.Logging.LoggerExtensions.LogError(_logger, "MAP: Due to a bad argument a hotzone could not be loaded. This was the error message: {ExceptionMessage}", ae.Message);
                }
                catch (FormatException fe)
                {
                    Microsoft.Extensions.Logging.LoggerExtensions.LogError(_logger, "MAP: The format of a hotzone parameter was wrong and the hotzone could not be loaded. The error message was: {ExceptionMessage}", fe.Message);
                }
                catch (OverflowException oe)
                {
                    Microsoft.Extensions.Logging.LoggerExtensions.LogError(_logger, "MAP: A hotzone parameter caused an overflow and the hotzone could not be loaded. This was the error message: {ExceptionMessage}", oe.Message);
                }
                catch (KeyNotFoundException knfe)
                {
                    Microsoft.Extensions.Logging.LoggerExtensions.LogError(_logger, "MAP: A hotzone could not be loaded because the saved info did not contain the expected information. This was the error message: {ExceptionMessage}", knfe.Message);
                }
            }

            return null;
        }

        /// <summary>
        /// Removes any unfinished drawing and then clears the drawing flag.
        /// </summary>
        internal void DrawingStopped()
        {
            RemoveVisualPartOfHotzoneDrawing();
            _isDrawing = false;
        }

        /// <summary>
        /// Usable mid-drawing to discard an unfinished polygon. It leaves _isDrawing unchanged, and
        /// nulling the fields makes the next HandleNewPoint start over.
        /// </summary>
        internal void RemoveVisualPartOfHotzoneDrawing()
        {
            if (_hotzoneEllipse != null)
            {
                // Handlers are detached first so the removed ellipse no longer calls back into
                // this instance.
                _hotzoneEllipse.MouseEnter -= _hotzoneEllipse_MouseEnter;
                _hotzoneEllipse.MouseLeave -= _hotzoneEllipse_MouseLeave;
                _hotzoneEllipse.MouseLeftButtonDown -= _hotzoneEllipse_MouseLeftButtonDown;
            }

            if (_canvas != null)
            {
                if (_canvas.Children != null)
                {
                    _canvas.Children.Remove(_path);
                    _path = null;

                    _canvas.Children.Remove(_hotzoneEllipse);
                    _hotzoneEllipse = null;

                    _canvas.Children.Remove(_lineToBeDrawn);
                    _lineToBeDrawn = null;
                }
            }
        }

        #endregion internal methods
    }
}
