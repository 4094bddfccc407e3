// Stand-in for the styles, brushes and drawing canvas of ThinkGeo.Core: they keep their colors and sizes;
// the canvas draws nothing.
namespace ThinkGeo.Core
{
    public abstract class GeoBrush
    {
    }

    public class GeoSolidBrush : GeoBrush
    {
        public GeoSolidBrush(GeoColor color)
        {
            Color = color;
        }

        public GeoColor Color { get; }
    }

    public enum GeoHatchStyle
    {
        Cross,
        DiagonalCross
    }

    public class GeoHatchBrush : GeoBrush
    {
        public GeoHatchBrush(GeoHatchStyle hatchStyle, GeoColor foregroundColor, GeoColor backgroundColor)
        {
            HatchStyle = hatchStyle;
            ForegroundColor = foregroundColor;
            BackgroundColor = backgroundColor;
        }

        public GeoHatchStyle HatchStyle { get; }

        public GeoColor ForegroundColor { get; }

        public GeoColor BackgroundColor { get; }
    }

    public class GeoPen
    {
        public GeoPen(GeoColor color) : this(new GeoSolidBrush(color), 1)
        {
        }

        public GeoPen(GeoBrush brush, float width)
        {
            Brush = brush;
            Width = width;
        }

        public GeoBrush Brush { get; }

        public float Width { get; }
    }

    public class AreaStyle
    {
        public AreaStyle(GeoBrush fillBrush) : this(null, fillBrush)
        {
        }

        public AreaStyle(GeoPen outlinePen, GeoBrush fillBrush)
        {
        }
    }

    public class LineStyle
    {
        public LineStyle(GeoPen outerPen)
        {
        }
    }

    public enum PointSymbolType
    {
        Circle,
        Square,
        Triangle
    }

    public class PointStyle
    {
        public PointStyle(PointSymbolType symbolType, float symbolSize, GeoBrush fillBrush)
        {
        }
    }

    /// <summary>A label placed while drawing.</summary>
    public class SimpleCandidate
    {
    }

    /// <summary>A canvas that layers draw on, over an image and an extent.</summary>
    public abstract class GeoCanvas
    {
        public GeoImage Image { get; private set; }

        public GeographyUnit MapUnit { get; private set; }

        public bool IsDrawing { get; private set; }

        public void BeginDrawing(GeoImage image, RectangleShape worldExtent, GeographyUnit drawingMapUnit)
        {
            Image = image;
            MapUnit = drawingMapUnit;
            IsDrawing = true;
        }

        public void EndDrawing()
        {
            IsDrawing = false;
        }
    }

    /// <summary>The canvas of the Skia renderer (no renderer here: nothing is drawn).</summary>
    public class SkiaGeoCanvas : GeoCanvas
    {
    }
}
