// Stand-in for Syncfusion Essential PDF: drawing. A PdfGraphics keeps the PDF content operators of
// a page or template, in points with the origin at the top left and y growing downwards; the
// writer places them on the page.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Text;

namespace Syncfusion.Pdf.Graphics
{
    public enum PdfTextAlignment
    {
        Left,
        Center,
        Right,
        Justify
    }

    public enum PdfVerticalAlignment
    {
        Top,
        Middle,
        Bottom
    }

    public enum PdfTextDirection
    {
        None,
        LeftToRight,
        RightToLeft
    }

    public enum PdfGraphicsUnit
    {
        Point,
        Pixel
    }

    public class PdfStringFormat
    {
        public PdfStringFormat()
        {
        }

        public PdfStringFormat(PdfTextAlignment alignment, PdfVerticalAlignment lineAlignment)
        {
            Alignment = alignment;
            LineAlignment = lineAlignment;
        }

        internal PdfTextAlignment Alignment { get; }

        internal PdfVerticalAlignment LineAlignment { get; }

        /// <summary>Kept, but the stand-in lays out all text left to right.</summary>
        public PdfTextDirection TextDirection { get; set; }
    }

    public class PdfMargins
    {
        public PdfMargins()
        {
            Left = Right = Top = Bottom = 40;
        }

        public float Left { get; set; }
        public float Right { get; set; }
        public float Top { get; set; }
        public float Bottom { get; set; }

        /// <summary>Sets the four margins at once.</summary>
        public float All
        {
            set { Left = Right = Top = Bottom = value; }
        }
    }

    /// <summary>A colour of the PDF drawing, as a System.Drawing colour.</summary>
    public struct PdfColor
    {
        private readonly Color _color;

        public PdfColor(Color color)
        {
            _color = color;
        }

        public static implicit operator Color(PdfColor color)
        {
            return color._color;
        }
    }

    public abstract class PdfBrush
    {
        internal abstract Color Color { get; }
    }

    public class PdfSolidBrush : PdfBrush
    {
        private readonly Color _color;

        public PdfSolidBrush(Color color)
        {
            _color = color;
        }

        internal override Color Color => _color;
    }

    public static class PdfBrushes
    {
        public static PdfBrush Black => new PdfSolidBrush(Color.Black);
        public static PdfBrush White => new PdfSolidBrush(Color.White);
        public static PdfBrush Gray => new PdfSolidBrush(Color.Gray);
        public static PdfBrush LightGray => new PdfSolidBrush(Color.LightGray);
    }

    public class PdfPen
    {
        public PdfPen(Color color)
            : this(color, 1)
        {
        }

        public PdfPen(Color color, float width)
        {
            Color = color;
            Width = width;
        }

        public PdfPen(PdfBrush brush, float width)
            : this(brush.Color, width)
        {
        }

        internal Color Color { get; }

        public float Width { get; set; }
    }

    public static class PdfPens
    {
        public static PdfPen Black => new PdfPen(Color.Black);
        public static PdfPen White => new PdfPen(Color.White);
        public static PdfPen Transparent => new PdfPen(Color.Transparent);
    }

    public class PdfUnitConvertor
    {
        public SizeF ConvertToPixels(SizeF size, PdfGraphicsUnit fromUnit)
        {
            float factor = fromUnit == PdfGraphicsUnit.Point ? 96f / 72f : 1f;
            return new SizeF(size.Width * factor, size.Height * factor);
        }
    }

    public class PdfGraphics
    {
        private readonly SizeF _size;
        private readonly PdfPage _page;

        /// <summary>Content operators; a field's text is only known for the page it is drawn on.</summary>
        internal readonly List<Func<PdfPage, string>> Operations = new List<Func<PdfPage, string>>();
        internal readonly Dictionary<string, PdfFont> Fonts = new Dictionary<string, PdfFont>();
        internal readonly List<PdfImage> Images = new List<PdfImage>();

        internal PdfGraphics(SizeF size, PdfPage page = null)
        {
            _size = size;
            _page = page;
        }

        /// <summary>The drawing area: the client area of a page, or a template's bounds.</summary>
        internal SizeF Size => _page != null ? _page.GetClientSize() : _size;

