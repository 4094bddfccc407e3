/*
 * Wraps another paginator and adds a page-number footer below each printed page. GetPage takes the
 * inner page, draws the footer text into its own visual, and combines both in a container visual.
 * Page count, size and source are passed straight through to the inner paginator.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using VideoOS.Transact.ClientPlugin.Resources;

namespace VideoOS.Transact.ClientPlugin.WorkspaceViewItem
{
    class FooterDocumentPaginator : DocumentPaginator
    {
        private static readonly Typeface Typeface = new Typeface(PrintReceiptDocument.DocumentFont, FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);

        private readonly Size _pageSize;
        private readonly DocumentPaginator _contentPaginator;

        public FooterDocumentPaginator(DocumentPaginator contentPaginator)
        {
            _pageSize = contentPaginator.PageSize;
            _contentPaginator = contentPaginator;

            // Each footer shows the total page count, so the count is computed up front, before
            // any page is requested.
            _contentPaginator.ComputePageCount();
        }

        public override DocumentPage GetPage(int pageNumber)
        {
            var page = _contentPaginator.GetPage(pageNumber);

            var containerV = new ContainerVisual { };

            var drawingVisual = new DrawingVisual();
            using (var dc = drawingVisual.RenderOpen())
            {
                // The page number is zero-based, so one is added before formatting. For example,
                // index 0 of a three-page receipt yields the arguments 1 and 3.
                var footer = new FormattedText(
                                 string.Format(
                                     CultureInfo.CurrentCulture,
                                     Strings.FooterDocumentPaginator_PrintedReceiptFooter,
                                     pageNumber + 1,
                                     PageCount),
                                 CultureInfo.CurrentCulture,
                                 FlowDirection.LeftToRight,
                                 Typeface,
                                 12d,
                                 Brushes.Black,
                                 VisualTreeHelper.GetDpi(containerV).PixelsPerDip);

                // The text is left-aligned with the content box and placed 16 units below its
                // bottom edge. For a content box at Y=96 with height 900, the text's top sits at
                // 1012.
                dc.DrawText(footer, new Point(page.ContentBox.X, page.ContentBox.Y + page.ContentBox.Height + 16d));
            }

            containerV.Children.Add(page.Visual);
            containerV.Children.Add(drawingVisual);

            // The combined page uses the size captured in the constructor together with the inner
            // page's bleed and content boxes.
            return new DocumentPage(
                containerV,
                _pageSize,
                page.BleedBox,
                page.ContentBox);
        }

        public override bool IsPageCountValid => _contentPaginator.IsPageCountValid;
        public override int PageCount => _contentPaginator.PageCount;

        /// <summary>
        /// Both reading and setting the page size go through the wrapped paginator.
        /// </summary>
        public override Size PageSize
        {
            set
            {
                _contentPaginator.PageSize = value;
            }
            get
            {
                return _contentPaginator.PageSize;
            }
        }
        public override IDocumentPaginatorSource Source => _contentPaginator.Source;
    }
}
