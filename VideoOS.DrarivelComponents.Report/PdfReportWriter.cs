using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PdfSharp;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using VideoOS.Platform;
using VideoOS.Platform.Data;

namespace VideoOS.DrarivelComponents.Report
{
    /// <summary>
    /// Lays a report's elements out on PDF pages, top to bottom, a new page where one does not fit
    /// and after the front page, and writes the footer on the pages when all are laid out.
    /// </summary>
    internal class PdfReportWriter
    {
        private const double Margin = 50;
        private const double FooterHeight = 20;
        private const double TextSize = 10;

        private readonly ReportDefinition _reportDefinition;
        private readonly PdfDocument _document = new PdfDocument();
        private readonly XFont _font;
        private readonly XFont _boldFont;
        private readonly XFont _titleFont;
        private XGraphics _graphics;
        private PdfPage _page;
        private double _y;

        static PdfReportWriter()
        {
            if (GlobalFontSettings.FontResolver == null)
                GlobalFontSettings.FontResolver = new SystemFontResolver();
        }

        internal PdfReportWriter(ReportDefinition reportDefinition)
        {
            _reportDefinition = reportDefinition;
            string family = (reportDefinition.DefaultFont ?? ReportFont.DefaultFont).FamilyName;
            _font = new XFont(family, TextSize);
            _boldFont = new XFont(family, TextSize, XFontStyleEx.Bold);
            _titleFont = new XFont(family, 18, XFontStyleEx.Bold);
        }

        private double Width { get { return _page.Width.Point - 2 * Margin; } }

        private double Bottom { get { return _page.Height.Point - Margin - FooterHeight; } }

        internal void Write(IEnumerable<ReportElement> elements, ReportFooter footer, Stream stream)
        {
            NewPage();
            foreach (ReportElement element in elements ?? Enumerable.Empty<ReportElement>())
            {
                if (element is ImageTitlePropertiesFrontPageReportElement frontPage)
                    WriteFrontPage(frontPage);
                else if (element is PropertiesSnapshotsReportElement propertiesSnapshots)
                    WritePropertiesSnapshots(propertiesSnapshots);
                else if (element is HorizontalLineReportElement)
                    WriteHorizontalLine();
            }
            _graphics.Dispose();
            WriteFooters(footer as TextPageNumberReportFooter);
            _document.Save(stream, false);
        }

        private void NewPage()
        {
            _graphics?.Dispose();
            _page = _document.AddPage();
            _page.Size = _reportDefinition.PageFormat == ReportPageFormat.Letter ? PageSize.Letter : PageSize.A4;
            _graphics = XGraphics.FromPdfPage(_page);
            _y = Margin;
        }

        private void Room(double height)
        {
            if (_y + height > Bottom && _y > Margin)
                NewPage();
        }

        private void WriteFrontPage(ImageTitlePropertiesFrontPageReportElement frontPage)
        {
            if (frontPage.Image != null)
            {
                using (XImage image = ToXImage(frontPage.Image))
                {
                    double height = Math.Min(80, image.PointHeight);
                    double width = image.PointWidth * height / image.PointHeight;
                    _graphics.DrawImage(image, Margin, _y, width, height);
                    _y += height + 20;
                }
            }
            WriteText(frontPage.Title?.Text, _titleFont, 0, Width);
            _y += 20;
            foreach (ReportPropertySection section in frontPage.PropertySections ?? new List<ReportPropertySection>())
            {
                if (section.HeaderText != null)
                {
                    _y += 10;
                    WriteText(section.HeaderText.Text, _boldFont, 0, Width);
                }
                WriteProperties(section.Properties);
            }
            NewPage();
        }

