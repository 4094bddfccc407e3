// Stand-in for the drawing types of ThinkGeo Map Suite 10 (ThinkGeo.MapSuite.Drawing): colours,
// pens and brushes as plain values; nothing is drawn.
namespace ThinkGeo.MapSuite.Drawing
{
    /// <summary>An ARGB colour; the default value (all zero) is the empty colour.</summary>
    public struct GeoColor
    {
        public GeoColor(int red, int green, int blue) : this(255, red, green, blue)
        {
        }

        public GeoColor(int alpha, int red, int green, int blue)
        {
            AlphaComponent = (byte)alpha;
            RedComponent = (byte)red;
            GreenComponent = (byte)green;
            BlueComponent = (byte)blue;
        }

        public byte AlphaComponent { get; }

        public byte RedComponent { get; }

        public byte GreenComponent { get; }

        public byte BlueComponent { get; }

        public static bool operator ==(GeoColor left, GeoColor right) => left.Equals(right);

        public static bool operator !=(GeoColor left, GeoColor right) => !left.Equals(right);

        public override bool Equals(object obj) => obj is GeoColor other
            && other.AlphaComponent == AlphaComponent && other.RedComponent == RedComponent
            && other.GreenComponent == GreenComponent && other.BlueComponent == BlueComponent;

        public override int GetHashCode() => (AlphaComponent << 24) | (RedComponent << 16) | (GreenComponent << 8) | BlueComponent;
    }

    public enum LineDashStyle
    {
        Solid,
        Dash,
        Dot,
        DashDot,
        DashDotDot
    }

    public class GeoPen
    {
        public GeoPen(GeoColor color, float width)
        {
            Color = color;
            Width = width;
        }

        public GeoColor Color { get; set; }

        public float Width { get; set; }

        public LineDashStyle DashStyle { get; set; }
    }

    public class GeoSolidBrush
    {
        public GeoSolidBrush(GeoColor color)
        {
            Color = color;
        }

        public GeoColor Color { get; set; }
    }
}
