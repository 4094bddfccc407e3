/*
 * Builds a printable report for one camera image. The form shows a headline, the image, camera
 * name, capture time, print time, user name, a user note and an event history, and draws the same
 * content onto printed pages. The caller creates the form, calls setBaseReferences and sets the
 * image, history, bookmark list and text properties before it loads, because the Load handler
 * copies those fields into the controls. Printing runs through one PrintDocument shared by the
 * preview, print and page-setup dialogs; its page handler first simulates every page to count
 * them, then draws a summary page followed by history pages and bookmark-image pages. Bookmark
 * images are requested from the server when the bookmark box is checked, and ResponseReceived
 * fills two parallel lists that the page code reads by index.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

using VideoOS.Central.ClientControl.Shared;
using VideoOS.Central.Shared;
using VideoOS.Central.Shared.Info;
using VideoOS.Central.Shared.Command;
using VideoOS.Central.ClientControl.Util;
using VideoOS.Central.ClientControl.Connection;
using VideoOS.Central.ClientControl.ExceptionDialog;

namespace VideoOS.Central.ClientControl.Dialogs.Print
{

    /// <summary>
    /// Summary description for PrintForm.
    /// </summary>
    internal class PrintForm : System.Windows.Forms.Form, IServerResponseHandler
    {

        #region Variables and properties

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.Button _closeButton;
        private System.Windows.Forms.TextBox _headlineTextBox;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.Panel panel9;
        private System.Windows.Forms.Panel panel10;
        private System.Windows.Forms.Panel panel11;
        private System.Windows.Forms.Panel panel12;
        private System.Windows.Forms.Panel panel13;
        private System.Windows.Forms.Label _cameraNameLabel;
        private System.Windows.Forms.Panel panel14;
        private System.Windows.Forms.Label _footerLabel;
        /// <summary>
        /// Shared by _printPreviewDialog, _printDialog and _pageSetupDialog, so page settings
        /// chosen in page setup carry over to both preview and printing; its PrintPage event is
        /// handled by _printDocument_PrintPage.
        /// </summary>
        private System.Drawing.Printing.PrintDocument _printDocument;
        private System.Windows.Forms.PrintPreviewDialog _printPreviewDialog;
        private System.Windows.Forms.Button _previewButton;
        private System.Windows.Forms.Label _surveillanceReportLabel;
        private System.Windows.Forms.Label _imageCaptureTimeLabel;
        private System.Windows.Forms.Label _userLabel;
        private System.Windows.Forms.Label _reportPrintTimeLabel;
        private System.Windows.Forms.Label _cameraNameValueLabel;

        /// <summary>
        /// Supplies the form's titles, headline format, page info, error texts and bookmark status
        /// texts from the StringsPrintForm resource set in this assembly.
        /// </summary>
        protected ResourceManager _stringResourceManager;
        /// <summary>
        /// Image drawn on the first page; set through the Image property, which also shows it in
        /// the picture box.
        /// </summary>
        protected Image _image;
        protected string cameraId;
        protected string cameraName;
        protected string _companyName = "";
        protected string _productName = "";
        protected string _alarmId = "";
        /// <summary>
        /// Capture time shown on the report; it stays at the form's creation time unless
        /// ImageDateTime is set before the form loads.
        /// </summary>
        protected DateTime _imageDateTime = DateTime.Now;
        protected string _history = "";
        protected SharedGUIdata sharedGUIdata;
        protected ServerData serverData;
        
        /// <summary>
        /// Bookmark ids supplied by the caller through BookmarkList; OnBookmarkClick sends one
        /// image request per entry.
        /// </summary>
        protected ArrayList bookmarkList = new ArrayList();
        /// <summary>
        /// Decoded bookmark images, appended by ResponseReceived in arrival order; entry i belongs
        /// with entry i of bookmarkÍmageIds, because both lists are only ever appended together.
        /// </summary>
        protected ArrayList bookmarkImages = new ArrayList();
        /// <summary>
        /// Bookmark id of each received image, read by PrintAdditionalPage to caption the image
        /// with its camera name and time.
        /// </summary>
        protected ArrayList bookmarkÍmageIds = new ArrayList();

        /// <summary>
        /// Page count found by the simulation pass; zero means not yet counted for the current run,
        /// and it is reset to zero after the last page so the next preview or print counts again.
        /// </summary>
        protected int _numberOfPages = 0;
        /// <summary>
        /// Zero-based index of the page being printed; the footer shows it plus one.
        /// </summary>
        protected int _currentPage = 0;

        private System.Windows.Forms.PictureBox _imagePictureBox;
        private System.Windows.Forms.Label _imageCaptureTimeValueLabel;
        private System.Windows.Forms.Label _userValueLabel;
        private System.Windows.Forms.Label _userNoteLabel;
        private System.Windows.Forms.Label _reportPrintTimeValueLabel;
        private System.Windows.Forms.PrintDialog _printDialog;
        private System.Windows.Forms.Button _pageSetupButton;
        private System.Windows.Forms.PageSetupDialog _pageSetupDialog;
        private System.Windows.Forms.Button _printButton;

        /// <summary>
        /// Character position returned when the user note is formatted on the first page.
        /// </summary>
        protected int _lastPrintetUsersNoteCharIndex = 0;
        private System.Windows.Forms.Panel panel15;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panel16;
        private System.Windows.Forms.Panel panel17;
        private System.Windows.Forms.Panel panel18;
        private System.Windows.Forms.Label labelHistory;
        /// <summary>
        /// Position in the history text where the next additional page continues; PrintFirstPage
        /// resets it to zero so each pass starts the history from its beginning.
        /// </summary>
        protected int _lastPrintetHistoryCharIndex = 0;
        private System.Windows.Forms.Panel panel19;
        private VideoOS.Central.ClientControl.Controls.General.RichTextBoxEx _userNoteTextBox;
        /// <summary>
        /// Read-only box filled from _history on load; its text, not the _history field, is what
        /// the additional pages print.
        /// </summary>
        private VideoOS.Central.ClientControl.Controls.General.RichTextBoxEx richTextBoxExHistory;
        private VideoOS.Central.ClientControl.Controls.General.RichTextBoxEx richTextBoxEx3;

        /// <summary>
        /// Index of the next bookmark page; PrintFirstPage resets it to zero and each bookmark page
        /// advances it by one, in the simulation pass as well.
        /// </summary>
        protected int bookmarkIX = 0;
        /// <summary>
        /// Upper bound for bookmark pages: set to bookmarkList.Count by BookmarkList and replaced
        /// with bookmarkImages.Count when printing with the bookmark box checked.
        /// </summary>
        protected int bookmarkIX_max = 0;

        /// <summary>
        /// Number of bookmark requests not yet answered with a non-null response object; its value
        /// is shown in labelBookmarkInfo.
        /// </summary>
        private int waitingRequests = 0;
        private System.Windows.Forms.Label labelBookmarkInfo;
        private System.Windows.Forms.CheckBox checkBoxBookmarks;

        #endregion

        #region Constructor

        /// <summary>
        /// The sharedGUIdata argument is not stored here; setBaseReferences must be called before
        /// the form loads or help is requested, since PrintForm_Load and onHelp read
        /// this.sharedGUIdata.
        /// </summary>
        internal PrintForm(SharedGUIdata sharedGUIdata)
        {
            InitializeComponent();

            this.Tag = new ControlTag(54);
            // The resource base name is the running assembly's name followed by
            // .resources.StringsPrintForm.
            _stringResourceManager = new ResourceManager(Assembly.GetExecutingAssembly().GetName().Name + ".resources.StringsPrintForm", Assembly.GetExecutingAssembly());
            
        }
 
        /// <summary>
        /// Stores the references used later by the Load handler, help, bookmark requests
        /// (serverCommandThread) and bookmark captions (getItemNameFromId).
        /// </summary>
        internal void setBaseReferences(SharedGUIdata sharedGUIdata, ServerData serverData, string cameraId, string cameraName)
        {
            this.sharedGUIdata = sharedGUIdata;
            this.serverData = serverData;
            this.cameraId = cameraId;
            this.cameraName = cameraName;
        }

        #endregion

        #region Code created by Windows Designer

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrintForm));
            this._printButton = new System.Windows.Forms.Button();
            this._closeButton = new System.Windows.Forms.Button();
            this._headlineTextBox = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this._surveillanceReportLabel = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this._imagePictureBox = new System.Windows.Forms.PictureBox();
            this.panel4 = new System.Windows.Forms.Panel();
            this._cameraNameLabel = new System.Windows.Forms.Label();
            this.panel5 = new System.Windows.Forms.Panel();
            this._cameraNameValueLabel = new System.Windows.Forms.Label();
            this.panel6 = new System.Windows.Forms.Panel();
            this._imageCaptureTimeLabel = new System.Windows.Forms.Label();
            this.panel7 = new System.Windows.Forms.Panel();
            this._reportPrintTimeLabel = new System.Windows.Forms.Label();
            this.panel8 = new System.Windows.Forms.Panel();
            this._userLabel = new System.Windows.Forms.Label();
            this.panel9 = new System.Windows.Forms.Panel();
            this._imageCaptureTimeValueLabel = new System.Windows.Forms.Label();
            this.panel10 = new System.Windows.Forms.Panel();
            this._reportPrintTimeValueLabel = new System.Windows.Forms.Label();
            this.panel11 = new System.Windows.Forms.Panel();
            this._userValueLabel = new System.Windows.Forms.Label();
            this.panel12 = new System.Windows.Forms.Panel();
            this.panel15 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this._userNoteLabel = new System.Windows.Forms.Label();
            this.panel13 = new System.Windows.Forms.Panel();
            this.panel16 = new System.Windows.Forms.Panel();
            this._userNoteTextBox = new VideoOS.Central.ClientControl.Controls.General.RichTextBoxEx();
            this.panel14 = new System.Windows.Forms.Panel();
            this._footerLabel = new System.Windows.Forms.Label();
            this._printDocument = new System.Drawing.Printing.PrintDocument();
            this._printPreviewDialog = new System.Windows.Forms.PrintPreviewDialog();
            this._previewButton = new System.Windows.Forms.Button();
            this._printDialog = new System.Windows.Forms.PrintDialog();
            this._pageSetupButton = new System.Windows.Forms.Button();
            this._pageSetupDialog = new System.Windows.Forms.PageSetupDialog();
            this.panel17 = new System.Windows.Forms.Panel();
            this.panel18 = new System.Windows.Forms.Panel();
            this.richTextBoxExHistory = new VideoOS.Central.ClientControl.Controls.General.RichTextBoxEx();
            this.richTextBoxEx3 = new VideoOS.Central.ClientControl.Controls.General.RichTextBoxEx();
            this.panel19 = new System.Windows.Forms.Panel();
            this.labelHistory = new System.Windows.Forms.Label();
            this.checkBoxBookmarks = new System.Windows.Forms.CheckBox();
            this.labelBookmarkInfo = new System.Windows.Forms.Label();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._imagePictureBox)).BeginInit();
            this.panel4.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panel7.SuspendLayout();
            this.panel8.SuspendLayout();
            this.panel9.SuspendLayout();
            this.panel10.SuspendLayout();
            this.panel11.SuspendLayout();
            this.panel12.SuspendLayout();
            this.panel15.SuspendLayout();
            this.panel13.SuspendLayout();
            this.panel16.SuspendLayout();
            this.panel17.SuspendLayout();
            this.panel18.SuspendLayout();
            this.panel19.SuspendLayout();
            this.SuspendLayout();
            // 
            // _printButton
            // 
            resources.ApplyResources(this._printButton, "_printButton");
            this._printButton.Name = "_printButton";
            this._printButton.Click += new System.EventHandler(this._printButton_Click);
            // 
            // _closeButton
            // 
            resources.ApplyResources(this._closeButton, "_closeButton");
            this._closeButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._closeButton.Name = "_closeButton";
            this._closeButton.Click += new System.EventHandler(this._closeButton_Click);
            // 
            // _headlineTextBox
            // 
            resources.ApplyResources(this._headlineTextBox, "_headlineTextBox");
            this._headlineTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._headlineTextBox.Name = "_headlineTextBox";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.Color.Black;
            this.panel1.Name = "panel1";
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BackColor = System.Drawing.Color.DarkGray;
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Controls.Add(this._surveillanceReportLabel);
            this.panel2.Name = "panel2";
            // 
            // _surveillanceReportLabel
            // 
            resources.ApplyResources(this._surveillanceReportLabel, "_surveillanceReportLabel");
            this._surveillanceReportLabel.BackColor = System.Drawing.Color.DarkGray;
            this._surveillanceReportLabel.Name = "_surveillanceReportLabel";
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel3.Controls.Add(this._imagePictureBox);
            this.panel3.Name = "panel3";
            // 
            // _imagePictureBox
            // 
            this._imagePictureBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this._imagePictureBox, "_imagePictureBox");
            this._imagePictureBox.Name = "_imagePictureBox";
            this._imagePictureBox.TabStop = false;
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.Color.DarkGray;
            this.panel4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel4.Controls.Add(this._cameraNameLabel);
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // _cameraNameLabel
            // 
            this._cameraNameLabel.BackColor = System.Drawing.Color.DarkGray;
            resources.ApplyResources(this._cameraNameLabel, "_cameraNameLabel");
            this._cameraNameLabel.Name = "_cameraNameLabel";
            // 
            // panel5
            // 
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel5.Controls.Add(this._cameraNameValueLabel);
            this.panel5.Name = "panel5";
            // 
            // _cameraNameValueLabel
            // 
            this._cameraNameValueLabel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._cameraNameValueLabel, "_cameraNameValueLabel");
            this._cameraNameValueLabel.Name = "_cameraNameValueLabel";
            // 
            // panel6
            // 
            this.panel6.BackColor = System.Drawing.Color.DarkGray;
            this.panel6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel6.Controls.Add(this._imageCaptureTimeLabel);
            resources.ApplyResources(this.panel6, "panel6");
            this.panel6.Name = "panel6";
            // 
            // _imageCaptureTimeLabel
            // 
            this._imageCaptureTimeLabel.BackColor = System.Drawing.Color.DarkGray;
            resources.ApplyResources(this._imageCaptureTimeLabel, "_imageCaptureTimeLabel");
            this._imageCaptureTimeLabel.Name = "_imageCaptureTimeLabel";
            // 
            // panel7
            // 
            this.panel7.BackColor = System.Drawing.Color.DarkGray;
            this.panel7.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel7.Controls.Add(this._reportPrintTimeLabel);
            resources.ApplyResources(this.panel7, "panel7");
            this.panel7.Name = "panel7";
            // 
            // _reportPrintTimeLabel
            // 
            this._reportPrintTimeLabel.BackColor = System.Drawing.Color.DarkGray;
            resources.ApplyResources(this._reportPrintTimeLabel, "_reportPrintTimeLabel");
            this._reportPrintTimeLabel.Name = "_reportPrintTimeLabel";
            // 
            // panel8
            // 
            this.panel8.BackColor = System.Drawing.Color.DarkGray;
            this.panel8.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel8.Controls.Add(this._userLabel);
            resources.ApplyResources(this.panel8, "panel8");
            this.panel8.Name = "panel8";
            // 
            // _userLabel
            // 
            this._userLabel.BackColor = System.Drawing.Color.DarkGray;
            resources.ApplyResources(this._userLabel, "_userLabel");
            this._userLabel.Name = "_userLabel";
            // 
            // panel9
            // 
            resources.ApplyResources(this.panel9, "panel9");
            this.panel9.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel9.Controls.Add(this._imageCaptureTimeValueLabel);
            this.panel9.Name = "panel9";
            // 
            // _imageCaptureTimeValueLabel
            // 
            this._imageCaptureTimeValueLabel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._imageCaptureTimeValueLabel, "_imageCaptureTimeValueLabel");
            this._imageCaptureTimeValueLabel.Name = "_imageCaptureTimeValueLabel";
            // 
            // panel10
            // 
            resources.ApplyResources(this.panel10, "panel10");
            this.panel10.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel10.Controls.Add(this._reportPrintTimeValueLabel);
            this.panel10.Name = "panel10";
            // 
            // _reportPrintTimeValueLabel
            // 
            this._reportPrintTimeValueLabel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._reportPrintTimeValueLabel, "_reportPrintTimeValueLabel");
            this._reportPrintTimeValueLabel.Name = "_reportPrintTimeValueLabel";
            // 
            // panel11
            // 
            resources.ApplyResources(this.panel11, "panel11");
            this.panel11.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel11.Controls.Add(this._userValueLabel);
            this.panel11.Name = "panel11";
            // 
            // _userValueLabel
            // 
            this._userValueLabel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._userValueLabel, "_userValueLabel");
            this._userValueLabel.Name = "_userValueLabel";
            // 
            // panel12
            // 
            resources.ApplyResources(this.panel12, "panel12");
            this.panel12.BackColor = System.Drawing.Color.DarkGray;
            this.panel12.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel12.Controls.Add(this.panel15);
            this.panel12.Controls.Add(this._userNoteLabel);
            this.panel12.Name = "panel12";
            // 
            // panel15
            // 
            resources.ApplyResources(this.panel15, "panel15");
            this.panel15.BackColor = System.Drawing.Color.DarkGray;
            this.panel15.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel15.Controls.Add(this.label1);
            this.panel15.Name = "panel15";
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.DarkGray;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // _userNoteLabel
            // 
            this._userNoteLabel.BackColor = System.Drawing.Color.DarkGray;
            resources.ApplyResources(this._userNoteLabel, "_userNoteLabel");
            this._userNoteLabel.Name = "_userNoteLabel";
            // 
            // panel13
            // 
            resources.ApplyResources(this.panel13, "panel13");
            this.panel13.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel13.Controls.Add(this.panel16);
            this.panel13.Name = "panel13";
            // 
            // panel16
            // 
            resources.ApplyResources(this.panel16, "panel16");
            this.panel16.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel16.Controls.Add(this._userNoteTextBox);
            this.panel16.Name = "panel16";
            // 
            // _userNoteTextBox
            // 
            resources.ApplyResources(this._userNoteTextBox, "_userNoteTextBox");
            this._userNoteTextBox.Name = "_userNoteTextBox";
            // 
            // panel14
            // 
            resources.ApplyResources(this.panel14, "panel14");
            this.panel14.BackColor = System.Drawing.Color.Black;
            this.panel14.Name = "panel14";
            // 
            // _footerLabel
            // 
            resources.ApplyResources(this._footerLabel, "_footerLabel");
            this._footerLabel.Name = "_footerLabel";
            // 
            // _printDocument
            // 
            this._printDocument.DocumentName = "Remote Client Surveillance Report";
            this._printDocument.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this._printDocument_PrintPage);
            // 
            // _printPreviewDialog
            // 
            resources.ApplyResources(this._printPreviewDialog, "_printPreviewDialog");
            this._printPreviewDialog.Document = this._printDocument;
            this._printPreviewDialog.Name = "_printPreviewDialog";
            // 
            // _previewButton
            // 
            resources.ApplyResources(this._previewButton, "_previewButton");
            this._previewButton.Name = "_previewButton";
            this._previewButton.Click += new System.EventHandler(this._previewButton_Click);
            // 
            // _printDialog
            // 
            this._printDialog.Document = this._printDocument;
            // 
            // _pageSetupButton
            // 
            resources.ApplyResources(this._pageSetupButton, "_pageSetupButton");
            this._pageSetupButton.Name = "_pageSetupButton";
            this._pageSetupButton.Click += new System.EventHandler(this._pageSetupButton_Click);
            // 
            // _pageSetupDialog
            // 
            this._pageSetupDialog.AllowMargins = false;
            this._pageSetupDialog.Document = this._printDocument;
            // 
            // panel17
            // 
            resources.ApplyResources(this.panel17, "panel17");
            this.panel17.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel17.Controls.Add(this.panel18);
            this.panel17.Controls.Add(this.richTextBoxEx3);
            this.panel17.Name = "panel17";
            // 
            // panel18
            // 
            resources.ApplyResources(this.panel18, "panel18");
            this.panel18.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel18.Controls.Add(this.richTextBoxExHistory);
            this.panel18.Name = "panel18";
            // 
            // richTextBoxExHistory
            // 
            resources.ApplyResources(this.richTextBoxExHistory, "richTextBoxExHistory");
            this.richTextBoxExHistory.Name = "richTextBoxExHistory";
            this.richTextBoxExHistory.ReadOnly = true;
            // 
            // richTextBoxEx3
            // 
            resources.ApplyResources(this.richTextBoxEx3, "richTextBoxEx3");
            this.richTextBoxEx3.Name = "richTextBoxEx3";
            // 
            // panel19
            // 
            this.panel19.BackColor = System.Drawing.Color.DarkGray;
            this.panel19.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel19.Controls.Add(this.labelHistory);
            resources.ApplyResources(this.panel19, "panel19");
            this.panel19.Name = "panel19";
            // 
            // labelHistory
            // 
            this.labelHistory.BackColor = System.Drawing.Color.DarkGray;
            resources.ApplyResources(this.labelHistory, "labelHistory");
            this.labelHistory.Name = "labelHistory";
            // 
            // checkBoxBookmarks
            // 
            resources.ApplyResources(this.checkBoxBookmarks, "checkBoxBookmarks");
            this.checkBoxBookmarks.Name = "checkBoxBookmarks";
            this.checkBoxBookmarks.UseVisualStyleBackColor = true;
            this.checkBoxBookmarks.CheckedChanged += new System.EventHandler(this.OnBookmarkClick);
            // 
            // labelBookmarkInfo
            // 
            resources.ApplyResources(this.labelBookmarkInfo, "labelBookmarkInfo");
            this.labelBookmarkInfo.Name = "labelBookmarkInfo";
            // 
            // PrintForm
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.CancelButton = this._closeButton;
            this.Controls.Add(this.labelBookmarkInfo);
            this.Controls.Add(this.checkBoxBookmarks);
            this.Controls.Add(this.panel19);
            this.Controls.Add(this.panel17);
            this.Controls.Add(this._pageSetupButton);
            this.Controls.Add(this._previewButton);
            this.Controls.Add(this._footerLabel);
            this.Controls.Add(this.panel14);
            this.Controls.Add(this.panel13);
            this.Controls.Add(this.panel12);
            this.Controls.Add(this.panel11);
            this.Controls.Add(this.panel10);
            this.Controls.Add(this.panel9);
            this.Controls.Add(this.panel8);
            this.Controls.Add(this.panel6);
            this.Controls.Add(this.panel5);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this._headlineTextBox);
            this.Controls.Add(this._closeButton);
            this.Controls.Add(this._printButton);
            this.Controls.Add(this.panel7);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PrintForm";
            this.ShowIcon = false;
            this.Load += new System.EventHandler(this.PrintForm_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.onHelp);
            this.panel2.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._imagePictureBox)).EndInit();
            this.panel4.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.panel7.ResumeLayout(false);
            this.panel8.ResumeLayout(false);
            this.panel9.ResumeLayout(false);
            this.panel10.ResumeLayout(false);
            this.panel11.ResumeLayout(false);
            this.panel12.ResumeLayout(false);
            this.panel15.ResumeLayout(false);
            this.panel13.ResumeLayout(false);
            this.panel16.ResumeLayout(false);
            this.panel17.ResumeLayout(false);
            this.panel18.ResumeLayout(false);
            this.panel19.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Code supplied by Developer
        
        /// <summary>
        /// The footer text lives in the footer label itself, which both page methods read when
        /// drawing the centred footer.
        /// </summary>
        public string FooterText
        {
            get { return _footerLabel.Text; }
            set { _footerLabel.Text = value; }
        }

        /// <summary>
        /// Used only by the Load handler to build the window title, so it must be set before the
        /// form is shown.
        /// </summary>
        public string CompanyNameText
        {
            get { return _companyName; }
            set { _companyName = value; }
        }
 
        /// <summary>
        /// Fills the first placeholder of the default headline and part of the window title, both
        /// only when the form loads.
        /// </summary>
        public string ProductNameText
        {
            get { return _productName; }
            set { _productName = value; }
        }
 
        /// <summary>
        /// Write-only; fills the second placeholder of the default headline on load.
        /// </summary>
        internal string AlarmId
        {
            set { _alarmId = value; }
        }
 
        public DateTime ImageDateTime
        {
            set { _imageDateTime = value; }
        }

        /// <summary>
        /// Assigns both the field used by printing and the on-screen picture box; the Load handler
        /// assigns the picture box again from the field.
        /// </summary>
        public Image Image
        {
            set
            {
                _image = value;
                _imagePictureBox.Image = _image;
            }
        }

        /// <summary>
        /// Stored only as a field; PrintForm_Load copies it into richTextBoxExHistory, so setting
        /// it after load does not change the printed history.
        /// </summary>
        public string History
        {
            set { _history = value; }
        }

        /// <summary>
        /// Replaces the list and presets bookmarkIX_max to its count; when the bookmark box is
        /// checked, printing replaces that bound with the number of images received.
        /// </summary>
        public ArrayList BookmarkList
        {
            set
            {
                bookmarkList = value;
                bookmarkIX_max = bookmarkList.Count;
            }
        }

        /// <summary>
        /// The button also carries DialogResult OK and is the form's CancelButton, so pressing
        /// Escape closes the form the same way.
        /// </summary>
        private void _closeButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void _printButton_Click(object sender, EventArgs e)
        {
            // The print job name follows the headline, which the user may have edited.
            _printDocument.DocumentName = _headlineTextBox.Text;

            // Printing starts only after OK in the print dialog; Print raises PrintPage once per
            // page, and any exception from the job or the page handler is shown as a localized
            // message instead of propagating.
            if (_printDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    _printDocument.Print();
                }
                catch (Exception)
                {
                    MessageBox.Show(
                        _stringResourceManager.GetString("PrintErrorMessageBoxText"),
                        _stringResourceManager.GetString("PrintErrorMessageBoxTitle"),
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        private void _previewButton_Click(object sender, EventArgs e)
        {
            try
            {
                _printDocument.DocumentName = _headlineTextBox.Text;
                // The preview window is given a fixed size of 1000 by 800 pixels each time it
                // opens.
                _printPreviewDialog.Width = 1000;
                _printPreviewDialog.Height = 800;

                _printPreviewDialog.ShowDialog();
            }

            catch (Exception ex)
            {
                MessageBox.Show(
                    ex.Message,
                    "Page preview");
            }

       }

        /// <summary>
        /// Copies the values set before showing (names, alarm id, camera name, capture time,
        /// history, image) into the controls; the report print time is the moment the form loads,
        /// not when the pages are printed.
        /// </summary>
        private void PrintForm_Load(object sender, EventArgs e)
        {
            // The title placeholder receives company and product names joined by one space, so
            // names X and Y give "X Y".
            this.Text = string.Format(_stringResourceManager.GetString("PrintFormTitle"), _companyName + " " + _productName);

            _headlineTextBox.Text = string.Format(_stringResourceManager.GetString("DefaultPrintHeadline"), _productName, _alarmId);
            _cameraNameValueLabel.Text = cameraName;
            _imageCaptureTimeValueLabel.Text = _imageDateTime.ToLongDateString() + " " + _imageDateTime.ToLongTimeString();
            _reportPrintTimeValueLabel.Text = DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToLongTimeString();
            _userValueLabel.Text = sharedGUIdata.DisplayName;
            richTextBoxExHistory.Text = _history;
            _imagePictureBox.Image = _image;

            // Focus starts in the user note box so the note can be typed right away.
            _userNoteTextBox.Select();
        }

        private void _pageSetupButton_Click(object sender, EventArgs e)
        {
            try
            {
                // In a metric region the margins, which PageSettings holds in hundredths of an
                // inch, are scaled by 2.54 before the dialog shows them, so a margin of 100
                // becomes 254; the int cast drops any fraction.
                if ( RegionInfo.CurrentRegion.IsMetric )
                {
                    _pageSetupDialog.PageSettings.Margins.Top = (int)(_pageSetupDialog.PageSettings.Margins.Top * 2.54);
                    _pageSetupDialog.PageSettings.Margins.Bottom = (int)(_pageSetupDialog.PageSettings.Margins.Bottom * 2.54);
                    _pageSetupDialog.PageSettings.Margins.Left = (int)(_pageSetupDialog.PageSettings.Margins.Left * 2.54);
                    _pageSetupDialog.PageSettings.Margins.Right = (int)(_pageSetupDialog.PageSettings.Margins.Right * 2.54);
                }

                DialogResult dr = _pageSetupDialog.ShowDialog();

                // If the dialog is not confirmed the scaling is undone, so 254 / 2.54 gives 100
                // again; when it is confirmed, the values the dialog wrote back are kept as they
                // are.
                if ( dr != DialogResult.OK && RegionInfo.CurrentRegion.IsMetric )
                {
                    _pageSetupDialog.PageSettings.Margins.Top = (int)(_pageSetupDialog.PageSettings.Margins.Top / 2.54);
                    _pageSetupDialog.PageSettings.Margins.Bottom = (int)(_pageSetupDialog.PageSettings.Margins.Bottom / 2.54);
                    _pageSetupDialog.PageSettings.Margins.Left = (int)(_pageSetupDialog.PageSettings.Margins.Left / 2.54);
                    _pageSetupDialog.PageSettings.Margins.Right = (int)(_pageSetupDialog.PageSettings.Margins.Right / 2.54);
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(
                    ex.Message,
                    "Page setup");
            }
        }

        private void _printDocument_PrintPage(object sender, PrintPageEventArgs e)
        {
            // Every coordinate drawn below is an offset from the Left and Top of this rectangle.
            PrinterBounds pb = new PrinterBounds(e);
            Rectangle printBounds = pb.Bounds;


            // The layout is built from fixed sizes such as the 400 by 300 image and the 200-wide
            // label column, so a printable area narrower than 500 or lower than 600 cancels the
            // whole job after an information message.
            if (printBounds.Width < 500 || printBounds.Height < 600) // make sure there is enough "space"
            {
                ExceptionDialog.Utils.ShowMessageAsInformation(
                        Resources.Strings.INFORMATION,
                        _stringResourceManager.GetString("UnableToPrintText"),
                        this);
                e.Cancel = true;
                return;
            }

            // set up the bookmark images
            if (checkBoxBookmarks.Checked)
                bookmarkIX_max = bookmarkImages.Count;

            #region Find number of pages

            // With bookmarks checked, bookmarkIX_max has just been set to the received image
            // count, so 5 bookmarks with 3 images give at most 3 bookmark pages. On the first page
            // of a run, the whole document is laid out with simulate set, which draws nothing but
            // advances the same state, so the footer can show the total.
            if (_numberOfPages == 0)
            {
                // simulate to find the number of pages
                this.PrintFirstPage(e, printBounds, true);
                _numberOfPages = 1;
                while (e.HasMorePages)
                {
                    this.PrintAdditionalPage(e, printBounds, true);
                    _numberOfPages++;
                }
                // The simulation leaves bookmarkIX, the history position and e.HasMorePages
                // changed; the real first page below resets the first two and sets HasMorePages
                // again.
                _currentPage = 0;
            }

            #endregion  

            // For example, history that fits on one page plus 3 received bookmark images gives 5
            // pages: the summary page, one history page, then bookmarkIX going from 0 to 1, 1 to 2
            // and 2 to 3, the last of which ends the run.
            if (_currentPage == 0)
            {
                this.PrintFirstPage(e, printBounds, false);
            }
            else
            {
                this.PrintAdditionalPage(e, printBounds, false);
            }
            
            _currentPage++;

            // After the last page the counters return to zero, so the next preview or print
            // simulates again with the current headline, note and bookmarks.
            if (!e.HasMorePages)
            {
                _numberOfPages = 0;
                _currentPage = 0;
            }
        }

        /// <summary>
        /// Draws the summary page from the top: headline at 0, rule at 30, report band at 40, image
        /// frame at 70, four label rows at 390, 420, 450 and 480, then the note box from 510 down
        /// to 40 above the bottom. With simulate set, nothing is drawn, but deltaY, the note
        /// formatting and the page flag still run, so both passes agree.
        /// </summary>
        protected void PrintFirstPage(PrintPageEventArgs e, Rectangle printBounds, bool simulate)
        {
            int deltaY = 0;
            // Resetting the bookmark index here lets the real pass restart after the simulation
            // pass has moved it.
            bookmarkIX = 0; 

            // Headline text
            if (!simulate)
            {
                e.Graphics.DrawString(_headlineTextBox.Text,
                    _headlineTextBox.Font,
                    Brushes.Black,
                    new RectangleF(
                    printBounds.Left,
                    printBounds.Top + deltaY,
                    printBounds.Width,
                    _headlineTextBox.Font.Height));
            }
            deltaY += 30;

            if (!simulate)
            {
                e.Graphics.FillRectangle(Brushes.Black,
                    printBounds.Left,
                    printBounds.Top + deltaY,
                    printBounds.Width,
                    3);
            }
            deltaY += 10;

            // _surveillanceReportLabel
            if (!simulate)
            {
                e.Graphics.FillRectangle(Brushes.DarkGray,
                    printBounds.Left,
                    printBounds.Top + deltaY,
                    printBounds.Width,
                    30);
                e.Graphics.DrawRectangle(Pens.Black,
                    printBounds.Left,
                    printBounds.Top + deltaY,
                    printBounds.Width,
                    30);
                e.Graphics.DrawString(_surveillanceReportLabel.Text,
                    _surveillanceReportLabel.Font,
                    Brushes.Black,
                    new RectangleF(
                    printBounds.Left + 5,
                    printBounds.Top + deltaY + 8,
                    printBounds.Width - 10,
                    _surveillanceReportLabel.Font.Height));
            }
            deltaY += 30;

            // Picture
            if (!simulate)
            {
                e.Graphics.DrawRectangle(Pens.Black,
                    printBounds.Left,
                    printBounds.Top + deltaY,
                    printBounds.Width,
                    320);
                // DrawImage throws when the image is null or unusable; the exception is swallowed
                // so the frame and the rest of the page still print.
                try
                {
                    e.Graphics.DrawImage(_image,
                        new Rectangle(
                        printBounds.Left + printBounds.Width / 2 - 200,
                        printBounds.Top + deltaY + 10,
                        400,
                        300));
                }
                catch (Exception)
                {
                }
                // The 400 by 300 image sits 10 below the frame top and is centred: with an area
                // 700 wide starting at 50, its left edge is 50 + 350 - 200 = 200.
                e.Graphics.DrawRectangle(Pens.Black,
                    printBounds.Left + printBounds.Width / 2 - 200,
                    printBounds.Top + deltaY + 10,
                    400,
                    300);
            }
            deltaY += 320;

            // _cameraNameLabel
            if (!simulate)
            {
                // Each label row is a shaded 200-wide caption cell followed by a value cell
                // spanning the rest of the width, both 30 high, with text inset 5 from the left
                // and 8 from the top.
                e.Graphics.FillRectangle(Brushes.DarkGray,
                    printBounds.Left,
                    printBounds.Top + deltaY,
                    200,
                    30);
                e.Graphics.DrawRectangle(Pens.Black,
                    printBounds.Left,
                    printBounds.Top + deltaY,
                    200,
                    30);
                e.Graphics.DrawString(_cameraNameLabel.Text,
                    _cameraNameLabel.Font,
                    Brushes.Black,
                    new Rectangle(
                    printBounds.Left + 5,
                    printBounds.Top + deltaY + 8,
                    200 - 16,
                    _cameraNameLabel.Font.Height));
                e.Graphics.DrawRectangle(Pens.Black,
                    printBounds.Left + 200,
                    printBounds.Top + deltaY,
                    printBounds.Width - 200,
                    30);
                e.Graphics.DrawString(_cameraNameValueLabel.Text,
                    _cameraNameValueLabel.Font,
                    Brushes.Black,
                    new RectangleF(
                    printBounds.Left + 200 + 5,
                    printBounds.Top + deltaY + 8,
                    printBounds.Width - 200 - 16,
                    _cameraNameValueLabel.Font.Height));
            }
            deltaY += 30;

            // _imageCaptureTimeLabel
            if (!simulate)
            {
                e.Graphics.FillRectangle(Brushes.DarkGray,
                    printBounds.Left,
                    printBounds.Top + deltaY,
                    200,
                    30);
                e.Graphics.DrawRectangle(Pens.Black,
                    printBounds.Left,
                    printBounds.Top + deltaY,
                    200,
                    30);
                e.Graphics.DrawString(_imageCaptureTimeLabel.Text,
                    _imageCaptureTimeLabel.Font,
                    Brushes.Black,
                    new Rectangle(
                    printBounds.Left + 5,
                    printBounds.Top + deltaY + 8,
                    200 - 16,
                    _imageCaptureTimeLabel.Font.Height));
                e.Graphics.DrawRectangle(Pens.Black,
                    printBounds.Left + 200,
                    printBounds.Top + deltaY,
                    printBounds.Width - 200,
                    30);
                e.Graphics.DrawString(_imageCaptureTimeValueLabel.Text,
                    _imageCaptureTimeValueLabel.Font,
                    Brushes.Black,
                    new Rectangle(
                    printBounds.Left + 200 + 5,
                    printBounds.Top + deltaY + 8,
                    printBounds.Width - 200 - 16,
                    _imageCaptureTimeValueLabel.Font.Height));
            }
            deltaY += 30;

            // _reportPrintTimeLabel
            if (!simulate)
            {
                e.Graphics.FillRectangle(Brushes.DarkGray,
                    printBounds.Left,
                    printBounds.Top + deltaY,
                    200,
                    30);
                e.Graphics.DrawRectangle(Pens.Black,
                    printBounds.Left,
                    printBounds.Top + deltaY,
                    200,
                    30);
                e.Graphics.DrawString(_reportPrintTimeLabel.Text,
                    _reportPrintTimeLabel.Font,
                    Brushes.Black,
                    new Rectangle(
                    printBounds.Left + 5,
                    printBounds.Top + deltaY + 8,
                    200 - 16,
                    _reportPrintTimeLabel.Font.Height));
                e.Graphics.DrawRectangle(Pens.Black,
                    printBounds.Left + 200,
                    printBounds.Top + deltaY,
                    printBounds.Width - 200,
                    30);
                e.Graphics.DrawString(_reportPrintTimeValueLabel.Text,
                    _reportPrintTimeValueLabel.Font,
                    Brushes.Black,
                    new Rectangle(
                    printBounds.Left + 200 + 5,
                    printBounds.Top + deltaY + 8,
                    printBounds.Width - 200 - 16,
                    _reportPrintTimeValueLabel.Font.Height));
            }
            deltaY += 30;

            // _userLabel
            if (!simulate)
            {
                e.Graphics.FillRectangle(Brushes.DarkGray,
                    printBounds.Left,
                    printBounds.Top + deltaY,
                    200,
                    30);
                e.Graphics.DrawRectangle(Pens.Black,
                    printBounds.Left,
                    printBounds.Top + deltaY,
                    200,
                    30);
                e.Graphics.DrawString(_userLabel.Text,
                    _userLabel.Font,
                    Brushes.Black,
                    new Rectangle(
                    printBounds.Left + 5,
                    printBounds.Top + deltaY + 8,
                    200 - 16,
                    _userLabel.Font.Height));
                e.Graphics.DrawRectangle(Pens.Black,
                    printBounds.Left + 200,
                    printBounds.Top + deltaY,
                    printBounds.Width - 200,
                    30);
                e.Graphics.DrawString(_userValueLabel.Text,
                    _userValueLabel.Font,
                    Brushes.Black,
                    new Rectangle(
                    printBounds.Left + 200 + 5,
                    printBounds.Top + deltaY + 8,
                    printBounds.Width - 200 - 16,
                    _userValueLabel.Font.Height));
            }
            deltaY += 30;

            // _userNoteLabel
            if (!simulate)
            {
                // The note section stretches from deltaY to 40 above the bottom, so with a height
                // of 1000 it is 1000 - 510 - 40 = 450 high.
                e.Graphics.FillRectangle(Brushes.DarkGray,
                    printBounds.Left,
                    printBounds.Top + deltaY,
                    200,
                    printBounds.Height - deltaY - 40);
                e.Graphics.DrawRectangle(Pens.Black,
                    printBounds.Left,
                    printBounds.Top + deltaY,
                    200,
                    printBounds.Height - deltaY - 40);
                e.Graphics.DrawString(_userNoteLabel.Text,
                    _userNoteLabel.Font,
                    Brushes.Black,
                    new Rectangle(
                    printBounds.Left + 5,
                    printBounds.Top + deltaY + 8,
                    200 - 16,
                    _userNoteLabel.Font.Height));
                e.Graphics.DrawRectangle(Pens.Black,
                    printBounds.Left + 200,
                    printBounds.Top + deltaY,
                    printBounds.Width - 200,
                    printBounds.Height - deltaY - 40);
            }
            // The note is laid out from character 0 to its end inside the value cell, inset 8 and
            // made 10 shorter than the box; with simulate set it is measured without drawing, and
            // the returned position is stored.
            _lastPrintetUsersNoteCharIndex = _userNoteTextBox.FormatRange(simulate,
                e,
                0,
                _userNoteTextBox.Text.Length,
                new Rectangle(
                printBounds.Left + 200 + 8,
                printBounds.Top + deltaY + 8,
                printBounds.Width - 200 - 16,
                printBounds.Height - deltaY - 40 - 10));

            // The history always starts on the second page, from its first character.
            _lastPrintetHistoryCharIndex = 0;

            // The first page always asks for another page, so every report has at least two pages.
            e.HasMorePages = true;

            // The footer rule sits 32 above the bottom edge (40 - 8), with the footer text 10
            // below it.
            deltaY = printBounds.Height - 40 + 8;
            if (!simulate)
            {
                e.Graphics.FillRectangle(Brushes.Black,
                    printBounds.Left,
                    printBounds.Top + deltaY,
                    printBounds.Width,
                    3);
            }
            deltaY += 10;

            // _footerLabel
            if (!simulate)
            {
                // The footer is centred: left edge plus half the width minus half the measured
                // text width, truncated to int.
                int offset = printBounds.Left + (int)(printBounds.Width / 2 - e.Graphics.MeasureString(_footerLabel.Text, _footerLabel.Font).Width / 2);
                e.Graphics.DrawString(_footerLabel.Text,
                    _footerLabel.Font,
                    Brushes.Black,
                    offset, printBounds.Top + deltaY);

                // The page info uses _currentPage + 1 and the count from the simulation pass; it
                // is drawn only in the real pass, when the count is already known.
                string prefText = string.Format(_stringResourceManager.GetString("PrintPageInfo"), _currentPage + 1, _numberOfPages);
                // Right-aligned by subtracting the measured text width from the right edge.
                offset = printBounds.Left + printBounds.Width - (int)e.Graphics.MeasureString(prefText, _footerLabel.Font).Width;
                e.Graphics.DrawString(prefText,
                    _footerLabel.Font,
                    Brushes.Black,
                    offset, printBounds.Top + deltaY);
            }
            deltaY += 30;

        }

        /// <summary>
        /// Draws a continuation page under the same headline and rule: while history text remains
        /// it fills the value cell from the last printed position, and otherwise it prints the next
        /// bookmark image. It sets e.HasMorePages, which both the simulation loop and the print job
        /// use to decide whether another page follows.
        /// </summary>
        protected void PrintAdditionalPage(PrintPageEventArgs e, Rectangle printBounds, bool simulate)
        {

            int deltaY = 0;

            // Headline text
            if (!simulate)
            {
                e.Graphics.DrawString(_headlineTextBox.Text,
                    _headlineTextBox.Font,
                    Brushes.Black,
                    new RectangleF(
                    printBounds.Left,
                    printBounds.Top + deltaY,
                    printBounds.Width,
                    _headlineTextBox.Font.Height));
            }
            deltaY += 30;

            if (!simulate)
            {
                e.Graphics.FillRectangle(Brushes.Black,
                    printBounds.Left,
                    printBounds.Top + deltaY,
                    printBounds.Width,
                    3);
            }
            deltaY += 10;

            // While the last printed position is before the end of the history text, this page
            // continues the history; once the end is reached the page switches to bookmarks.
            if (_lastPrintetHistoryCharIndex < richTextBoxExHistory.Text.Length)
            {
                if (!simulate)
                {
                    e.Graphics.FillRectangle(Brushes.DarkGray,
                        printBounds.Left,
                        printBounds.Top + deltaY,
                        200,
                        printBounds.Height - deltaY - 40);
                    e.Graphics.DrawRectangle(Pens.Black,
                        printBounds.Left,
                        printBounds.Top + deltaY,
                        200,
                        printBounds.Height - deltaY - 40);
                    e.Graphics.DrawString(labelHistory.Text,
                        labelHistory.Font,
                        Brushes.Black,
                        new Rectangle(
                        printBounds.Left + 5,
                        printBounds.Top + deltaY + 8,
                        200 - 16,
                        labelHistory.Font.Height));
                    e.Graphics.DrawRectangle(Pens.Black,
                        printBounds.Left + 200,
                        printBounds.Top + deltaY,
                        printBounds.Width - 200,
                        printBounds.Height - deltaY - 40);
                }
                // Formatting starts at the last printed position, and the result becomes the start
                // for the next page; for example, 1200 characters with 700 fitting per page give a
                // second history page starting at 700.
                _lastPrintetHistoryCharIndex = richTextBoxExHistory.FormatRange(simulate,
                    e,
                    _lastPrintetHistoryCharIndex,
                    richTextBoxExHistory.Text.Length,
                    new Rectangle(
                    printBounds.Left + 200 + 8,
                    printBounds.Top + deltaY + 8,
                    printBounds.Width - 200 - 16,
                    printBounds.Height - deltaY - 40 - 10));

                // are there more pages?
                if (_lastPrintetHistoryCharIndex < richTextBoxExHistory.Text.Length || (bookmarkIX < bookmarkIX_max && checkBoxBookmarks.Checked))
                {
                    // Reached when history text is left, or when bookmark pages remain and the
                    // bookmark box is checked.
                    e.HasMorePages = true;
                }
                else
                {
                    e.HasMorePages = false;
                }

            }
            else
            {
                // Bookmark images are drawn only in the real pass and only when an id exists at
                // this index; the index still advances below in both passes, so the page count
                // matches.
                if (!simulate && bookmarkIX < bookmarkÍmageIds.Count)
                {
                    int top = printBounds.Top + deltaY;
                    // The 620 by 470 image is centred: its left edge is the middle of the area
                    // minus 310 (155 * 2).
                    int left = printBounds.Left + printBounds.Width / 2 - 155 * 2;
                    int height = 470;
                    int width = 620;

                    try
                    {
                        e.Graphics.DrawImage((Image)bookmarkImages[bookmarkIX],
                            new Rectangle(
                            left,
                            top,
                            width,
                            height));
                    }
                    catch (Exception)
                    {
                    }
                    e.Graphics.DrawRectangle(Pens.Black,
                        left,
                        top,
                        width,
                        height);

                    deltaY += 500;

                    BookmarkId bid = (BookmarkId)bookmarkÍmageIds[bookmarkIX];
                    // The bookmark's Tick is read as DateTime ticks; since the kind is
                    // unspecified, ToLocalTime converts it as if it were UTC.
                    DateTime dt = new DateTime(bid.Tick);
                    dt = dt.ToLocalTime();
                    // The camera name is looked up from the bookmark's own camera id through
                    // serverData, not taken from the form's camera.
                    string cameraName = serverData.getItemNameFromId(bid.CameraGuid);
                    // Milliseconds are appended without padding, so 45 ms after a long time string
                    // such as 14:03:07 prints as 14:03:07:45.
                    string timeStamp = dt.ToLongTimeString() + ":" + dt.Millisecond;

                    e.Graphics.DrawString(cameraName,
                        _footerLabel.Font,
                        Brushes.Black,
                        left, printBounds.Top + deltaY);

                    deltaY += 20;

                    e.Graphics.DrawString(timeStamp,
                        _footerLabel.Font,
                        Brushes.Black,
                        left, printBounds.Top + deltaY);

                    deltaY += 20;
                }

                // Advances even when no image was drawn, so each bookmark page counts once in both
                // passes.
                bookmarkIX++;

                // are there more pages?
                if (bookmarkIX < bookmarkIX_max && checkBoxBookmarks.Checked)
                {
                    e.HasMorePages = true;
                }
                else
                {
                    e.HasMorePages = false;
                }
            }
            // The footer is placed as on the first page, measured from the bottom of the area
            // whatever the page body used.
            deltaY = printBounds.Height - 40 + 8;
            if (!simulate)
            {
                e.Graphics.FillRectangle(Brushes.Black,
                    printBounds.Left,
                    printBounds.Top + deltaY,
                    printBounds.Width,
                    3);
            }

            deltaY += 10;

            // _footerLabel
            if (!simulate)
            {
                int offset = printBounds.Left + (int)(printBounds.Width / 2 - e.Graphics.MeasureString(_footerLabel.Text, _footerLabel.Font).Width / 2);
                e.Graphics.DrawString(_footerLabel.Text,
                    _footerLabel.Font,
                    Brushes.Black,
                     offset, printBounds.Top + deltaY);

                string prefText = string.Format(_stringResourceManager.GetString("PrintPageInfo"), _currentPage + 1, _numberOfPages);
                offset = printBounds.Left + printBounds.Width - (int)e.Graphics.MeasureString(prefText, _footerLabel.Font).Width;
                e.Graphics.DrawString(prefText,
                    _footerLabel.Font,
                    Brushes.Black,
                    offset, printBounds.Top + deltaY);
            }
            deltaY += 30;


        }

        private void onHelp(object sender, HelpEventArgs hlpevent)
        {
            // Help requests are passed to sharedGUIdata together with this form, and the event is
            // then marked as handled.
            this.sharedGUIdata.HelpRequested(this);
            hlpevent.Handled = true;
        }


        /// <summary>
        /// Runs on every change of the checkbox, but sends requests only when the box is checked
        /// and fewer images have arrived than bookmarks exist. It then requests every bookmark in
        /// the list and shows the number of requests sent.
        /// </summary>
        private void OnBookmarkClick(object sender, System.EventArgs e)
        {
            if (checkBoxBookmarks.Checked &&
                bookmarkList.Count > bookmarkImages.Count)
            {
                // The counter restarts from zero so it reflects only this batch of requests.
                waitingRequests = 0;

                foreach (BookmarkId bookmarkId in bookmarkList)
                {
                    requestBookmarkImage(bookmarkId);
                    waitingRequests++;
                }
                labelBookmarkInfo.Text = _stringResourceManager.GetString("BookMarkQueue") + " " + waitingRequests;
            }
        }

        private void requestBookmarkImage(BookmarkId bookmarkId)
        {


            // The request runs through the server command thread with this form as handler and
            // carries the BookmarkId as its object; ResponseReceived reads it back from
            // serverRequest.obj to pair the image with its id.
            this.serverData.serverCommandThread.ExecuteServerRequest(this, new ServerRequest(52,
                bookmarkId,
                "",
                0,
                52));
        }

        #region IServerResponseHandler

        public void ResponseReceived(ServerRequest serverRequest, ServerResponse response)
        {
            // Called from the server command thread; when not on the UI thread it re-posts itself
            // with BeginInvoke and returns, so the lists and labels are only touched on the UI
            // thread.
            if (this.InvokeRequired)
            {
                DelegateResponseReceived drr = new DelegateResponseReceived(this.ResponseReceived);
                this.BeginInvoke(drr, new object[] { serverRequest, response });
                return;
            }


            const int commandResponse = 52;

            // Only responses with the code that requestBookmarkImage uses are handled; all others
            // are ignored.
            switch (response.response)
            {
                case commandResponse:
                    {

                        // A response without an object leaves waitingRequests unchanged; a
                        // response with an object counts as answered even if its image bytes are
                        // null, and in that case nothing is added.
                        if (response.obj != null)
                        {
                            ImageResponse imageResponse = (ImageResponse)response.obj;
                            waitingRequests--;

                            if (imageResponse.image != null)
                            {
                                // The Bitmap is copied, so the stream can be closed right after.
                                System.IO.MemoryStream mStrmImage = new System.IO.MemoryStream(imageResponse.image);
                                Bitmap streamImage = new Bitmap(mStrmImage);
                                Bitmap image = new Bitmap(streamImage);
                                streamImage.Dispose();
                                mStrmImage.Close();
                    
                                // The image and its id are appended together, so the two lists
                                // stay aligned by index for PrintAdditionalPage.
                                bookmarkImages.Add(image);
                                bookmarkÍmageIds.Add((BookmarkId)serverRequest.obj);
                            }

                            // The label shows the remaining count, or the received text once none
                            // remain.
                            if (waitingRequests > 0)
                                labelBookmarkInfo.Text = _stringResourceManager.GetString("BookMarkQueue") + " " + waitingRequests;
                            else
                                labelBookmarkInfo.Text = _stringResourceManager.GetString("BookMaekReceived");
                        }
                        break;
                    }
            }
        }
        #endregion

        #endregion

    }
}