        private void WritePropertiesSnapshots(PropertiesSnapshotsReportElement element)
        {
            _y += 5;
            WriteProperties(element.Properties);
            List<ReportSnapshot> snapshots = element.Snapshots ?? new List<ReportSnapshot>();
            int columns = Math.Max(1, element.SnapshotColumns);
            double columnWidth = (Width - (columns - 1) * 10) / columns;
            for (int row = 0; row * columns < snapshots.Count; row++)
            {
                List<XImage> images = snapshots.Skip(row * columns).Take(columns).Select(GetSnapshot).ToList();
                double rowHeight = images.Where(x => x != null).Select(x => columnWidth * x.PointHeight / x.PointWidth).DefaultIfEmpty(0).Max();
                Room(rowHeight + 5);
                for (int column = 0; column < images.Count; column++)
                {
                    if (images[column] == null)
                        continue;
                    _graphics.DrawImage(images[column], Margin + column * (columnWidth + 10), _y + 5, columnWidth,
                        columnWidth * images[column].PointHeight / images[column].PointWidth);
                    images[column].Dispose();
                }
                _y += rowHeight + 5;
            }
            _y += 5;
        }

        private void WriteHorizontalLine()
        {
            Room(10);
            _y += 5;
            _graphics.DrawLine(XPens.Gray, Margin, _y, Margin + Width, _y);
            _y += 5;
        }

        /// <summary>
        /// Writes each property as a line: its key in bold in the left third, its value beside it.
        /// </summary>
        private void WriteProperties(IEnumerable<ReportTextProperty> properties)
        {
            foreach (ReportTextProperty property in properties ?? Enumerable.Empty<ReportTextProperty>())
            {
                double keyWidth = Width / 3;
                List<string> keyLines = Wrap(property.Key?.Text, _boldFont, keyWidth - 5);
                List<string> valueLines = Wrap(property.Value?.Text, _font, Width - keyWidth);
                double lineHeight = _font.GetHeight();
                Room(Math.Max(keyLines.Count, valueLines.Count) * lineHeight);
                double top = _y;
                DrawLines(keyLines, _boldFont, 0);
                double keyBottom = _y;
                _y = top;
                DrawLines(valueLines, _font, keyWidth);
                _y = Math.Max(_y, keyBottom);
            }
        }

        private void WriteText(string text, XFont font, double left, double width)
        {
            List<string> lines = Wrap(text, font, width);
            Room(lines.Count * font.GetHeight());
            DrawLines(lines, font, left);
        }

        private void DrawLines(IEnumerable<string> lines, XFont font, double left)
        {
            foreach (string line in lines)
            {
                Room(font.GetHeight());
                _graphics.DrawString(line, font, XBrushes.Black, new XRect(Margin + left, _y, Width - left, font.GetHeight()), XStringFormats.TopLeft);
                _y += font.GetHeight();
            }
        }

        /// <summary>
        /// Breaks a text into lines that fit the width, at spaces, and at the line breaks it holds;
        /// a word wider than the line stands alone on its line.
        /// </summary>
        private List<string> Wrap(string text, XFont font, double width)
        {
            var lines = new List<string>();
            foreach (string paragraph in (text ?? string.Empty).Replace("\r\n", "\n").Split('\n'))
            {
                string line = string.Empty;
                foreach (string word in paragraph.Split(' '))
                {
                    string candidate = line.Length == 0 ? word : line + " " + word;
                    if (line.Length > 0 && _graphics.MeasureString(candidate, font).Width > width)
                    {
                        lines.Add(line);
                        line = word;
                    }
                    else
                    {
                        line = candidate;
                    }
                }
                lines.Add(line);
            }
            return lines;
        }

        /// <summary>
        /// The camera's recorded image at or before the snapshot's time, cropped as the snapshot
        /// asks; null where no image can be had (the camera's recording server does not answer).
        /// </summary>
        private static XImage GetSnapshot(ReportSnapshot snapshot)
        {
            JPEGVideoSource videoSource = null;
            try
            {
                videoSource = new JPEGVideoSource(snapshot.CameraItem);
                videoSource.Init();
                if (!snapshot.CropRectangle.IsEmpty)
                    videoSource.SetCropRectangle(snapshot.CropRectangle.X, snapshot.CropRectangle.Y, snapshot.CropRectangle.Width, snapshot.CropRectangle.Height);
                var data = videoSource.GetAtOrBefore(snapshot.Timestamp) as JPEGData;
                return data?.Bytes == null ? null : XImage.FromStream(new MemoryStream(data.Bytes));
            }
            catch (Exception exception)
            {
                EnvironmentManager.Instance.Log(true, "VideoOS.DrarivelComponents.Report.PdfReportWriter", "No snapshot of " + snapshot.CameraItem?.Name + ": " + exception.Message);
                return null;
            }
            finally
            {
                videoSource?.Close();
            }
        }

