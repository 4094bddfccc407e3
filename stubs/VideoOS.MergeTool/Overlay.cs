// Plain stand-in for VideoOS.MergeTool (see MergeTool.cs): the caption overlays and the font choice that the
// client's export hands to a merge job.
using System.Drawing;
using System.IO;

namespace VideoOS.MergeTool.Overlay
{
    public enum HorizontalAlignemnt { Left, Center, Right }
    public enum VerticalAlignemnt { Top, Center, Bottom }

    public interface IOverlay
    {
        Location Location { get; set; }
        Background Background { get; set; }
        Font Font { get; set; }
    }

    public class Location
    {
        public int X { get; set; }
        public int Y { get; set; }
        public HorizontalAlignemnt HorizontalAlignemnt { get; set; }
        public VerticalAlignemnt VerticalAlignemnt { get; set; }
    }

    public class Border
    {
        public Border(int width) { Width = width; }
        public int Width { get; }
    }

    public class Background
    {
        public Color Color { get; set; }
        public Border Border { get; set; }
        public bool Enabled { get; set; }
    }

    public class Font
    {
        public FileInfo FontFile { get; set; }
        public int Size { get; set; }
        public Color Color { get; set; }
    }

    public class OverlayTimestamp : IOverlay
    {
        public Location Location { get; set; }
        public Background Background { get; set; }
        public Font Font { get; set; }
    }

    public class OverlayText : OverlayTimestamp
    {
        public string Text { get; set; }
    }
}

namespace VideoOS.MergeTool.Tools
{
    public class SelectedFont
    {
        public SelectedFont(string fontFile) { FontFile = fontFile; }
        public string FontFile { get; }
    }

    /// <summary>Picks the caption font file: the default file of the font folder.</summary>
    public class FontSelector
    {
        private readonly DirectoryInfo _fontDirectory;
        private readonly string _defaultFile;

        public FontSelector(DirectoryInfo fontDirectory, string defaultFile)
        {
            _fontDirectory = fontDirectory;
            _defaultFile = defaultFile;
        }

        public SelectedFont GetFontFile(string text) => new SelectedFont(Path.Combine(_fontDirectory.FullName, _defaultFile));
    }
}
