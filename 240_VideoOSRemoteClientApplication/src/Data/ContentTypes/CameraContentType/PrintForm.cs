/*
 * Builds a printable surveillance or bookmark report for one camera image. A fixed dialog shows
 * the headline, the image, camera and time rows, optional custom data, the user, bookmark fields,
 * details and an editable user note, and the same content is then drawn onto printer pages with
 * GDI+. Callers set the property setters (controller manager, image, names, times, bookmark)
 * before the form loads. Load fills the controls from those fields and from the option manager,
 * and Shown hides the sections that have no data or are switched off. One PrintDocument is shared
 * by the print, preview and page setup dialogs; each PrintPage event first runs a drawing-free
 * pass through PrintFirstPage and PrintAdditionalPage to count pages, then draws the current page,
 * with three character index fields carrying each long text's position from page to page.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.Forms;
using VideoOS.Central.ClientControl.Controls.General;
using VideoOS.Central.ClientControl.Dialogs.Print;
using VideoOS.Utilities.DateTimeHelper;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType
{
    /// <summary>
    /// Used for printing surveillance and bookmark information along with an image.
    /// </summary>
    public class PrintForm : Form
    {
        #region Fields

        /// <summary>
        /// The company name.
        /// </summary>
        protected string _companyName = "";

        /// <summary>
        /// The product name.
        /// </summary>
        protected string _productName = "";

        /// <summary>
        /// The format used to display the capture time of the image.
        /// </summary>
        private readonly string ImageCaptureTimeDisplayFormat = "G";

        /// <summary>
        /// The image capture time.
        /// </summary>
        protected DateTime _imageDateTime = DateTime.UtcNow;

        /// <summary>
        /// The print time display format.
        /// </summary>
        private readonly string PrintTimeDisplayFormat = "G";

        /// <summary>
        /// Specifies whether to display a millisecond value in the time displays.
        /// </summary>
        private readonly bool DisplayMilliseconds = false;

        /// <summary>
        /// Specifies whether to display a time zone offset in the time displays.
        /// </summary>
        private readonly bool DisplayTimeZoneOffset = true;

        /// <summary>
        /// The custom data label.
        /// </summary>
        protected string _custDataLabel = string.Empty;

        /// <summary>
        /// The custom data text.
        /// </summary>
        protected string _custDataText = string.Empty;

        /// <summary>
        /// The bookmark format used to display the time values.
        /// </summary>
        private readonly string BookmarkTimeDisplayFormat = "G";

        /// <summary>
        /// The bookmark id.
        /// </summary>
        protected Guid _bookmarkId = Guid.Empty;

        /// <summary>
        /// The bookmark reference.
        /// </summary>
        protected string _bookmarkReference = string.Empty;

        /// <summary>
        /// The bookmark user id.
        /// </summary>
        protected string _bookmarkUserId = string.Empty;

        /// <summary>
        /// The bookmark timeBegin Value.
        /// </summary>
        protected DateTime _bookmarkTimeBegin = DateTime.MinValue;

        /// <summary>
        /// The bookmark timeTriggered Value.
        /// </summary>
        protected DateTime _bookmarkTimeTriggered = DateTime.MinValue;

        /// <summary>
        /// The bookmark time end Value.
        /// </summary>
        protected DateTime _bookmarkTimeEnd = DateTime.MinValue;

        /// <summary>
        /// The bookmark header.
        /// </summary>
        protected string _bookmarkHeader = string.Empty;

        /// <summary>
        /// The bookmark description.
        /// </summary>
        protected string _bookmarkDescription = string.Empty;

        /// <summary>
        /// The details.
        /// </summary>
        protected string _details = string.Empty;

        /// <summary>
        /// The WinForms RichtextBox ctrl for the users note. 
        /// This ctrl is just a dummy to be able to use the Format method of the RichtextBox, 
        /// which is needed to print a textbox value across pages.
        /// </summary>
        private RichTextBoxEx _userNoteRichTextBoxDummy = new RichTextBoxEx();

        /// <summary>
        /// The WinForms RichtextBox ctrl for the details field. 
        /// This ctrl is just a dummy to be able to use the Format method of the RichtextBox, 
        /// which is needed to print a textbox value across pages.
        /// </summary>
        private RichTextBoxEx _detailsRichTextBoxDummy = new RichTextBoxEx();

        /// <summary>
        /// The WinForms RichtextBox ctrl for the bookmark description. 
        /// This ctrl is just a dummy to be able to use the Format method of the RichtextBox, 
        /// which is needed to print a textbox value across pages.
        /// </summary>
        private RichTextBoxEx _bookmarkDescriptionRichTextBoxDummy = new RichTextBoxEx();

        /// <summary>
        /// The number of pages in the printout.
        /// </summary>
        protected int _numberOfPages = 0;

        /// <summary>
        /// The current page counter.
        /// </summary>
        protected int _currentPage = 0;

        /// <summary>
        /// The position in the users note from which printing should start.
        /// </summary>
        protected int _lastPrintetUsersNoteCharIndex = 0;

        /// <summary>
        /// The position in the bookmark description from which printing should start.
        /// </summary>
        protected int _lastPrintetBookmarkDescriptionCharIndex = 0;

        /// <summary>
        /// The position in the details from which printing should start.
        /// </summary>
        protected int _lastPrintetDetailsCharIndex = 0;

        /// <summary>
        /// The headline option.
        /// </summary>
        protected OptionPrintReportHeadline _headlineOption;

        /// <summary>
        /// The flag indicating if headline option is enforced from server or not.
        /// </summary>
        protected OptionBase.FollowServerType _headlineFollowServer;

        /// <summary>
        /// The include copyrights option.
        /// </summary>
        protected OptionShowHide _includeCopyrightsOption;

        /// <summary>
        /// The include user information option.
        /// </summary>
        protected OptionShowHide _includeUserInformationOption;

        /// <summary>
        /// The resource manager used to provide localized strings.
        /// </summary>
        protected ResourceManager _stringResourceManager;

        /// <summary>
        /// The controller manager reference.
        /// </summary>
        protected ControllerManager _controllerManager;

        /// <summary>
        /// The image to print.
        /// </summary>
        protected Image _image;

        /// <summary>
        /// The camera name.
        /// </summary>
        protected string _cameraName;

        #endregion

        #region Gui Components
        /// <summary>
        /// Dispose disposes this container only when it is not null.
        /// </summary>
        private System.ComponentModel.Container components;
        private Label _bookmarkReferenceLabel;
        private Label _bookmarkReferenceValueLabel;
        private TextBox _headlineTextBox;
        private Panel _headlinePanel;
        private Label _detailsLabel;
        private Panel _topSpacerPanel;
        private Panel panel2;
        private Label _surveillanceReportLabel;
        private Panel _pictureBoxPanel;
        private PictureBox _imagePictureBox;
        private Panel panel4;
        private Label _cameraNameLabel;
        private Panel panel5;
        private Label _cameraNameValueLabel;
        private Panel panel6;
        private Label _imageCaptureTimeLabel;
        private Panel panel7;
        private Label _reportPrintTimeLabel;
        private Panel _userInfoLeftPanel;
        private Label _userLabel;
        private Panel panel9;
        private Label _imageCaptureTimeValueLabel;
        private Panel panel10;
        private Label _reportPrintTimeValueLabel;
        private Panel _userInfoRightPanel;
        private Label _userValueLabel;
        /// <summary>
        /// Stacks the report sections top to bottom in the order they are added in
        /// InitializeComponent. Controls that PrintForm_Shown hides take no space in the flow, so
        /// the on-screen report closes up around them.
        /// </summary>
        private FlowLayoutPanel flowLayoutPanel1;
        /// <summary>
        /// Shared by the print dialog, the preview dialog and the page setup dialog, so page
        /// settings chosen in page setup apply to both preview and print. Its PrintPage and
        /// BeginPrint events drive all drawing and logging.
        /// </summary>
        private PrintDocument _printDocument;
        private PrintPreviewDialog _printPreviewDialog;
        private Panel _cameraNamePanel;
        private Panel _captureTimePanel;
        private Panel _printTimePanel;
        private Panel _userPanel;
        private Panel panel3;
        private Panel panel15;
        private Label _bookmarkHeaderLabel;
        private Panel panel16;
        private Panel panel17;
        private Panel panel18;
        private Label _bookmarkHeaderValueLabel;
        /// <summary>
        /// Holds the bookmark reference, added-by and three time rows; PrintForm_Shown hides it
        /// together with the bookmark headline and description panels when the bookmark reference
        /// is empty.
        /// </summary>
        private Panel _bookmarkInfoPanel;
        private Panel _bookmarkHeadlinePanel;
        private Panel _bookmarkDescriptionPanel;
        private Panel panel19;
        private Panel panel13;
        private Panel panel12;
        private Label _userNoteLabel;
        private Panel _detailsPanel;
        private Panel _usersNotePanel;
        private Label _bookmarkTimeEndLabel;
        private Label _bookmarkTimeTriggeredLabel;
        private Label _bookmarkTimeBeginLabel;
        private Label _bookmarkAddedByLabel;
        private Label _bookmarkTimeEndValueLabel;
        private Label _bookmarkTimeTriggeredValueLabel;
        private Label _bookmarkTimeBeginValueLabel;
        private Label _bookmarkAddedByValueLabel;
        private Panel _bottomSpacerPanel;
        private Panel _copyrightsPanel;
        private Label _footerLabel;
        private Panel _buttonsPanel;
        private Button _pageSetupButton;
        private Button _closeButton;
        private Panel _reportPanel;
        /// <summary>
        /// Uses the same PrintDocument, so the printer chosen in this dialog is the one that Print
        /// sends the job to.
        /// </summary>
        private PrintDialog _printDialog;
        /// <summary>
        /// Margin editing is switched off in this dialog (AllowMargins is false), but the page
        /// setup handler still rescales its PageSettings margins in metric regions around
        /// ShowDialog.
        /// </summary>
        private PageSetupDialog _pageSetupDialog;
        private Button _previewButton;
        private Button _printButton;
        private Panel panel11;
        private Panel panel14;
        private Label _bookmarkDescriptionLabel;
        private Panel _picturePanel;
        private Panel _customDataPanel;
        private Panel panel21;
        private Label _customDataLabel;
        private Panel panel22;
        private Label _customDataValueLabel;
        /// <summary>
        /// The only editable text in the report. Its current text is copied into a hidden rich text
        /// box on every printed page, so edits made before printing appear in the printout.
        /// </summary>
        private TextBox _userNoteTextBox;
        /// <summary>
        /// Filled with the bookmark description in PrintForm_Load and read-only; the print routines
        /// copy its text at print time.
        /// </summary>
        private TextBox _bookmarkDescriptionTextBox;
        /// <summary>
        /// Filled with the Details value in PrintForm_Load and read-only; the print routines copy
        /// its text at print time.
        /// </summary>
        private TextBox _detailsTextBox;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="PrintForm"/> class.
        /// </summary>
        public PrintForm()
        {
            // Must run first, because it creates every control and wires the Load, Shown, help and
            // print event handlers that the rest of the class relies on.
            InitializeComponent();
            // Localized titles, error texts and the page-info format are looked up by key in the
            // Strings resource under this namespace of the executing assembly.
            _stringResourceManager = new ResourceManager(Assembly.GetExecutingAssembly().GetName().Name + ".Data.ContentTypes.CameraContentType.resources.Strings", Assembly.GetExecutingAssembly());
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">Dispose all managed resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Managed components are disposed only on an explicit Dispose call, not from a
            // finalizer; base.Dispose runs in both cases so the form's own controls are released.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrintForm));
            _headlineTextBox = new TextBox();
            _topSpacerPanel = new Panel();
            panel2 = new Panel();
            _surveillanceReportLabel = new Label();
            _pictureBoxPanel = new Panel();
            _imagePictureBox = new PictureBox();
            panel5 = new Panel();
            _cameraNameValueLabel = new Label();
            _userInfoLeftPanel = new Panel();
            _userLabel = new Label();
            panel9 = new Panel();
            _imageCaptureTimeValueLabel = new Label();
            panel10 = new Panel();
            _reportPrintTimeValueLabel = new Label();
            _userInfoRightPanel = new Panel();
            _userValueLabel = new Label();
            _printDocument = new PrintDocument();
            _printPreviewDialog = new PrintPreviewDialog();
            _printDialog = new PrintDialog();
            _pageSetupDialog = new PageSetupDialog();
            panel3 = new Panel();
            _bookmarkTimeEndLabel = new Label();
            _bookmarkTimeTriggeredLabel = new Label();
            _bookmarkTimeBeginLabel = new Label();
            _bookmarkAddedByLabel = new Label();
            _bookmarkReferenceLabel = new Label();
            panel15 = new Panel();
            _bookmarkHeaderLabel = new Label();
            panel16 = new Panel();
            _detailsLabel = new Label();
            panel17 = new Panel();
            _bookmarkTimeEndValueLabel = new Label();
            _bookmarkTimeTriggeredValueLabel = new Label();
            _bookmarkTimeBeginValueLabel = new Label();
            _bookmarkAddedByValueLabel = new Label();
            _bookmarkReferenceValueLabel = new Label();
            panel18 = new Panel();
            _bookmarkHeaderValueLabel = new Label();
            panel19 = new Panel();
            _detailsTextBox = new TextBox();
            panel13 = new Panel();
            _userNoteTextBox = new TextBox();
            panel12 = new Panel();
            _userNoteLabel = new Label();
            _headlinePanel = new Panel();
            _imageCaptureTimeLabel = new Label();
            panel6 = new Panel();
            _reportPrintTimeLabel = new Label();
            panel7 = new Panel();
            _cameraNameLabel = new Label();
            panel4 = new Panel();
            flowLayoutPanel1 = new FlowLayoutPanel();
            _reportPanel = new Panel();
            _picturePanel = new Panel();
            _cameraNamePanel = new Panel();
            _customDataPanel = new Panel();
            panel21 = new Panel();
            _customDataLabel = new Label();
            panel22 = new Panel();
            _customDataValueLabel = new Label();
            _captureTimePanel = new Panel();
            _printTimePanel = new Panel();
            _userPanel = new Panel();
            _bookmarkInfoPanel = new Panel();
            _bookmarkHeadlinePanel = new Panel();
            _bookmarkDescriptionPanel = new Panel();
            panel11 = new Panel();
            _bookmarkDescriptionTextBox = new TextBox();
            panel14 = new Panel();
            _bookmarkDescriptionLabel = new Label();
            _detailsPanel = new Panel();
            _usersNotePanel = new Panel();
            _bottomSpacerPanel = new Panel();
            _copyrightsPanel = new Panel();
            _footerLabel = new Label();
            _buttonsPanel = new Panel();
            _pageSetupButton = new Button();
            _closeButton = new Button();
            _previewButton = new Button();
            _printButton = new Button();
            panel2.SuspendLayout();
            _pictureBoxPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)_imagePictureBox).BeginInit();
            panel5.SuspendLayout();
            _userInfoLeftPanel.SuspendLayout();
            panel9.SuspendLayout();
            panel10.SuspendLayout();
            _userInfoRightPanel.SuspendLayout();
            panel3.SuspendLayout();
            panel15.SuspendLayout();
            panel16.SuspendLayout();
            panel17.SuspendLayout();
            panel18.SuspendLayout();
            panel19.SuspendLayout();
            panel13.SuspendLayout();
            panel12.SuspendLayout();
            _headlinePanel.SuspendLayout();
            panel6.SuspendLayout();
            panel7.SuspendLayout();
            panel4.SuspendLayout();
            flowLayoutPanel1.SuspendLayout();
            _reportPanel.SuspendLayout();
            _picturePanel.SuspendLayout();
            _cameraNamePanel.SuspendLayout();
            _customDataPanel.SuspendLayout();
            panel21.SuspendLayout();
            panel22.SuspendLayout();
            _captureTimePanel.SuspendLayout();
            _printTimePanel.SuspendLayout();
            _userPanel.SuspendLayout();
            _bookmarkInfoPanel.SuspendLayout();
            _bookmarkHeadlinePanel.SuspendLayout();
            _bookmarkDescriptionPanel.SuspendLayout();
            panel11.SuspendLayout();
            panel14.SuspendLayout();
            _detailsPanel.SuspendLayout();
            _usersNotePanel.SuspendLayout();
            _copyrightsPanel.SuspendLayout();
            _buttonsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _headlineTextBox
            // 
            _headlineTextBox.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(_headlineTextBox, "_headlineTextBox");
            _headlineTextBox.Name = "_headlineTextBox";
            // 
            // _topSpacerPanel
            // 
            _topSpacerPanel.BackColor = Color.Black;
            resources.ApplyResources(_topSpacerPanel, "_topSpacerPanel");
            _topSpacerPanel.Name = "_topSpacerPanel";
            // 
            // panel2
            // 
            panel2.BackColor = Color.DarkGray;
            panel2.BorderStyle = BorderStyle.FixedSingle;
            panel2.Controls.Add(_surveillanceReportLabel);
            resources.ApplyResources(panel2, "panel2");
            panel2.Name = "panel2";
            // 
            // _surveillanceReportLabel
            // 
            _surveillanceReportLabel.BackColor = Color.DarkGray;
            resources.ApplyResources(_surveillanceReportLabel, "_surveillanceReportLabel");
            _surveillanceReportLabel.Name = "_surveillanceReportLabel";
            // 
            // _pictureBoxPanel
            // 
            _pictureBoxPanel.BorderStyle = BorderStyle.FixedSingle;
            _pictureBoxPanel.Controls.Add(_imagePictureBox);
            resources.ApplyResources(_pictureBoxPanel, "_pictureBoxPanel");
            _pictureBoxPanel.Name = "_pictureBoxPanel";
            // 
            // _imagePictureBox
            // 
            _imagePictureBox.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(_imagePictureBox, "_imagePictureBox");
            _imagePictureBox.Name = "_imagePictureBox";
            _imagePictureBox.TabStop = false;
            // 
            // panel5
            // 
            panel5.BorderStyle = BorderStyle.FixedSingle;
            panel5.Controls.Add(_cameraNameValueLabel);
            resources.ApplyResources(panel5, "panel5");
            panel5.Name = "panel5";
            // 
            // _cameraNameValueLabel
            // 
            _cameraNameValueLabel.BackColor = Color.Transparent;
            resources.ApplyResources(_cameraNameValueLabel, "_cameraNameValueLabel");
            _cameraNameValueLabel.Name = "_cameraNameValueLabel";
            // 
            // _userInfoLeftPanel
            // 
            _userInfoLeftPanel.BackColor = Color.DarkGray;
            _userInfoLeftPanel.BorderStyle = BorderStyle.FixedSingle;
            _userInfoLeftPanel.Controls.Add(_userLabel);
            resources.ApplyResources(_userInfoLeftPanel, "_userInfoLeftPanel");
            _userInfoLeftPanel.Name = "_userInfoLeftPanel";
            // 
            // _userLabel
            // 
            _userLabel.BackColor = Color.DarkGray;
            resources.ApplyResources(_userLabel, "_userLabel");
            _userLabel.Name = "_userLabel";
            // 
            // panel9
            // 
            panel9.BorderStyle = BorderStyle.FixedSingle;
            panel9.Controls.Add(_imageCaptureTimeValueLabel);
            resources.ApplyResources(panel9, "panel9");
            panel9.Name = "panel9";
            // 
            // _imageCaptureTimeValueLabel
            // 
            _imageCaptureTimeValueLabel.BackColor = Color.Transparent;
            resources.ApplyResources(_imageCaptureTimeValueLabel, "_imageCaptureTimeValueLabel");
            _imageCaptureTimeValueLabel.Name = "_imageCaptureTimeValueLabel";
            // 
            // panel10
            // 
            panel10.BorderStyle = BorderStyle.FixedSingle;
            panel10.Controls.Add(_reportPrintTimeValueLabel);
            resources.ApplyResources(panel10, "panel10");
            panel10.Name = "panel10";
            // 
            // _reportPrintTimeValueLabel
            // 
            _reportPrintTimeValueLabel.BackColor = Color.Transparent;
            resources.ApplyResources(_reportPrintTimeValueLabel, "_reportPrintTimeValueLabel");
            _reportPrintTimeValueLabel.Name = "_reportPrintTimeValueLabel";
            // 
            // _userInfoRightPanel
            // 
            _userInfoRightPanel.BorderStyle = BorderStyle.FixedSingle;
            _userInfoRightPanel.Controls.Add(_userValueLabel);
            resources.ApplyResources(_userInfoRightPanel, "_userInfoRightPanel");
            _userInfoRightPanel.Name = "_userInfoRightPanel";
            // 
            // _userValueLabel
            // 
            _userValueLabel.BackColor = Color.Transparent;
            resources.ApplyResources(_userValueLabel, "_userValueLabel");
            _userValueLabel.Name = "_userValueLabel";
            // 
            // _printDocument
            // 
            _printDocument.DocumentName = "Remote Client Surveillance Report";
            _printDocument.PrintPage += new PrintPageEventHandler(_printDocument_PrintPage);
            _printDocument.BeginPrint += new PrintEventHandler(_printDocument_BeginPrint);
            // 
            // _printPreviewDialog
            // 
            resources.ApplyResources(_printPreviewDialog, "_printPreviewDialog");
            _printPreviewDialog.Document = _printDocument;
            _printPreviewDialog.Name = "_printPreviewDialog";
            _printPreviewDialog.ShowIcon = false;
            // 
            // _printDialog
            // 
            _printDialog.Document = _printDocument;
            // 
            // _pageSetupDialog
            // 
            _pageSetupDialog.AllowMargins = false;
            _pageSetupDialog.Document = _printDocument;
            // 
            // panel3
            // 
            panel3.BackColor = Color.DarkGray;
            panel3.BorderStyle = BorderStyle.FixedSingle;
            panel3.Controls.Add(_bookmarkTimeEndLabel);
            panel3.Controls.Add(_bookmarkTimeTriggeredLabel);
            panel3.Controls.Add(_bookmarkTimeBeginLabel);
            panel3.Controls.Add(_bookmarkAddedByLabel);
            panel3.Controls.Add(_bookmarkReferenceLabel);
            resources.ApplyResources(panel3, "panel3");
            panel3.Name = "panel3";
            // 
            // _bookmarkTimeEndLabel
            // 
            _bookmarkTimeEndLabel.BackColor = Color.DarkGray;
            resources.ApplyResources(_bookmarkTimeEndLabel, "_bookmarkTimeEndLabel");
            _bookmarkTimeEndLabel.Name = "_bookmarkTimeEndLabel";
            // 
            // _bookmarkTimeTriggeredLabel
            // 
            _bookmarkTimeTriggeredLabel.BackColor = Color.DarkGray;
            resources.ApplyResources(_bookmarkTimeTriggeredLabel, "_bookmarkTimeTriggeredLabel");
            _bookmarkTimeTriggeredLabel.Name = "_bookmarkTimeTriggeredLabel";
            // 
            // _bookmarkTimeBeginLabel
            // 
            _bookmarkTimeBeginLabel.BackColor = Color.DarkGray;
            resources.ApplyResources(_bookmarkTimeBeginLabel, "_bookmarkTimeBeginLabel");
            _bookmarkTimeBeginLabel.Name = "_bookmarkTimeBeginLabel";
            // 
            // _bookmarkAddedByLabel
            // 
            _bookmarkAddedByLabel.BackColor = Color.DarkGray;
            resources.ApplyResources(_bookmarkAddedByLabel, "_bookmarkAddedByLabel");
            _bookmarkAddedByLabel.Name = "_bookmarkAddedByLabel";
            // 
            // _bookmarkReferenceLabel
            // 
            _bookmarkReferenceLabel.BackColor = Color.DarkGray;
            resources.ApplyResources(_bookmarkReferenceLabel, "_bookmarkReferenceLabel");
            _bookmarkReferenceLabel.Name = "_bookmarkReferenceLabel";
            // 
            // panel15
            // 
            panel15.BackColor = Color.DarkGray;
            panel15.BorderStyle = BorderStyle.FixedSingle;
            panel15.Controls.Add(_bookmarkHeaderLabel);
            resources.ApplyResources(panel15, "panel15");
            panel15.Name = "panel15";
            // 
            // _bookmarkHeaderLabel
            // 
            _bookmarkHeaderLabel.BackColor = Color.DarkGray;
            resources.ApplyResources(_bookmarkHeaderLabel, "_bookmarkHeaderLabel");
            _bookmarkHeaderLabel.Name = "_bookmarkHeaderLabel";
            // 
            // panel16
            // 
            panel16.BackColor = Color.DarkGray;
            panel16.BorderStyle = BorderStyle.FixedSingle;
            panel16.Controls.Add(_detailsLabel);
            resources.ApplyResources(panel16, "panel16");
            panel16.Name = "panel16";
            // 
            // _detailsLabel
            // 
            resources.ApplyResources(_detailsLabel, "_detailsLabel");
            _detailsLabel.BackColor = Color.DarkGray;
            _detailsLabel.Name = "_detailsLabel";
            // 
            // panel17
            // 
            panel17.BorderStyle = BorderStyle.FixedSingle;
            panel17.Controls.Add(_bookmarkTimeEndValueLabel);
            panel17.Controls.Add(_bookmarkTimeTriggeredValueLabel);
            panel17.Controls.Add(_bookmarkTimeBeginValueLabel);
            panel17.Controls.Add(_bookmarkAddedByValueLabel);
            panel17.Controls.Add(_bookmarkReferenceValueLabel);
            resources.ApplyResources(panel17, "panel17");
            panel17.Name = "panel17";
            // 
            // _bookmarkTimeEndValueLabel
            // 
            _bookmarkTimeEndValueLabel.BackColor = Color.Transparent;
            resources.ApplyResources(_bookmarkTimeEndValueLabel, "_bookmarkTimeEndValueLabel");
            _bookmarkTimeEndValueLabel.Name = "_bookmarkTimeEndValueLabel";
            // 
            // _bookmarkTimeTriggeredValueLabel
            // 
            _bookmarkTimeTriggeredValueLabel.BackColor = Color.Transparent;
            resources.ApplyResources(_bookmarkTimeTriggeredValueLabel, "_bookmarkTimeTriggeredValueLabel");
            _bookmarkTimeTriggeredValueLabel.Name = "_bookmarkTimeTriggeredValueLabel";
            // 
            // _bookmarkTimeBeginValueLabel
            // 
            _bookmarkTimeBeginValueLabel.BackColor = Color.Transparent;
            resources.ApplyResources(_bookmarkTimeBeginValueLabel, "_bookmarkTimeBeginValueLabel");
            _bookmarkTimeBeginValueLabel.Name = "_bookmarkTimeBeginValueLabel";
            // 
            // _bookmarkAddedByValueLabel
            // 
            _bookmarkAddedByValueLabel.BackColor = Color.Transparent;
            resources.ApplyResources(_bookmarkAddedByValueLabel, "_bookmarkAddedByValueLabel");
            _bookmarkAddedByValueLabel.Name = "_bookmarkAddedByValueLabel";
            // 
            // _bookmarkReferenceValueLabel
            // 
            _bookmarkReferenceValueLabel.BackColor = Color.Transparent;
            resources.ApplyResources(_bookmarkReferenceValueLabel, "_bookmarkReferenceValueLabel");
            _bookmarkReferenceValueLabel.Name = "_bookmarkReferenceValueLabel";
            // 
            // panel18
            // 
            panel18.BorderStyle = BorderStyle.FixedSingle;
            panel18.Controls.Add(_bookmarkHeaderValueLabel);
            resources.ApplyResources(panel18, "panel18");
            panel18.Name = "panel18";
            // 
            // _bookmarkHeaderValueLabel
            // 
            _bookmarkHeaderValueLabel.BackColor = Color.Transparent;
            resources.ApplyResources(_bookmarkHeaderValueLabel, "_bookmarkHeaderValueLabel");
            _bookmarkHeaderValueLabel.Name = "_bookmarkHeaderValueLabel";
            // 
            // panel19
            // 
            panel19.BorderStyle = BorderStyle.FixedSingle;
            panel19.Controls.Add(_detailsTextBox);
            resources.ApplyResources(panel19, "panel19");
            panel19.Name = "panel19";
            // 
            // _detailsTextBox
            // 
            resources.ApplyResources(_detailsTextBox, "_detailsTextBox");
            _detailsTextBox.Name = "_detailsTextBox";
            _detailsTextBox.ReadOnly = true;
            _detailsTextBox.Text = VideoOS.RemoteClient.Application.UI.Options.resources.Strings.LanguageOptionComponentDescription;
            // 
            // panel13
            // 
            resources.ApplyResources(panel13, "panel13");
            panel13.BorderStyle = BorderStyle.FixedSingle;
            panel13.Controls.Add(_userNoteTextBox);
            panel13.Name = "panel13";
            // 
            // _userNoteTextBox
            // 
            resources.ApplyResources(_userNoteTextBox, "_userNoteTextBox");
            _userNoteTextBox.Name = "_userNoteTextBox";
            // 
            // panel12
            // 
            resources.ApplyResources(panel12, "panel12");
            panel12.BackColor = Color.DarkGray;
            panel12.BorderStyle = BorderStyle.FixedSingle;
            panel12.Controls.Add(_userNoteLabel);
            panel12.Name = "panel12";
            // 
            // _userNoteLabel
            // 
            resources.ApplyResources(_userNoteLabel, "_userNoteLabel");
            _userNoteLabel.BackColor = Color.DarkGray;
            _userNoteLabel.Name = "_userNoteLabel";
            // 
            // _headlinePanel
            // 
            resources.ApplyResources(_headlinePanel, "_headlinePanel");
            _headlinePanel.Controls.Add(_headlineTextBox);
            _headlinePanel.Name = "_headlinePanel";
            // 
            // _imageCaptureTimeLabel
            // 
            _imageCaptureTimeLabel.BackColor = Color.DarkGray;
            resources.ApplyResources(_imageCaptureTimeLabel, "_imageCaptureTimeLabel");
            _imageCaptureTimeLabel.Name = "_imageCaptureTimeLabel";
            // 
            // panel6
            // 
            panel6.BackColor = Color.DarkGray;
            panel6.BorderStyle = BorderStyle.FixedSingle;
            panel6.Controls.Add(_imageCaptureTimeLabel);
            resources.ApplyResources(panel6, "panel6");
            panel6.Name = "panel6";
            // 
            // _reportPrintTimeLabel
            // 
            _reportPrintTimeLabel.BackColor = Color.DarkGray;
            resources.ApplyResources(_reportPrintTimeLabel, "_reportPrintTimeLabel");
            _reportPrintTimeLabel.Name = "_reportPrintTimeLabel";
            // 
            // panel7
            // 
            panel7.BackColor = Color.DarkGray;
            panel7.BorderStyle = BorderStyle.FixedSingle;
            panel7.Controls.Add(_reportPrintTimeLabel);
            resources.ApplyResources(panel7, "panel7");
            panel7.Name = "panel7";
            // 
            // _cameraNameLabel
            // 
            _cameraNameLabel.BackColor = Color.DarkGray;
            resources.ApplyResources(_cameraNameLabel, "_cameraNameLabel");
            _cameraNameLabel.Name = "_cameraNameLabel";
            // 
            // panel4
            // 
            panel4.BackColor = Color.DarkGray;
            panel4.BorderStyle = BorderStyle.FixedSingle;
            panel4.Controls.Add(_cameraNameLabel);
            resources.ApplyResources(panel4, "panel4");
            panel4.Name = "panel4";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(flowLayoutPanel1, "flowLayoutPanel1");
            flowLayoutPanel1.Controls.Add(_headlinePanel);
            flowLayoutPanel1.Controls.Add(_topSpacerPanel);
            flowLayoutPanel1.Controls.Add(_reportPanel);
            flowLayoutPanel1.Controls.Add(_picturePanel);
            flowLayoutPanel1.Controls.Add(_cameraNamePanel);
            flowLayoutPanel1.Controls.Add(_customDataPanel);
            flowLayoutPanel1.Controls.Add(_captureTimePanel);
            flowLayoutPanel1.Controls.Add(_printTimePanel);
            flowLayoutPanel1.Controls.Add(_userPanel);
            flowLayoutPanel1.Controls.Add(_bookmarkInfoPanel);
            flowLayoutPanel1.Controls.Add(_bookmarkHeadlinePanel);
            flowLayoutPanel1.Controls.Add(_bookmarkDescriptionPanel);
            flowLayoutPanel1.Controls.Add(_detailsPanel);
            flowLayoutPanel1.Controls.Add(_usersNotePanel);
            flowLayoutPanel1.Controls.Add(_bottomSpacerPanel);
            flowLayoutPanel1.Controls.Add(_copyrightsPanel);
            flowLayoutPanel1.Controls.Add(_buttonsPanel);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // _reportPanel
            // 
            _reportPanel.Controls.Add(panel2);
            resources.ApplyResources(_reportPanel, "_reportPanel");
            _reportPanel.Name = "_reportPanel";
            // 
            // _picturePanel
            // 
            _picturePanel.Controls.Add(_pictureBoxPanel);
            resources.ApplyResources(_picturePanel, "_picturePanel");
            _picturePanel.Name = "_picturePanel";
            // 
            // _cameraNamePanel
            // 
            _cameraNamePanel.Controls.Add(panel4);
            _cameraNamePanel.Controls.Add(panel5);
            resources.ApplyResources(_cameraNamePanel, "_cameraNamePanel");
            _cameraNamePanel.Name = "_cameraNamePanel";
            // 
            // _customDataPanel
            // 
            _customDataPanel.Controls.Add(panel21);
            _customDataPanel.Controls.Add(panel22);
            resources.ApplyResources(_customDataPanel, "_customDataPanel");
            _customDataPanel.Name = "_customDataPanel";
            // 
            // panel21
            // 
            panel21.BackColor = Color.DarkGray;
            panel21.BorderStyle = BorderStyle.FixedSingle;
            panel21.Controls.Add(_customDataLabel);
            resources.ApplyResources(panel21, "panel21");
            panel21.Name = "panel21";
            // 
            // _customDataLabel
            // 
            _customDataLabel.BackColor = Color.DarkGray;
            resources.ApplyResources(_customDataLabel, "_customDataLabel");
            _customDataLabel.Name = "_customDataLabel";
            // 
            // panel22
            // 
            panel22.BorderStyle = BorderStyle.FixedSingle;
            panel22.Controls.Add(_customDataValueLabel);
            resources.ApplyResources(panel22, "panel22");
            panel22.Name = "panel22";
            // 
            // _customDataValueLabel
            // 
            _customDataValueLabel.BackColor = Color.Transparent;
            resources.ApplyResources(_customDataValueLabel, "_customDataValueLabel");
            _customDataValueLabel.Name = "_customDataValueLabel";
            // 
            // _captureTimePanel
            // 
            _captureTimePanel.Controls.Add(panel6);
            _captureTimePanel.Controls.Add(panel9);
            resources.ApplyResources(_captureTimePanel, "_captureTimePanel");
            _captureTimePanel.Name = "_captureTimePanel";
            // 
            // _printTimePanel
            // 
            _printTimePanel.Controls.Add(panel10);
            _printTimePanel.Controls.Add(panel7);
            resources.ApplyResources(_printTimePanel, "_printTimePanel");
            _printTimePanel.Name = "_printTimePanel";
            // 
            // _userPanel
            // 
            _userPanel.Controls.Add(_userInfoLeftPanel);
            _userPanel.Controls.Add(_userInfoRightPanel);
            resources.ApplyResources(_userPanel, "_userPanel");
            _userPanel.Name = "_userPanel";
            // 
            // _bookmarkInfoPanel
            // 
            _bookmarkInfoPanel.Controls.Add(panel3);
            _bookmarkInfoPanel.Controls.Add(panel17);
            resources.ApplyResources(_bookmarkInfoPanel, "_bookmarkInfoPanel");
            _bookmarkInfoPanel.Name = "_bookmarkInfoPanel";
            // 
            // _bookmarkHeadlinePanel
            // 
            _bookmarkHeadlinePanel.Controls.Add(panel18);
            _bookmarkHeadlinePanel.Controls.Add(panel15);
            resources.ApplyResources(_bookmarkHeadlinePanel, "_bookmarkHeadlinePanel");
            _bookmarkHeadlinePanel.Name = "_bookmarkHeadlinePanel";
            // 
            // _bookmarkDescriptionPanel
            // 
            _bookmarkDescriptionPanel.Controls.Add(panel11);
            _bookmarkDescriptionPanel.Controls.Add(panel14);
            resources.ApplyResources(_bookmarkDescriptionPanel, "_bookmarkDescriptionPanel");
            _bookmarkDescriptionPanel.Name = "_bookmarkDescriptionPanel";
            // 
            // panel11
            // 
            panel11.BorderStyle = BorderStyle.FixedSingle;
            panel11.Controls.Add(_bookmarkDescriptionTextBox);
            resources.ApplyResources(panel11, "panel11");
            panel11.Name = "panel11";
            // 
            // _bookmarkDescriptionTextBox
            // 
            resources.ApplyResources(_bookmarkDescriptionTextBox, "_bookmarkDescriptionTextBox");
            _bookmarkDescriptionTextBox.Name = "_bookmarkDescriptionTextBox";
            _bookmarkDescriptionTextBox.ReadOnly = true;
            _bookmarkDescriptionTextBox.Text = VideoOS.RemoteClient.Application.UI.Options.resources.Strings.LanguageOptionComponentDescription;
            // 
            // panel14
            // 
            panel14.BackColor = Color.DarkGray;
            panel14.BorderStyle = BorderStyle.FixedSingle;
            panel14.Controls.Add(_bookmarkDescriptionLabel);
            resources.ApplyResources(panel14, "panel14");
            panel14.Name = "panel14";
            // 
            // _bookmarkDescriptionLabel
            // 
            resources.ApplyResources(_bookmarkDescriptionLabel, "_bookmarkDescriptionLabel");
            _bookmarkDescriptionLabel.BackColor = Color.DarkGray;
            _bookmarkDescriptionLabel.Name = "_bookmarkDescriptionLabel";
            // 
            // _detailsPanel
            // 
            _detailsPanel.Controls.Add(panel19);
            _detailsPanel.Controls.Add(panel16);
            resources.ApplyResources(_detailsPanel, "_detailsPanel");
            _detailsPanel.Name = "_detailsPanel";
            // 
            // _usersNotePanel
            // 
            _usersNotePanel.Controls.Add(panel13);
            _usersNotePanel.Controls.Add(panel12);
            resources.ApplyResources(_usersNotePanel, "_usersNotePanel");
            _usersNotePanel.Name = "_usersNotePanel";
            // 
            // _bottomSpacerPanel
            // 
            resources.ApplyResources(_bottomSpacerPanel, "_bottomSpacerPanel");
            _bottomSpacerPanel.BackColor = Color.Black;
            _bottomSpacerPanel.Name = "_bottomSpacerPanel";
            // 
            // _copyrightsPanel
            // 
            resources.ApplyResources(_copyrightsPanel, "_copyrightsPanel");
            _copyrightsPanel.Controls.Add(_footerLabel);
            _copyrightsPanel.Name = "_copyrightsPanel";
            // 
            // _footerLabel
            // 
            resources.ApplyResources(_footerLabel, "_footerLabel");
            _footerLabel.Name = "_footerLabel";
            // 
            // _buttonsPanel
            // 
            resources.ApplyResources(_buttonsPanel, "_buttonsPanel");
            _buttonsPanel.Controls.Add(_pageSetupButton);
            _buttonsPanel.Controls.Add(_closeButton);
            _buttonsPanel.Controls.Add(_previewButton);
            _buttonsPanel.Controls.Add(_printButton);
            _buttonsPanel.Name = "_buttonsPanel";
            // 
            // _pageSetupButton
            // 
            resources.ApplyResources(_pageSetupButton, "_pageSetupButton");
            _pageSetupButton.Name = "_pageSetupButton";
            _pageSetupButton.Click += new EventHandler(_pageSetupButton_Click);
            // 
            // _closeButton
            // 
            resources.ApplyResources(_closeButton, "_closeButton");
            _closeButton.DialogResult = DialogResult.OK;
            _closeButton.Name = "_closeButton";
            _closeButton.Click += new EventHandler(_closeButton_Click);
            // 
            // _previewButton
            // 
            resources.ApplyResources(_previewButton, "_previewButton");
            _previewButton.Name = "_previewButton";
            _previewButton.Click += new EventHandler(_previewButton_Click);
            // 
            // _printButton
            // 
            resources.ApplyResources(_printButton, "_printButton");
            _printButton.Name = "_printButton";
            _printButton.Click += new EventHandler(_printButton_Click);
            // 
            // PrintForm
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackColor = Color.WhiteSmoke;
            this.CancelButton = _closeButton;
            this.Controls.Add(flowLayoutPanel1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PrintForm";
            this.ShowInTaskbar = false;
            this.Load += new EventHandler(PrintForm_Load);
            this.Shown += new EventHandler(PrintForm_Shown);
            this.HelpRequested += new HelpEventHandler(PrintForm_HelpRequested);
            panel2.ResumeLayout(false);
            _pictureBoxPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)_imagePictureBox).EndInit();
            panel5.ResumeLayout(false);
            _userInfoLeftPanel.ResumeLayout(false);
            panel9.ResumeLayout(false);
            panel10.ResumeLayout(false);
            _userInfoRightPanel.ResumeLayout(false);
            panel3.ResumeLayout(false);
            panel15.ResumeLayout(false);
            panel16.ResumeLayout(false);
            panel17.ResumeLayout(false);
            panel18.ResumeLayout(false);
            panel19.ResumeLayout(false);
            panel19.PerformLayout();
            panel13.ResumeLayout(false);
            panel13.PerformLayout();
            panel12.ResumeLayout(false);
            _headlinePanel.ResumeLayout(false);
            _headlinePanel.PerformLayout();
            panel6.ResumeLayout(false);
            panel7.ResumeLayout(false);
            panel4.ResumeLayout(false);
            flowLayoutPanel1.ResumeLayout(false);
            _reportPanel.ResumeLayout(false);
            _picturePanel.ResumeLayout(false);
            _cameraNamePanel.ResumeLayout(false);
            _customDataPanel.ResumeLayout(false);
            panel21.ResumeLayout(false);
            panel22.ResumeLayout(false);
            _captureTimePanel.ResumeLayout(false);
            _printTimePanel.ResumeLayout(false);
            _userPanel.ResumeLayout(false);
            _bookmarkInfoPanel.ResumeLayout(false);
            _bookmarkHeadlinePanel.ResumeLayout(false);
            _bookmarkDescriptionPanel.ResumeLayout(false);
            panel11.ResumeLayout(false);
            panel11.PerformLayout();
            panel14.ResumeLayout(false);
            _detailsPanel.ResumeLayout(false);
            _usersNotePanel.ResumeLayout(false);
            _copyrightsPanel.ResumeLayout(false);
            _buttonsPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Gets or sets the footer text.
        /// </summary>
        /// <value>The footer text.</value>
        public string FooterText
        {
            get { return _footerLabel.Text; }
            set { _footerLabel.Text = value; }
        }

        /// <summary>
        /// Gets or sets the name of the company.
        /// </summary>
        /// <value>The name of the company.</value>
        public string CompanyNameText
        {
            // Used in PrintForm_Load to build the window title together with the product name, so
            // it has to be set before the form loads to appear there.
            get { return _companyName; }
            set { _companyName = value; }
        }

        /// <summary>
        /// Gets or sets the name of the product.
        /// </summary>
        /// <value>The name of the product.</value>
        public string ProductNameText
        {
            // Read in PrintForm_Load for the window title and in GetReportHeadlineText, which
            // formats it into the default headline.
            get { return _productName; }
            set { _productName = value; }
        }

        /// <summary>
        /// Sets the image date time.
        /// </summary>
        /// <value>The image date time.</value>
        public DateTime ImageDateTime
        {
            // When never set, the field keeps the UTC time taken when the form was created.
            // Setting DateTime.MinValue leaves the capture time label with its designer text, and
            // BeginPrint converts this value to UTC for the print log.
            set { _imageDateTime = value; }
        }

        /// <summary>
        /// Sets the image to be printed.
        /// </summary>
        /// <value>The image.</value>
        public Image Image
        {
            // Must be set before the form loads: PrintForm_Load gives it to the picture box,
            // calculateImageRectangle divides its width by its height, and every printed first
            // page draws it.
            set { _image = value; }
        }

        /// <summary>
        /// Sets the camera name.
        /// </summary>
        /// <value>The camera name.</value>
        public string CameraName
        {
            // PrintForm_Shown hides the camera row on screen only when this is an empty string; a
            // name never set stays null and keeps the row visible. The printed first page draws
            // the camera row in either case.
            set { _cameraName = value; }
        }

        /// <summary>
        /// Gets or sets the camera.
        /// </summary>
        /// <value>The camera.</value>
        public Camera Camera { get; set; }

        /// <summary>
        /// Sets the custom data label.
        /// </summary>
        /// <value>The custom data label.</value>
        public string CustomDataLabel
        {
            // An empty label hides the custom data row both on screen and in the printout; the
            // custom text alone does not decide this.
            set { _custDataLabel = value; }
        }

        /// <summary>
        /// Sets the custom data text.
        /// </summary>
        /// <value>The custom data text.</value>
        public string CustomDataText
        {
            // Shown in the value cell of the custom data row, which appears only when
            // CustomDataLabel is not empty.
            set { _custDataText = value; }
        }

        /// <summary>
        /// Sets the details.
        /// </summary>
        /// <value>The details.</value>
        public string Details
        {
            // An empty value hides the details section on screen and skips it in every printed
            // page.
            set { _details = value; }
        }

        /// <summary>
        /// Sets the controller manager.
        /// </summary>
        /// <value>The controller manager.</value>
        public ControllerManager ControllerManager
        {
            // Must be set before the form loads: Load uses it for theming, the time zone, options
            // and the user name, and BeginPrint and GetReportHeadlineText use it as well.
            set { _controllerManager = value; }
        }

        /// <summary>
        /// Copies the bookmark's fields into this form, so the value must not be null. A non-empty
        /// reference is what switches both the screen layout and the printout into bookmark mode.
        /// </summary>
        public Bookmark Bookmark
        {
            set
            {
                _bookmarkId = value.Id;
                _bookmarkReference = value.Reference;
                _bookmarkHeader = value.Header;
                _bookmarkDescription = value.Description;
                // The three bookmark times are converted to local time here, before PrintForm_Load
                // formats them with the selected time zone. Load suppresses a time label only when
                // the stored value equals DateTime.MinValue exactly.
                _bookmarkTimeBegin = value.TimeBegin.ToLocalTime();
                _bookmarkTimeTriggered = value.TimeTrigged.ToLocalTime();
                _bookmarkTimeEnd = value.TimeEnd.ToLocalTime();
                _bookmarkUserId = value.User;
            }
        }

        /// <summary>
        /// The close button also carries DialogResult.OK and is the form's CancelButton, so
        /// pressing Escape clicks it and ends here too.
        /// </summary>
        private void _closeButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void _printButton_Click(object sender, EventArgs e)
        {
            // Print, preview and page setup all stop with the same error message when no printer
            // is installed, before any dialog opens.
            if (PrinterSettings.InstalledPrinters.Count == 0)
            {
                Utils.ShowMessageAsError(_stringResourceManager.GetString("PrintErrorMessageBoxTitle"), _stringResourceManager.GetString("NoInstalledPrintersErrorMessageBoxText"), null);
                return;
            }

            // The headline, possibly edited by the user, becomes the document name that the print
            // status and printer queue display.
            _printDocument.DocumentName = _headlineTextBox.Text;

            // Printing starts only when the user confirms the print dialog; cancelling it does
            // nothing.
            if (_printDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // Print raises BeginPrint once and then PrintPage once per page until a
                    // handler leaves HasMorePages false.
                    _printDocument.Print();
                }
                catch (Exception)
                {
                    // Any exception from the print run, including one thrown inside the PrintPage
                    // or BeginPrint handlers, is reported as a generic print error and is not
                    // rethrown.
                    Utils.ShowMessageAsError(_stringResourceManager.GetString("PrintErrorMessageBoxTitle"), _stringResourceManager.GetString("PrintErrorMessageBoxText"), null);
                }
            }
        }

        private void _previewButton_Click(object sender, EventArgs e)
        {
            if (PrinterSettings.InstalledPrinters.Count == 0)
            {
                Utils.ShowMessageAsError(_stringResourceManager.GetString("PrintErrorMessageBoxTitle"), _stringResourceManager.GetString("NoInstalledPrintersErrorMessageBoxText"), null);
                return;
            }

            _printDocument.DocumentName = _headlineTextBox.Text;
            // The preview window is set to 1000 by 800 each time it opens. Preview runs the same
            // PrintPage handler, but BeginPrint sees PrintToPreview and writes no log entry.
            _printPreviewDialog.Width = 1000;
            _printPreviewDialog.Height = 800;
            _printPreviewDialog.ShowDialog();
        }

        private void _pageSetupButton_Click(object sender, EventArgs e)
        {
            if (PrinterSettings.InstalledPrinters.Count == 0)
            {
                Utils.ShowMessageAsError(_stringResourceManager.GetString("PrintErrorMessageBoxTitle"), _stringResourceManager.GetString("NoInstalledPrintersErrorMessageBoxText"), null);
                return;
            }

            // In metric regions every margin is multiplied by 2.54 and truncated to an integer
            // before the dialog opens.
            if (RegionInfo.CurrentRegion.IsMetric)
            {
                _pageSetupDialog.PageSettings.Margins.Top = (int)(_pageSetupDialog.PageSettings.Margins.Top * 2.54 / 1);
                _pageSetupDialog.PageSettings.Margins.Bottom = (int)(_pageSetupDialog.PageSettings.Margins.Bottom * 2.54 / 1);
                _pageSetupDialog.PageSettings.Margins.Left = (int)(_pageSetupDialog.PageSettings.Margins.Left * 2.54 / 1);
                _pageSetupDialog.PageSettings.Margins.Right = (int)(_pageSetupDialog.PageSettings.Margins.Right * 2.54 / 1);
            }

            DialogResult dialogResult = _pageSetupDialog.ShowDialog();
            // When the dialog is not confirmed the margins are divided by 2.54 again; a confirmed
            // dialog keeps the values it leaves. Both steps truncate, so a round trip can differ
            // by one unit: 100 becomes 254 and back to 100, but 33 becomes 83 and back to 32.
            if ((dialogResult != DialogResult.OK) && RegionInfo.CurrentRegion.IsMetric)
            {
                _pageSetupDialog.PageSettings.Margins.Top = (int)(_pageSetupDialog.PageSettings.Margins.Top / 2.54);
                _pageSetupDialog.PageSettings.Margins.Bottom = (int)(_pageSetupDialog.PageSettings.Margins.Bottom / 2.54);
                _pageSetupDialog.PageSettings.Margins.Left = (int)(_pageSetupDialog.PageSettings.Margins.Left / 2.54);
                _pageSetupDialog.PageSettings.Margins.Right = (int)(_pageSetupDialog.PageSettings.Margins.Right / 2.54);
            }
        }

        /// <summary>
        /// Called once per page for both print and preview. On the first call of a run it counts
        /// the pages with a drawing-free pass, then draws the page selected by _currentPage, and
        /// after the last page it resets the counters so the next run counts again.
        /// </summary>
        private void _printDocument_PrintPage(object sender, PrintPageEventArgs e)
        {
            #region CriticalErrorSection
            // Each text is copied into its hidden rich text box on every page, with each
            // Environment.NewLine pair replaced by the single Unicode line separator character.
            // All character index fields count positions in this converted text, so the copies
            // must stay identical across the pages of one run.
            _userNoteRichTextBoxDummy.Text = _userNoteTextBox.Text.Replace(Environment.NewLine, "\u2028");
            _bookmarkDescriptionRichTextBoxDummy.Text = _bookmarkDescriptionTextBox.Text.Replace(Environment.NewLine, "\u2028"); 
            _detailsRichTextBoxDummy.Text = _detailsTextBox.Text.Replace(Environment.NewLine, "\u2028");

            // Every coordinate in the print routines is an offset from the Left and Top of this
            // drawing area.
            PrinterBounds printerBounds = new PrinterBounds(e);
            Rectangle printBounds = printerBounds.Bounds;

            // A drawing area under 500 wide or under 600 high is refused: an error is shown and
            // the whole job is cancelled. For scale, the fixed first-page rows (headline 30, rule
            // 10, title 30, image 320, camera 30, two time rows 60) plus the 40 reserved for the
            // footer already take 520.
            if (printBounds.Width < 500 || printBounds.Height < 600)
            {
                Utils.ShowMessageAsError(_stringResourceManager.GetString("UnableToPrintHeadline"), _stringResourceManager.GetString("UnableToPrintText"), null);
                e.Cancel = true;
                return;
            }
            #endregion

            //-- check the amount of pages needed (if not already done)
            if (_numberOfPages == 0)
            {
                // The counting pass calls the same routines with simulate true, so nothing is
                // drawn but the character indices and HasMorePages advance as in real drawing; the
                // loop ends when a pass leaves HasMorePages false. Example: a user note needing
                // three pages gives one first page plus two additional passes, so _numberOfPages
                // becomes 3.
                PrintFirstPage(e, printBounds, true);
                _numberOfPages = 1;
                while (e.HasMorePages)
                {
                    PrintAdditionalPage(e, printBounds, true);
                    _numberOfPages++;
                }
                // Only the page counter needs resetting here, because PrintFirstPage sets the
                // three character indices back to 0 itself before drawing page one.
                _currentPage = 0;
            }

            // Page 0 gets the full layout with headline, image and info rows; every later page
            // gets only the continued text sections.
            if(_currentPage == 0)
            {
                PrintFirstPage(e, printBounds, false);
            }
            else
            {
                PrintAdditionalPage(e, printBounds, false);
            }

            // Incremented after drawing, so this page's footer has already shown _currentPage + 1
            // as its page number.
            _currentPage++;
            if(!e.HasMorePages)
            {
                // Resetting both counters after the last page makes the next print or preview
                // count its pages again from the start.
                _numberOfPages = 0;
                _currentPage = 0;
            }
        }

        private void _printDocument_BeginPrint(object sender, PrintEventArgs e)
        {
            // Only real print jobs are logged; previews are skipped. Logging also needs Camera to
            // be set; without it nothing is logged and printing carries on.
            if (e.PrintAction != PrintAction.PrintToPreview)
            {
                if (Camera != null)
                {
                    Guid serverId = Camera.ServerId;
                    // The login token is fetched for the camera's own server, the same server id
                    // used below to get the print logger.
                    string loginToken = _controllerManager.ServerCommandController.GetLoginToken(serverId);
                    string subjectId = Camera.DeviceId.ToString();
                    string subjectName = Camera.Name;
                    string sourceId = Camera.Recorder.RecorderId.ToString();
                    string sourceName = Camera.Recorder.Name;
                    // The capture time is sent as the string form of its UTC conversion, while the
                    // print time is passed as the local DateTime.Now.
                    string creationTime = _imageDateTime.ToUniversalTime().ToString();
                    // A null logger for this server means the print is not recorded; the job
                    // itself is not affected.
                    VideoOS.Log.SmartClient_en_US.SmartClient.PrintForm.DoPrint printLogger = _controllerManager.ApplicationController.LogServiceManager.GetPrintLogger(serverId);
                    if (printLogger != null)
                        printLogger.Print(loginToken, subjectId, subjectName, sourceId, sourceName, DateTime.Now, creationTime);
                }
            }
        }

        /// <summary>
        /// Handles the Load event of the PrintForm control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void PrintForm_Load(object sender, EventArgs e)
        {
            // Setting theme for the form and all its child control
            _controllerManager.ThemeController.ThemeWinFormControl(this);

            // Set the time zone to be used when formatting times
            TimeZoneInfo timeZoneInfo = _controllerManager.ApplicationController.TimeZoneManager.SelectedTimeZone;

            // Options have to be read before the headline text and its read-only state are set
            // below, since both depend on _headlineOption and _headlineFollowServer.
            RetrieveOptionValues();

            // The title format receives company and product name joined by one space as its single
            // argument.
            Text = string.Format(_stringResourceManager.GetString("PrintFormTitle"), $"{_companyName} {_productName}");
            _headlineTextBox.Text = GetReportHeadlineText();
            // A headline forced by the server cannot be edited; otherwise the user may change it,
            // and the edited text is what gets printed and used as the document name.
            _headlineTextBox.ReadOnly = _headlineFollowServer == OptionBase.FollowServerType.Forced;

            // The camera name passes through Utils.CorrectFormsCharacters before display, and the
            // printed camera row draws this label's text.
            _cameraNameValueLabel.Text = Utils.CorrectFormsCharacters(_cameraName);
            _customDataLabel.Text = _custDataLabel;
            _customDataValueLabel.Text = _custDataText;

            // DateTime.MinValue means no capture time, and the label then keeps its designer text.
            if (_imageDateTime != DateTime.MinValue)
            {
                _imageCaptureTimeValueLabel.Text =
                    DateTimeFormatter.ConvertAndFormat(ImageCaptureTimeDisplayFormat, timeZoneInfo, _imageDateTime, DisplayMilliseconds, DisplayTimeZoneOffset);
            }

            // The print time is taken once, when the form loads; the printout draws this label, so
            // a page printed later still shows the time the form was opened.
            _reportPrintTimeValueLabel.Text =
                    DateTimeFormatter.ConvertAndFormat(PrintTimeDisplayFormat, timeZoneInfo, DateTime.Now, DisplayMilliseconds, DisplayTimeZoneOffset);

            // The user row shows the domain and user reported by the server command controller.
            _userValueLabel.Text = _controllerManager.ServerCommandController.DomainAndUser;

            _imagePictureBox.Image = _image;

            _bookmarkReferenceValueLabel.Text = _bookmarkReference;
            _bookmarkAddedByValueLabel.Text = _bookmarkUserId;

            // Each bookmark time label is filled only when its time differs from
            // DateTime.MinValue; with no bookmark set all three stay untouched, and the bookmark
            // sections are hidden anyway.
            if (_bookmarkTimeBegin != DateTime.MinValue)
            {
                _bookmarkTimeBeginValueLabel.Text =
                    DateTimeFormatter.ConvertAndFormat(BookmarkTimeDisplayFormat, timeZoneInfo, _bookmarkTimeBegin, DisplayMilliseconds, DisplayTimeZoneOffset);
            }

            if (_bookmarkTimeTriggered != DateTime.MinValue)
            {
                _bookmarkTimeTriggeredValueLabel.Text =
                    DateTimeFormatter.ConvertAndFormat(BookmarkTimeDisplayFormat, timeZoneInfo, _bookmarkTimeTriggered, DisplayMilliseconds, DisplayTimeZoneOffset);
            }

            if (_bookmarkTimeEnd != DateTime.MinValue)
            {
                _bookmarkTimeEndValueLabel.Text =
                    DateTimeFormatter.ConvertAndFormat(BookmarkTimeDisplayFormat, timeZoneInfo, _bookmarkTimeEnd, DisplayMilliseconds, DisplayTimeZoneOffset);
            }

            _bookmarkHeaderValueLabel.Text = _bookmarkHeader;

            // These text box values are what the print routines copy into the hidden rich text
            // boxes. An empty value gives a zero-length text, whose index 0 already equals its
            // length, so the print routines treat it as fully printed.
            _bookmarkDescriptionTextBox.Text = _bookmarkDescription;
            _detailsTextBox.Text = _details;

            //Recalculate and set the position of the image because of any change in this in Designer
            var imageRect = calculateImageRectangle(8, 8, (_pictureBoxPanel.Size.Width - 8 - 8), (_pictureBoxPanel.Size.Height - 8 - 8));
            // The picture box is placed inside _pictureBoxPanel with an 8-unit margin on each side
            // and fitted to the image's aspect ratio. Example: a 516 by 320 panel gives a 500 by
            // 304 area, where a 16:9 image becomes 500 by 281 at y = 8 + 11.
            _imagePictureBox.Location = imageRect.Location;
            _imagePictureBox.Size = imageRect.Size;

            // Puts keyboard focus in the user note text box.
            _userNoteTextBox.Select();
        }

        /// <summary>
        /// Runs after Load has filled the controls and hides the sections that are empty or turned
        /// off by options; hidden panels drop out of the flow layout.
        /// </summary>
        private void PrintForm_Shown(object sender, EventArgs e)
        {
            if (_cameraName == String.Empty)
                _cameraNamePanel.Hide();

            if (_custDataLabel == String.Empty)
                _customDataPanel.Hide();

            // An empty bookmark reference hides all three bookmark sections. A non-empty one keeps
            // them and retitles the report header with the bookmark report string, which the
            // printed title band then draws as well.
            if (_bookmarkReference == String.Empty)
            {
                _bookmarkInfoPanel.Hide();
                _bookmarkHeadlinePanel.Hide();
                _bookmarkDescriptionPanel.Hide();
            }
            else
                _surveillanceReportLabel.Text = _stringResourceManager.GetString("PrintReportHeaderBookmarkReport");

            if (_details == String.Empty)
                _detailsPanel.Hide();

            // The same option value makes PrintFirstPage skip the headline and its 30-unit row.
            if (_headlineOption == OptionPrintReportHeadline.RemovedFromPrintout)
                _headlinePanel.Hide();

            // Only Hide removes the user row here, while PrintFirstPage draws it only for Show; a
            // value that is neither gives different results on screen and on paper.
            if (_includeUserInformationOption == OptionShowHide.Hide)
                _userPanel.Hide();

            if (_includeCopyrightsOption == OptionShowHide.Hide)
                _copyrightsPanel.Hide();

            // AutoSize is turned on only after the sections have been hidden, so the form sizes
            // itself against the panels that remain visible.
            this.AutoSize = true;
        }

        /// <summary>
        /// Prints the first page.
        /// </summary>
        /// <param name="pe">The PrintPageEventArgs.</param>
        /// <param name="printBounds"></param>
        /// <param name="simulate"></param>
        protected void PrintFirstPage(PrintPageEventArgs pe, Rectangle printBounds, bool simulate)
        {
            // Resetting the three indices here makes every pass, counting or drawing, start every
            // text from its first character.
            _lastPrintetBookmarkDescriptionCharIndex = 0;
            _lastPrintetDetailsCharIndex = 0;
            _lastPrintetUsersNoteCharIndex = 0;
            // The offset is measured from printBounds.Top. Each block adds its fixed height
            // whether or not it was drawn, so the counting pass and the drawing pass reach the
            // same offsets.
            int currentVerticalOffset = 0;
            StringFormat s = new StringFormat();
            // Centers label text vertically inside its cell; the same format is used for every
            // label and value on the page.
            s.LineAlignment = StringAlignment.Center;
            if (_headlineOption != OptionPrintReportHeadline.RemovedFromPrintout)
            {
                if(!simulate)
                {
                   // The headline is drawn in a box one font height tall, while 30 units are
                   // reserved for its row.
                   pe.Graphics.DrawString(_headlineTextBox.Text, _headlineTextBox.Font, Brushes.Black, new RectangleF(printBounds.Left, printBounds.Top + currentVerticalOffset, printBounds.Width, _headlineTextBox.Font.Height)); 
                }
                currentVerticalOffset += 30;
            }

            if (!simulate)
            {
                // A black rule 3 units thick; the next block starts 10 units below its top.
                pe.Graphics.FillRectangle(Brushes.Black, printBounds.Left, printBounds.Top + currentVerticalOffset, printBounds.Width, 3);
            }
            currentVerticalOffset += 10;

            if (!simulate)
            {
                pe.Graphics.FillRectangle(Brushes.DarkGray, printBounds.Left, printBounds.Top + currentVerticalOffset, printBounds.Width, 30);
                pe.Graphics.DrawRectangle(Pens.Black, printBounds.Left, printBounds.Top + currentVerticalOffset, printBounds.Width, 30);

                // The title band is 30 high, but the text box is two font heights tall and
                // centered vertically, so the text sits near the band's middle.
                pe.Graphics.DrawString(_surveillanceReportLabel.Text, _surveillanceReportLabel.Font, Brushes.Black, new RectangleF(printBounds.Left + 5, printBounds.Top + currentVerticalOffset, printBounds.Width - 10, _surveillanceReportLabel.Font.Height * 2), s);
            }
            currentVerticalOffset += 30;
            
            if (!simulate)
            {
                // The image box is 320 high; the image is fitted into the inner area inset by 8 on
                // each side, which is 304 high. Example: with a width of 700 the inner area is 684
                // by 304, a 4:3 image gets height 304 and width 405, and x is offset by (684 -
                // 405) / 2 = 139.
                pe.Graphics.DrawRectangle(Pens.Black, printBounds.Left, printBounds.Top + currentVerticalOffset, printBounds.Width, 320);

                Rectangle printRect = calculateImageRectangle(printBounds.Left + 8, printBounds.Top + currentVerticalOffset + 8, printBounds.Width - 16, 304);
                pe.Graphics.DrawImage(_image, new Rectangle(printRect.X, printRect.Y, printRect.Width, printRect.Height));
                pe.Graphics.DrawRectangle(Pens.Black, printRect.X, printRect.Y, printRect.Width, printRect.Height);
            }
            currentVerticalOffset += 320;
            
            if (!simulate)
            {
                // Each info row uses the same layout: a 200-wide gray label cell and a value cell
                // filling the rest of the width, both 30 high, with text inset by 5 and kept 16
                // narrower than its cell.
                pe.Graphics.FillRectangle(Brushes.DarkGray, printBounds.Left, printBounds.Top + currentVerticalOffset, 200, 30);
                pe.Graphics.DrawRectangle(Pens.Black, printBounds.Left, printBounds.Top + currentVerticalOffset, 200, 30);
                pe.Graphics.DrawString(_cameraNameLabel.Text, _cameraNameLabel.Font, Brushes.Black, new Rectangle(printBounds.Left + 5, printBounds.Top + currentVerticalOffset, 200 - 16, _cameraNameLabel.Font.Height * 2), s);
                pe.Graphics.DrawRectangle(Pens.Black, printBounds.Left + 200, printBounds.Top + currentVerticalOffset, printBounds.Width - 200, 30);
                pe.Graphics.DrawString(_cameraNameValueLabel.Text, _cameraNameValueLabel.Font, Brushes.Black, new RectangleF(printBounds.Left + 200 + 5, printBounds.Top + currentVerticalOffset, printBounds.Width - 200 - 16, _cameraNameValueLabel.Font.Height * 2), s);
            }
            currentVerticalOffset += 30;

            // The custom data row is printed only when its label is not empty, matching
            // PrintForm_Shown.
            if (_custDataLabel != String.Empty)
            {
                if (!simulate)
                {
                    pe.Graphics.FillRectangle(Brushes.DarkGray, printBounds.Left, printBounds.Top + currentVerticalOffset, 200, 30);
                    pe.Graphics.DrawRectangle(Pens.Black, printBounds.Left, printBounds.Top + currentVerticalOffset, 200, 30);
                    pe.Graphics.DrawString(_customDataLabel.Text, _customDataLabel.Font, Brushes.Black, new Rectangle(printBounds.Left + 5, printBounds.Top + currentVerticalOffset, 200 - 16, _customDataLabel.Font.Height * 2), s);
                    pe.Graphics.DrawRectangle(Pens.Black, printBounds.Left + 200, printBounds.Top + currentVerticalOffset, printBounds.Width - 200, 30);
                    pe.Graphics.DrawString(_customDataValueLabel.Text, _customDataValueLabel.Font, Brushes.Black, new RectangleF(printBounds.Left + 200 + 5, printBounds.Top + currentVerticalOffset, printBounds.Width - 200 - 16, _customDataValueLabel.Font.Height * 2), s);
                }
                currentVerticalOffset += 30;
            }

            if (!simulate)
            {
                pe.Graphics.FillRectangle(Brushes.DarkGray, printBounds.Left, printBounds.Top + currentVerticalOffset, 200, 30);
                pe.Graphics.DrawRectangle(Pens.Black, printBounds.Left, printBounds.Top + currentVerticalOffset, 200, 30);
                pe.Graphics.DrawString(_imageCaptureTimeLabel.Text, _imageCaptureTimeLabel.Font, Brushes.Black, new Rectangle(printBounds.Left + 5, printBounds.Top + currentVerticalOffset, 200 - 16, _imageCaptureTimeLabel.Font.Height * 2), s);
                pe.Graphics.DrawRectangle(Pens.Black, printBounds.Left + 200, printBounds.Top + currentVerticalOffset, printBounds.Width - 200, 30);
                pe.Graphics.DrawString(_imageCaptureTimeValueLabel.Text, _imageCaptureTimeValueLabel.Font, Brushes.Black, new Rectangle(printBounds.Left + 200 + 5, printBounds.Top + currentVerticalOffset, printBounds.Width - 200 - 16, _imageCaptureTimeValueLabel.Font.Height * 2), s);
            }
            currentVerticalOffset += 30;
            
            if (!simulate)
            {
                pe.Graphics.FillRectangle(Brushes.DarkGray, printBounds.Left, printBounds.Top + currentVerticalOffset, 200, 30);
                pe.Graphics.DrawRectangle(Pens.Black, printBounds.Left, printBounds.Top + currentVerticalOffset, 200, 30);
                pe.Graphics.DrawString(_reportPrintTimeLabel.Text, _reportPrintTimeLabel.Font, Brushes.Black, new Rectangle(printBounds.Left + 5, printBounds.Top + currentVerticalOffset, 200 - 16, _imageCaptureTimeLabel.Font.Height * 2), s);
                pe.Graphics.DrawRectangle(Pens.Black, printBounds.Left + 200, printBounds.Top + currentVerticalOffset, printBounds.Width - 200, 30);
                pe.Graphics.DrawString(_reportPrintTimeValueLabel.Text, _reportPrintTimeValueLabel.Font, Brushes.Black, new Rectangle(printBounds.Left + 200 + 5, printBounds.Top + currentVerticalOffset, printBounds.Width - 200 - 16, _reportPrintTimeValueLabel.Font.Height * 2), s);
            }
            currentVerticalOffset += 30;

            // Only Show prints the user row and adds its 30 units.
            if (_includeUserInformationOption == OptionShowHide.Show)
            {
                if (!simulate)
                {
                    pe.Graphics.FillRectangle(Brushes.DarkGray, printBounds.Left, printBounds.Top + currentVerticalOffset, 200, 30);
                    pe.Graphics.DrawRectangle(Pens.Black, printBounds.Left, printBounds.Top + currentVerticalOffset, 200, 30);
                    pe.Graphics.DrawString(_userLabel.Text, _userLabel.Font, Brushes.Black, new Rectangle(printBounds.Left + 5, printBounds.Top + currentVerticalOffset, 200 - 16, _userLabel.Font.Height * 2), s);
                    pe.Graphics.DrawRectangle(Pens.Black, printBounds.Left + 200, printBounds.Top + currentVerticalOffset, printBounds.Width - 200, 30);
                    pe.Graphics.DrawString(_userValueLabel.Text, _userValueLabel.Font, Brushes.Black, new Rectangle(printBounds.Left + 200 + 5, printBounds.Top + currentVerticalOffset, printBounds.Width - 200 - 16, _userValueLabel.Font.Height * 2), s);
                }
                currentVerticalOffset += 30;
            }

            // The bookmark block is printed only with a non-empty reference, the same test
            // PrintForm_Shown uses.
            if (_bookmarkReference != string.Empty)
            {
                if(!simulate)
                {
                    // A 110-high block whose five label and value lines sit at 20-unit steps from
                    // its top.
                    pe.Graphics.FillRectangle(Brushes.DarkGray, printBounds.Left, printBounds.Top + currentVerticalOffset, 200, 110);
                    pe.Graphics.DrawRectangle(Pens.Black, printBounds.Left, printBounds.Top + currentVerticalOffset, 200, 110);
                    pe.Graphics.DrawString(_bookmarkReferenceLabel.Text, _bookmarkReferenceLabel.Font, Brushes.Black, new Rectangle(printBounds.Left + 5, printBounds.Top + currentVerticalOffset, 200 - 16, _bookmarkReferenceLabel.Font.Height * 2), s);
                    pe.Graphics.DrawString(_bookmarkAddedByLabel.Text, _bookmarkAddedByLabel.Font, Brushes.Black, new Rectangle(printBounds.Left + 5, printBounds.Top + currentVerticalOffset + 20, 200 - 16, _bookmarkAddedByLabel.Font.Height * 2), s);
                    pe.Graphics.DrawString(_bookmarkTimeBeginLabel.Text, _bookmarkTimeBeginLabel.Font, Brushes.Black, new Rectangle(printBounds.Left + 5, printBounds.Top + currentVerticalOffset + 40, 200 - 16, _bookmarkTimeBeginLabel.Font.Height * 2), s);
                    pe.Graphics.DrawString(_bookmarkTimeTriggeredLabel.Text, _bookmarkTimeTriggeredLabel.Font, Brushes.Black, new Rectangle(printBounds.Left + 5, printBounds.Top + currentVerticalOffset + 60, 200 - 16, _bookmarkTimeTriggeredLabel.Font.Height * 2), s);
                    pe.Graphics.DrawString(_bookmarkTimeEndLabel.Text, _bookmarkTimeEndLabel.Font, Brushes.Black, new Rectangle(printBounds.Left + 5, printBounds.Top + currentVerticalOffset + 80, 200 - 16, _bookmarkTimeEndLabel.Font.Height * 2), s);
                    pe.Graphics.DrawRectangle(Pens.Black, printBounds.Left + 200, printBounds.Top + currentVerticalOffset, printBounds.Width - 200, 110);
                    pe.Graphics.DrawString(_bookmarkReferenceValueLabel.Text, _bookmarkReferenceValueLabel.Font, Brushes.Black, new RectangleF(printBounds.Left + 200 + 5, printBounds.Top + currentVerticalOffset, printBounds.Width - 200 - 16, _bookmarkReferenceValueLabel.Font.Height * 2), s);
                    pe.Graphics.DrawString(_bookmarkAddedByValueLabel.Text, _bookmarkAddedByValueLabel.Font, Brushes.Black, new RectangleF(printBounds.Left + 200 + 5, printBounds.Top + currentVerticalOffset + 20, printBounds.Width - 200 - 16, _bookmarkAddedByValueLabel.Font.Height * 2), s);
                    pe.Graphics.DrawString(_bookmarkTimeBeginValueLabel.Text, _bookmarkTimeBeginValueLabel.Font, Brushes.Black, new RectangleF(printBounds.Left + 200 + 5, printBounds.Top + currentVerticalOffset + 40, printBounds.Width - 200 - 16, _bookmarkTimeBeginValueLabel.Font.Height * 2), s);
                    pe.Graphics.DrawString(_bookmarkTimeTriggeredValueLabel.Text, _bookmarkTimeTriggeredValueLabel.Font, Brushes.Black, new RectangleF(printBounds.Left + 200 + 5, printBounds.Top + currentVerticalOffset + 60, printBounds.Width - 200 - 16, _bookmarkTimeTriggeredValueLabel.Font.Height * 2), s);
                    pe.Graphics.DrawString(_bookmarkTimeEndValueLabel.Text, _bookmarkTimeEndValueLabel.Font, Brushes.Black, new RectangleF(printBounds.Left + 200 + 5, printBounds.Top + currentVerticalOffset + 80, printBounds.Width - 200 - 16, _bookmarkTimeEndValueLabel.Font.Height * 2), s);
                }
                currentVerticalOffset += 110;

                if (!simulate)
                {
                    pe.Graphics.FillRectangle(Brushes.DarkGray, printBounds.Left, printBounds.Top + currentVerticalOffset, 200, 35);
                    pe.Graphics.DrawRectangle(Pens.Black, printBounds.Left, printBounds.Top + currentVerticalOffset, 200, 35);
                    pe.Graphics.DrawString(_bookmarkHeaderLabel.Text, _bookmarkHeaderLabel.Font, Brushes.Black, new Rectangle(printBounds.Left + 5, printBounds.Top + currentVerticalOffset, 200 - 16, _bookmarkHeaderLabel.Font.Height * 2), s);
                    pe.Graphics.DrawRectangle(Pens.Black, printBounds.Left + 200, printBounds.Top + currentVerticalOffset, printBounds.Width - 200, 35);
                    pe.Graphics.DrawString(_bookmarkHeaderValueLabel.Text, _bookmarkHeaderValueLabel.Font, Brushes.Black, new Rectangle(printBounds.Left + 200 + 5, printBounds.Top + currentVerticalOffset + 4, printBounds.Width - 200 - 12, _bookmarkHeaderValueLabel.Font.Height * 2), s);
                }
                currentVerticalOffset += 35;

                if (!simulate)
                {
                    // The description box runs from the current offset down to 40 above the bottom
                    // of the drawing area, leaving room for the footer; the text area inside is
                    // inset by 8 and trimmed by 10 more. Example: with height 1000 and offset 655,
                    // the box is 305 high and the text area 295.
                    pe.Graphics.FillRectangle(Brushes.DarkGray, printBounds.Left, printBounds.Top + currentVerticalOffset, 200, printBounds.Height - currentVerticalOffset - 40);
                    pe.Graphics.DrawRectangle(Pens.Black, printBounds.Left, printBounds.Top + currentVerticalOffset, 200, printBounds.Height - currentVerticalOffset - 40);
                    pe.Graphics.DrawString(_bookmarkDescriptionLabel.Text, _bookmarkDescriptionLabel.Font, Brushes.Black, new Rectangle(printBounds.Left + 5, printBounds.Top + currentVerticalOffset, 200 - 16, _bookmarkDescriptionLabel.Font.Height * 2), s);
                    pe.Graphics.DrawRectangle(Pens.Black, printBounds.Left + 200, printBounds.Top + currentVerticalOffset, printBounds.Width - 200, printBounds.Height - currentVerticalOffset - 40);
                }
                // The result is stored as the character where the next page continues; while it is
                // below the text length, the description did not fit on this page.
                _lastPrintetBookmarkDescriptionCharIndex = _bookmarkDescriptionRichTextBoxDummy.FormatRange(simulate, pe, 0, _bookmarkDescriptionRichTextBoxDummy.Text.Length, new Rectangle(printBounds.Left + 200 + 8, printBounds.Top + currentVerticalOffset + 8, printBounds.Width - 200 - 16, printBounds.Height - currentVerticalOffset - 40 - 10));
                if (_lastPrintetBookmarkDescriptionCharIndex < _bookmarkDescriptionRichTextBoxDummy.Text.Length)
                {
                    // Details and user note are then left out of this page, because both require
                    // the description to be complete.
                    pe.HasMorePages = true;
                }
                else
                {
                    // When the whole description fits, GetRequiredOffset shrinks its space to
                    // about the text height plus 30, and the next section starts there. Later
                    // sections share the same bottom edge, so their fills and outlines cover the
                    // lower part of this box.
                    currentVerticalOffset += GetRequiredOffset(_bookmarkDescriptionRichTextBoxDummy, 0, pe, printBounds, currentVerticalOffset);
                }
            }

            // Details begin only once the description is done. Without a bookmark the description
            // text is empty, so index 0 equals length 0 and this holds.
            if (_details != string.Empty && _lastPrintetBookmarkDescriptionCharIndex == _bookmarkDescriptionRichTextBoxDummy.Text.Length)
            {
                // With fewer than 60 units left (offset above height minus 60) the section moves
                // to the next page; with height 1000, an offset of 950 pushes it over.
                if(currentVerticalOffset > printBounds.Height - 60)
                {
                    pe.HasMorePages = true;
                }
                else
                {
                    if (!simulate)
                    {
                        pe.Graphics.FillRectangle(Brushes.DarkGray, printBounds.Left, printBounds.Top + currentVerticalOffset, 200, printBounds.Height - currentVerticalOffset - 40);
                        pe.Graphics.DrawRectangle(Pens.Black, printBounds.Left, printBounds.Top + currentVerticalOffset, 200, printBounds.Height - currentVerticalOffset - 40);
                        pe.Graphics.DrawString(_detailsLabel.Text, _detailsLabel.Font, Brushes.Black, new Rectangle(printBounds.Left + 5, printBounds.Top + currentVerticalOffset, 200 - 16, _detailsLabel.Font.Height * 2), s);
                        pe.Graphics.DrawRectangle(Pens.Black, printBounds.Left + 200, printBounds.Top + currentVerticalOffset, printBounds.Width - 200, printBounds.Height - currentVerticalOffset - 40);
                    }
                    // Details are laid out from their first character into the space left below
                    // the description.
                    _lastPrintetDetailsCharIndex = _detailsRichTextBoxDummy.FormatRange(simulate, pe, 0, _detailsRichTextBoxDummy.Text.Length, new Rectangle(printBounds.Left + 200 + 8, printBounds.Top + currentVerticalOffset + 8, printBounds.Width - 200 - 16, printBounds.Height - currentVerticalOffset - 40 - 10));
                    if (_lastPrintetDetailsCharIndex < _detailsRichTextBoxDummy.Text.Length)
                    {
                        pe.HasMorePages = true;
                    }
                    else
                    {
                        currentVerticalOffset += GetRequiredOffset(_detailsRichTextBoxDummy, 0, pe, printBounds, currentVerticalOffset);
                    }
                }
            }

            // The user note is printed once both earlier texts are complete; its box is drawn even
            // when the note is empty.
            if (_lastPrintetBookmarkDescriptionCharIndex == _bookmarkDescriptionRichTextBoxDummy.Text.Length && _lastPrintetDetailsCharIndex == _detailsRichTextBoxDummy.Text.Length)
            {
                if (currentVerticalOffset > printBounds.Height - 60)
                {
                    pe.HasMorePages = true;
                }
                else
                {
                    if (!simulate)
                    {
                        pe.Graphics.FillRectangle(Brushes.DarkGray, printBounds.Left, printBounds.Top + currentVerticalOffset, 200, printBounds.Height - currentVerticalOffset - 40);
                        pe.Graphics.DrawRectangle(Pens.Black, printBounds.Left, printBounds.Top + currentVerticalOffset, 200, printBounds.Height - currentVerticalOffset - 40);
                        pe.Graphics.DrawString(_userNoteLabel.Text, _userNoteLabel.Font, Brushes.Black, new Rectangle(printBounds.Left + 5, printBounds.Top + currentVerticalOffset, 200 - 16, _userNoteLabel.Font.Height * 2), s);
                        pe.Graphics.DrawRectangle(Pens.Black, printBounds.Left + 200, printBounds.Top + currentVerticalOffset, printBounds.Width - 200, printBounds.Height - currentVerticalOffset - 40);
                    }

                    // The note is laid out from its first character; on later pages
                    // PrintAdditionalPage continues from the index stored here.
                    _lastPrintetUsersNoteCharIndex = _userNoteRichTextBoxDummy.FormatRange(simulate, pe, 0, _userNoteRichTextBoxDummy.Text.Length,
                                                                          new Rectangle(printBounds.Left + 200 + 8,
                                                                                        printBounds.Top + currentVerticalOffset + 8,
                                                                                        printBounds.Width - 200 - 16,
                                                                                        printBounds.Height - currentVerticalOffset - 40 - 10));
                    if (_lastPrintetUsersNoteCharIndex < _userNoteRichTextBoxDummy.Text.Length)
                    {
                        pe.HasMorePages = true;
                    } else
                    {
                        // This is where HasMorePages becomes false for a report that ends on the
                        // first page.
                        pe.HasMorePages = false;
                    }
                }
            }

            // The footer always sits at a fixed position, 32 above the bottom of the drawing area,
            // whatever the content above it.
            currentVerticalOffset = printBounds.Height - 40 + 8;

            if (!simulate)
            {
                pe.Graphics.FillRectangle(Brushes.Black, printBounds.Left, printBounds.Top + currentVerticalOffset, printBounds.Width, 3);
            }
            currentVerticalOffset += 10;

            if (!simulate)
            {
                // Centers the footer text by taking half of its measured width from the middle of
                // the drawing area.
                int footerStartOffset = printBounds.Left + (int)(printBounds.Width / 2 - pe.Graphics.MeasureString(_footerLabel.Text, _footerLabel.Font).Width / 2);
                if (_includeCopyrightsOption == OptionShowHide.Show)
                {
                    pe.Graphics.DrawString(_footerLabel.Text, _footerLabel.Font, Brushes.Black, footerStartOffset, printBounds.Top + currentVerticalOffset);
                }

                // The page number text is right-aligned at the right edge. During the counting
                // pass _numberOfPages is not final yet, but nothing is drawn then.
                string pageInfo = string.Format(_stringResourceManager.GetString("PrintPageInfo"), (_currentPage + 1), _numberOfPages);
                footerStartOffset = printBounds.Left + printBounds.Width - (int)pe.Graphics.MeasureString(pageInfo, _footerLabel.Font).Width;
                pe.Graphics.DrawString(pageInfo, _footerLabel.Font, Brushes.Black, footerStartOffset, printBounds.Top + currentVerticalOffset);

            }
            currentVerticalOffset += 30;
        }

        /// <summary>
        /// Prints an additional page.
        /// </summary>
        /// <param name="pe">The PrintPageEventArgs.</param>
        /// <param name="printBounds"></param>
        /// <param name="simulate"></param>
        protected void PrintAdditionalPage(PrintPageEventArgs pe, Rectangle printBounds, bool simulate)
        {
            // Draws a continuation page: no headline, image or info rows, only a top rule followed
            // by whichever text sections still have characters left, then the same footer as the
            // first page.
            int currentVerticalOffset = 0;
            StringFormat s = new StringFormat();
            s.LineAlignment = StringAlignment.Center;
            if (!simulate)
            {
                pe.Graphics.FillRectangle(Brushes.Black, printBounds.Left, printBounds.Top + currentVerticalOffset, printBounds.Width, 3);
            }
            currentVerticalOffset += 10;

            // The description continues only when a bookmark exists and its text has not yet been
            // fully printed.
            if (_bookmarkReference != string.Empty && _lastPrintetBookmarkDescriptionCharIndex != _bookmarkDescriptionRichTextBoxDummy.Text.Length)
            {
                if (!simulate)
                {
                    pe.Graphics.FillRectangle(Brushes.DarkGray, printBounds.Left, printBounds.Top + currentVerticalOffset, 200, printBounds.Height - currentVerticalOffset - 40);
                    pe.Graphics.DrawRectangle(Pens.Black, printBounds.Left, printBounds.Top + currentVerticalOffset, 200, printBounds.Height - currentVerticalOffset - 40);
                    pe.Graphics.DrawString(_bookmarkDescriptionLabel.Text, _bookmarkDescriptionLabel.Font, Brushes.Black, new Rectangle(printBounds.Left + 5, printBounds.Top + currentVerticalOffset, 200 - 16, _bookmarkDescriptionLabel.Font.Height * 2), s);
                    pe.Graphics.DrawRectangle(Pens.Black, printBounds.Left + 200, printBounds.Top + currentVerticalOffset, printBounds.Width - 200, printBounds.Height - currentVerticalOffset - 40);
                }
                // The start index is kept so that GetRequiredOffset measures only the part printed
                // on this page.
                int startCharIndex = _lastPrintetBookmarkDescriptionCharIndex;
                _lastPrintetBookmarkDescriptionCharIndex = _bookmarkDescriptionRichTextBoxDummy.FormatRange(simulate, pe, _lastPrintetBookmarkDescriptionCharIndex, _bookmarkDescriptionRichTextBoxDummy.Text.Length, new Rectangle(printBounds.Left + 200 + 8, printBounds.Top + currentVerticalOffset + 8, printBounds.Width - 200 - 16, printBounds.Height - currentVerticalOffset - 40 - 10));
                if (_lastPrintetBookmarkDescriptionCharIndex < _bookmarkDescriptionRichTextBoxDummy.Text.Length)
                {
                    pe.HasMorePages = true;
                }
                else
                {
                    // Set to false once the description ends; the details or user note sections
                    // below may set it back to true.
                    pe.HasMorePages = false;
                    currentVerticalOffset += GetRequiredOffset(_bookmarkDescriptionRichTextBoxDummy, startCharIndex, pe, printBounds, currentVerticalOffset);
                }
            }

            // Details continue when the description is complete and the details are not; details
            // that never started have index 0, which is below their length, so they start here
            // from the beginning.
            if (_details != string.Empty && _lastPrintetBookmarkDescriptionCharIndex == _bookmarkDescriptionRichTextBoxDummy.Text.Length && _lastPrintetDetailsCharIndex != _detailsRichTextBoxDummy.Text.Length)
            {
                // Same 60-unit threshold as on the first page: with too little room left, the
                // details move to yet another page.
                if(currentVerticalOffset > printBounds.Height - 60)
                {
                    pe.HasMorePages = true;
                }
                else
                {
                    if (!simulate)
                    {
                        pe.Graphics.FillRectangle(Brushes.DarkGray, printBounds.Left, printBounds.Top + currentVerticalOffset, 200, printBounds.Height - currentVerticalOffset - 40);
                        pe.Graphics.DrawRectangle(Pens.Black, printBounds.Left, printBounds.Top + currentVerticalOffset, 200, printBounds.Height - currentVerticalOffset - 40);
                        pe.Graphics.DrawString(_detailsLabel.Text, _detailsLabel.Font, Brushes.Black, new Rectangle(printBounds.Left + 5, printBounds.Top + currentVerticalOffset, 200 - 16, _detailsLabel.Font.Height * 2), s);
                        pe.Graphics.DrawRectangle(Pens.Black, printBounds.Left + 200, printBounds.Top + currentVerticalOffset, printBounds.Width - 200, printBounds.Height - currentVerticalOffset - 40);
                    }
                    int startCharIndex = _lastPrintetDetailsCharIndex;
                    _lastPrintetDetailsCharIndex = _detailsRichTextBoxDummy.FormatRange(simulate, pe, _lastPrintetDetailsCharIndex, _detailsRichTextBoxDummy.Text.Length, new Rectangle(printBounds.Left + 200 + 8, printBounds.Top + currentVerticalOffset + 8, printBounds.Width - 200 - 16, printBounds.Height - currentVerticalOffset - 40 - 10));
                    if (_lastPrintetDetailsCharIndex < _detailsRichTextBoxDummy.Text.Length)
                    {
                        pe.HasMorePages = true;
                    }
                    else
                    {
                        pe.HasMorePages = false;
                        currentVerticalOffset += GetRequiredOffset(_detailsRichTextBoxDummy, startCharIndex, pe, printBounds, currentVerticalOffset);
                    }
                }
            }

            // The user note follows once both earlier texts are complete, continuing from its
            // stored index, which is 0 if the note has not started yet.
            if (_lastPrintetBookmarkDescriptionCharIndex == _bookmarkDescriptionRichTextBoxDummy.Text.Length && _lastPrintetDetailsCharIndex == _detailsRichTextBoxDummy.Text.Length)
            {
                if (currentVerticalOffset > printBounds.Height - 60)
                {
                    pe.HasMorePages = true;
                }
                else
                {
                    if (!simulate)
                    {
                        pe.Graphics.FillRectangle(Brushes.DarkGray, printBounds.Left, printBounds.Top + currentVerticalOffset, 200, printBounds.Height - currentVerticalOffset - 40);
                        pe.Graphics.DrawRectangle(Pens.Black, printBounds.Left, printBounds.Top + currentVerticalOffset, 200, printBounds.Height - currentVerticalOffset - 40);
                        pe.Graphics.DrawString(_userNoteLabel.Text, _userNoteLabel.Font, Brushes.Black, new Rectangle(printBounds.Left + 5, printBounds.Top + currentVerticalOffset, 200 - 16, _userNoteLabel.Font.Height * 2), s);
                        pe.Graphics.DrawRectangle(Pens.Black, printBounds.Left + 200, printBounds.Top + currentVerticalOffset, printBounds.Width - 200, printBounds.Height - currentVerticalOffset - 40);
                    }

                    _lastPrintetUsersNoteCharIndex = _userNoteRichTextBoxDummy.FormatRange(simulate, pe, _lastPrintetUsersNoteCharIndex, _userNoteRichTextBoxDummy.Text.Length,
                                                                          new Rectangle(printBounds.Left + 200 + 8,
                                                                                        printBounds.Top + currentVerticalOffset + 8,
                                                                                        printBounds.Width - 200 - 16,
                                                                                        printBounds.Height - currentVerticalOffset - 40 - 10));
                    if (_lastPrintetUsersNoteCharIndex < _userNoteRichTextBoxDummy.Text.Length)
                    {
                        pe.HasMorePages = true;
                    }
                    else
                    {
                        // Only the note finishing ends the run, because it is the last section on
                        // any page.
                        pe.HasMorePages = false;
                    }
                }
            }

            // The footer is placed and drawn as on the first page.
            currentVerticalOffset = printBounds.Height - 40 + 8;
            if (!simulate)
            {
                pe.Graphics.FillRectangle(Brushes.Black, printBounds.Left, printBounds.Top + currentVerticalOffset, printBounds.Width, 3);
            }
            currentVerticalOffset += 10;

            if (!simulate)
            {
                int footerStartOffset = printBounds.Left + (int)(printBounds.Width / 2 - pe.Graphics.MeasureString(_footerLabel.Text, _footerLabel.Font).Width / 2);
                if (_includeCopyrightsOption == OptionShowHide.Show)
                {
                    pe.Graphics.DrawString(_footerLabel.Text, _footerLabel.Font, Brushes.Black, footerStartOffset, printBounds.Top + currentVerticalOffset);
                }

                string pageInfo = string.Format(_stringResourceManager.GetString("PrintPageInfo"), (_currentPage + 1), _numberOfPages);
                footerStartOffset = printBounds.Left + printBounds.Width - (int)pe.Graphics.MeasureString(pageInfo, _footerLabel.Font).Width;
                pe.Graphics.DrawString(pageInfo, _footerLabel.Font, Brushes.Black, footerStartOffset, printBounds.Top + currentVerticalOffset);

            }
            currentVerticalOffset += 30;
        }

        /// <summary>
        /// Tries to align a TextBox up against the bottom simply by increasing the height used and then recalculating if there is too many lines for that.
        /// </summary>
        /// <param name="textBox">The textbox to adjust</param>
        /// <param name="textOffset">Offset in the text box control</param>
        /// <param name="e">The print page event</param>
        /// <param name="printBounds">The bounds of the printer</param>
        /// <param name="currentTopOffset">The offset from the top of the printed page to where the field starts</param>
        /// <returns>Number of pixels needed before to start the next row of controls. Subtract 30 from this to get to the top of the current row.</returns>
        protected int GetRequiredOffset(RichTextBoxEx textBox, int textOffset, PrintPageEventArgs e, Rectangle printBounds, int currentTopOffset)
        {
            // Finds, by repeated halving, about the smallest text-area height that still holds the
            // remaining text, so the next section can start right below it.
            int charsPrintet = 0;
            // Despite its name, startcWidth is the absolute top edge of the text area; cHeight
            // starts as the full height available and testHeight as the candidate bottom edge.
            int startcWidth = printBounds.Top + currentTopOffset + 8;
            int cHeight = printBounds.Height - currentTopOffset - 40 - 10;
            int testHeight = startcWidth + cHeight;
            do
            {
                // Each trial is a drawing-free layout from textOffset to the end of the text with
                // height testHeight minus startcWidth.
                charsPrintet = textBox.FormatRange(true, e, textOffset, textBox.Text.Length, new Rectangle(printBounds.Left + 200 + 8, printBounds.Top + currentTopOffset + 8, printBounds.Width - 200 - 16, testHeight - startcWidth));

                // The step halves every round: the candidate bottom moves down by the step when
                // the text did not fit and up when it did.
                cHeight = cHeight / 2;
                if (charsPrintet < textBox.Text.Length)
                {
                    // Example: with Top 0, offset 655 and height 1000, startcWidth is 663, cHeight
                    // 295 and testHeight 958. The full height fits, so the step 147 gives 811; if
                    // 148 is too small the step 73 gives 884, and so on with steps 36, 18 and 9,
                    // after which the loop stops.
                    testHeight = testHeight + cHeight;
                }
                else
                {
                    testHeight = testHeight - cHeight;
                }

            } while (cHeight > 10 && testHeight - printBounds.Top < printBounds.Height - 40 - 10);

            // Returns the text-area height plus 30; for example a final bottom of 850 with top 663
            // gives 217.
            return testHeight - startcWidth + 30;
        }

        /// <summary>
        /// Calculates the image rectangle.
        /// </summary>
        /// <param name="containerX">The container X.</param>
        /// <param name="containerY">The container Y.</param>
        /// <param name="containerWidth">Width of the container.</param>
        /// <param name="containerHeight">Height of the container.</param>
        /// <returns></returns>
        private Rectangle calculateImageRectangle(int containerX, int containerY, int containerWidth, int containerHeight)
        {
            int _x;
            int _y;
            int _width;
            int _height;

            // Compares width-to-height ratios: an image relatively wider than the container fills
            // its width, any other fills its height, and the leftover space is split equally on
            // both sides.
            double boundsAspectRatio = (double)containerWidth / (double)containerHeight;
            double imageAspectRatio = (double)_image.Width / (double)_image.Height;

            if (imageAspectRatio > boundsAspectRatio)
            {
                _width = containerWidth;
                // Example: a 500 by 304 container (ratio about 1.64) with a 1920 by 1080 image
                // (about 1.78) gives width 500 and height 281, truncated.
                _height = (int)(_width / imageAspectRatio);
            }
            else
            {
                _height = containerHeight;
                _width = (int)(_height * imageAspectRatio);
            }
            _x = (containerWidth - _width) / 2 + containerX;
            // Centers the image; integer division drops half units, so (304 - 281) / 2 gives 11.
            _y = (containerHeight - _height) / 2 + containerY;
            return new Rectangle(_x, _y, _width, _height);
        }

        /// <summary>
        /// Gets the report headline text.
        /// </summary>
        /// <returns>The report headline text.</returns>
        protected string GetReportHeadlineText()
        {
            string messageHeadline;

            // DefaultProductName and any unlisted value format the product name into the
            // DefaultPrintHeadline resource.
            switch (_headlineOption)
            {
                case OptionPrintReportHeadline.DefaultProductName:
                    messageHeadline = string.Format(Data.ContentTypes.CameraContentType.resources.Strings.DefaultPrintHeadline, _productName);
                    break;
                case OptionPrintReportHeadline.UserDefinedText:
                    // The user-defined text is read from the option manager on every call; a
                    // missing option or a null value falls back to the default headline, while an
                    // empty string is used as it is.
                    StringOption option = _controllerManager.ApplicationController.OptionManager.GetOption(OptionId.PrintHeadlineUserDefinedText) as StringOption;
                    if (option != null && option.Value != null)
                    {
                        messageHeadline = option.Value;
                    }
                    else
                    {
                        messageHeadline = string.Format(Data.ContentTypes.CameraContentType.resources.Strings.DefaultPrintHeadline, _productName);
                    }
                    break;

                default:
                    messageHeadline = string.Format(Data.ContentTypes.CameraContentType.resources.Strings.DefaultPrintHeadline, _productName);
                    break;
            }

            return messageHeadline;
        }

        /// <summary>
        /// Retrieves the print options values from the option manager.
        /// </summary>
        protected void RetrieveOptionValues()
        {
            // Each option is applied only when it exists and holds the expected enum type;
            // otherwise the field keeps its current value, which on first load is the enum's
            // default.
            EnumOption enumOption = _controllerManager.ApplicationController.OptionManager.GetOption(OptionId.PrintHeadline) as EnumOption;
            // Casting to object first lets the is test check the boxed runtime type of the
            // option's value.
            if (enumOption != null && (object)enumOption.Value is OptionPrintReportHeadline)
            {
                _headlineOption = (OptionPrintReportHeadline)(object)enumOption.Value;
                // The follow-server flag is updated only together with the headline value, and
                // PrintForm_Load uses it to make the headline read-only.
                _headlineFollowServer = enumOption.FollowServer;
            }

            enumOption = _controllerManager.ApplicationController.OptionManager.GetOption(OptionId.IncludeUserInformationPrintHeadline) as EnumOption;
            if (enumOption != null && (object)enumOption.Value is OptionShowHide)
            {
                _includeUserInformationOption = (OptionShowHide)(object)enumOption.Value;
            }

            enumOption = _controllerManager.ApplicationController.OptionManager.GetOption(OptionId.IncludeCopyrightsPrintHeadline) as EnumOption;
            if (enumOption != null && (object)enumOption.Value is OptionShowHide)
            {
                _includeCopyrightsOption = (OptionShowHide)(object)enumOption.Value;
            }
        }

        private void PrintForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Opens the online help topic with this form as owner and the selected language's
            // name; marking the event handled stops it from reaching parent controls.
            OnlineHelp.ShowHelp(490, this, LanguageControl.SelectedLanguage.Name);
            hlpevent.Handled = true;
        }
    }
}
