/*
 * Handles page breaks for the export using 1-based page numbers: it decides whether content of a
 * given height still fits below a position, moves to or adds the next page when it doesn't, and
 * maps page numbers to the document's page list.
 */
using Syncfusion.Pdf;

namespace VideoOS.RemoteClient.Application.Data.AccessControl.EventExport {
    public static class PageHelper {
        /// <summary>
        /// Returns a position that leaves room for offset more points: the same spot if that still
        /// fits above the bottom margin and the section footer, otherwise the top of the next page,
        /// which is appended only when the position is on the last page. E.g. with an 842-point
        /// page, margins of 18 and a 50-point footer, the limit is 756, so Y 750 with offset 11
        /// moves on. With no pages yet, it adds page 1 whatever the offset.
        /// </summary>
        public static DrawingPosition AddPageIfNeeded(PdfDocument doc, DrawingPosition position, float offset) {
            if (doc.Pages.Count == 0) {
                return AddPage(doc, position);
            }

            float footerHeight = 0;
            PdfPageTemplateElement footerTemplate = GetPage(doc, position.Page).Section.Template.Bottom;
            if (footerTemplate != null) {
                footerHeight = footerTemplate.Height;
            }

            if (position.Y + offset > doc.PageSettings.Height - (doc.PageSettings.Margins.Top + doc.PageSettings.Margins.Bottom + footerHeight)) {
                if (position.Page == doc.Pages.Count) {
                    return AddPage(doc, position);
                }
                else {
                    return new DrawingPosition(position.X, 0, position.Page + 1);
                }
            }

            return new DrawingPosition(position.X, position.Y, position.Page);
        }

        /// <summary>
        /// Appends a page and returns the same X with Y 0 on it; because pages are numbered from 1,
        /// the new page's number equals the page count.
        /// </summary>
        public static DrawingPosition AddPage(PdfDocument doc, DrawingPosition position) {
            doc.Pages.Add();
            return new DrawingPosition(position.X, 0, doc.Pages.Count);
        }

        /// <summary>
        /// Converts the 1-based number to a list index; a page number of 0, a negative number or
        /// one beyond the page count throws PdfPageException.
        /// </summary>
        public static PdfPage GetPage(PdfDocument doc, int page) {
            if (page > 0 && doc.Pages.Count >= page) {
                return doc.Pages[page - 1];
            }
            throw new PdfPageException("Page exception - the page requested is not created");
        }
    }    
}
