// Stand-in for Syncfusion Essential PDF: fonts. All are drawn with the PDF standard fonts (or the
// predefined CJK fonts), which every reader has, so nothing is embedded; text is measured with
// the Helvetica metrics (Courier: fixed pitch; CJK fonts: one em a character).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Text;

namespace Syncfusion.Pdf.Graphics
{
    [Flags]
    public enum PdfFontStyle
    {
        Regular = 0,
        Bold = 1,
        Italic = 2,
        Underline = 4,
        Strikeout = 8
    }

    public enum PdfFontFamily
    {
        Helvetica,
        Courier,
        TimesRoman,
        Symbol,
        ZapfDingbats
    }

    public enum PdfCjkFontFamily
    {
        HeiseiKakuGothicW5,
        HeiseiMinchoW3,
        HanyangSystemsGothicMedium,
        HanyangSystemsShinMyeongJOMedium,
        MonotypeHeiMedium,
        MonotypeSungLight,
        SinoTypeSongLight
    }

    public abstract class PdfFont
    {
        // Advance widths (1/1000 em) of the characters 32-126 in Helvetica and Helvetica-Bold.
        private static readonly int[] HelveticaWidths = Parse(
            "278 278 355 556 556 889 667 191 333 333 389 584 278 333 278 278 556 556 556 556 556 556 556 556 556 556 " +
            "278 278 584 584 584 556 1015 667 667 722 722 667 611 778 722 278 500 667 556 833 722 778 667 778 722 667 " +
            "611 722 667 944 667 667 611 278 278 278 469 556 333 556 556 500 556 556 278 556 556 222 222 500 222 833 " +
            "556 556 556 556 333 500 278 556 500 722 500 500 500 334 260 334 584");
        private static readonly int[] HelveticaBoldWidths = Parse(
            "278 333 474 556 556 889 722 238 333 333 389 584 278 333 278 278 556 556 556 556 556 556 556 556 556 556 " +
            "333 333 584 584 584 611 975 722 722 722 722 667 611 778 722 278 556 722 611 833 722 778 667 778 722 667 " +
            "611 722 667 944 667 667 611 333 278 333 584 556 333 556 611 556 611 556 333 611 611 278 278 556 278 889 " +
            "611 611 611 611 389 556 333 611 556 778 556 556 500 389 280 389 584");

        private static int[] Parse(string widths)
        {
            string[] values = widths.Split(' ');
            var result = new int[values.Length];
            for (int i = 0; i < values.Length; i++)
                result[i] = int.Parse(values[i], CultureInfo.InvariantCulture);
            return result;
        }

        // The characters of WinAnsiEncoding at 0x80-0x9F (Windows-1252), unused codes as '\0'.
        private const string WinAnsiHigh = "\u20AC\0\u201A\u0192\u201E\u2026\u2020\u2021\u02C6\u2030\u0160\u2039\u0152\0\u017D\0" +
            "\0\u2018\u2019\u201C\u201D\u2022\u2013\u2014\u02DC\u2122\u0161\u203A\u0153\0\u017E\u0178";

        protected PdfFont(float size, PdfFontStyle style)
        {
            Size = size;
            Style = style;
        }

        public float Size { get; }

        public PdfFontStyle Style { get; }

        /// <summary>The height of one line of text.</summary>
        public float Height => Size * 1.15f;

        /// <summary>From the top of a line to its baseline.</summary>
        internal float Ascent => Size * 0.9f;

        /// <summary>The name of the font in the file (its BaseFont).</summary>
        internal abstract string BaseFont { get; }

        /// <summary>The font's resource name in the content streams.</summary>
        internal string ResourceName
        {
            get
            {
                var name = new StringBuilder("F");
                foreach (char c in BaseFont)
                {
                    if (char.IsLetterOrDigit(c))
                        name.Append(c);
                }
                return name.ToString();
            }
        }

        /// <summary>The font dictionary, written once a file.</summary>
        internal virtual string Dictionary =>
            "<< /Type /Font /Subtype /Type1 /BaseFont /" + BaseFont + (BaseFont == "ZapfDingbats" ? "" : " /Encoding /WinAnsiEncoding") + " >>";

