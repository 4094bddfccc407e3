// Stand-in for Syncfusion Essential PDF: elements laid out on pages (text, images, page number
// fields).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;

namespace Syncfusion.Pdf.Graphics
{
    public enum PdfLayoutType
    {
        Paginate,
        OnePage
    }

    public enum PdfLayoutBreakType
    {
        FitPage,
        FitElement,
        FitColumnsToPage
    }

    public class PdfLayoutFormat
    {
        public PdfLayoutType Layout { get; set; }

        public PdfLayoutBreakType Break { get; set; }
    }

    public class PdfLayoutResult
    {
        internal PdfLayoutResult(RectangleF bounds)
        {
            Bounds = bounds;
        }

        public PdfLayoutResult(PdfPage page, RectangleF bounds)
            : this(bounds)
        {
            Page = page;
        }

        /// <summary>The page that the element ends on.</summary>
        public PdfPage Page { get; }

        /// <summary>The part of the element on its last page.</summary>
        public RectangleF Bounds { get; }
    }

    public class PdfTextElement
    {
        private readonly string _text;
        private readonly PdfFont _font;
        private readonly PdfBrush _brush;
        private readonly PdfStringFormat _format;

        public PdfTextElement(string text, PdfFont font, PdfPen pen, PdfBrush brush, PdfStringFormat format)
        {
            _text = text;
            _font = font;
            _brush = brush;
            _format = format;
        }

        public PdfTextElement(string text, PdfFont font, PdfBrush brush)
            : this(text, font, null, brush, null)
        {
        }

        public PdfLayoutResult Draw(PdfPage page, PointF location)
        {
            return Draw(page, new RectangleF(location, SizeF.Empty), new PdfLayoutFormat());
        }

        public PdfLayoutResult Draw(PdfPage page, RectangleF layoutRectangle)
        {
            return Draw(page, layoutRectangle, new PdfLayoutFormat());
        }

        /// <summary>Draws the text from the location on a graphics (a template's), without wrapping.</summary>
        public void Draw(PdfGraphics graphics, float x, float y)
        {
            graphics.DrawString(_text, _font, _brush, x, y, _format);
        }

        public PdfLayoutResult Draw(PdfPage page, PointF location, float width, PdfLayoutFormat format)
        {
            return Draw(page, new RectangleF(location, new SizeF(width, 0)), format);
        }

        /// <summary>
        /// Draws the text wrapped at the width; lines that do not fit on the page go on to the next
        /// pages of its section, unless the layout is one page.
        /// </summary>
        public PdfLayoutResult Draw(PdfPage page, RectangleF layoutRectangle, PdfLayoutFormat format)
        {
            float width = layoutRectangle.Width > 0 ? layoutRectangle.Width : float.PositiveInfinity;
            List<string> lines = _font.Wrap(_text, width) ?? new List<string> { _text };
            float top = layoutRectangle.Y;
            float bottom = page.GetClientSize().Height;
            var pageLines = new List<string>();
            float lineWidth = 0;
            foreach (string line in lines)
            {
                if (pageLines.Count > 0 && format.Layout == PdfLayoutType.Paginate && top + (pageLines.Count + 1) * _font.Height > bottom)
                {
                    page.Graphics.DrawLines(_font, _brush, pageLines, new RectangleF(layoutRectangle.X, top, layoutRectangle.Width, 0), _format);
                    page = page.NextPage();
                    top = 0;
                    pageLines = new List<string>();
                }
                pageLines.Add(line);
                lineWidth = Math.Max(lineWidth, _font.LineWidth(line));
            }
            page.Graphics.DrawLines(_font, _brush, pageLines, new RectangleF(layoutRectangle.X, top, layoutRectangle.Width, layoutRectangle.Height), _format);
            return new PdfLayoutResult(new RectangleF(layoutRectangle.X, top, layoutRectangle.Width > 0 ? layoutRectangle.Width : lineWidth, pageLines.Count * _font.Height));
        }
    }

    /// <summary>Drawing kept apart from a page (a page's template), drawn with PdfGraphics.DrawPdfTemplate.</summary>
    public class PdfTemplate
    {
        public PdfTemplate(SizeF size)
        {
            Size = size;
            Graphics = new PdfGraphics(size);
        }

        public SizeF Size { get; }

        public PdfGraphics Graphics { get; }
    }

    /// <summary>The outline of a rectangle of a given size, drawn with a pen.</summary>
    public class PdfRectangle
    {
        private readonly PdfPen _pen;

        public PdfRectangle(PdfPen pen, float width, float height)
        {
            _pen = pen;
            Width = width;
            Height = height;
        }

        public float Width { get; }

        public float Height { get; }

        public PdfLayoutResult Draw(PdfPage page, PointF location)
        {
            var bounds = new RectangleF(location, new SizeF(Width, Height));
            page.Graphics.DrawRectangle(_pen, bounds);
            return new PdfLayoutResult(page, bounds);
        }
    }

