// Stand-in for the style types of ThinkGeo Map Suite 10 (ThinkGeo.MapSuite.Styles): nothing is
// drawn, so the styles keep none of their pens, brushes and symbols.
using ThinkGeo.MapSuite.Drawing;

namespace ThinkGeo.MapSuite.Styles
{
    public abstract class Style
    {
    }

    public class AreaStyle : Style
    {
        public AreaStyle(GeoPen outlinePen)
        {
        }

        public AreaStyle(GeoSolidBrush fillSolidBrush)
        {
        }
    }

    public class LineStyle : Style
    {
        public LineStyle(GeoPen outerPen)
        {
        }
    }

    public enum PointSymbolType
    {
        Diamond2
    }

    public class PointStyle : Style
    {
        public PointStyle(PointSymbolType symbolType, GeoSolidBrush symbolSolidBrush, float symbolSize)
        {
        }
    }

    public static class LineStyles
    {
        /// <summary>A line of one pen of the given colour, width and dash style.</summary>
        public static LineStyle CreateSimpleLineStyle(GeoColor lineColor, float lineWidth, LineDashStyle lineDashStyle, bool areRoundEndCaps)
        {
            return new LineStyle(new GeoPen(lineColor, lineWidth) { DashStyle = lineDashStyle });
        }
    }

    public static class PointStyles
    {
        public static PointStyle CreateSimplePointStyle(PointSymbolType pointSymbolType, GeoColor fillColor, float size)
        {
            return new PointStyle(pointSymbolType, new GeoSolidBrush(fillColor), size);
        }
    }
}