        /// <summary>The text as a PDF string in the font's encoding.</summary>
        internal virtual string Encode(string text)
        {
            var result = new StringBuilder("(");
            foreach (char c in text)
            {
                if (c == '(' || c == ')' || c == '\\')
                    result.Append('\\').Append(c);
                else if (c >= 32 && c < 127)
                    result.Append(c);
                else if (c >= 160 && c < 256)
                    result.Append('\\').Append(Convert.ToString(c, 8));
                else if (c > 255 && WinAnsiHigh.IndexOf(c) >= 0)
                    result.Append('\\').Append(Convert.ToString(0x80 + WinAnsiHigh.IndexOf(c), 8));
                else
                    result.Append('?');
            }
            return result.Append(')').ToString();
        }

        /// <summary>Advance width of a character in 1/1000 em.</summary>
        internal virtual int CharWidth(char c)
        {
            int[] widths = (Style & PdfFontStyle.Bold) != 0 ? HelveticaBoldWidths : HelveticaWidths;
            return c >= 32 && c < 127 ? widths[c - 32] : 556;
        }

        internal float LineWidth(string line)
        {
            float width = 0;
            foreach (char c in line)
                width += CharWidth(c);
            return width * Size / 1000;
        }

        /// <summary>The format aligns the text only, so the size is the one without it.</summary>
        public SizeF MeasureString(string text, PdfStringFormat format)
        {
            return MeasureString(text);
        }

        public SizeF MeasureString(string text)
        {
            return MeasureString(text, float.PositiveInfinity);
        }

        /// <summary>
        /// The size of the text wrapped at the width; empty when the text is empty or when not even
        /// one character fits the width.
        /// </summary>
        public SizeF MeasureString(string text, float width)
        {
            List<string> lines = Wrap(text, width);
            if (lines == null || lines.Count == 0)
                return SizeF.Empty;
            float lineWidth = 0;
            foreach (string line in lines)
                lineWidth = Math.Max(lineWidth, LineWidth(line));
            return new SizeF(lineWidth, lines.Count * Height);
        }

        /// <summary>
        /// Breaks the text into lines at its line feeds and, between words (or inside a word that is
        /// wider than the width), where a line would be wider than the width. Null when a single
        /// character is wider than the width.
        /// </summary>
        internal List<string> Wrap(string text, float width)
        {
            var lines = new List<string>();
            if (string.IsNullOrEmpty(text))
                return lines;
            foreach (string paragraph in text.Replace("\r\n", "\n").Split('\n'))
            {
                var line = new StringBuilder();
                foreach (string word in paragraph.Split(' '))
                {
                    string candidate = line.Length == 0 ? word : line + " " + word;
                    if (LineWidth(candidate) <= width)
                    {
                        line.Clear().Append(candidate);
                        continue;
                    }
                    if (line.Length > 0)
                    {
                        lines.Add(line.ToString());
                        line.Clear();
                    }
                    foreach (char c in word)
                    {
                        if (LineWidth(line.ToString() + c) > width)
                        {
                            if (line.Length == 0)
                                return null;
                            lines.Add(line.ToString());
                            line.Clear();
                        }
                        line.Append(c);
                    }
                }
                lines.Add(line.ToString());
            }
            return lines;
        }
    }

    public class PdfStandardFont : PdfFont
    {
        public PdfStandardFont(PdfFontFamily fontFamily, float size)
            : this(fontFamily, size, PdfFontStyle.Regular)
        {
        }

        public PdfStandardFont(PdfFontFamily fontFamily, float size, PdfFontStyle style)
            : base(size, style)
        {
            FontFamily = fontFamily;
        }

        public PdfFontFamily FontFamily { get; }

        internal override string BaseFont
        {
            get
            {
                bool bold = (Style & PdfFontStyle.Bold) != 0;
                bool italic = (Style & PdfFontStyle.Italic) != 0;
                switch (FontFamily)
                {
                    case PdfFontFamily.Courier:
                        return "Courier" + (bold || italic ? "-" : "") + (bold ? "Bold" : "") + (italic ? "Oblique" : "");
                    case PdfFontFamily.TimesRoman:
                        return bold && italic ? "Times-BoldItalic" : bold ? "Times-Bold" : italic ? "Times-Italic" : "Times-Roman";
                    case PdfFontFamily.Symbol:
                        return "Symbol";
                    case PdfFontFamily.ZapfDingbats:
                        return "ZapfDingbats";
                    default:
                        return "Helvetica" + (bold || italic ? "-" : "") + (bold ? "Bold" : "") + (italic ? "Oblique" : "");
                }
            }
        }

