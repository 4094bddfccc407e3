/*
 * Builds a PDF search report with Syncfusion: a cover page with title, user note, print details
 * and result count, then one page per search result holding its thumbnail and a two-column list of
 * its properties, then a copy of the document with page footers. CreateReportAsync runs the steps
 * in a fixed order: fonts, page setup, cover, result pages, footers. Thumbnail requests are queued
 * up front, and their callbacks fill a shared concurrent dictionary while the properties of each
 * result are resolved. The nested Driver lays text out across columns and pages. GetStringChunk
 * splits text to fit the space left. Progress goes to the client message from 10 to 90.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Platform.Data;
using VideoOS.Platform.Search.Results;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.DrarivelComponents.Report;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.DRARIVELPlugin.Results;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Properties;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Utils;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels.Data;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.Managers;
using VideoOS.Utilities.Validation;
using VideoOS.DrarivelComponents.Report;
using Font = System.Drawing.Font;
using SolidBrush = System.Drawing.SolidBrush;

// Syncfusion releated stuff: https://help.syncfusion.com/file-formats/pdf/working-with-text#drawing-a-text-string

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels.Utility
{
    
    /// <summary>
    /// Each instance builds one report into its own working document; CreateReportAsync keeps
    /// per-run state in fields and is meant to be called once per instance.
    /// </summary>
    internal class SearchReportPrintFactory : ISearchReportPrintFactory, IDisposable
    {
        /// <summary>
        /// Text brushes, each a different grey so headers, sub-section labels and footers are set
        /// apart from the black body text.
        /// </summary>
        private Syncfusion.Pdf.Graphics.PdfBrush _pdfBlackBrush = Syncfusion.Pdf.Graphics.PdfBrushes.Black;
        private Syncfusion.Pdf.Graphics.PdfBrush _pdfSubHeaderGrey = new Syncfusion.Pdf.Graphics.PdfSolidBrush(new Syncfusion.Pdf.Graphics.PdfColor(Color.FromArgb(108, 108, 108)));
        private Syncfusion.Pdf.Graphics.PdfBrush _pdfSubSectionHeaderGrey = new Syncfusion.Pdf.Graphics.PdfSolidBrush(new Syncfusion.Pdf.Graphics.PdfColor(Color.FromArgb(120, 120, 120)));
        private Syncfusion.Pdf.Graphics.PdfBrush _pdfFooterGrey = new Syncfusion.Pdf.Graphics.PdfSolidBrush(new Syncfusion.Pdf.Graphics.PdfColor(Color.FromArgb(121, 121, 121)));

        private Syncfusion.Pdf.Graphics.PdfFont _defaultFont;
        private Syncfusion.Pdf.Graphics.PdfFont _boldTitleFont;
        private Syncfusion.Pdf.Graphics.PdfFont _subHeaderFont;
        private Syncfusion.Pdf.Graphics.PdfFont _subSectionHeaderFont;
        private Syncfusion.Pdf.Graphics.PdfFont _pageHeaderFont;
        private Syncfusion.Pdf.Graphics.PdfFont _footerFont;

        /// <summary>
        /// Static GDI+ objects shared by every instance, used only when thumbnails that fall in a
        /// recording gap are faded and labelled.
        /// </summary>
        private static Font _thumbnailNormalFont = new Font(FontFamily.GenericSansSerif, 10);
        private static SolidBrush _thumbnailFadeoutBrush = new SolidBrush(Color.FromArgb(178, 169, 169, 169));
        private static SolidBrush _thumbnailBackroundBrush = new SolidBrush(Color.FromArgb(144, 0, 0, 0));
        /// <summary>
        /// Used when result text is drawn; FitPage lets an element that runs past the page bottom
        /// continue on a following page.
        /// </summary>
        private static Syncfusion.Pdf.Graphics.PdfLayoutFormat _layoutFormatProperty = new Syncfusion.Pdf.Graphics.PdfLayoutFormat { Break = Syncfusion.Pdf.Graphics.PdfLayoutBreakType.FitPage };

        /// <summary>
        /// Drawn size of a thumbnail on a result page: 512 by 288 points.
        /// </summary>
        private const float _pdfImageWidth = 512; // 16:9 scale of 512
        private const float _pdfImageHeight = _pdfImageWidth * 9f / 16f;

        /// <summary>
        /// Requested thumbnail size, 2048 by 1152, four times the drawn size in each direction.
        /// </summary>
        private const float _requestImageWidth = 2048; // 16:9 scale of 2048
        private const float _requestImageHeight = _requestImageWidth * 9f / 16f;

        private readonly Syncfusion.Pdf.PdfDocument _pdfDocument = new Syncfusion.Pdf.PdfDocument();
        private readonly ISearchReportData _searchReportData;
        private readonly ISearchReportClientMessage _searchReportClientMessage;
        private readonly ISearchViewModel _searchViewModel;
        private readonly ITimeZoneManager _timeZoneManager;

        /// <summary>
        /// Progress budget: images may add up to 30 points on top of 20, and result pages up to 30
        /// on top of 50; the parts are these budgets split per result.
        /// </summary>
        private double _imageRetrieveProgressPercentage = 30;
        private double _resultPageDoneProgressPercentage = 30;
        private double _imageRetrieveProgress;
        private double _resultPageDoneProgress;
        private readonly double _imageRetrieveProgressPart;
        private readonly double _resultPageDoneProgressPart;

        /// <summary>
        /// The wait loop polls every 100 ms; the counter counts polls in a row without a new image,
        /// compared through _oldBitmapCount.
        /// </summary>
        private int _imageRetrivalRetryCounter = 0;
        private int _oldBitmapCount = 0;
        /// <summary>
        /// Written by thumbnail callbacks, so concurrent; a null value marks a result whose image
        /// could not be used, so every result still adds one entry.
        /// </summary>
        private ConcurrentDictionary<ISearchResultDataWrapper, Stream> _imageStreams = new ConcurrentDictionary<ISearchResultDataWrapper, Stream>();
        /// <summary>
        /// Filled before any result page is drawn; Dictionary.Add throws if the same wrapper
        /// appears twice in SearchResults.
        /// </summary>
        private readonly Dictionary<ISearchResultDataWrapper, List<ResultProperty>> _allResultProperties = new Dictionary<ISearchResultDataWrapper, List<ResultProperty>>();

        public SearchReportPrintFactory(
            [NotNull] ISearchReportData searchReportData,
            [NotNull] ISearchReportClientMessage searchReportClientMessage,
            [NotNull] ISearchViewModel searchViewModel,
            ITimeZoneManager timeZoneManager)
        {
            searchReportData.NullCheck();
            searchReportClientMessage.NullCheck();
            searchViewModel.NullCheck();
            timeZoneManager.NullCheck();

            _searchReportData = searchReportData;
            _searchReportClientMessage = searchReportClientMessage;
            _searchViewModel = searchViewModel;
            _timeZoneManager = timeZoneManager;
            // Each result's share of the 30-point budget, for example 10 points each with three
            // results.
            _imageRetrieveProgressPart = (_imageRetrieveProgressPercentage / _searchReportData.SearchResults.Count);
            _resultPageDoneProgressPart = (_resultPageDoneProgressPercentage / _searchReportData.SearchResults.Count);
        }

        /// <summary>
        /// Returns the footed copy of the report, or null if cancellation is seen once the result
        /// pages are done.
        /// </summary>
        public async Task<Syncfusion.Pdf.PdfDocument> CreateReportAsync(CancellationToken token)
        {
            // Fonts must exist before any page is drawn, because the cover and result pages read
            // these fields.
            ReportDefinition reportDefinition = GetReportDefinition();

            _defaultFont = reportDefinition.DefaultFont.GetPdfFont(11, Syncfusion.Pdf.Graphics.PdfFontStyle.Regular);
            _boldTitleFont = reportDefinition.DefaultFont.GetPdfFont(38, Syncfusion.Pdf.Graphics.PdfFontStyle.Bold);
            _subHeaderFont = reportDefinition.DefaultFont.GetPdfFont(28, Syncfusion.Pdf.Graphics.PdfFontStyle.Regular);
            _subSectionHeaderFont = reportDefinition.DefaultFont.GetPdfFont(10, Syncfusion.Pdf.Graphics.PdfFontStyle.Regular);
            _pageHeaderFont = reportDefinition.DefaultFont.GetPdfFont(18, Syncfusion.Pdf.Graphics.PdfFontStyle.Regular);
            _footerFont = reportDefinition.DefaultFont.GetPdfFont(8, Syncfusion.Pdf.Graphics.PdfFontStyle.Regular);

            // Page settings are applied before CreateCoverPage adds the first page, so all pages
            // share size, orientation and margins.
            InitializePdf(reportDefinition);

            CreateCoverPage();

            await CreateAllSearchResultPagesAsync(token);

            // A cancelled run returns no document and skips the footer step.
            if (token.IsCancellationRequested)
            {
                return null;
            }

            // The footer band width is taken from the cover page's client width; all pages share
            // one page setting.
            var withFooters = AddFooters(_pdfDocument.Pages[0].GetClientSize().Width);

            return withFooters;
        }

        /// <summary>
        /// Reads page size and font from the application print options; a missing option keeps A4
        /// and the default font.
        /// </summary>
        private ReportDefinition GetReportDefinition()
        {
            ReportPageFormat reportPageFormat = ReportPageFormat.A4;

            ReportFont reportFont = ReportFont.DefaultFont;

            var pageFormatOption = Application.Application.ControllerManager.ApplicationController.OptionManager.GetOption(OptionId.PrintReportSize) as CustomOption;
            if (pageFormatOption != null && pageFormatOption.Value.Value is ReportPageFormat pageFormat)
            {
                reportPageFormat = pageFormat;
            }

            var reportFontOption = Application.Application.ControllerManager.ApplicationController.OptionManager.GetOption(OptionId.PrintReportFont) as CustomOption;
            if (reportFontOption != null && reportFontOption.Value.Value is ReportFont reporFontValue)
            {
                // The stored font is matched by Id against the known fonts, and the default is
                // used when no match is found.
                reportFont = ReportFont.Fonts.SingleOrDefault(font => font.Id == reporFontValue.Id) ?? ReportFont.DefaultFont;
            }

            return new ReportDefinition()
            {
                PageFormat = reportPageFormat,
                DefaultFont = reportFont
            };
        }

        /// <summary>
        /// Any page format other than Letter gives A4.
        /// </summary>
        private void InitializePdf(ReportDefinition reportDefinition)
        {
            _pdfDocument.PageSettings.Orientation = Syncfusion.Pdf.PdfPageOrientation.Portrait;

            switch (reportDefinition.PageFormat)
            {
                case ReportPageFormat.A4:
                    _pdfDocument.PageSettings.Size = Syncfusion.Pdf.PdfPageSize.A4;
                    break;
                case ReportPageFormat.Letter:
                    _pdfDocument.PageSettings.Size = Syncfusion.Pdf.PdfPageSize.Letter;
                    break;
                default:
                    _pdfDocument.PageSettings.Size = Syncfusion.Pdf.PdfPageSize.A4;
                    break;
            }

            // Margins are in points; ClientSize and GetClientSize used elsewhere are the page area
            // inside them.
            _pdfDocument.PageSettings.Margins = new Syncfusion.Pdf.Graphics.PdfMargins() { Left = 50, Right = 52, Top = 40, Bottom = 30 };

            UpdateProgress(UpdateStateEnum.InitDone);
        }

        /// <summary>
        /// Draws the cover: a capped title, sub header, user note split across as many pages as it
        /// needs, print time and printer in a borderless grid, then the result count.
        /// </summary>
        private void CreateCoverPage()
        {
            var page = _pdfDocument.Pages.Add();
            var graphics = page.Graphics;

            var availablePageWidth = graphics.ClientSize.Width;

            // The title is cut to 150 characters so it fits in the cover's title area.
            var boundedReportName = TrimString(_searchReportData.ReportName, 150);

            var boundedReportNameTextHeight = _boldTitleFont.MeasureString(boundedReportName, availablePageWidth);

            var title = new Syncfusion.Pdf.Graphics.PdfTextElement(boundedReportName, _boldTitleFont, _pdfBlackBrush);

            var result = title.Draw(page, new RectangleF(0, 90, availablePageWidth, boundedReportNameTextHeight.Height));

            var subHeader = new Syncfusion.Pdf.Graphics.PdfTextElement(Strings.SearchReportSubHeader, _subHeaderFont, _pdfSubHeaderGrey);
            result = subHeader.Draw(page, new PointF(0, result.Bounds.Bottom + 20));

            var userNoteHeader = new Syncfusion.Pdf.Graphics.PdfTextElement(Strings.SearchReportUserNote, _subSectionHeaderFont, _pdfSubSectionHeaderGrey);
            result = userNoteHeader.Draw(page, new PointF(0, result.Bounds.Bottom + 50));

            var userNoteText = string.IsNullOrEmpty(_searchReportData.UserNotes) ? "-" : _searchReportData.UserNotes;

            var indexSplittedUserNoteText = 0;

            var bottomUserNoteResult = result.Bounds.Bottom;

            var logo = new Syncfusion.Pdf.Graphics.PdfBitmap(OemResourceController.Instance.PrintCompanyLogoImageSmall);
            // On the first page the note may only use the height between its header and the logo,
            // less 15 points.
            var availableBottomUserNoteCanvasHeight = page.GetClientSize().Height - bottomUserNoteResult - 15 /* + Margin Bottom */ - logo.Height;


            // Each pass draws one chunk of the note; passes after the first add a page with a
            // continuation header at the top and no logo.
            bool hadFirstPage = true;
            do
            {
                if (hadFirstPage)
                {
                    logo.Draw(page, 0, graphics.ClientSize.Height - logo.Height);
                    hadFirstPage = false;
                }
                else
                {
                    // New page started for long user note text.
                    page = _pdfDocument.Pages.Add();

                    // A continuation page has no logo, so the available height only subtracts the
                    // header and 15 points.
                    userNoteHeader = new Syncfusion.Pdf.Graphics.PdfTextElement(Strings.SearchReportUserNoteContinued, _subSectionHeaderFont, _pdfSubSectionHeaderGrey);
                    result = userNoteHeader.Draw(page, new PointF(0, 5));

                    bottomUserNoteResult = result.Bounds.Bottom;
                    availableBottomUserNoteCanvasHeight = page.GetClientSize().Height - bottomUserNoteResult - 15 /* + Margin Bottom */;
                }

                // Advances indexSplittedUserNoteText by the length of the chunk that fits; the
                // loop ends once the whole note has been drawn.
                var splittedNoteText = GetStringChunk(userNoteText, ref indexSplittedUserNoteText, availableBottomUserNoteCanvasHeight, availablePageWidth,
                    _defaultFont);

                var reportUserNoteText = new Syncfusion.Pdf.Graphics.PdfTextElement(splittedNoteText, _defaultFont, _pdfBlackBrush);

                var textHeight = _boldTitleFont.MeasureString(userNoteText, availablePageWidth);
                result = reportUserNoteText.Draw(page, new RectangleF(0, bottomUserNoteResult + 5, availablePageWidth, textHeight.Height));

                bottomUserNoteResult += textHeight.Height;

            } while (indexSplittedUserNoteText < userNoteText.Length);


            // The print details grid goes on whichever page the note ended on, 23 points below the
            // last drawn element.
            var dt = new DataTable();
            dt.Columns.Add(Strings.SearchReportPrintTime);
            dt.Columns.Add(Strings.SearchReportPrintedBy);
            dt.Rows.Add(_searchReportData.ReportPrintTime, _searchReportData.ReportPrintedBy);
            // Create a new pdf grid.
            var pdfGrid = new Syncfusion.Pdf.Grid.PdfGrid();
            // Specify data source.
            pdfGrid.DataSource = dt;

            // Set name bold.
            Syncfusion.Pdf.Grid.PdfGridRow header = pdfGrid.Headers[0];
            var headerStyle = new Syncfusion.Pdf.Grid.PdfGridCellStyle();
            headerStyle.Borders.All = Syncfusion.Pdf.Graphics.PdfPens.Transparent;
            headerStyle.TextBrush = _pdfSubSectionHeaderGrey;
            headerStyle.Font = _subSectionHeaderFont;
            header.ApplyStyle(headerStyle);

            var cellStyle = new Syncfusion.Pdf.Grid.PdfGridCellStyle();
            cellStyle.Borders.All = Syncfusion.Pdf.Graphics.PdfPens.Transparent;
            cellStyle.TextBrush = _pdfBlackBrush;
            cellStyle.Font = _defaultFont;

            // Add cell customizations.
            pdfGrid.Rows[0].Cells[0].Style = cellStyle;
            pdfGrid.Rows[0].Cells[1].Style = cellStyle;

            // Draw the grid.
            result = pdfGrid.Draw(page, new PointF(0, result.Bounds.Bottom + 23));

            // Picks the singular or plural format by count, for example one result gives the
            // single-item text.
            var pageString = _searchReportData.SearchResults.Count != 1 ? Strings.SearchReportMultipleItemsInReport : Strings.SearchReportSingleItemInReport;
            var numResultString = string.Format(CultureInfo.CurrentCulture, pageString, _searchReportData.SearchResults.Count);
            var numResult = new Syncfusion.Pdf.Graphics.PdfTextElement(numResultString, _subSectionHeaderFont, _pdfSubSectionHeaderGrey);

            result = numResult.Draw(page, new PointF(0, result.Bounds.Bottom + 31));


            UpdateProgress(UpdateStateEnum.CoverDone);
        }

        /// <summary>
        /// Returns an empty string for null or empty input, otherwise at most maxLength characters
        /// from the start.
        /// </summary>
        private string TrimString([CanBeNull] string str, int maxLength)
        {
            if (string.IsNullOrEmpty(str))
            {
                return string.Empty;
            }

            return str.Substring(0, Math.Min(str.Length, maxLength));
        }

        /// <summary>
        /// Image requests go out first, so thumbnails can arrive while properties are resolved; the
        /// pages are drawn only after the wait ends.
        /// </summary>
        private async Task CreateAllSearchResultPagesAsync(CancellationToken token)
        {
            // One cancelable request per result, in SearchResults order; entries can be null and
            // are skipped when cancelling.
            var cancelableRequests = RetrieveAllResultImages();

            foreach (var dataWrapper in _searchReportData.SearchResults)
            {
                if (token.IsCancellationRequested)
                {
                    CancelAllImageRequests(cancelableRequests);
                    break;
                }

                // Base properties come first, then the generic ones resolved against the current
                // search definitions, which keeps that order on the page.
                var resultProperties = dataWrapper.ResolveBaseResultProperties(_timeZoneManager);
                var additionalResultProperties = await dataWrapper.ResolveGenericResultProperties(_searchViewModel.SearchDefinitions.Select(x => x.SearchDefinitionWrapper).ToList(), token);
                resultProperties.AddRange(additionalResultProperties);

                _allResultProperties.Add(dataWrapper, resultProperties);
            }

            // The wait and page drawing run on the thread pool with a blocking poll, so the
            // caller's thread is not held.
            await Task.Run(() =>
            {
                while (_imageStreams.Count != _searchReportData.SearchResults.Count)
                {
                    if (token.IsCancellationRequested)
                    {
                        CancelAllImageRequests(cancelableRequests);
                        break;
                    }

                    // The counter grows by one for each poll with no new image and drops to zero
                    // as soon as the count changes.
                    _imageRetrivalRetryCounter = _oldBitmapCount == _imageStreams.Count ? _imageRetrivalRetryCounter + 1 : 0;

                    // 300 polls of 100 ms is about 30 seconds without a new image; the report is
                    // then built with what has arrived.
                    if (_imageRetrivalRetryCounter == 300)
                    {
                        // last 30 sec no progress. Give up & Just create the report
                        _oldBitmapCount = _imageRetrivalRetryCounter = 0;
                        break;
                    }

                    _oldBitmapCount = _imageStreams.Count;

                    Thread.Sleep(100);
                }

                // Pages are added in SearchResults order, not in the order the images arrived.
                foreach (var dataWrapper in _searchReportData.SearchResults)
                {
                    if (token.IsCancellationRequested)
                    {
                        return;
                    }

                    // A result with no entry yet, or a null entry, gets a placeholder frame
                    // instead of an image.
                    _imageStreams.TryGetValue(dataWrapper, out var imageProxy);
                    CreateSearchResultPage(dataWrapper, imageProxy);
                }

            }, token);
        }

        /// <summary>
        /// Only sets the Canceled flag; a callback that still runs stores null for that result.
        /// </summary>
        private void CancelAllImageRequests(List<ICancelableRequest> cancelableRequests)
        {
            cancelableRequests.ForEach(c =>
            {
                if (c != null)
                {
                    c.Canceled = true;
                }
            });
        }

        /// <summary>
        /// Each request gets its own handler, which holds the result it belongs to and writes into
        /// the shared dictionary.
        /// </summary>
        private List<ICancelableRequest> RetrieveAllResultImages()
        {
            var cancelableRequests = new List<ICancelableRequest>();
            foreach (var dataWrapper in _searchReportData.SearchResults)
            {
                // NearestOrBeforeOrAfter lets a thumbnail be taken from outside the trigger time,
                // which the handler marks as being in a gap.
                cancelableRequests.Add(ThumbnailQueue.Instance.Enqueue(dataWrapper.Item, dataWrapper.TriggerTime,
                    ThumbnailQueue.ThumbnailGetStrategy.NearestOrBeforeOrAfter, new System.Windows.Size(_requestImageWidth, _requestImageHeight),
                    new ResultImageRetrievalHandler(dataWrapper, _imageStreams, this).OutputAction));
            }

            return cancelableRequests;
        }

        /// <summary>
        /// Adds one page: the image or a placeholder at the top, the title under it, then the
        /// properties in two columns, spilling onto more pages as needed.
        /// </summary>
        private void CreateSearchResultPage(ISearchResultDataWrapper dataWrapper, Stream imageStream)
        {
            var page = _pdfDocument.Pages.Add();
            Syncfusion.Pdf.Graphics.PdfLayoutResult lastLayoutResult;

            if (imageStream != null)
            {
                // The stream is read into the PDF bitmap and then disposed here, so the handler's
                // stream is used only once.
                var image = new Syncfusion.Pdf.Graphics.PdfBitmap(imageStream);
                var rect = new RectangleF(0, 0, _pdfImageWidth, _pdfImageHeight);
                page.Graphics.DrawImage(image, rect);
                lastLayoutResult = new Syncfusion.Pdf.Graphics.PdfLayoutResult(page, rect);
                imageStream.Dispose();
            }
            else
            {
                // The placeholder is three quarters of the image size, 384 by 216 points, framed
                // in black.
                var rect = new Syncfusion.Pdf.Graphics.PdfRectangle(Syncfusion.Pdf.Graphics.PdfPens.Black, _pdfImageWidth * 3 / 4, _pdfImageHeight * 3 / 4);
                lastLayoutResult = rect.Draw(page, new PointF(0, 0));

                var noImageString = Strings.SearchReportNoImageAvailable;

                var measuredString = _subSectionHeaderFont.MeasureString(noImageString);
                // Centres the text across the frame; its top edge sits at half the frame height.
                var center = new PointF(rect.Width / 2 - measuredString.Width / 2, rect.Height / 2);

                page.Graphics.DrawString(noImageString, _subSectionHeaderFont, _pdfSubSectionHeaderGrey, center);
            }

            // Falls back to the item name when the result has no title.
            var titleForImage = string.IsNullOrEmpty(dataWrapper.Title) ? dataWrapper.Item.Name : dataWrapper.Title;


            // A new Driver for each result page; layout starts just below the image or
            // placeholder.
            _driver = new Driver
            {
                Document = _pdfDocument,
                Current = page,
                PageTopMargin = lastLayoutResult.Bounds.Bottom,
                TopOffset = lastLayoutResult.Bounds.Bottom,
                Columns = 1
            };


            // The title spans one full-width column with 20 points above it and 20 reserved below.
            _driver.Draw(titleForImage, _pageHeaderFont, _pdfBlackBrush, 20, 20);

            // After the title, properties use two columns that both start 8 points below it.
            _driver.Columns = 2;
            _driver.PageTopMargin = _driver.TopOffset = _driver.TopOffset + 8;
            _driver.ColumnNumber = 0;

            foreach (var resultProperty in _allResultProperties[dataWrapper])
            {
                DrawProperty(resultProperty);
            }

            UpdateProgress(UpdateStateEnum.OneResultPageDone);

            return;
        }

        /// <summary>
        /// Each property is a grey label and a black value; empty or blank values are shown as "-".
        /// </summary>
        private void DrawProperty(ResultProperty property)
        {
            const float leftMargin = 20;
            const float bottomMarginKey = 5;
            const float topMarginValue = 54;
            const float topMarginKey = 36;

            // The label reserves 54 points below it, so it is not left at a column's foot without
            // room for its value.
            _driver.Draw(property.Title, _subSectionHeaderFont, _pdfSubHeaderGrey, leftMargin, topMarginValue);
            var propValue = string.IsNullOrWhiteSpace(property.Value) ? "-" : property.Value;
            // The value sits 5 points below the label and reserves 36 points beneath it.
            _driver.Draw(propValue, _defaultFont, _pdfBlackBrush, bottomMarginKey, topMarginKey);
        }

        private Driver _driver;

        /// <summary>
        /// Lays text out in columns across pages: TopOffset is the next free y, ColumnNumber counts
        /// columns used, and PageTopMargin is where a new column starts.
        /// </summary>
        private class Driver
        {
            private const int GapBetweenColumns = 20;
            public Syncfusion.Pdf.PdfDocument Document { get; set; }
            public Syncfusion.Pdf.PdfPage Current { get; set; }
            public float PageTopMargin { get; set; }
            public float TopOffset { get; set; }
            private SizeF PageSize => Current.GetClientSize();
            /// <summary>
            /// Column width less the gaps; with a 493-point client width and 2 columns, columns are
            /// 246.5 wide with 226.5 of text.
            /// </summary>
            private float TextWidth => PageSize.Width / Columns - ((Columns == 1) ? 0 : GapBetweenColumns * (Columns - 1));
            private float ColumnWidth => PageSize.Width / Columns;
            public int ColumnNumber { get; set; }
            public int Columns { get; set; } = 2;

            /// <summary>
            /// Draws the text in as many chunks as it takes, moving to the next column or page when
            /// the current one is full; empty text only moves to the next column.
            /// </summary>
            public void Draw(string text, Syncfusion.Pdf.Graphics.PdfFont font, Syncfusion.Pdf.Graphics.PdfBrush brush, float marginTop, float marginBottom)
            {
                int index = 0;
                do
                {
                    // marginTop is added before the first chunk; it is added again after each
                    // column change that happens before that chunk is drawn.
                    if (index == 0)
                    {
                        TopOffset += marginTop;
                    }

                    // Space left above the reserved bottom margin; zero or less makes
                    // GetStringChunk return an empty chunk.
                    var availableHeight = PageSize.Height - TopOffset - marginBottom;
                    int ind2 = index;
                    var measuredText = GetStringChunk(text, ref ind2, availableHeight, TextWidth, font);

                    // Nothing fits here, so move on and retry the same index in the next column.
                    if (measuredText == "")
                    {
                        NextColumn();
                        continue;
                    }

                    var measure = font.MeasureString(measuredText, TextWidth);

                    // The measured chunk plus the reserved bottom still has to fit, or the chunk
                    // is retried in the next column.
                    if ((TopOffset + measure.Height + marginBottom) > PageSize.Height)
                    {
                        NextColumn();
                        continue;
                    }

                    var element = new Syncfusion.Pdf.Graphics.PdfTextElement(measuredText, font, brush);

                    // x is the column's left edge, for example 266.5 for the second of two
                    // 246.5-wide columns with the 20-point gap.
                    var result = element.Draw(Current, new PointF(ColumnNumber % Columns * (ColumnWidth + GapBetweenColumns), TopOffset), measure.Width, _layoutFormatProperty);

                    index = ind2;
                    // The next y is the lowest of the drawn bounds, the measured height and the
                    // column top, so text never moves upward.
                    TopOffset = Math.Max(Math.Max(result.Bounds.Bottom, TopOffset + measure.Height), PageTopMargin);
                }
                while (index < text.Length);
            }

            /// <summary>
            /// Moves to the next column; after the last column of a page it adds a page and starts
            /// again at its first column.
            /// </summary>
            private void NextColumn()
            {
                this.ColumnNumber++;
                // Only the second column of the first page keeps the starting offset below the
                // image; later columns start at the top of their page.
                if (ColumnNumber > 1)
                    this.PageTopMargin = 0;

                // For example with 2 columns, ColumnNumber 2 adds a page; with 1 column every call
                // adds one and resets both offsets to zero.
                if (ColumnNumber % Columns == 0)
                {
                    this.Current = this.Document.Pages.Add();
                    if (Columns == 1)
                        this.PageTopMargin = this.TopOffset = 0;
                }
                this.TopOffset = PageTopMargin;
            }
        }
        /// <summary>
        /// Gets the string for the avail height and width
        /// </summary>
        internal static string GetStringChunk(string fullText, ref int startIndex, float availHeight, float availWidth, Syncfusion.Pdf.Graphics.PdfFont font)
        {
            // Binary search over end positions for the longest piece from startIndex whose wrapped
            // height still fits; it returns "" when no space is given.
            if (availHeight <= 0 || availWidth <= 0) return "";

            var left = startIndex;

            // right starts one past the end so the whole remaining text can be chosen; it ends as
            // the first length that is too tall, plus one.
            var right = fullText.Length + 1;

            while (left < right)
            {
                var mid = (left + right) / 2;
                var text = fullText.Substring(startIndex, mid - startIndex);

                var measure = font.MeasureString(text, availWidth);

                if (measure.Height > availHeight)
                    right = mid;
                else
                    left = mid + 1;
            }
            // For "abcd" from 0 with every prefix fitting, right stays 5 and all 4 characters are
            // returned; if even one character is too tall, "" is returned.
            var res = fullText.Substring(startIndex, right - startIndex - 1);
            startIndex += res.Length;
            return res;
        }

        /// <summary>
        /// Copies each page into a new document as a template; the cover stays on its own page
        /// without a footer and every later page gets its own section with a footer.
        /// </summary>
        private Syncfusion.Pdf.PdfDocument AddFooters(float pageWidth)
        {
            var pdfWithFooters = new Syncfusion.Pdf.PdfDocument();
            // Zero margins place each copied page at the corner of the new page; the bottom margin
            // of 15 is set for the new document.
            pdfWithFooters.PageSettings.Margins.All = 0;
            pdfWithFooters.PageSettings.Margins.Bottom = 15;

            float leftMargin = 50;

            var reportTitle = _searchReportData.ReportName + " - " + _searchReportData.ReportPrintTime;
            var reportTitleSize = _footerFont.MeasureString(reportTitle);

            // The cover goes in as the first page of the new document, outside the sections that
            // carry footers.
            var template = _pdfDocument.Pages[0].CreateTemplate();

            Syncfusion.Pdf.PdfPage someFooterPage = pdfWithFooters.Pages.Add();
            someFooterPage.Graphics.DrawPdfTemplate(template, new PointF(0, 0));

            // The cover is not counted, so 5 source pages give footers "1 / 4" to "4 / 4".
            string totalPageString = (_pdfDocument.Pages.Count - 1).ToString(CultureInfo.CurrentCulture);

            // Starting at 1 skips the cover, which was copied above.
            for (int i = 1; i < _pdfDocument.Pages.Count; i++)
            {
                var sect = pdfWithFooters.Sections.Add();

                template = _pdfDocument.Pages[i].CreateTemplate();

                var page = sect.Pages.Add();

                page.Graphics.DrawPdfTemplate(template, new PointF(0, 0));

                // The footer band is as tall as the footer font line and as wide as the source
                // client area.
                var rect = new RectangleF(0, 0, pageWidth, reportTitleSize.Height);

                var bottomTemplate = new Syncfusion.Pdf.PdfPageTemplateElement(rect);

                // The number shown is the source page index, which is also its place after the
                // cover.
                var pageIndexString = string.Format(CultureInfo.CurrentCulture, "{0} / {1}", i, totalPageString);

                var pageIndex = new Syncfusion.Pdf.Graphics.PdfTextElement(pageIndexString, _footerFont, _pdfFooterGrey);

                pageIndex.Draw(bottomTemplate.Graphics, leftMargin, 0);

                var reportTitlePdfElement = new Syncfusion.Pdf.Graphics.PdfTextElement(reportTitle, _footerFont, _pdfFooterGrey);
                // The report name and print time follow the page number, 45 points further right.
                reportTitlePdfElement.Draw(bottomTemplate.Graphics, 45 + leftMargin, 0);

                // Setting the bottom template on the section draws this footer on the section's
                // page.
                sect.Template.Bottom = bottomTemplate;
            }

            UpdateProgress(UpdateStateEnum.FootersDone);

            return pdfWithFooters;
        }

        internal enum UpdateStateEnum
        {
            InitDone,
            CoverDone,
            OneResultPageDone,
            OneImageRetrieved,
            FootersDone
        }

        /// <summary>
        /// Sends a whole percentage to the client: 10 after setup, 20 after the cover, up to 50 as
        /// images arrive, up to 80 as result pages are added, and 90 after footers.
        /// </summary>
        internal void UpdateProgress(UpdateStateEnum stateEnum)
        {
            switch (stateEnum)
            {
                case UpdateStateEnum.InitDone:
                    _searchReportClientMessage.UpdateStates(progress: 10);
                    break;
                case UpdateStateEnum.CoverDone:
                    _searchReportClientMessage.UpdateStates(progress: 20);
                    break;
                // With 4 results each image adds 7.5, and the cast truncates, so the first reports
                // 27 and the second 35.
                case UpdateStateEnum.OneImageRetrieved:
                    _imageRetrieveProgress += _imageRetrieveProgressPart;
                    _searchReportClientMessage.UpdateStates(progress: 20 + (int)_imageRetrieveProgress);
                    break;
                // Same arithmetic, starting from 50.
                case UpdateStateEnum.OneResultPageDone:
                    _resultPageDoneProgress += _resultPageDoneProgressPart;
                    _searchReportClientMessage.UpdateStates(progress: 50 + (int)_resultPageDoneProgress);
                    break;
                case UpdateStateEnum.FootersDone:
                    // Clears the running totals for the step counts.
                    _imageRetrieveProgress = _resultPageDoneProgress = 0;
                    _searchReportClientMessage.UpdateStates(progress: 90);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Callback target for one thumbnail request; it turns the result into a stream or null for
        /// the wait loop to count.
        /// </summary>
        private class ResultImageRetrievalHandler
        {
            private ISearchResultDataWrapper _dataWrapper;
            private ConcurrentDictionary<ISearchResultDataWrapper, Stream> _imageStreams;
            private SearchReportPrintFactory _reportPrint;

            public ResultImageRetrievalHandler(ISearchResultDataWrapper dataWrapper, ConcurrentDictionary<ISearchResultDataWrapper, Stream> imageStreams, SearchReportPrintFactory reportPrint)
            {
                _dataWrapper = dataWrapper;
                _imageStreams = imageStreams;
                _reportPrint = reportPrint;
            }

            /// <summary>
            /// Stores exactly one entry per result; TryAdd keeps the first entry if the callback
            /// were to run again.
            /// </summary>
            public void OutputAction(ICancelableRequest request, BitmapDataResult bitmapResult)
            {
                // Cancelled, failed or empty retrievals store null so the result still counts as
                // done.
                if (!request.Canceled && !bitmapResult.FailedToRetrieveImage && !bitmapResult.NoImageAvailable)
                {
                    // An image taken from outside the recorded span around the trigger time is
                    // faded and labelled.
                    var isImageInGap = VideoSearchResultUserControl.IsImageInGap(bitmapResult, _dataWrapper.TriggerTime);

                    Bitmap bitmap = bitmapResult.BitmapData.GetBitmap();

                    if (isImageInGap)
                    {
                        // IsNextAvailable chooses the before-recordings label; otherwise the
                        // after-recordings label is used.
                        string textOverlay = bitmapResult.BitmapData.IsNextAvailable ? Strings.ThumbnailOverlayBeforeRecordings : Strings.ThumbnailOverlayAfterRecordings;

                        ApplyFadeoutEffect(bitmap, textOverlay);
                    }

                    var imageStream = GetImageStream(bitmap);

                    _imageStreams.TryAdd(_dataWrapper, imageStream);
                }
                else
                {
                    // Null entries are drawn as the placeholder frame.
                    _imageStreams.TryAdd(_dataWrapper, null);
                }

                // Progress is counted for every callback, with or without an image.
                _reportPrint.UpdateProgress(UpdateStateEnum.OneImageRetrieved);
            }

            /// <summary>
            /// Draws on the bitmap in place: a semi-transparent grey wash, then a dark box with
            /// white text in the centre.
            /// </summary>
            private static void ApplyFadeoutEffect(Bitmap image, string overlayText)
            {
                using (var graphics = Graphics.FromImage(image))
                {
                    // Apply white opacity (fade-out effect) and text
                    graphics.FillRectangle(_thumbnailFadeoutBrush, 0, 0, image.Width, image.Height);

                    // Overlay text
                    Size textSize = graphics.MeasureString(overlayText, _thumbnailNormalFont).ToSize();
                    // Adds 12 pixels of padding to the box in each direction around the measured
                    // text.
                    textSize.Width += 12;
                    textSize.Height += 12;
                    // For text of 100 by 14 on a 2048 by 1152 image, the 112 by 26 box starts at
                    // (968, 563).
                    var textPoint = new Point((image.Width - textSize.Width) / 2, (image.Height - textSize.Height) / 2);
                    graphics.FillRectangle(_thumbnailBackroundBrush, new Rectangle(textPoint, textSize));
                    graphics.DrawString(overlayText, _thumbnailNormalFont, new SolidBrush(Color.White), new RectangleF(textPoint.X + 10, textPoint.Y + 6, textSize.Width, textSize.Height));
                }
            }

            /// <summary>
            /// Saves as BMP into memory; the caller owns the stream and disposes it after drawing.
            /// </summary>
            private Stream GetImageStream(Image image)
            {
                var ms = new MemoryStream();
                image.Save(ms, ImageFormat.Bmp);
                // Rewound so the PDF bitmap reads from the first byte.
                ms.Seek(0, SeekOrigin.Begin);
                return ms;
            }
        }

        #region IDisposable

        private bool _disposed;

        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the working document is released; the document returned from CreateReportAsync is a
        /// separate instance and is not disposed here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed && disposing)
            {
                _disposed = true;

                _pdfDocument.Dispose();
            }
        }

        #endregion
    }

}