        public SizeF ClientSize => Size;

        /// <summary>Draws a page's template with its top left corner at the location.</summary>
        public void DrawPdfTemplate(PdfTemplate template, PointF location)
        {
            Add(null, template.Graphics, location);
        }

        /// <summary>
        /// Draws what another graphics holds from the location on; page fields take the text of the source page when it
        /// is given, else of the page drawn on.
        /// </summary>
        internal void Add(PdfPage sourcePage, PdfGraphics source, PointF location)
        {
            foreach (KeyValuePair<string, PdfFont> font in source.Fonts)
                Fonts[font.Key] = font.Value;
            foreach (PdfImage image in source.Images)
            {
                if (!Images.Contains(image))
                    Images.Add(image);
            }
            List<Func<PdfPage, string>> operations = source.Operations;
            Operations.Add(page =>
            {
                var content = new StringBuilder("q 1 0 0 1 " + N(location.X) + " " + N(location.Y) + " cm\n");
                foreach (Func<PdfPage, string> operation in operations)
                    content.Append(operation(sourcePage ?? page)).Append('\n');
                return content.Append("Q").ToString();
            });
        }

        internal static string N(float value)
        {
            return Math.Round(value, 3).ToString("0.###", CultureInfo.InvariantCulture);
        }

        private void Add(string operators)
        {
            Operations.Add(page => operators);
        }

        private static string Fill(Color color)
        {
            return N(color.R / 255f) + " " + N(color.G / 255f) + " " + N(color.B / 255f) + " rg ";
        }

        private static string Stroke(PdfPen pen)
        {
            return N(pen.Color.R / 255f) + " " + N(pen.Color.G / 255f) + " " + N(pen.Color.B / 255f) + " RG " + N(pen.Width) + " w ";
        }

        private static bool Visible(Color color)
        {
            return color.A != 0;
        }

        public void DrawRectangle(PdfBrush brush, RectangleF rectangle)
        {
            DrawRectangle(null, brush, rectangle);
        }

        public void DrawRectangle(PdfPen pen, RectangleF rectangle)
        {
            DrawRectangle(pen, null, rectangle);
        }

        public void DrawRectangle(PdfPen pen, float x, float y, float width, float height)
        {
            DrawRectangle(pen, null, new RectangleF(x, y, width, height));
        }

        public void DrawRectangle(PdfPen pen, PdfBrush brush, RectangleF rectangle)
        {
            string path = N(rectangle.X) + " " + N(rectangle.Y) + " " + N(rectangle.Width) + " " + N(rectangle.Height) + " re ";
            if (brush != null && Visible(brush.Color))
                Add(Fill(brush.Color) + path + "f");
            if (pen != null && Visible(pen.Color))
                Add(Stroke(pen) + path + "S");
        }

        public void DrawLine(PdfPen pen, PointF point1, PointF point2)
        {
            DrawLine(pen, point1.X, point1.Y, point2.X, point2.Y);
        }

        public void DrawLine(PdfPen pen, float x1, float y1, float x2, float y2)
        {
            if (pen != null && Visible(pen.Color))
                Add(Stroke(pen) + N(x1) + " " + N(y1) + " m " + N(x2) + " " + N(y2) + " l S");
        }

        /// <summary>Turns all later drawing by the angle in degrees, clockwise, around the origin.</summary>
        public void RotateTransform(float angle)
        {
            double theta = angle * Math.PI / 180;
            float cos = (float)Math.Cos(theta), sin = (float)Math.Sin(theta);
            Add(N(cos) + " " + N(sin) + " " + N(-sin) + " " + N(cos) + " 0 0 cm");
        }

