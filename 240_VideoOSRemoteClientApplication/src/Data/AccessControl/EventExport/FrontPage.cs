/*
 * Lays out the cover section of the export: a picture centered in the upper half, a large centered
 * title, then up to three centered tables for filter values, faulted servers and downtime. The
 * last two tables each sit under a bold heading. Draw starts a new section and chains the elements
 * vertically, passing each element's end position, plus a gap from AddSpace, to the next one.
 * Blocks without data are skipped. The result of the last element drawn is returned so that
 * following content can continue below it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Syncfusion.Pdf;
using VideoOS.RemoteClient.AccessControl;
using VideoOS.RemoteClient.Application.Data.AccessControl.EventExport.Resources;

namespace VideoOS.RemoteClient.Application.Data.AccessControl.EventExport {
    public class FrontPage : IDrawable {
        private IFrontpageData _data;
        private PageSettings _settings;

        /// <summary>
        /// Tables may use at most this percentage of the content width, e.g. 60% of a 523-point
        /// content width is 313.8 points.
        /// </summary>
        float _filterTableMaxWidthPercent = 60;
        /// <summary>
        /// Size of the cover picture in points, as width then height.
        /// </summary>
        SizeF _pictureSize = new SizeF(90.0f, 120.0f);

        public FrontPage(IFrontpageData data, PageSettings settings) {
            _data = data;
            _settings = settings;
        }

        public DrawingResult Draw(DrawingPosition startPosition, float width, PdfDocument doc) {
            doc.Sections.Add();
            // The returned position is not used; the call adds a first page when the document has
            // none.
            PageHelper.AddPageIfNeeded(doc, startPosition, 0);

            DrawableImage image = new DrawableImage(_data.Image);
            // X centers the 90-point-wide picture in the content width. Y places the picture's
            // bottom 30 points above the vertical middle of the page, because drawing coordinates
            // start at the top margin.
            DrawingResult drawingResult = image.Draw(new DrawingPosition((doc.PageSettings.Width - (doc.PageSettings.Margins.Left + doc.PageSettings.Margins.Right)) / 2 - _pictureSize.Width / 2, 
                                                                         doc.PageSettings.Height / 2 - _pictureSize.Height - 30 - doc.PageSettings.Margins.Top, startPosition.Page), _pictureSize.Width, doc);
            DrawingPosition yPosition = AddSpace(0, 30, drawingResult.EndPosition, doc); 

            var titlePosition = new DrawingPosition(0, yPosition.Y, yPosition.Page);

            DrawableCenteredTitle title = new DrawableCenteredTitle(_data.Title, _settings, _settings.TitleFont);
            drawingResult = title.Draw(titlePosition, doc.PageSettings.Width - (doc.PageSettings.Margins.Left + doc.PageSettings.Margins.Right), doc);

            // A null or empty sequence skips both the filter table and the space before it.
            if (_data.FilterData != null && _data.FilterData.Count() > 0) {
                yPosition = AddSpace(0, 15, drawingResult.EndPosition, doc);

                DrawableFilterTableCentered filterTable = new DrawableFilterTableCentered(_data.FilterData, _settings);

                float maxTableWidth = (doc.PageSettings.Width - (doc.PageSettings.Margins.Left + doc.PageSettings.Margins.Right)) * _filterTableMaxWidthPercent / 100f;
                drawingResult = filterTable.Draw(yPosition, maxTableWidth, doc);
            }

            // Unlike the other two blocks, only null skips this one; the single entry is wrapped
            // in a list because the table takes a sequence.
            if (_data.FaultedServers != null) {

                yPosition = AddSpace(0, 5, drawingResult.EndPosition, doc);

                title = new DrawableCenteredTitle(Strings.ExportDocumentFaultedSystems, _settings, _settings.BoldFont);

                drawingResult = title.Draw(new DrawingPosition(0, yPosition.Y, yPosition.Page), doc.PageSettings.Width - (doc.PageSettings.Margins.Left + doc.PageSettings.Margins.Right), doc);
                yPosition = AddSpace(0, 5, drawingResult.EndPosition, doc);

                DrawableFilterTableCentered filterTable = new DrawableFilterTableCentered(new List<ExportFilterData>() { _data.FaultedServers }, _settings);

                float maxTableWidth = (doc.PageSettings.Width - (doc.PageSettings.Margins.Left + doc.PageSettings.Margins.Right)) * _filterTableMaxWidthPercent / 100f;
                drawingResult = filterTable.Draw(yPosition, maxTableWidth, doc);
            }

            // Downtime rows get their own bold heading and table, placed after any faulted-server
            // block and with the same 60% width limit.
            if (_data.DowntimeData != null && _data.DowntimeData.Count() > 0) {

                yPosition = AddSpace(0, 5, drawingResult.EndPosition, doc);

                title = new DrawableCenteredTitle(Strings.ExportDownTimeTitle, _settings, _settings.BoldFont);

                drawingResult = title.Draw(new DrawingPosition(0, yPosition.Y, yPosition.Page), doc.PageSettings.Width - (doc.PageSettings.Margins.Left + doc.PageSettings.Margins.Right), doc);
                yPosition = AddSpace(0, 5, drawingResult.EndPosition, doc);

                DrawableFilterTableCentered filterTable = new DrawableFilterTableCentered(_data.DowntimeData, _settings);

                float maxTableWidth = (doc.PageSettings.Width - (doc.PageSettings.Margins.Left + doc.PageSettings.Margins.Right)) * _filterTableMaxWidthPercent / 100f;
                drawingResult = filterTable.Draw(yPosition, maxTableWidth, doc);
            }

            return drawingResult;
        }

        /// <summary>
        /// Moves to the next page if y more points don't fit, then shifts by x and y, so after a
        /// page break the result is y points below the top of the new page. AddPageIfNeeded returns
        /// a new DrawingPosition in every branch, so the caller's position is left unchanged.
        /// </summary>
        private static DrawingPosition AddSpace(float x, float y, DrawingPosition position, PdfDocument doc) {
            position = PageHelper.AddPageIfNeeded(doc, position, y);
            position.X += x;
            position.Y += y;

            return position;
        }
    }
}