    public abstract class PdfImage
    {
        private static int _count;

        internal string ResourceName { get; } = "Im" + Interlocked.Increment(ref _count);

        internal int PixelWidth { get; set; }

        internal int PixelHeight { get; set; }

        /// <summary>The pixels as 8-bit RGB, Flate (zlib) compressed.</summary>
        internal byte[] Data { get; set; }
    }

    public class PdfBitmap : PdfImage
    {
        public PdfBitmap(Stream stream)
        {
            if (stream == null)
                throw new ArgumentNullException(nameof(stream));
            using (Image image = Image.FromStream(stream))
                Load(image);
        }

        public PdfBitmap(Image image)
        {
            if (image == null)
                throw new ArgumentNullException(nameof(image));
            Load(image);
        }

        /// <summary>The width in pixels, which the stand-in draws as points at the image's own size.</summary>
        public int Width => PixelWidth;

        /// <summary>The height in pixels, which the stand-in draws as points at the image's own size.</summary>
        public int Height => PixelHeight;

        /// <summary>Draws the image at its own size from the location.</summary>
        public PdfLayoutResult Draw(PdfPage page, float x, float y)
        {
            return Draw(page, new RectangleF(x, y, Width, Height), new PdfLayoutFormat());
        }

        private void Load(Image image)
        {
            using (var bitmap = new Bitmap(image))
            using (var output = new MemoryStream())
            {
                PixelWidth = bitmap.Width;
                PixelHeight = bitmap.Height;
                var rgb = new byte[PixelWidth * PixelHeight * 3];
                int i = 0;
                for (int y = 0; y < PixelHeight; y++)
                {
                    for (int x = 0; x < PixelWidth; x++)
                    {
                        // Transparent pixels are laid on white paper.
                        Color c = bitmap.GetPixel(x, y);
                        rgb[i++] = (byte)((c.R * c.A + 255 * (255 - c.A)) / 255);
                        rgb[i++] = (byte)((c.G * c.A + 255 * (255 - c.A)) / 255);
                        rgb[i++] = (byte)((c.B * c.A + 255 * (255 - c.A)) / 255);
                    }
                }
                output.WriteByte(0x78);
                output.WriteByte(0x9C);
                using (var deflate = new DeflateStream(output, CompressionMode.Compress, true))
                    deflate.Write(rgb, 0, rgb.Length);
                uint a = 1, b = 0;
                foreach (byte value in rgb)
                {
                    a = (a + value) % 65521;
                    b = (b + a) % 65521;
                }
                uint adler = (b << 16) | a;
                output.Write(new[] { (byte)(adler >> 24), (byte)(adler >> 16), (byte)(adler >> 8), (byte)adler }, 0, 4);
                Data = output.ToArray();
            }
        }

        public PdfLayoutResult Draw(PdfPage page, RectangleF bounds, PdfLayoutFormat format)
        {
            page.Graphics.DrawImage(this, bounds);
            return new PdfLayoutResult(bounds);
        }
    }

    public abstract class PdfAutomaticField
    {
        protected PdfAutomaticField(PdfFont font, PdfBrush brush)
        {
            Font = font;
            Brush = brush;
        }

        internal PdfFont Font { get; }

        internal PdfBrush Brush { get; }

        public RectangleF Bounds { get; set; }

        public PdfStringFormat StringFormat { get; set; }

        internal abstract string GetValue(PdfPage page);

        /// <summary>Draws the field; its value is worked out for each page that shows it.</summary>
        public void Draw(PdfGraphics graphics)
        {
            graphics.DrawText(Font, Brush, Bounds, StringFormat, page => Font.Wrap(GetValue(page), float.PositiveInfinity));
        }
    }

    /// <summary>The number of the page, from 1.</summary>
    public class PdfPageNumberField : PdfAutomaticField
    {
        public PdfPageNumberField(PdfFont font, PdfBrush brush)
            : base(font, brush)
        {
        }

        internal override string GetValue(PdfPage page)
        {
            return (page.Section.Document.Pages.IndexOf(page) + 1).ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    /// <summary>The number of pages of the document.</summary>
    public class PdfPageCountField : PdfAutomaticField
    {
        public PdfPageCountField(PdfFont font, PdfBrush brush)
            : base(font, brush)
        {
        }

        internal override string GetValue(PdfPage page)
        {
            return page.Section.Document.Pages.Count.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    /// <summary>A text with {0}, {1}, ... filled with the values of the fields, in order.</summary>
    public class PdfCompositeField : PdfAutomaticField
    {
        private readonly string _text;
        private readonly PdfAutomaticField[] _fields;

        public PdfCompositeField(PdfFont font, PdfBrush brush, string text, params PdfAutomaticField[] list)
            : base(font, brush)
        {
            _text = text;
            _fields = list;
        }

        internal override string GetValue(PdfPage page)
        {
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, _text ?? "", _fields.Select(field => (object)field.GetValue(page)).ToArray());
        }
    }
}