        public void DrawImage(PdfImage image, RectangleF rectangle)
        {
            DrawImage(image, rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
        }

        public void DrawImage(PdfImage image, PointF point, SizeF size)
        {
            DrawImage(image, point.X, point.Y, size.Width, size.Height);
        }

        public void DrawImage(PdfImage image, float x, float y, float width, float height)
        {
            if (!Images.Contains(image))
                Images.Add(image);
            // The image fills the unit square with its first row at the top: flip it back.
            Add("q " + N(width) + " 0 0 " + N(-height) + " " + N(x) + " " + N(y + height) + " cm /" + image.ResourceName + " Do Q");
        }

        public void DrawString(string text, PdfFont font, PdfBrush brush, PointF point)
        {
            DrawString(text, font, brush, point.X, point.Y);
        }

        public void DrawString(string text, PdfFont font, PdfBrush brush, float x, float y)
        {
            DrawLines(font, brush, font.Wrap(text, float.PositiveInfinity), new RectangleF(x, y, 0, 0), null);
        }

        /// <summary>Draws the text aligned at the point: right aligned text ends there, centred text is centred on it.</summary>
        public void DrawString(string text, PdfFont font, PdfBrush brush, float x, float y, PdfStringFormat format)
        {
            DrawLines(font, brush, font.Wrap(text, float.PositiveInfinity), new RectangleF(x, y, 0, 0), format);
        }

        /// <summary>Draws the text wrapped at the rectangle's width and aligned in it.</summary>
        public void DrawString(string text, PdfFont font, PdfBrush brush, RectangleF layoutRectangle, PdfStringFormat format)
        {
            float width = layoutRectangle.Width > 0 ? layoutRectangle.Width : float.PositiveInfinity;
            DrawLines(font, brush, font.Wrap(text, width) ?? new List<string> { text }, layoutRectangle, format);
        }

        internal void DrawLines(PdfFont font, PdfBrush brush, List<string> lines, RectangleF area, PdfStringFormat format)
        {
            if (lines == null || lines.Count == 0)
                return;
            var texts = new List<string>(lines);
            DrawText(font, brush, area, format, page => texts);
        }

        /// <summary>
        /// Draws lines of text from the top left of the area, aligned in it when it has a size, or
        /// to the left of its location for a right alignment when it has none.
        /// </summary>
        internal void DrawText(PdfFont font, PdfBrush brush, RectangleF area, PdfStringFormat format, Func<PdfPage, List<string>> linesOf)
        {
            Fonts[font.BaseFont] = font;
            PdfTextAlignment alignment = format?.Alignment ?? PdfTextAlignment.Left;
            PdfVerticalAlignment lineAlignment = format?.LineAlignment ?? PdfVerticalAlignment.Top;
            Color color = brush?.Color ?? Color.Black;
            bool underline = (font.Style & PdfFontStyle.Underline) != 0;
            Operations.Add(page =>
            {
                List<string> lines = linesOf(page);
                var text = new StringBuilder();
                float y = area.Y;
                if (area.Height > 0 && lineAlignment != PdfVerticalAlignment.Top)
                {
                    float free = area.Height - lines.Count * font.Height;
                    y += lineAlignment == PdfVerticalAlignment.Middle ? free / 2 : free;
                }
                foreach (string line in lines)
                {
                    float lineWidth = font.LineWidth(line);
                    float x = area.X;
                    // Justify falls through to the left-aligned position here, whereas Syncfusion
                    // stretches justified lines to fill the width.
                    if (alignment == PdfTextAlignment.Right)
                        x = area.Width > 0 ? area.Right - lineWidth : area.X - lineWidth;
                    else if (alignment == PdfTextAlignment.Center)
                        x = area.Width > 0 ? area.X + (area.Width - lineWidth) / 2 : area.X - lineWidth / 2;
                    float baseline = y + font.Ascent;
                    text.Append("BT /").Append(font.ResourceName).Append(' ').Append(N(font.Size)).Append(" Tf ")
                        .Append(Fill(color)).Append("1 0 0 -1 ").Append(N(x)).Append(' ').Append(N(baseline)).Append(" Tm ")
                        .Append(font.Encode(line)).Append(" Tj ET\n");
                    if (underline && line.Length > 0)
                    {
                        float underlineY = baseline + font.Size * 0.1f;
                        text.Append(N(color.R / 255f)).Append(' ').Append(N(color.G / 255f)).Append(' ').Append(N(color.B / 255f))
                            .Append(" RG ").Append(N(font.Size / 18)).Append(" w ").Append(N(x)).Append(' ').Append(N(underlineY))
                            .Append(" m ").Append(N(x + lineWidth)).Append(' ').Append(N(underlineY)).Append(" l S\n");
                    }
                    y += font.Height;
                }
                return text.ToString();
            });
        }
    }
}