        internal override int CharWidth(char c)
        {
            switch (FontFamily)
            {
                case PdfFontFamily.Courier:
                    return 600;
                case PdfFontFamily.Symbol:
                case PdfFontFamily.ZapfDingbats:
                    return 800;
                default:
                    return base.CharWidth(c);
            }
        }
    }

    /// <summary>
    /// A system font. The stand-in does not embed font files: it draws and measures the text with
    /// the Helvetica standard font of the same style.
    /// </summary>
    public class PdfTrueTypeFont : PdfFont, IDisposable
    {
        public PdfTrueTypeFont(Font font)
            : this(font, false)
        {
        }

        public PdfTrueTypeFont(Font font, bool unicode)
            : base(font.SizeInPoints, (PdfFontStyle)font.Style)
        {
            Name = font.Name;
        }

        public string Name { get; }

        internal override string BaseFont => new PdfStandardFont(PdfFontFamily.Helvetica, Size, Style).BaseFont;

        public void Dispose()
        {
        }
    }

    /// <summary>One of the predefined CJK fonts of PDF readers, written as UCS-2 text.</summary>
    public class PdfCjkStandardFont : PdfFont
    {
        public PdfCjkStandardFont(PdfCjkFontFamily fontFamily, float size, PdfFontStyle style)
            : base(size, style)
        {
            FontFamily = fontFamily;
        }

        public PdfCjkFontFamily FontFamily { get; }

        internal override string BaseFont
        {
            get
            {
                switch (FontFamily)
                {
                    case PdfCjkFontFamily.HeiseiMinchoW3: return "HeiseiMin-W3";
                    case PdfCjkFontFamily.HanyangSystemsGothicMedium: return "HYGoThic-Medium";
                    case PdfCjkFontFamily.HanyangSystemsShinMyeongJOMedium: return "HYSMyeongJo-Medium";
                    case PdfCjkFontFamily.MonotypeHeiMedium: return "MHei-Medium";
                    case PdfCjkFontFamily.MonotypeSungLight: return "MSung-Light";
                    case PdfCjkFontFamily.SinoTypeSongLight: return "STSong-Light";
                    default: return "HeiseiKakuGo-W5";
                }
            }
        }

        internal override string Dictionary
        {
            get
            {
                string ordering, cmap;
                switch (FontFamily)
                {
                    case PdfCjkFontFamily.HanyangSystemsGothicMedium:
                    case PdfCjkFontFamily.HanyangSystemsShinMyeongJOMedium:
                        ordering = "Korea1"; cmap = "UniKS-UCS2-H"; break;
                    case PdfCjkFontFamily.MonotypeHeiMedium:
                    case PdfCjkFontFamily.MonotypeSungLight:
                        ordering = "CNS1"; cmap = "UniCNS-UCS2-H"; break;
                    case PdfCjkFontFamily.SinoTypeSongLight:
                        ordering = "GB1"; cmap = "UniGB-UCS2-H"; break;
                    default:
                        ordering = "Japan1"; cmap = "UniJIS-UCS2-H"; break;
                }
                return "<< /Type /Font /Subtype /Type0 /BaseFont /" + BaseFont + " /Encoding /" + cmap +
                    " /DescendantFonts [<< /Type /Font /Subtype /CIDFontType0 /BaseFont /" + BaseFont +
                    " /CIDSystemInfo << /Registry (Adobe) /Ordering (" + ordering + ") /Supplement 2 >> /DW 1000" +
                    " /FontDescriptor << /Type /FontDescriptor /FontName /" + BaseFont +
                    " /Flags 4 /FontBBox [0 -200 1000 900] /ItalicAngle 0 /Ascent 880 /Descent -120 /CapHeight 700 /StemV 80 >> >>] >>";
            }
        }

        internal override string Encode(string text)
        {
            var result = new StringBuilder("<");
            foreach (char c in text)
                result.Append(((int)c).ToString("X4", CultureInfo.InvariantCulture));
            return result.Append('>').ToString();
        }

        internal override int CharWidth(char c)
        {
            return 1000;
        }
    }
}
