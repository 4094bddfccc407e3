/*
 * Lays a report out as a PDF through one shared cursor: _page is the current page, and _y is the
 * next free height on it, measured from the top of its client area. Each writer measures its
 * block, then calls Room to start a new page if the block would cross Bottom, then draws at _y and
 * advances it. Write dispatches on the element's type and skips any type it does not know. Footers
 * are drawn only after everything is laid out, when the final page count is known. Bottom sits
 * FooterHeight above the page end, so body content never reaches the footer band.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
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
        /// <summary>
        /// The band kept free at the foot of every page. WriteFooters draws one font line into it,
        /// which fits while the font height stays within it.
        /// </summary>
        private const float FooterHeight = 20;

        private readonly PdfDocument _document = new PdfDocument();
        private readonly PdfSection _section;
        private readonly PdfFont _font;
        private readonly PdfFont _boldFont;
        private readonly PdfFont _titleFont;
        private PdfPage _page;
        private float _y;

        internal PdfReportWriter(ReportDefinition reportDefinition)
        {
            // Any format other than Letter gives A4.
            _document.PageSettings.Size = reportDefinition.PageFormat == ReportPageFormat.Letter ? PdfPageSize.Letter : PdfPageSize.A4;
            _section = _document.Sections.Add();
            ReportFont font = reportDefinition.DefaultFont ?? ReportFont.DefaultFont;
            _font = font.GetPdfFont(10, PdfFontStyle.Regular);
            _boldFont = font.GetPdfFont(10, PdfFontStyle.Bold);
            _titleFont = font.GetPdfFont(18, PdfFontStyle.Bold);
        }

        /// <summary>
        /// Reads the current page, so it needs NewPage to have run first.
        /// </summary>
        private float Width { get { return _page.GetClientSize().Width; } }

        private float Bottom { get { return _page.GetClientSize().Height - FooterHeight; } }

        internal void Write(IEnumerable<ReportElement> elements, ReportFooter footer, string file)
        {
            // Runs before any element, so _page is never null while the writers run.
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
            // A footer of any other type becomes null here, and the report then gets no footers.
            WriteFooters(footer as TextPageNumberReportFooter);
            _document.Save(file);
        }

        private void NewPage()
        {
            _page = _section.Pages.Add();
            _y = 0;
        }

        /// <summary>
        /// Breaks the page only when the block would cross Bottom and the page already holds
        /// something. For example, with Bottom 780, _y 770 and height 20, the total 790 exceeds
        /// 780, so a new page starts. A block taller than a whole page is drawn at the top of a
        /// page and runs past Bottom.
        /// </summary>
        private void Room(float height)
        {
            if (_y + height > Bottom && _y > 0)
                NewPage();
        }

        private void WriteFrontPage(ImageTitlePropertiesFrontPageReportElement frontPage)
        {
            if (frontPage.Image != null)
            {
                // The logo is at most 80 points high, with its width scaled to match. For example,
                // a 200x100 image is drawn 160 wide and 80 high, while a 40-high image keeps its
                // own size.
                float height = Math.Min(80, frontPage.Image.Height);
                _page.Graphics.DrawImage(new PdfBitmap(frontPage.Image), 0, _y, frontPage.Image.Width * height / frontPage.Image.Height, height);
                _y += height + 20;
            }
            WriteText(frontPage.Title?.Text, _titleFont, 0, Width);
            _y += 20;
            // A null section list writes no property sections.
            foreach (ReportPropertySection section in frontPage.PropertySections ?? new List<ReportPropertySection>())
            {
                if (section.HeaderText != null)
                {
                    _y += 10;
                    WriteText(section.HeaderText.Text, _boldFont, 0, Width);
                }
                WriteProperties(section.Properties);
            }
            // The front page always ends its page, so the next element starts on a fresh one.
            NewPage();
        }

        private void WritePropertiesSnapshots(PropertiesSnapshotsReportElement element)
        {
            _y += 5;
            WriteProperties(element.Properties);
            List<ReportSnapshot> snapshots = element.Snapshots ?? new List<ReportSnapshot>();
            // A column count below 1 counts as 1. For example, with Width 500 and 3 columns, each
            // column is (500 - 2*10)/3 = 160 wide, with 10-point gaps.
            int columns = Math.Max(1, element.SnapshotColumns);
            float columnWidth = (Width - (columns - 1) * 10) / columns;
            // Rows continue while any snapshot is left. For example, 7 snapshots in 3 columns give
            // rows 0, 1 and 2, the last holding one image.
            for (int row = 0; row * columns < snapshots.Count; row++)
            {
                List<Image> images = snapshots.Skip(row * columns).Take(columns).Select(GetSnapshot).ToList();
                // The row is as tall as its tallest image scaled to the column width. A row with
                // no image at all gets height 0.
                float rowHeight = images.Where(x => x != null).Select(x => columnWidth * x.Height / x.Width).DefaultIfEmpty(0).Max();
                // The page break is decided once for the whole row, so a row's images always stay
                // together on one page.
                Room(rowHeight + 5);
                for (int column = 0; column < images.Count; column++)
                {
                    if (images[column] == null)
                        continue;
                    // Column x is column*(columnWidth+10). Images sit 5 below the row's top, which
                    // matches the 5 added to the row height.
                    _page.Graphics.DrawImage(new PdfBitmap(images[column]), column * (columnWidth + 10), _y + 5, columnWidth,
                        columnWidth * images[column].Height / images[column].Width);
                    // A snapshot with no image leaves its column empty; each image that is drawn
                    // is disposed right after.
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
            _page.Graphics.DrawLine(new PdfPen(Color.Gray), 0, _y, Width, _y);
            _y += 5;
        }

        /// <summary>
        /// Writes each property as a line: its key in bold in the left third, its value beside it.
        /// </summary>
        private void WriteProperties(IEnumerable<ReportTextProperty> properties)
        {
            foreach (ReportTextProperty property in properties ?? Enumerable.Empty<ReportTextProperty>())
            {
                // The key gets the left third of the width, less 5 points of gap before the value
                // column.
                float keyWidth = Width / 3;
                // The line is as tall as the taller of the wrapped key and the wrapped value.
                float height = Math.Max(_boldFont.MeasureString(property.Key?.Text ?? string.Empty, keyWidth - 5).Height,
                    _font.MeasureString(property.Value?.Text ?? string.Empty, Width - keyWidth).Height);
                Room(height);
                _page.Graphics.DrawString(property.Key?.Text ?? string.Empty, _boldFont, PdfBrushes.Black, new RectangleF(0, _y, keyWidth - 5, height), null);
                _page.Graphics.DrawString(property.Value?.Text ?? string.Empty, _font, PdfBrushes.Black, new RectangleF(keyWidth, _y, Width - keyWidth, height), null);
                // Advances at least one font line, so a property whose key and value are both
                // empty still takes up a line.
                _y += Math.Max(height, _font.Height);
            }
        }

        private void WriteText(string text, PdfFont font, float left, float width)
        {
            // The text is measured as it wraps within width, and null counts as an empty string.
            float height = font.MeasureString(text ?? string.Empty, width).Height;
            Room(height);
            _page.Graphics.DrawString(text ?? string.Empty, font, PdfBrushes.Black, new RectangleF(left, _y, width, height), null);
            _y += height;
        }

        /// <summary>
        /// The camera's recorded image at or before the snapshot's time, cropped as the snapshot
        /// asks; null where no image can be had (the camera's recording server does not answer).
        /// </summary>
        private static Image GetSnapshot(ReportSnapshot snapshot)
        {
            JPEGVideoSource videoSource = null;
            try
            {
                // Init comes before the crop and the fetch, which both act on the started source.
                videoSource = new JPEGVideoSource(snapshot.CameraItem);
                videoSource.Init();
                if (!snapshot.CropRectangle.IsEmpty)
                    videoSource.SetCropRectangle(snapshot.CropRectangle.X, snapshot.CropRectangle.Y, snapshot.CropRectangle.Width, snapshot.CropRectangle.Height);
                // Any data that is not JPEGData becomes null here, so no image is returned.
                var data = videoSource.GetAtOrBefore(snapshot.Timestamp) as JPEGData;
                return data?.Bytes == null ? null : Image.FromStream(new MemoryStream(data.Bytes));
            }
            catch (Exception exception)
            {
                // Every failure is logged with the camera's name and ends as a null image, so one
                // bad camera does not stop the report.
                EnvironmentManager.Instance.Log(true, "VideoOS.DrarivelComponents.Report.PdfReportWriter", "No snapshot of " + snapshot.CameraItem?.Name + ": " + exception.Message);
                return null;
            }
            finally
            {
                // Closes the source whether or not the fetch worked. It stays null when the
                // constructor itself threw.
                videoSource?.Close();
            }
        }

        /// <summary>
        /// Writes the footer's text on the left and "page / pages" on the right of each page; the
        /// first page only when the footer asks for it.
        /// </summary>
        private void WriteFooters(TextPageNumberReportFooter footer)
        {
            if (footer == null)
                return;
            // Counted after all layout, so every page shows the final total, for example "2 / 5".
            int count = _document.Pages.Count;
            for (int i = 0; i < count; i++)
            {
                // Skipping the first page still numbers the second page as 2.
                if (i == 0 && !footer.IncludeOnFirstPage)
                    continue;
                PdfPage page = _document.Pages[i];
                SizeF size = page.GetClientSize();
                // One font line high at the very bottom of the client area, inside the band that
                // Bottom keeps free.
                var rectangle = new RectangleF(0, size.Height - _font.Height, size.Width, _font.Height);
                page.Graphics.DrawString(footer.Text?.Text ?? string.Empty, _font, PdfBrushes.Black, rectangle, null);
                // The page number uses the same rectangle as the footer text but is aligned right,
                // so the two share the line.
                page.Graphics.DrawString(string.Format(CultureInfo.CurrentCulture, "{0} / {1}", i + 1, count), _font, PdfBrushes.Black, rectangle,
                    new PdfStringFormat(PdfTextAlignment.Right, PdfVerticalAlignment.Top));
            }
        }
    }
}
