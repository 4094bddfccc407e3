/*
 * Builds and prints a one-page camera snapshot report, and offers a print preview of it. The
 * constructor reads the time zone, text direction, current user and three client print options
 * once; the dialog then fills the bindable properties such as image, camera, bookmark, details and
 * notes. Print and preview both go through ComposePrintDocument, which lays the values out as a
 * two-column WPF table, and GeneratePrintDocument, which writes that table into an XPS package at
 * a single temp path per instance. Printing also writes an audit entry first. Every command path
 * ends by deleting the temp file.
 */
using System;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Xps.Packaging;
using System.Xml;
using VideoOS.Platform.Proxy.AlarmClient;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.resources;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Application.Managers.AuditLog.ServerLogBodies;
using VideoOS.RemoteClient.Application.UI.Bookmark;
using VideoOS.Common.Definition;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.DateTimeHelper;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType
{
    /// <summary>
    /// View model for the print dialog. Most row-height and visibility properties are derived on
    /// read from the backing fields and the options captured at construction, so they are not
    /// cached.
    /// </summary>
    public class SmartClientPrintDialogViewModel : ViewModelBase
    {
        private const int HelpId = 5;
        private const string TimeDisplayFormat = "G";
        private const string PrintPreviewWindow = @"
                 <Window xmlns ='http://schemas.microsoft.com/netfx/2007/xaml/presentation'
                    xmlns:x ='http://schemas.microsoft.com/winfx/2006/xaml'
                    x:Name='PrintPreview'
                    Title ='Print Preview - @@TITLE'
                    Height ='850' Width ='800'
                    WindowStartupLocation ='CenterOwner'>                    
                    <DocumentViewer Name='ReportDocumentViewer'>
                        <DocumentViewer.Resources>
                            <Style TargetType='ContentControl'>
                                <Setter Property='Visibility' Value='Collapsed' />
                            </Style>
                        </DocumentViewer.Resources>    
                    </DocumentViewer>
                 </Window>";

        /// <summary>
        /// Random file name in the user's temp folder, fixed for the lifetime of this instance.
        /// Every print and preview reuses it, which is why it is deleted before each write and
        /// after each command.
        /// </summary>
        private readonly string _tempFilePath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName());

        /// <summary>
        /// Serializes the existence check and delete in ClearPrintTempFile.
        /// </summary>
        private readonly object _lockObj = new object();
        private string _details = string.Empty;
        /// <summary>
        /// Both flags are passed to every DateTimeFormatter call here, so all printed times show
        /// seconds precision together with the zone offset.
        /// </summary>
        private const bool DisplayMilliseconds = false;
        private const bool DisplayTimeZoneOffset = true;
        [NotNull]
        private readonly TimeZoneInfo _timeZone;
        [NotNull]
        private readonly IControllerManager _controllerManager;
        private string _cameraName;
        private string _customDataText;
        private string _customDataValue;
        private string _productName;
        private string _headlineTextBoxText;
        private string _companyName;
        private string _userNotesTextBoxText;
        private string _footerText;
        private DateTime _imageDateTime;
        private ImageSource _imageSource;
        private OptionPrintReportHeadline _headlineOption;
        private OptionBase.FollowServerType _headlineFollowServer;
        private OptionShowHide _includeUserInformationOption;
        private OptionShowHide _includeCopyrightsOption;
        /// <summary>
        /// The bookmark fields keep these defaults until the Bookmark setter receives a non-null
        /// value.
        /// </summary>
        private Guid _bookmarkId = Guid.Empty;
        private DateTime _bookmarkTimeBegin = DateTime.MinValue;
        private DateTime _bookmarkTimeTriggered = DateTime.MinValue;
        private DateTime _bookmarkTimeEnd = DateTime.MinValue;
        private readonly FlowDirection _flowDirection;

        public DelegateCommand HelpCommand { get; }
        public DelegateCommand CloseCommand { get; }
        public DelegateCommand PrintCommand { get; }
        public DelegateCommand PrintPreviewCommand { get; }
        public Action CloseAction { get; set; }

        /// <summary>
        /// The time zone, flow direction and current user are read once here, so changes made while
        /// the dialog is open do not reach this instance. RetrieveOptionValues must run last, after
        /// _controllerManager is assigned.
        /// </summary>
        public SmartClientPrintDialogViewModel([NotNull] IControllerManager controllerManager)
        {
            controllerManager.NullCheck();
            _controllerManager = controllerManager;
            PrintPreviewCommand = new DelegateCommand(DoPrintPreview);
            PrintCommand = new DelegateCommand(DoPrint);
            HelpCommand = new DelegateCommand(DoHelp);
            CloseCommand = new DelegateCommand(DoClose);
            _timeZone = _controllerManager.ApplicationController.TimeZoneManager.SelectedTimeZone;
            _flowDirection = LanguageControl.SelectedFlowDirection;
            CurrentUser = _controllerManager.ServerCommandController.VMODomainAndUser;
            RetrieveOptionValues();
        }

        /// <summary>
        /// Company and product are joined with a single space and inserted into the localized title
        /// format. For example, company "A" and product "B" give "A B" as the format argument. The
        /// same text becomes the print job name and the preview window title.
        /// </summary>
        public string DialogWindowTitle => string.Format(CultureInfo.CurrentCulture,
                    Strings.PrintFormTitle,
                    string.Format(CultureInfo.InvariantCulture,
                    "{0} {1}",
                    CompanyNameText,
                    ProductNameText));

        /// <summary>
        /// A non-empty bookmark reference switches the report banner to the bookmark wording. The
        /// same test gates every bookmark row and time below.
        /// </summary>
        public string ReportLabelText => !string.IsNullOrEmpty(BookmarkReferenceValue)
                    ? Strings.PrintReportHeaderBookmarkReport
                    : Strings.PrintFormReportLabelText;

        /// <summary>
        /// The getter returns the ampersand-doubled form from CorrectFormsCharacters, so every
        /// reader gets that form, including the camera row in the printed document.
        /// </summary>
        public string CameraName
        {
            get => CorrectFormsCharacters(_cameraName);
            set => SetProperty(ref _cameraName, value, nameof(CameraName));
        }
        /// <summary>
        /// Returns "Auto" when there is a camera name and "0" otherwise. The size, visibility and
        /// height properties below follow the same pattern for their own content.
        /// </summary>
        public string CameraNameRowDisplaySize => !string.IsNullOrEmpty(CameraName) ? "Auto" : "0";

        public string CustomDataText
        {
            get { return _customDataText; }
            set { SetProperty(ref _customDataText, value, nameof(CustomDataText)); }
        }

        public string CustomDataValue
        {
            get { return _customDataValue; }
            set { SetProperty(ref _customDataValue, value, nameof(CustomDataValue)); }
        }

        public string ViewItemRowDisplaySize => !string.IsNullOrEmpty(CustomDataText) ? "Auto" : "0";

        public string ProductNameText
        {
            get { return _productName; }
            set { SetProperty(ref _productName, value, nameof(ProductNameText)); }
        }

        public string CompanyNameText
        {
            get { return _companyName; }
            set { SetProperty(ref _companyName, value, nameof(CompanyNameText)); }
        }

        /// <summary>
        /// Text the user typed takes precedence. When it is null or empty, the getter falls back to
        /// the option-driven headline, so clearing the box restores the default instead of printing
        /// an empty headline.
        /// </summary>
        public string HeadlineTextBoxText
        {
            get { return !string.IsNullOrEmpty(_headlineTextBoxText) ? _headlineTextBoxText : GetReportHeadlineText(); }
            set { SetProperty(ref _headlineTextBoxText, value, nameof(HeadlineTextBoxText)); }
        }

        /// <summary>
        /// Hidden rather than Collapsed. ComposePrintDocument also tests this value, so a removed
        /// headline produces no headline row in the output either.
        /// </summary>
        public Visibility HeadlineTextBoxVisibility => _headlineOption != OptionPrintReportHeadline.RemovedFromPrintout ? Visibility.Visible : Visibility.Hidden;

        /// <summary>
        /// The box becomes read-only only when the headline option's FollowServer is Forced.
        /// </summary>
        public bool HeadlineTextBoxIsReadOnly => _headlineFollowServer == OptionBase.FollowServerType.Forced;

        public ImageSource ImageSource
        {
            get { return _imageSource; }
            set { SetProperty(ref _imageSource, value, nameof(ImageSource)); }
        }

        /// <summary>
        /// Write-only. The stored value is read back through ImageDateTimeFormatted and by the
        /// audit log.
        /// </summary>
        public DateTime ImageDateTime
        {
            set { SetProperty(ref _imageDateTime, value, nameof(ImageDateTime)); }
        }

        [NotNull]
        public string ImageDateTimeFormatted => DateTimeFormatter.ConvertAndFormat(TimeDisplayFormat, _timeZone, _imageDateTime, DisplayMilliseconds, DisplayTimeZoneOffset);

        /// <summary>
        /// Uses DateTime.Now at each read, so the print time reflects when the document is
        /// composed, not when the dialog opened.
        /// </summary>
        public string PrintDateTimeFormatted => DateTimeFormatter.ConvertAndFormat(TimeDisplayFormat, _timeZone, DateTime.Now, DisplayMilliseconds, DisplayTimeZoneOffset);

        public string CurrentUser { get; }

        public string CurrentUserVisibility => _includeUserInformationOption != OptionShowHide.Hide ? "Auto" : "0";

        public string Details
        {
            get { return _details; }
            set { SetProperty(ref _details, value, nameof(Details)); }
        }

        public string DetailsRowsHeight => !string.IsNullOrEmpty(Details) ? "Auto" : "0";

        /// <summary>
        /// Write-only. A null value is ignored and leaves any earlier bookmark data in place. The
        /// three times are converted to local time here and later formatted through the selected
        /// time zone by the bookmark time properties. The headline's embedded times are reformatted
        /// for the selected zone by BookmarkUtils.
        /// </summary>
        public Bookmark Bookmark
        {
            set
            {
                if (value != null)
                {
                    _bookmarkId = value.Id;
                    BookmarkReferenceValue = value.Reference;
                    BookmarkHeadlineText = BookmarkUtils.FormatUtcTimeInString(value.Header, _controllerManager.ApplicationController.TimeZoneManager.SelectedTimeZone);
                    BookmarkDescriptionText = value.Description;
                    _bookmarkTimeBegin = value.TimeBegin.ToLocalTime();
                    _bookmarkTimeTriggered = value.TimeTrigged.ToLocalTime();
                    _bookmarkTimeEnd = value.TimeEnd.ToLocalTime();
                    BookmarkAddedByValue = value.User;
                }
            }
        }

        public string BookmarkReferenceValue { get; set; } = string.Empty;

        public string BookmarkAddedByValue { get; set; } = string.Empty;

        public string BookmarksRowsHeight => !string.IsNullOrEmpty(BookmarkReferenceValue) ? "Auto" : "0";

        public string BookmarkHeadlineText { get; set; } = string.Empty;

        public string BookmarkDescriptionText { get; set; } = string.Empty;

        /// <summary>
        /// Empty whenever there is no bookmark reference, even if bookmark times were set. The
        /// triggered and end time properties below follow the same rule.
        /// </summary>
        public string BookmarkStarTime => string.IsNullOrEmpty(BookmarkReferenceValue) ? string.Empty : DateTimeFormatter.ConvertAndFormat(TimeDisplayFormat, _timeZone, _bookmarkTimeBegin, DisplayMilliseconds, DisplayTimeZoneOffset);

        public string BookmarkTriggeredTime => string.IsNullOrEmpty(BookmarkReferenceValue) ? string.Empty : DateTimeFormatter.ConvertAndFormat(TimeDisplayFormat, _timeZone, _bookmarkTimeTriggered, DisplayMilliseconds, DisplayTimeZoneOffset);

        public string BookmarkEndTime => string.IsNullOrEmpty(BookmarkReferenceValue) ? string.Empty : DateTimeFormatter.ConvertAndFormat(TimeDisplayFormat, _timeZone, _bookmarkTimeEnd, DisplayMilliseconds, DisplayTimeZoneOffset);

        public string UserNotesTextBoxText
        {
            get { return _userNotesTextBoxText; }
            set { SetProperty(ref _userNotesTextBoxText, value, nameof(UserNotesTextBoxText)); }
        }

        public string FooterText
        {
            get { return _footerText; }
            set { SetProperty(ref _footerText, value, nameof(FooterText)); }
        }

        /// <summary>
        /// Reported to the dialog only. ComposePrintDocument adds the footer row without checking
        /// this value.
        /// </summary>
        public Visibility FooterTextVisibility => _includeCopyrightsOption != OptionShowHide.Hide ? Visibility.Visible : Visibility.Hidden;

        /// <summary>
        /// Optional. When null, printing still works but GeneratePrintAuditLog writes nothing.
        /// </summary>
        public Camera Camera { get; set; }

        /// <summary>
        /// The steps run in this order: printer check, print dialog, compose into the temp XPS
        /// file, read the fixed sequence, close the package, audit log, print, confirmation
        /// message, then close the dialog. The audit entries are written before PrintDocument, so
        /// they exist even if the print call then throws. CloseAction runs only on success, so on
        /// failure the dialog stays open after the warning.
        /// </summary>
        private void DoPrint(object sender)
        {
            try
            {
                // With no installed printers the print dialog is never shown, and the user gets
                // the same warning as for a Win32Exception.
                if (PrinterSettings.InstalledPrinters.Count == 0)
                {
                    WpfMessageBox.Show(
                        null,
                        Strings.NoInstalledPrintersErrorMessageBoxText,
                        Strings.PrintErrorMessageBoxTitle,
                        WpfMessageBoxButton.OK,
                        WpfMessageBoxImage.Warning);
                    return;
                }

                var printDialog = new PrintDialog { PageRangeSelection = PageRangeSelection.AllPages };
                // A cancelled or dismissed dialog returns null or false, and GetValueOrDefault
                // turns that into a quiet return.
                if (!printDialog.ShowDialog().GetValueOrDefault()) return;

                using (var document = GeneratePrintDocument(false))
                {
                    // The sequence is read before the package is closed, and only its paginator is
                    // used after Close. A null sequence skips the audit log, the print and the
                    // close without any message.
                    var fixedDocSeq = document.GetFixedDocumentSequence();
                    document.Close();
                    if (fixedDocSeq != null)
                    {
                        GeneratePrintAuditLog();
                        // The dialog title doubles as the print queue job description.
                        printDialog.PrintDocument(fixedDocSeq.DocumentPaginator, DialogWindowTitle);
                        _controllerManager.ClientMessageController.AddMessage(Strings.PrintConfirmationText, ClientMessagePriority.Normal, Guid.NewGuid(), MessageType.Confirmation);
                        CloseAction();
                    }
                }
            }
            catch (Win32Exception)
            {
                WpfMessageBox.Show(
                    null,
                    Strings.NoInstalledPrintersErrorMessageBoxText,
                    Strings.PrintErrorMessageBoxTitle,
                    WpfMessageBoxButton.OK,
                    WpfMessageBoxImage.Warning);
            }
            catch (Exception)
            {
                WpfMessageBox.Show(
                    null,
                    Strings.PrintErrorMessageBoxText,
                    Strings.PrintErrorMessageBoxTitle,
                    WpfMessageBoxButton.OK,
                    WpfMessageBoxImage.Warning);
            }
            finally
            {
                // Runs after success, cancel and failure alike, so the temp XPS file is removed
                // even when printing throws.
                ClearPrintTempFile();
            }
        }

        /// <summary>
        /// Mirrors the printer check in DoPrint. Only Win32Exception is caught here, so any other
        /// exception propagates after the finally block has cleared the temp file.
        /// </summary>
        private void DoPrintPreview(object sender)
        {
            try
            {
                if (PrinterSettings.InstalledPrinters.Count == 0)
                {
                    WpfMessageBox.Show(
                        null,
                        Strings.NoInstalledPrintersErrorMessageBoxText,
                        Strings.PrintErrorMessageBoxTitle,
                        WpfMessageBoxButton.OK,
                        WpfMessageBoxImage.Warning);
                    return;
                }

                GeneratePrintPreview();
            }
            catch (Win32Exception)
            {
                WpfMessageBox.Show(
                    null,
                    Strings.NoInstalledPrintersErrorMessageBoxText,
                    Strings.PrintErrorMessageBoxTitle,
                    WpfMessageBoxButton.OK,
                    WpfMessageBoxImage.Warning);
            }
            finally
            {
                ClearPrintTempFile();
            }
        }

        private static void DoHelp(object sender)
        {
            ApplicationController.ShowHelp(HelpId);
        }

        /// <summary>
        /// The temp file is deleted before CloseAction, because CloseAction may tear down the
        /// dialog that owns this instance.
        /// </summary>
        private void DoClose(object sender)
        {
            ClearPrintTempFile();
            CloseAction();
        }

        /// <summary>
        /// Returns an open XpsDocument that the caller owns and must dispose. The flow direction is
        /// applied to the whole FlowDocument so right-to-left languages lay out the table mirrored.
        /// The old temp file is deleted first so that the ReadWrite open starts from a fresh
        /// package instead of reusing a previous one.
        /// </summary>
        private XpsDocument GeneratePrintDocument(bool useForPreview)
        {
            var document = ComposePrintDocument(useForPreview);
            document.FlowDirection = _flowDirection;

            ClearPrintTempFile();
            XpsDocument doc = new XpsDocument(_tempFilePath, FileAccess.ReadWrite);
            var writer = XpsDocument.CreateXpsDocumentWriter(doc);
            // Casting to IDocumentPaginatorSource exposes the FlowDocument's paginator, which the
            // XPS writer pages into fixed pages.
            writer.Write(((IDocumentPaginatorSource)document).DocumentPaginator);
            return doc;
        }

        private string XmlEncode(string str)
        {
            // An XElement text node escapes &, < and >, but not the apostrophe. The apostrophe is
            // replaced by hand because the title goes into a single-quoted XAML attribute. For
            // example, A'B & C becomes A&apos;B &amp; C.
            var x = new System.Xml.Linq.XElement("t", str);
            return x.LastNode.ToString().Replace("'", "&apos;");
        }

        /// <summary>
        /// The XpsDocument stays open inside the using block for as long as the modal preview
        /// window is shown, because the viewer reads its pages from that package. It is disposed
        /// only after ShowDialog returns.
        /// </summary>
        private void GeneratePrintPreview()
        {
            using (XpsDocument document = GeneratePrintDocument(true))
            {
                FixedDocumentSequence docSeq = document.GetFixedDocumentSequence();

                string xaml = PrintPreviewWindow;

                // The title is escaped before substitution because it lands inside a single-quoted
                // XAML attribute. A raw ampersand or apostrophe would otherwise break
                // XamlReader.Load.
                xaml = xaml.Replace("@@TITLE", XmlEncode(DialogWindowTitle));

                using (XmlTextReader reader = new XmlTextReader(new StringReader(xaml)))
                {
                    Window wnd = XamlReader.Load(reader) as Window;
                    // If the parsed root is not a Window, the preview silently does nothing. The
                    // temp file is still cleared by the caller's finally block.
                    if (wnd == null)
                    {
                        return;
                    }

                    DocumentViewer viewer = LogicalTreeHelper.FindLogicalNode(wnd, "ReportDocumentViewer") as DocumentViewer;
                    if (viewer != null)
                    {
                        // Zoom is a percentage, so the report opens at 70 percent. A missing
                        // viewer still shows the empty window.
                        viewer.Zoom = 70;
                        viewer.Document = docSeq;
                    }

                    wnd.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Writes to two channels: the per-server print logger, which is skipped when
        /// GetPrintLogger returns null, and the audit log service. Both record the camera, the
        /// recorder and the captured image time as log text. The print logger also receives the
        /// current local time as the print moment.
        /// </summary>
        private void GeneratePrintAuditLog()
        {
            if (Camera != null)
            {
                Guid serverId = Camera.ServerId;
                var serverToken = _controllerManager.ServerCommandController.GetLoginToken(serverId);
                var cameraId = Camera.DeviceId.ToString();
                var cameraName = Camera.Name;
                var recorderId = Camera.Recorder.RecorderId.ToString();
                var recorderName = Camera.Recorder.Name;
                var imagaDateTimeText = LogServiceManager.DateTimeToLogText(_imageDateTime);
                var logger = _controllerManager.ApplicationController.LogServiceManager.GetPrintLogger(serverId);
                logger?.Print(serverToken, cameraId, cameraName, recorderId, recorderName, DateTime.Now, imagaDateTimeText);
                var auditLogServerBody = new AuditServerLogsBodyPrint(cameraId, cameraName, recorderName, imagaDateTimeText, serverId);
                _controllerManager.ApplicationController.AuditLogServiceManager.LogMessage(auditLogServerBody);
            }
        }

        /// <summary>
        /// Builds one table with a two-column layout. Full-width rows use a column span of 2, and
        /// label/value rows use one cell each. Row order: optional headline, report banner, image,
        /// optional camera and custom-data rows, image time, print time, optional user row, seven
        /// bookmark rows when a reference exists, optional details, user notes, a spacer and the
        /// footer.
        /// </summary>
        private FlowDocument ComposePrintDocument(bool useForPreview)
        {
            // A column width far larger than any page makes the FlowDocument lay out as a single
            // column. The 50-unit padding is the page margin.
            var document = new FlowDocument { PagePadding = new Thickness(50), ColumnWidth = 999999, FontFamily = new FontFamily("Arial") };
            var table = new Table { CellSpacing = 0 };
            var tableRowGroup = new TableRowGroup();

            if (HeadlineTextBoxVisibility == Visibility.Visible)
            {
                var tableRowForHeadline = new TableRow();
                var headlineCell = CreateTableCell(2, 30, Brushes.Transparent, new Thickness(0), Brushes.Transparent);
                var headlineParagraph = CreateCellParagraph(20, FontWeights.Normal, FontStyles.Normal, HeadlineTextBoxText, Brushes.Black, new Thickness(0, 0, 0, 3), new Thickness(0, 0, 0, 5), new Thickness(0));

                headlineCell.Blocks.Add(headlineParagraph);
                tableRowForHeadline.Cells.Add(headlineCell);
                tableRowGroup.Rows.Add(tableRowForHeadline);
            }

            var printReportLabelTableRow = new TableRow();
            // The banner cell has a full border, and the image cell below it omits its top border
            // so the two share one line.
            var printReportLabelCell = CreateTableCell(2, 20, Brushes.Black, new Thickness(1), Brushes.LightGray);
            var printReportLabelParagraph = CreateCellParagraph(13, FontWeights.Bold, FontStyles.Italic, ReportLabelText, Brushes.Transparent, new Thickness(0), new Thickness(0), new Thickness(5, 5, 0, 0));
            printReportLabelCell.Blocks.Add(printReportLabelParagraph);
            printReportLabelTableRow.Cells.Add(printReportLabelCell);
            tableRowGroup.Rows.Add(printReportLabelTableRow);

            var printImageRow = new TableRow();
            var printImageCell = CreateTableCell(2, 50, Brushes.Black, new Thickness(1, 0, 1, 1), Brushes.Transparent);
            // The image is fitted uniformly inside a 500x300 box, so its aspect ratio is kept and
            // the smaller dimension leaves blank space.
            var printImage = new Image
            {
                Margin = new Thickness(30, 5, 30, 5),
                Height = 300,
                Width = 500,
                Stretch = System.Windows.Media.Stretch.Uniform,
                Source = ImageSource
            };

            BlockUIContainer blockUIContainer;
            // For preview only, the image is placed in a Grid with a rectangle added after it.
            // That makes the rectangle render on top and cover the image with an almost
            // transparent white fill (alpha 5 of 255). The printed version holds the bare image.
            if (useForPreview)
            {
                var grid = new Grid();
                grid.Children.Add(printImage);
                var blockBlockBlock = new Rectangle
                {
                    HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch,
                    VerticalAlignment = System.Windows.VerticalAlignment.Stretch,
                    Fill = new SolidColorBrush(Color.FromArgb(5, 255, 255, 255)),
                };
                grid.Children.Add(blockBlockBlock);

                blockUIContainer = new BlockUIContainer
                {
                    Child = grid,
                };
            }
            else
            {
                blockUIContainer = new BlockUIContainer
                {
                    Child = printImage,
                };
            }

            printImageCell.Blocks.Add(blockUIContainer);
            printImageRow.Cells.Add(printImageCell);
            tableRowGroup.Rows.Add(printImageRow);

            if (!string.IsNullOrEmpty(CameraName))
            {
                TableRow printCameraNameRow = CreateReportTableRow(Strings.PrintFormCameraName, CameraName);
                tableRowGroup.Rows.Add(printCameraNameRow);
            }
            if (!string.IsNullOrEmpty(CustomDataText))
            {
                TableRow printCustomDataTextRow = CreateReportTableRow(CustomDataText, CustomDataValue);
                tableRowGroup.Rows.Add(printCustomDataTextRow);
            }
            TableRow printImageDateTimeRow = CreateReportTableRow(Strings.PrintFormImageTimeText, ImageDateTimeFormatted);
            tableRowGroup.Rows.Add(printImageDateTimeRow);

            TableRow printImagePrintDateTimeRow = CreateReportTableRow(Strings.PrintFormPrintTimeText, PrintDateTimeFormatted);
            tableRowGroup.Rows.Add(printImagePrintDateTimeRow);
            // Mirrors CurrentUserVisibility: the user row is omitted only when the option is Hide.
            if (_includeUserInformationOption != OptionShowHide.Hide)
            {
                TableRow printUserRow = CreateReportTableRow(Strings.PrintFormUserText, CurrentUser);
                tableRowGroup.Rows.Add(printUserRow);
            }
            // The first five bookmark rows use bookmark style, which has no bottom border, so they
            // run together as one block. The headline and description rows use the normal style,
            // and their bottom borders close the block.
            if (!string.IsNullOrEmpty(BookmarkReferenceValue))
            {
                TableRow printBookmarkidRow = CreateReportTableRow(Strings.PrintFormBookmarkId, BookmarkReferenceValue, true);
                tableRowGroup.Rows.Add(printBookmarkidRow);
                TableRow printBookmarkadedByRow = CreateReportTableRow(Strings.PrintFormBookmarkAddedBy, BookmarkAddedByValue, true);
                tableRowGroup.Rows.Add(printBookmarkadedByRow);
                TableRow printBookmarkstartTimeRow = CreateReportTableRow(Strings.PrintFormBookmarkStartTime, BookmarkStarTime, true);
                tableRowGroup.Rows.Add(printBookmarkstartTimeRow);
                TableRow printBookmarktriggeredTimeRow = CreateReportTableRow(Strings.PrintFormBookmarkTime, BookmarkTriggeredTime, true);
                tableRowGroup.Rows.Add(printBookmarktriggeredTimeRow);
                TableRow printBookmarkendTimeRow = CreateReportTableRow(Strings.PrintFormBookmarkEndTime, BookmarkEndTime, true);
                tableRowGroup.Rows.Add(printBookmarkendTimeRow);
                TableRow printBookmarkheadlineRow = CreateReportTableRow(Strings.PrintFormBookmarkHeadline, BookmarkHeadlineText);
                tableRowGroup.Rows.Add(printBookmarkheadlineRow);
                TableRow printBookmarkdescriptionRow = CreateReportTableRow(Strings.PrintFormBookmarkDescription, BookmarkDescriptionText);
                tableRowGroup.Rows.Add(printBookmarkdescriptionRow);
            }
            if (!string.IsNullOrEmpty(Details))
            {
                TableRow printDetailsRow = CreateReportTableRow(Strings.PrintFormDetails, Details);
                tableRowGroup.Rows.Add(printDetailsRow);
            }

            // Always added, even when the notes are null or empty, in which case the value cell is
            // blank.
            TableRow printUserNotesRow = CreateReportTableRow(Strings.PrintFormUserNotes, UserNotesTextBoxText);
            tableRowGroup.Rows.Add(printUserNotesRow);

            // A borderless spacer row with an empty paragraph separates the table from the footer.
            var tableRowSmallEmptySpace = new TableRow();
            var printSmallEmptySpaceCell = CreateTableCell(2, 20, Brushes.Transparent, new Thickness(0), Brushes.Transparent);
            var printSmallEmptySpaceParagraph = CreateCellParagraph(20, FontWeights.Normal, FontStyles.Normal, string.Empty, Brushes.Black, new Thickness(0, 3, 0, 0), new Thickness(0, 5, 0, 0), new Thickness(0));
            printSmallEmptySpaceCell.Blocks.Add(printSmallEmptySpaceParagraph);
            tableRowSmallEmptySpace.Cells.Add(printSmallEmptySpaceCell);
            tableRowGroup.Rows.Add(tableRowSmallEmptySpace);

            var tableRowBottom = new TableRow();
            var printBottomTextCell = CreateTableCell(2, 20, Brushes.Transparent, new Thickness(0), Brushes.Transparent);
            // The footer is centered and uses its own paragraph instead of CreateCellParagraph, so
            // it gets none of the cell border or padding settings.
            var printBottomTextCellParagraph = new Paragraph(new Run(FooterText)) { FontSize = 12, TextAlignment = TextAlignment.Center };
            printBottomTextCell.Blocks.Add(printBottomTextCellParagraph);
            tableRowBottom.Cells.Add(printBottomTextCell);
            tableRowGroup.Rows.Add(tableRowBottom);
            table.RowGroups.Add(tableRowGroup);
            document.Blocks.Add(table);
            return document;
        }

        /// <summary>
        /// The title cell draws the left and right borders and the value cell draws only the right
        /// one, so adjacent rows share vertical lines without doubling them. The normal style adds
        /// a bottom border to both cells. Bookmark style omits it so that consecutive bookmark rows
        /// join.
        /// </summary>
        private static TableRow CreateReportTableRow(string titleCellText, string valueCellText, bool isBookmarkStyle = false)
        {
            var reportTableRow = new TableRow();
            var printTitleCell = isBookmarkStyle
                ? CreateTableCell(1, 20, Brushes.Black, new Thickness(1, 0, 1, 0), Brushes.LightGray)
                : CreateTableCell(1, 20, Brushes.Black, new Thickness(1, 0, 1, 1), Brushes.LightGray);
            var printTitleParagraph = CreateCellParagraph(13, FontWeights.Bold, FontStyles.Italic, titleCellText, Brushes.Transparent, new Thickness(0), new Thickness(0), new Thickness(3, 3, 0, 0));
            var printValueCell = isBookmarkStyle
                ? CreateTableCell(1, 20, Brushes.Black, new Thickness(0, 0, 1, 0), Brushes.Transparent)
                : CreateTableCell(1, 20, Brushes.Black, new Thickness(0, 0, 1, 1), Brushes.Transparent);
            var printValueParagraph = CreateCellParagraph(13, FontWeights.Normal, FontStyles.Normal, valueCellText, Brushes.Transparent, new Thickness(0), new Thickness(0, 0, 3, 0), new Thickness(3, 3, 0, 0));

            printTitleCell.Blocks.Add(printTitleParagraph);
            printValueCell.Blocks.Add(printValueParagraph);
            reportTableRow.Cells.Add(printTitleCell);
            reportTableRow.Cells.Add(printValueCell);
            return reportTableRow;
        }

        /// <summary>
        /// Sets only span, line height, border and background. Callers control the layout entirely
        /// through these arguments.
        /// </summary>
        private static TableCell CreateTableCell(int columnSpan, double lineHeight, Brush borderColor, Thickness borderThickness, Brush backgroundColor)
        {
            var tableCell = new TableCell
            {
                ColumnSpan = columnSpan,
                LineHeight = lineHeight,
                BorderBrush = borderColor,
                BorderThickness = borderThickness,
                Background = backgroundColor
            };
            return tableCell;
        }

        /// <summary>
        /// Wraps the content in a single Run. A null content string produces an empty paragraph, as
        /// for blank user notes.
        /// </summary>
        private static Paragraph CreateCellParagraph(int fontSize, FontWeight fontWeight, FontStyle fontStyle, string content, Brush borderBrush, Thickness borderThickness, Thickness margin, Thickness padding)
        {
            var cellParagraph = new Paragraph(new Run(content))
            {
                BorderBrush = borderBrush,
                BorderThickness = borderThickness,
                Margin = margin,
                FontSize = fontSize,
                FontWeight = fontWeight,
                FontStyle = fontStyle,
                Padding = padding
            };
            return cellParagraph;
        }

        /// <summary>
        /// Each option is applied only when the returned option is an EnumOption whose value has
        /// the expected enum type. Otherwise the field keeps its default enum value. Options are
        /// read once, at construction.
        /// </summary>
        private void RetrieveOptionValues()
        {
            if (_controllerManager.ApplicationController.OptionManager.GetOption(OptionId.PrintReportHeadline) is EnumOption headlineCurrentValue &&
                headlineCurrentValue.Value is OptionPrintReportHeadline headlineOption)
            {
                _headlineOption = headlineOption;
                // FollowServer is stored with the headline so HeadlineTextBoxIsReadOnly can lock
                // the box when the server forces the setting.
                _headlineFollowServer = headlineCurrentValue.FollowServer;
            }

            if (_controllerManager.ApplicationController.OptionManager.GetOption(OptionId.IncludeCurrentUserInformation) is EnumOption showHideCurrentvalue &&
                showHideCurrentvalue.Value is OptionShowHide includeUserInformationOption)
            {
                _includeUserInformationOption = includeUserInformationOption;
            }

            if (_controllerManager.ApplicationController.OptionManager.GetOption(OptionId.PrintReportCopyrights) is EnumOption copyrightCurrentValue &&
                copyrightCurrentValue.Value is OptionShowHide includeCopyrightsOption)
            {
                _includeCopyrightsOption = includeCopyrightsOption;
            }
        }

        /// <summary>
        /// Returns an empty string for RemovedFromPrintout. For UserDefinedText it returns the
        /// user-defined content when that content is set. Every other case, including
        /// UserDefinedText with empty content and unknown values, falls back to the localized
        /// default headline formatted with the product name. The headline content option is read at
        /// each call, not captured at construction.
        /// </summary>
        private string GetReportHeadlineText()
        {
            string result = string.Empty;
            switch (_headlineOption)
            {
                case OptionPrintReportHeadline.RemovedFromPrintout:
                    break;
                case OptionPrintReportHeadline.Default:
                    result = string.Format(CultureInfo.CurrentCulture, Strings.DefaultPrintHeadline, _productName);
                    break;
                case OptionPrintReportHeadline.UserDefinedText:
                    if (_controllerManager.ApplicationController.OptionManager.GetOption(OptionId.PrintReportHeadlineContent) is StringOption currentValue && !string.IsNullOrEmpty(currentValue.Value))
                    {
                        result = currentValue.Value;
                    }
                    else
                    {
                        result = string.Format(CultureInfo.CurrentCulture, Strings.DefaultPrintHeadline, _productName);
                    }
                    break;
                default:
                    result = string.Format(CultureInfo.CurrentCulture, Strings.DefaultPrintHeadline, _productName);
                    break;
            }
            return result;
        }

        /// <summary>
        /// A missing file is a no-op. A failed delete, for example on a file still held open, is
        /// ignored and the file stays until a later call succeeds.
        /// </summary>
        private void ClearPrintTempFile()
        {
            lock (_lockObj)
            {
                if (File.Exists(_tempFilePath))
                {
                    try
                    {
                        File.Delete(_tempFilePath);
                    }
                    catch
                    {
                        // ignored
                    }
                }
            }
        }

        /// <summary>
        /// Doubles every ampersand in text that is not null or whitespace, so "A&amp;B" becomes
        /// "A&amp;&amp;B". Null, empty and whitespace-only input is returned unchanged.
        /// </summary>
        private static string CorrectFormsCharacters(string text)
        {
            if (!string.IsNullOrWhiteSpace(text))
            {
                text = text.Replace("&", "&&");
            }

            return text;
        }
    }
}
