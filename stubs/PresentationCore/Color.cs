// Stand-in for WPF's PresentationCore, which Mono lacks: the color value that the SDK's brand-colour
// signatures name (311's environment) and the named colors that the metadata search's (155) color
// filters and buckets hold, so that they load and compare where WPF does not run.
namespace System.Windows.Media
{
    /// <summary>
    /// A color of alpha, red, green and blue bytes; two colors are equal when all four are.
    /// </summary>
    public struct Color : IEquatable<Color>
    {
        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }

        public static Color FromArgb(byte a, byte r, byte g, byte b) => new Color { A = a, R = r, G = g, B = b };

        public static Color FromRgb(byte r, byte g, byte b) => FromArgb(255, r, g, b);

        public bool Equals(Color other) => A == other.A && R == other.R && G == other.G && B == other.B;

        public override bool Equals(object obj) => obj is Color other && Equals(other);

        public override int GetHashCode() => (A << 24) | (R << 16) | (G << 8) | B;

        public static bool operator ==(Color left, Color right) => left.Equals(right);

        public static bool operator !=(Color left, Color right) => !left.Equals(right);

        public override string ToString() => string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", A, R, G, B);
    }

    /// <summary>
    /// The named colors that the code uses, with their standard values.
    /// </summary>
    public static class Colors
    {
        public static Color Beige => Color.FromRgb(0xF5, 0xF5, 0xDC);
        public static Color Black => Color.FromRgb(0x00, 0x00, 0x00);
        public static Color Blue => Color.FromRgb(0x00, 0x00, 0xFF);
        public static Color Gray => Color.FromRgb(0x80, 0x80, 0x80);
        public static Color Green => Color.FromRgb(0x00, 0x80, 0x00);
        public static Color Orange => Color.FromRgb(0xFF, 0xA5, 0x00);
        public static Color Pink => Color.FromRgb(0xFF, 0xC0, 0xCB);
        public static Color Purple => Color.FromRgb(0x80, 0x00, 0x80);
        public static Color Red => Color.FromRgb(0xFF, 0x00, 0x00);
        public static Color White => Color.FromRgb(0xFF, 0xFF, 0xFF);
        public static Color Yellow => Color.FromRgb(0xFF, 0xFF, 0x00);
    }
}
