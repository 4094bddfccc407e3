/*
 * Draws one map building as a WPF element: its outline, a centered text label with the building
 * name and selected level, and, while the building is active, a dotted band around it and a dimmed
 * area over the rest of the map. The owner supplies the on-screen outline through Draw, and that
 * call sets the geometry that every redraw and hit test uses. Later redraws come from change
 * events on the building and its selected level, and from the hover flag. All layers are rebuilt
 * into one DrawingVisual, which is the only visual child.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.GisMapData;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapBuildings;
using VideoOS.RemoteClient.Plugin.GisMap.Settings;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Settings;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Overlays
{
    /// <summary>
    /// Must be given an outline through Draw before any redraw path runs, because drawing,
    /// centering and Contains all read that geometry.
    /// </summary>
    public class BuildingOverlayItem : UIElement
    {
        private static Color _darkenColor = (Color)ColorConverter.ConvertFromString("#20000000");

        private readonly IMapBuilding _building;
        private readonly IThinkGeoMapExtentManager _mapExtentManager;
        private static SolidColorBrush _darkenBrush = new SolidColorBrush(_darkenColor);
        private static Color _activeBorderColor = (Color)ColorConverter.ConvertFromString("#009CDE");
        private static Pen _activeBorderPen = new Pen(new SolidColorBrush(_activeBorderColor), 1.0);
        private static Color _inactiveBorderColor = (Color)ColorConverter.ConvertFromString("#88000000");
        private static Pen _inactiveBorderPen = new Pen(new SolidColorBrush(_inactiveBorderColor), 1.0);
        private static Color _inactiveFill = (Color)ColorConverter.ConvertFromString("#4Df5f499");
        private static SolidColorBrush _inactiveFillBrush = new SolidColorBrush(_inactiveFill);
        private static Color _inactiveFillHovered = (Color)ColorConverter.ConvertFromString("#60f5f499");
        private static SolidColorBrush _inactiveFillHoveredBrush = new SolidColorBrush(_inactiveFillHovered);
        private readonly IThinkGeoOverlaysManager _overlaysManager;
        /// <summary>
        /// Root visual, cleared and detached before each redraw and re-attached after it. Its
        /// children are the background layer and the label layer.
        /// </summary>
        private DrawingVisual _visual;
        private MapLevel _selectedLevel;
        /// <summary>
        /// Cached label drawing. It is reset to null whenever the building name or level name
        /// changes, so DrawText builds it again.
        /// </summary>
        private DrawingVisual _textVisual;
        private bool _isMouseOver;
        private StreamGeometry _outlineGeometry;
        private VisualBrush _dotBrushLarge;

        /// <summary>
        /// Events are hooked on the building here, so the building's change handlers stay connected
        /// for as long as the building holds this item.
        /// </summary>
        public BuildingOverlayItem([NotNull] IMapBuilding building, [NotNull] IThinkGeoMapExtentManager mapExtentManager, [NotNull] IThinkGeoOverlaysManager overlaysManager)
        {
            if (building == null)
                throw new ArgumentNullException("building");
            if (mapExtentManager == null)
                throw new ArgumentNullException("mapExtentManager");
            _building = building;
            SubscribeEvents();

            _mapExtentManager = mapExtentManager;
            _overlaysManager = overlaysManager;
            SetValue(AutomationProperties.AutomationIdProperty, "Building");
            SetValue(AutomationProperties.NameProperty, _building.Name);
            _visual = new DrawingVisual();
            _visual.SetValue(AutomationProperties.AutomationIdProperty, "BuildingVisual");

            // Goes through the property setter so that the item also listens to the initial
            // level's name changes.
            SelectedLevel = _building.SelectedLevel;
            // Lets the item take keyboard focus when a building becomes active in setup mode.
            Focusable = true;
        }

        private void SubscribeEvents()
        {
            _building.IsActiveChanged += Building_IsActiveChanged;
            _building.PropertyChanged += Building_PropertyChanged;
        }

        public IMapBuilding Building => _building;

        public MapLevel SelectedLevel
        {
            get => _selectedLevel;

            set
            {
                // Moves the PropertyChanged subscription from the old level to the new one, so
                // only the current level's renames trigger a redraw. Assigning the same instance
                // does nothing.
                if (_selectedLevel != value)
                {
                    if (_selectedLevel != null)
                        _selectedLevel.PropertyChanged -= SelectedLevel_PropertyChanged;

                    _selectedLevel = value;

                    if (_selectedLevel != null)
                        _selectedLevel.PropertyChanged += SelectedLevel_PropertyChanged;
                }
            }
        }

        private void SelectedLevel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Name")
            {
                // Drops the cached label so the new level name is shown.
                _textVisual = null;
                DrawPrivate();
            }
        }

        public bool IsMouseHover
        {
            get => _isMouseOver;

            set
            {
                // The flag is stored even when the redraw is skipped, so the next redraw uses the
                // current hover state.
                if (_isMouseOver != value)
                {
                    _isMouseOver = value;

                    // Only redraw if we are not zooming to avoid jittery zoom
                    if (!_mapExtentManager.IsExtentChangePending)
                    {
                        DrawPrivate();
                    }
                }
            }
        }

        private void ClearVisual()
        {
            _visual.Children.Clear();
            // Detaching lets DrawPrivate call AddVisualChild again on the same visual. WPF does
            // not allow a visual to be added while it already has a parent.
            RemoveVisualChild(_visual);
        }

        public void Draw(StreamGeometry outlineGeometry)
        {
            // Keeps the geometry for later redraws triggered by events and for hit testing in
            // Contains.
            _outlineGeometry = outlineGeometry;
            DrawPrivate();
        }

        private void DrawPrivate()
        {
            ClearVisual();

            DrawingVisual backgroundVisual = DrawBackground();
            backgroundVisual.SetValue(AutomationProperties.AutomationIdProperty, "BuildingBackgroundVisual");
            _visual.Children.Add(backgroundVisual);

            // The label is anchored at the center of the outline's bounding box. For example,
            // bounds at (100,50) that are 200 wide and 80 high give the point (200,90).
            Point textpoint = GetCenter(_outlineGeometry.Bounds);
            DrawingVisual textVisual = DrawText();
            textVisual.SetValue(AutomationProperties.AutomationIdProperty, "BuildingTextVisual");
            textVisual.Transform = new TranslateTransform(textpoint.X, textpoint.Y);

            _visual.Children.Add(textVisual);

            AddVisualChild(_visual);
            InvalidateVisual();
        }

        public bool Contains(Point screenPoint)
        {
            // Hit-tests against the filled outline, so a point inside the building counts even
            // where nothing is drawn, as in the active state.
            return _outlineGeometry.FillContains(screenPoint);
        }

        private void Building_IsActiveChanged(object sender, EventArgs e)
        {
            // Removes the drawing when the building outline is not visible in the current extent
            // at the configured minimum size. In that case the handler also returns before the
            // focus step.
            if (!_mapExtentManager.IsRectangleVisibleOnScreen(_mapExtentManager.CurrentExtent, Building.Outline.GetBounds(), Shared.ClientApplicationConfiguration.SmartMap_DelayLoadBuildingMinSize))
            {
                ClearVisual();
                return;
            }

            // Only redraw if we are not zooming to avoid jittery zoom
            if (!_mapExtentManager.IsExtentChangePending)
            {
                DrawPrivate();
            }

            // In setup mode an activated building takes keyboard focus. This step runs even when
            // the redraw above was skipped.
            if (IsInSetupMode() && _building.IsActive)
            {
                Focus();
            }
        }

        private bool IsInSetupMode()
        {
            return _overlaysManager.HostController.Workroom.WorkSpaceController.WorkSpaceState ==
                   WorkSpaceState.Setup;
        }

        private void Building_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "Name":
#pragma warning disable CA1508 // Avoid dead conditional code
                    _textVisual = null;
#pragma warning restore CA1508 // Avoid dead conditional code
                    SetValue(AutomationProperties.NameProperty, _building.Name);
                    DrawPrivate();
                    break;
                case "SelectedLevel":
                    {
                        // Compared before the assignment below, because after it the two values
                        // are always equal.
                        bool extentChanged = SelectedLevel != _building.SelectedLevel;
                        SelectedLevel = _building.SelectedLevel;
                        _textVisual = null;
                        DrawPrivate();
                        if (extentChanged)
                        {
                            // A map refresh runs only when the level instance actually changed. A
                            // rename alone only redraws this item.
                            _overlaysManager.MapControl.RefreshAsync();
                        }
                    }
                    break;
            }
        }

        private DrawingVisual DrawText()
        {
            if (_textVisual == null)
            {
                _textVisual = new DrawingVisual();

                using (DrawingContext dc = _textVisual.RenderOpen())
                {
                    Geometry textGeometry = GetTextGeometry(_building);
                    // The white 2-unit stroke is drawn first and the black fill on top of it. This
                    // gives a halo that keeps the text readable over any map background.
                    dc.DrawGeometry(null, new Pen(Brushes.White, 2.0), textGeometry);
                    dc.DrawGeometry(Brushes.Black, null, textGeometry);
                }
            }

            return _textVisual;
        }

        private VisualBrush DotBrushLarge
        {
            get
            {
                // Built lazily, once for each item, and reused for every later active-state
                // redraw.
                if (_dotBrushLarge == null)
                {
                    // Each 2×2 tile holds a 1×1 square in its top-left corner, so one unit in four
                    // is colored and the dots repeat every 2 units.
                    _dotBrushLarge = new VisualBrush
                    {
                        TileMode = TileMode.Tile,
                        Viewport = new Rect(new Size(2, 2)),
                        ViewportUnits = BrushMappingMode.Absolute,
                        Viewbox = new Rect(new Size(2, 2)),
                        ViewboxUnits = BrushMappingMode.Absolute
                    };

                    _dotBrushLarge.SetValue(RenderOptions.CachingHintProperty, CachingHint.Cache);
                    Canvas container = new Canvas
                    {
                        Width = 2,
                        Height = 2
                    };

                    Rectangle rect = new Rectangle
                    {
                        Fill = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#009CDE")),
                        Width = 1,
                        Height = 1
                    };

                    container.Children.Add(rect);

                    _dotBrushLarge.Visual = container;
                }

                return _dotBrushLarge;
            }
        }

        private DrawingVisual DrawBackground()
        {
            DrawingVisual visual = new DrawingVisual();

            using (DrawingContext dc = visual.RenderOpen())
            {
                // Active buildings get the dimmed surroundings drawn first, with the dotted band
                // and border painted over them. Inactive buildings get only a filled outline.
                if (_building.IsActive)
                {
                    DrawDarkendAreaOutsideBuilding(dc);
                    DrawOutlineActiveBuilding(dc);
                }
                else
                {
                    DrawOutlineInactiveBuilding(dc);
                }
            }

            return visual;
        }

        private void DrawOutlineInactiveBuilding(DrawingContext drawingContext)
        {
            // Hovering over an inactive building swaps in the stronger fill and the active border
            // pen.
            SolidColorBrush fillBrush = IsMouseHover ? _inactiveFillHoveredBrush : _inactiveFillBrush;
            Pen borderPen = IsMouseHover ? _activeBorderPen : _inactiveBorderPen;

            drawingContext.DrawGeometry(fillBrush, borderPen, _outlineGeometry);
        }

        private void DrawOutlineActiveBuilding(DrawingContext drawingContext)
        {
            // have a drop-shadow
            PathGeometry widenedPath = _outlineGeometry.GetWidenedPathGeometry(new Pen(new SolidColorBrush(Colors.Black), 12));
            // Removing the building interior keeps only the part of the band outside the building,
            // which is then filled with the dot pattern.
            CombinedGeometry shadowArea = new CombinedGeometry(GeometryCombineMode.Exclude, widenedPath, _outlineGeometry);
            drawingContext.DrawGeometry(DotBrushLarge, null, shadowArea);

            // have a border as well
            drawingContext.DrawGeometry(null, _activeBorderPen, _outlineGeometry);
        }

        private void DrawDarkendAreaOutsideBuilding(DrawingContext drawingContext)
        {
            Rect screenRect = _mapExtentManager.GetMapScreenRect();
            // Grows the rectangle by 1000 on every side so the dimming reaches past the visible
            // edges. For example, an 800×600 rect at (0,0) becomes (-1000,-1000) with a size of
            // 2800×2600.
            screenRect.Inflate(new Size(1000, 1000));
            RectangleGeometry screenGeometry = new RectangleGeometry(screenRect);

            // Cutting the outline out of the rectangle leaves the building itself undimmed.
            CombinedGeometry area = new CombinedGeometry(GeometryCombineMode.Exclude, screenGeometry, _outlineGeometry);
            drawingContext.DrawGeometry(new SolidColorBrush(_darkenColor), null, area);
        }

        /// <summary>
        /// Returns the center of the points' bounding box. For example, (0,0), (4,2) and (2,6) give
        /// x from 0 to 4 and y from 0 to 6, so the center is (2,3). An empty list makes Min throw
        /// InvalidOperationException.
        /// </summary>
        private Point GetCenter(System.Collections.Generic.List<Point> points)
        {
            // Find the bounding box
            double top = points.Min(x => x.Y);
            double bottom = points.Max(x => x.Y);
            double left = points.Min(x => x.X);
            double right = points.Max(x => x.X);

            double width = right - left;
            double height = bottom - top;

            // Get the center 
            Point center = new Point(left + (width / 2.0), top + (height / 2.0));
            return center;
        }

        private Point GetCenter(Rect rect)
        {
            // Get the center 
            Point center = new Point(rect.Left + (rect.Width / 2.0), rect.Top + (rect.Height / 2.0));
            return center;
        }

        private Geometry GetTextGeometry(IMapBuilding building)
        {
            var maplevel = building.SelectedLevel;

            // Line one is the name. A second line with the formatted level name is added only when
            // a level is selected.
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(building.Name);
            if (maplevel != null)
            {
                stringBuilder.AppendLine();
                stringBuilder.Append(string.Format(System.Globalization.CultureInfo.CurrentCulture, resources.Strings.BuildingCurrentLevel, maplevel.Name));
            }
            // Uses the main window's DPI so glyph geometry matches the display scaling.
            double pixelsPerDip = VisualTreeHelper.GetDpi(System.Windows.Application.Current.MainWindow).PixelsPerDip;
            FormattedText formattedText = new FormattedText(
                stringBuilder.ToString(),
                System.Globalization.CultureInfo.CurrentCulture,
                global::VideoOS.UI.Common.WPF.Utils.RightToLeft.RtlUtility.SelectedFlowDirection,
                new Typeface("Segoe UI"),
                12,
                Brushes.Black,
                pixelsPerDip);
            // With center alignment and no maximum width, each line is centered horizontally on
            // the origin x, which the translate transform places at the outline's center.
            formattedText.TextAlignment = TextAlignment.Center;
            // Starting 12 units above the origin, the same as the font size, lifts the first line
            // above the anchor point.
            Geometry textGeometry = formattedText.BuildGeometry(new Point(0, -12));

            return textGeometry;
        }

        /// <summary>
        /// Exactly one child, the root visual, is reported. Any index other than 0 throws.
        /// </summary>
        protected override int VisualChildrenCount => 1;

        protected override Visual GetVisualChild(int index)
        {
            if (index < 0 || index >= 1)
                throw new ArgumentOutOfRangeException();

            return _visual;
        }
    }
}