        private static XImage ToXImage(System.Drawing.Image image)
        {
            var stream = new MemoryStream();
            image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
            stream.Position = 0;
            return XImage.FromStream(stream);
        }

        /// <summary>
        /// Writes the footer's text on the left and "page of pages" on the right of each page; the
        /// first page only when the footer asks for it.
        /// </summary>
        private void WriteFooters(TextPageNumberReportFooter footer)
        {
            if (footer == null)
                return;
            for (int i = 0; i < _document.PageCount; i++)
            {
                if (i == 0 && !footer.IncludeOnFirstPage)
                    continue;
                PdfPage page = _document.Pages[i];
                using (XGraphics graphics = XGraphics.FromPdfPage(page, XGraphicsPdfPageOptions.Append))
                {
                    var rect = new XRect(Margin, page.Height.Point - Margin - _font.GetHeight(), page.Width.Point - 2 * Margin, _font.GetHeight());
                    graphics.DrawString(footer.Text?.Text ?? string.Empty, _font, XBrushes.Black, rect, XStringFormats.TopLeft);
                    graphics.DrawString(string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0} / {1}", i + 1, _document.PageCount),
                        _font, XBrushes.Black, rect, XStringFormats.TopRight);
                }
            }
        }

        /// <summary>
        /// Finds the TrueType files of the report fonts among the system's fonts: the family's own
        /// file where the system has it (Windows), else a free font of the same kind (sans, serif,
        /// monospaced).
        /// </summary>
        private class SystemFontResolver : IFontResolver
        {
            private static readonly Dictionary<string, string[][]> Files = new Dictionary<string, string[][]>(StringComparer.OrdinalIgnoreCase)
            {
                { "Arial", new[] { new[] { "arial.ttf", "DejaVuSans.ttf", "LiberationSans-Regular.ttf" }, new[] { "arialbd.ttf", "DejaVuSans-Bold.ttf", "LiberationSans-Bold.ttf" } } },
                { "Times New Roman", new[] { new[] { "times.ttf", "DejaVuSerif.ttf", "LiberationSerif-Regular.ttf" }, new[] { "timesbd.ttf", "DejaVuSerif-Bold.ttf", "LiberationSerif-Bold.ttf" } } },
                { "Courier New", new[] { new[] { "cour.ttf", "DejaVuSansMono.ttf", "LiberationMono-Regular.ttf" }, new[] { "courbd.ttf", "DejaVuSansMono-Bold.ttf", "LiberationMono-Bold.ttf" } } }
            };

            private static readonly Lazy<List<string>> FontFiles = new Lazy<List<string>>(() =>
                new[] { Environment.GetFolderPath(Environment.SpecialFolder.Fonts), "/usr/share/fonts", "/usr/local/share/fonts" }
                    .Where(x => !string.IsNullOrEmpty(x) && Directory.Exists(x))
                    .SelectMany(x => Directory.GetFiles(x, "*.ttf", SearchOption.AllDirectories)).ToList());

            public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
            {
                string[][] files;
                if (!Files.TryGetValue(familyName, out files))
                    files = Files["Arial"];
                foreach (string name in files[bold ? 1 : 0])
                {
                    string file = FontFiles.Value.FirstOrDefault(x => string.Equals(Path.GetFileName(x), name, StringComparison.OrdinalIgnoreCase));
                    if (file != null)
                        return new FontResolverInfo(file);
                }
                return null;
            }

            public byte[] GetFont(string faceName)
            {
                return File.ReadAllBytes(faceName);
            }
        }
    }
}
