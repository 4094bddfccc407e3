using System;
using System.Windows.Media;
using MapCommandToken = VideoOS.EventServer.Communication.Map.Client;
namespace VideoOS.RemoteClient.Plugin.Map.WPFObjects
{
    /// <summary>
    /// The code of Styles/TitlebarToolWindowsClose.xaml: a tool window's title bar that moves the window and closes it.
    /// </summary>
    internal partial class TitlebarToolWindowsClose : System.Windows.ResourceDictionary
    {
        public TitlebarToolWindowsClose()
        {
            InitializeComponent();
        }

        private void Moving_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var window = Constants.FindTopWindow(sender);
            window.DragMove();
        }

        private void CloseButton_CloseButtonClicked(object sender, System.Windows.RoutedEventArgs e)
        {
            Windows.MapToolBox.Instance.SelectionButtonClick();

            var window = Constants.FindTopWindow(sender);
            var frame = window as Windows.ElementSelection;
            if (frame != null)
                frame.SelectedObject = null;

            window.Close();
        }
    }

    /// <summary>
    /// The code of Styles/TitlebarToolWindowsPlain.xaml: a tool window's title bar that moves the window.
    /// </summary>
    internal partial class TitlebarToolWindowsPlain : System.Windows.ResourceDictionary
    {
        public TitlebarToolWindowsPlain()
        {
            InitializeComponent();
        }

        private void Moving_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var window = Constants.FindTopWindow(sender);
            window.DragMove();
        }
    }
 	/// <summary>
	/// Defines a <see cref="T:Thumb" /> that moves a point of a hotzone path with use of the mouse.
	/// </summary>
	public class HotzoneThumb : System.Windows.Controls.Primitives.Thumb
	{
        internal class HotZoneLinesAndPoints
        {
            private System.Windows.Shapes.Path _path;
            private int _segmentIndex;
            private System.Windows.Point _point;
            private int _pointIndex;
            private object _tag;

            public object Tag
            {
                get { return _tag; }
                set { _tag = value; }
            }
            public int PointIndex
            {
                get { return _pointIndex; }
                set { _pointIndex = value; }
            }

            public int SegmentIndex
            {
                get { return _segmentIndex; }
                set { _segmentIndex = value; }
            }

            public System.Windows.Point Point
            {
                get { return _point; }
                set { _point = value; }
            }

            public System.Windows.Shapes.Path PathWithPoints
            {
                get { return _path; }
                set { _path = value; }
            }

            public HotZoneLinesAndPoints(System.Windows.Shapes.Path path, int segmentIndex, System.Windows.Point point, int pointIndex)
            {
                _path = path;
                _segmentIndex = segmentIndex;
                _point = point;
                _pointIndex = pointIndex;
            }
        }

		private MapContentControl _thumbcontrol;
        private MapContentControl _control;
        private HotZoneLinesAndPoints _linepoint;
        private System.Windows.Controls.Image _mapImage;

		/// <summary>
		/// Initializes a new instance of the <see cref="T:HotzoneThumb" /> class.
		/// </summary>
		public HotzoneThumb()
		{
			// set handler, so we are informed when the thumb needs to be moved

			this.DragStarted += new System.Windows.Controls.Primitives.DragStartedEventHandler(HotzoneThumb_DragStarted);
			this.DragDelta += new System.Windows.Controls.Primitives.DragDeltaEventHandler(HotzoneThumb_DragDelta);
			this.DragCompleted += new System.Windows.Controls.Primitives.DragCompletedEventHandler(HotzoneThumb_DragCompleted);
            this.MouseEnter += new System.Windows.Input.MouseEventHandler(HotzoneThumb_MouseEnter);
            this.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(HotzoneThumb_MouseLeftButtonUp);
		}

        internal void Shutdown()
        {
            this.DragStarted -= new System.Windows.Controls.Primitives.DragStartedEventHandler(HotzoneThumb_DragStarted);
            this.DragDelta -= new System.Windows.Controls.Primitives.DragDeltaEventHandler(HotzoneThumb_DragDelta);
            this.DragCompleted -= new System.Windows.Controls.Primitives.DragCompletedEventHandler(HotzoneThumb_DragCompleted);
            this.MouseEnter -= new System.Windows.Input.MouseEventHandler(HotzoneThumb_MouseEnter);
            this.MouseLeftButtonUp -= new System.Windows.Input.MouseButtonEventHandler(HotzoneThumb_MouseLeftButtonUp);
            _thumbcontrol = null;
            _control = null;
            _linepoint = null;
            _mapImage = null;
        }

		private void HotzoneThumb_DragStarted(object sender, System.Windows.Controls.Primitives.DragStartedEventArgs e)
		{
            _thumbcontrol = this.DataContext as MapContentControl;
            // ... study polyline, which segment and which point of segment it represents
            if (_thumbcontrol != null)
            {
                // get the ellipse that carries the path information
                var polyline = _thumbcontrol.Content as System.Windows.Shapes.Ellipse;
                if (polyline != null)
                {
                    _linepoint = polyline.Tag as HotZoneLinesAndPoints;
                    if (_linepoint != null)
                    {
                        _control = _linepoint.PathWithPoints.Parent as MapContentControl;
                        var canvas = Constants.GetCanvas(_control);
                        // try to find the backgroundImage or Video
                        if (canvas != null && canvas.Children.Count > 0)
                        {
                            var mapImageControl = canvas.Children[0] as MapContentControl;
                            if (mapImageControl != null)
                            {
                                _mapImage = mapImageControl.Content as System.Windows.Controls.Image;
                            }
                        }
                    }
                }
			}
		}

		private void HotzoneThumb_DragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
		{
			if (_thumbcontrol != null && _linepoint != null)
			{
				var fltDeltaVert = e.VerticalChange;
				var fltDeltaHor = e.HorizontalChange;

                // is the path data frozen
                var pathData = _linepoint.PathWithPoints.Data as System.Windows.Media.PathGeometry;
				if (pathData != null && pathData.IsFrozen)
				{
                    pathData = pathData.Clone();
					_linepoint.PathWithPoints.Data = pathData;
				}
                System.Windows.Media.PathFigure pathFigure = null;
				if(pathData != null && pathData.Figures != null && pathData.Figures.Count > 0)
                    pathFigure = pathData.Figures[0];

                var left = System.Windows.Controls.Canvas.GetLeft(_thumbcontrol);
                var top = System.Windows.Controls.Canvas.GetTop(_thumbcontrol);
                var newLeft = left + fltDeltaHor;
                var newTop = top + fltDeltaVert;
                var pnt = _linepoint.Point;

                // check boundaries - ensure that the thumb and graphical path is still
                // inside the Canvas
                //
                var canvas = Constants.GetCanvas(_thumbcontrol);
                var canvasSize = new System.Windows.Size(1, 1);
                if (canvas != null)
                    canvasSize = new System.Windows.Size(canvas.ActualWidth, canvas.ActualHeight);
                if (_mapImage != null)
                    canvasSize = new System.Windows.Size(_mapImage.ActualWidth, _mapImage.ActualHeight);

                if (newLeft > 0 && newLeft + _thumbcontrol.ActualWidth < canvasSize.Width)
                {
                    _thumbcontrol.SetValue(System.Windows.Controls.Canvas.LeftProperty, newLeft);
                    pnt.X = pnt.X + e.HorizontalChange;
                }
                if (newTop > 0 && newTop + _thumbcontrol.ActualHeight < canvasSize.Height)
                {
                    _thumbcontrol.SetValue(System.Windows.Controls.Canvas.TopProperty, newTop);
                    pnt.Y = pnt.Y + e.VerticalChange;
                }
                if (pathFigure != null && _linepoint.SegmentIndex != -1)
                {
                    var pls = pathFigure.Segments[_linepoint.SegmentIndex] as System.Windows.Media.PolyLineSegment;
                    if (pls != null)
                    {
                        pls.Points[_linepoint.PointIndex] = pnt;
                        _linepoint.Point = pnt;
                    }
                }
                else if (pathFigure != null)
                {
                    pathFigure.StartPoint = pnt;
                    _linepoint.Point = pnt;
                }
			}
		}

        private void HotzoneThumb_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            if (_thumbcontrol != null && _linepoint != null)
            {
                var pathElement = _linepoint.PathWithPoints;
                if (pathElement != null && _control != null)
                {
                    var visualElement = _control.Tag as MapCommandToken.VisualElement;
                    if (visualElement != null)
                    {
                        var generatedXamlPath = Util.XamlHandling.ExtractGeometryDescripingPath(pathElement);
                        visualElement.DisplayXML = XMLHandling.GenerateDisplayXML(visualElement.DisplayXML, generatedXamlPath, Constants.HotzonePathXMLElementName);
                    }
                }
            }
        }

        private void HotzoneThumb_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            _thumbcontrol = this.DataContext as MapContentControl;
            if (_thumbcontrol != null)
            {
                if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
                {
                    _thumbcontrol.Cursor = Constants.LoadCursor("Grap Prevented.cur");
                }
                else
                {
                    _thumbcontrol.Cursor = Constants.LoadCursor("move.cur");
                }
            }
        }
        private void HotzoneThumb_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (_thumbcontrol != null)
            {
                _thumbcontrol.Cursor = Constants.LoadCursor("move.cur");
                var mapUserControl = Constants.GetMapUserControl(_thumbcontrol);
                if (mapUserControl != null)
                    mapUserControl.SetMapCursor(mapUserControl.SelectionCursor());
            }
        }
	}
}
