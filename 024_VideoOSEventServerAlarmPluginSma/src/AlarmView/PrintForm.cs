/*
 * Shows an alarm print dialog that fills a form with headline, camera, capture time, print time,
 * user, note, history and an image, then renders the same content to a PrintDocument for printing
 * or preview. Derived classes supply images and field text through the abstract members, which
 * PrintForm_Load reads after SetImages has run. Each print run calls _printDocument_PrintPage once
 * per page. On the first call it counts pages by running the page methods in simulate mode, then
 * draws for real. The first page holds the fixed fields, the image and the start of the user note.
 * Later pages continue the note, then the history, then related camera images, with shared index
 * fields tracking where each page stopped.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Net;
using System.Windows.Forms;

using VideoOS.UI.Common.WPF.Utils.RightToLeft;
using VideoOS.Central.ClientControl.Controls.General;
using VideoOS.Central.ClientControl.Dialogs.Print;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Login;
using VideoOS.EventServer.AlarmPlugin.Shared;
using VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    /// <summary>
    /// Base form for an alarm print report: subclasses provide images and field text, while this
    /// class owns the dialogs, the on-screen layout and the page drawing.
    /// </summary>
    internal abstract class PrintForm : Form
    {
        private System.ComponentModel.Container components;

        private Button _closeButton;
        private TextBox _headlineTextBox;
        private Panel panel1;
        private Panel panel2;
        private Panel panel3;
        private Panel panel4;
        private Panel panel5;
        private Panel panel6;
        private Panel panel7;
        private Panel panel8;
        private Panel panel9;
        private Panel panel10;
        private Panel panel11;
        private Panel panel12;
        private Panel panel13;
        private Label _cameraNameLabel;
        private Panel panel14;
        private PrintDocument _printDocument;
        private PrintPreviewDialog _printPreviewDialog;
        private Button _previewButton;
        private Label _surveillanceReportLabel;
        private Label _imageCaptureTimeLabel;
        private Label _userLabel;
        private Label _imageCaptureTimeValueLabel;
        private Label _userValueLabel;
        private Label _userNoteLabel;
        private Label _reportPrintTimeLabel;
        private Label _cameraNameValueLabel;
        private Label _reportPrintTimeValueLabel;
        private PrintDialog _printDialog;
        private Button _pageSetupButton;
        private PageSetupDialog _pageSetupDialog;
        private Button _printButton;

        /// <summary>
        /// Main image for the first page; when it or its byte data is null, the first reference
        /// image is shown instead.
        /// </summary>
        protected ImageContainer _sourceImage;
        /// <summary>
        /// Related camera images; the first may stand in for a missing source image, and all of
        /// them are printed on the pages after the note and history.
        /// </summary>
        protected List<ImageContainer> _referenceImages;
        /// <summary>
        /// Caption font for related camera names; its Height is part of the vertical step taken per
        /// image on additional pages.
        /// </summary>
        private Font _relatedCameraFont = new Font("Arial", 8);
        /// <summary>
        /// Total page count found by the simulated pass; 0 means the current run has not been
        /// counted yet, so the next PrintPage call counts again.
        /// </summary>
        protected int _numberOfPages;
        /// <summary>
        /// Zero-based index of the page being printed, used in the footer text and to choose
        /// between the first-page and additional-page layouts.
        /// </summary>
        protected int _currentPage;
        private PictureBox _imagePictureBox;
        private Label _footerLabel;
        private Panel panel17;
        protected RichTextBoxEx richTextBoxExHistory;
        private Panel panel19;
        private RichTextBoxEx _userNoteTextBox;
        /// <summary>
        /// Character index in the user note where the next page resumes, as returned by
        /// FormatRange; the note is finished once this reaches the note length.
        /// </summary>
        protected int _lastPrintetUsersNoteCharIndex;
        private Label labelHistory;
        /// <summary>
        /// Resume index into the history text, set back to 0 by every first-page pass.
        /// </summary>
        protected int _lastPrintetHistoryCharIndex;
        private Label _noImageLabel;
        protected CheckBox _displayNames;
        /// <summary>
        /// Index into _referenceImages of the next related image to print; it is reset to 0 before
        /// both the simulated and the real pass.
        /// </summary>
        protected int _lastPrintedImage;
        /// <summary>
        /// Width in page units of the grey label column; it also shifts the first-page image box
        /// left of the page centre, e.g. with a width of 800 the 400-wide box spans 190 to 590.
        /// </summary>
        protected int _labelBackgroundWidth = 210;

        /// <summary>
        /// Called first in PrintForm_Load and expected to fill _sourceImage and _referenceImages,
        /// which the load code and the page drawing read afterwards.
        /// </summary>
        protected abstract void SetImages();

        protected abstract void LogPrintAlarm(ServerId serverId);

        /// <summary>
        /// Inserted into the DefaultPrintHeadline resource format to give the initial, editable
        /// headline text.
        /// </summary>
        protected abstract string HeadLine { get; }

        protected abstract string Time { get; }

        protected abstract string CameraName { get; }

        /// <summary>
        /// Substituted into the format strings held by the capture time label and the report title
        /// label.
        /// </summary>
        protected abstract string Mode { get; }

        /// <summary>
        /// Mirrors the form for a right-to-left UI; RightToLeftLayout is set together with
        /// RightToLeft so the layout is flipped as well as the text.
        /// </summary>
        internal PrintForm()
        {
            InitializeComponent();
            if (RtlUtility.SelectedFlowDirection == System.Windows.FlowDirection.RightToLeft)
            {
                RightToLeft = RightToLeft.Yes;
                RightToLeftLayout = true;
            }
        }

        /// <summary>
        /// Decodes encoded image bytes into an Image; any failure, including a null array whose
        /// Length throws inside the try, yields null.
        /// </summary>
        private static Image ConvertImage(byte[] img)
        {
            try
            {
                MemoryStream stream = new MemoryStream(img.Length);
                {
                    stream.Write(img, 0, img.Length);
                    // Rewinds after writing, because Image.FromStream reads from the current
                    // position and would otherwise find no data.
                    stream.Position = 0;
                    return Image.FromStream(stream);
                }
            }
            catch { }

            return null;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Components are released only on an explicit dispose; when disposing is false the
            // container is not touched.
            if( disposing )
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Web Form Designer generated code
		
        /// <summary>
        /// Builds the on-screen report mock-up, whose labels supply the texts and fonts later
        /// reused when drawing pages, and wires the buttons, checkbox, PrintPage, Load and
        /// HelpRequested handlers. Texts and layout come from the localized resources for
        /// PrintForm.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PrintForm));
            _printButton = new Button();
            _closeButton = new Button();
            _headlineTextBox = new TextBox();
            panel1 = new Panel();
            panel2 = new Panel();
            _surveillanceReportLabel = new Label();
            panel3 = new Panel();
            _noImageLabel = new Label();
            _imagePictureBox = new PictureBox();
            panel4 = new Panel();
            _cameraNameLabel = new Label();
            panel5 = new Panel();
            _cameraNameValueLabel = new Label();
            panel6 = new Panel();
            _imageCaptureTimeLabel = new Label();
            panel7 = new Panel();
            _reportPrintTimeLabel = new Label();
            panel8 = new Panel();
            _userLabel = new Label();
            panel9 = new Panel();
            _imageCaptureTimeValueLabel = new Label();
            panel10 = new Panel();
            _reportPrintTimeValueLabel = new Label();
            panel11 = new Panel();
            _userValueLabel = new Label();
            panel12 = new Panel();
            _userNoteLabel = new Label();
            panel13 = new Panel();
            _userNoteTextBox = new RichTextBoxEx();
            panel14 = new Panel();
            _footerLabel = new Label();
            _printDocument = new PrintDocument();
            _printPreviewDialog = new PrintPreviewDialog();
            _previewButton = new Button();
            _printDialog = new PrintDialog();
            _pageSetupButton = new Button();
            _pageSetupDialog = new PageSetupDialog();
            panel17 = new Panel();
            richTextBoxExHistory = new RichTextBoxEx();
            panel19 = new Panel();
            labelHistory = new Label();
            _displayNames = new CheckBox();
            panel2.SuspendLayout();
            panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(_imagePictureBox)).BeginInit();
            panel4.SuspendLayout();
            panel5.SuspendLayout();
            panel6.SuspendLayout();
            panel7.SuspendLayout();
            panel8.SuspendLayout();
            panel9.SuspendLayout();
            panel10.SuspendLayout();
            panel11.SuspendLayout();
            panel12.SuspendLayout();
            panel13.SuspendLayout();
            panel17.SuspendLayout();
            panel19.SuspendLayout();
            SuspendLayout();
            // 
            // printButton
            // 
            resources.ApplyResources(_printButton, "_printButton");
            _printButton.Name = "_printButton";
            _printButton.Click += _printButton_Click;
            // 
            // closeButton
            // 
            resources.ApplyResources(_closeButton, "_closeButton");
            _closeButton.DialogResult = DialogResult.OK;
            _closeButton.Name = "_closeButton";
            _closeButton.Click += _closeButton_Click;
            // 
            // _headlineTextBox
            // 
            resources.ApplyResources(_headlineTextBox, "_headlineTextBox");
            _headlineTextBox.BorderStyle = BorderStyle.FixedSingle;
            _headlineTextBox.Name = "_headlineTextBox";
            // 
            // panel1
            // 
            resources.ApplyResources(panel1, "panel1");
            panel1.BackColor = Color.Black;
            panel1.Name = "panel1";
            // 
            // panel2
            // 
            resources.ApplyResources(panel2, "panel2");
            panel2.BackColor = Color.DarkGray;
            panel2.BorderStyle = BorderStyle.FixedSingle;
            panel2.Controls.Add(_surveillanceReportLabel);
            panel2.Name = "panel2";
            // 
            // surveillanceReportLabel
            // 
            resources.ApplyResources(_surveillanceReportLabel, "_surveillanceReportLabel");
            _surveillanceReportLabel.BackColor = Color.DarkGray;
            _surveillanceReportLabel.Name = "_surveillanceReportLabel";
            // 
            // panel3
            // 
            resources.ApplyResources(panel3, "panel3");
            panel3.BorderStyle = BorderStyle.FixedSingle;
            panel3.Controls.Add(_noImageLabel);
            panel3.Controls.Add(_imagePictureBox);
            panel3.Name = "panel3";
            // 
            // noImageLabel
            // 
            resources.ApplyResources(_noImageLabel, "_noImageLabel");
            _noImageLabel.Name = "_noImageLabel";
            // 
            // imagePictureBox
            // 
            _imagePictureBox.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(_imagePictureBox, "_imagePictureBox");
            _imagePictureBox.Name = "_imagePictureBox";
            _imagePictureBox.TabStop = false;
            // 
            // panel4
            // 
            panel4.BackColor = Color.DarkGray;
            panel4.BorderStyle = BorderStyle.FixedSingle;
            panel4.Controls.Add(_cameraNameLabel);
            resources.ApplyResources(panel4, "panel4");
            panel4.Name = "panel4";
            // 
            // cameraNameLabel
            // 
            _cameraNameLabel.BackColor = Color.DarkGray;
            resources.ApplyResources(_cameraNameLabel, "_cameraNameLabel");
            _cameraNameLabel.Name = "_cameraNameLabel";
            // 
            // panel5
            // 
            resources.ApplyResources(panel5, "panel5");
            panel5.BorderStyle = BorderStyle.FixedSingle;
            panel5.Controls.Add(_cameraNameValueLabel);
            panel5.Name = "panel5";
            // 
            // cameraNameValueLabel
            // 
            resources.ApplyResources(_cameraNameValueLabel, "_cameraNameValueLabel");
            _cameraNameValueLabel.BackColor = Color.Transparent;
            _cameraNameValueLabel.Name = "_cameraNameValueLabel";
            // 
            // panel6
            // 
            panel6.BackColor = Color.DarkGray;
            panel6.BorderStyle = BorderStyle.FixedSingle;
            panel6.Controls.Add(_imageCaptureTimeLabel);
            resources.ApplyResources(panel6, "panel6");
            panel6.Name = "panel6";
            // 
            // imageCaptureTimeLabel
            // 
            _imageCaptureTimeLabel.BackColor = Color.DarkGray;
            resources.ApplyResources(_imageCaptureTimeLabel, "_imageCaptureTimeLabel");
            _imageCaptureTimeLabel.Name = "_imageCaptureTimeLabel";
            // 
            // panel7
            // 
            panel7.BackColor = Color.DarkGray;
            panel7.BorderStyle = BorderStyle.FixedSingle;
            panel7.Controls.Add(_reportPrintTimeLabel);
            resources.ApplyResources(panel7, "panel7");
            panel7.Name = "panel7";
            // 
            // reportPrintTimeLabel
            // 
            _reportPrintTimeLabel.BackColor = Color.DarkGray;
            resources.ApplyResources(_reportPrintTimeLabel, "_reportPrintTimeLabel");
            _reportPrintTimeLabel.Name = "_reportPrintTimeLabel";
            // 
            // panel8
            // 
            panel8.BackColor = Color.DarkGray;
            panel8.BorderStyle = BorderStyle.FixedSingle;
            panel8.Controls.Add(_userLabel);
            resources.ApplyResources(panel8, "panel8");
            panel8.Name = "panel8";
            // 
            // userLabel
            // 
            _userLabel.BackColor = Color.DarkGray;
            resources.ApplyResources(_userLabel, "_userLabel");
            _userLabel.Name = "_userLabel";
            // 
            // panel9
            // 
            resources.ApplyResources(panel9, "panel9");
            panel9.BorderStyle = BorderStyle.FixedSingle;
            panel9.Controls.Add(_imageCaptureTimeValueLabel);
            panel9.Name = "panel9";
            // 
            // imageCaptureTimeValueLabel
            // 
            resources.ApplyResources(_imageCaptureTimeValueLabel, "_imageCaptureTimeValueLabel");
            _imageCaptureTimeValueLabel.BackColor = Color.Transparent;
            _imageCaptureTimeValueLabel.Name = "_imageCaptureTimeValueLabel";
            // 
            // panel10
            // 
            resources.ApplyResources(panel10, "panel10");
            panel10.BorderStyle = BorderStyle.FixedSingle;
            panel10.Controls.Add(_reportPrintTimeValueLabel);
            panel10.Name = "panel10";
            // 
            // reportPrintTimeValueLabel
            // 
            resources.ApplyResources(_reportPrintTimeValueLabel, "_reportPrintTimeValueLabel");
            _reportPrintTimeValueLabel.BackColor = Color.Transparent;
            _reportPrintTimeValueLabel.Name = "_reportPrintTimeValueLabel";
            // 
            // panel11
            // 
            resources.ApplyResources(panel11, "panel11");
            panel11.BorderStyle = BorderStyle.FixedSingle;
            panel11.Controls.Add(_userValueLabel);
            panel11.Name = "panel11";
            // 
            // userValueLabel
            // 
            resources.ApplyResources(_userValueLabel, "_userValueLabel");
            _userValueLabel.BackColor = Color.Transparent;
            _userValueLabel.Name = "_userValueLabel";
            // 
            // panel12
            // 
            panel12.BackColor = Color.DarkGray;
            panel12.BorderStyle = BorderStyle.FixedSingle;
            panel12.Controls.Add(_userNoteLabel);
            resources.ApplyResources(panel12, "panel12");
            panel12.Name = "panel12";
            // 
            // userNoteLabel
            // 
            _userNoteLabel.BackColor = Color.DarkGray;
            resources.ApplyResources(_userNoteLabel, "_userNoteLabel");
            _userNoteLabel.Name = "_userNoteLabel";
            // 
            // panel13
            // 
            resources.ApplyResources(panel13, "panel13");
            panel13.BorderStyle = BorderStyle.FixedSingle;
            panel13.Controls.Add(_userNoteTextBox);
            panel13.Name = "panel13";
            // 
            // userNoteTextBox
            // 
            resources.ApplyResources(_userNoteTextBox, "_userNoteTextBox");
            _userNoteTextBox.Name = "_userNoteTextBox";
            // 
            // panel14
            // 
            resources.ApplyResources(panel14, "panel14");
            panel14.BackColor = Color.Black;
            panel14.Name = "panel14";
            // 
            // footerLabel
            // 
            resources.ApplyResources(_footerLabel, "_footerLabel");
            _footerLabel.Name = "_footerLabel";
            // 
            // _printDocument
            // 
            _printDocument.DocumentName = "Remote Client Surveillance Report";
            _printDocument.PrintPage += _printDocument_PrintPage;
            // 
            // _printPreviewDialog
            // 
            resources.ApplyResources(_printPreviewDialog, "_printPreviewDialog");
            _printPreviewDialog.Document = _printDocument;
            _printPreviewDialog.Name = "_printPreviewDialog";
            // 
            // _previewButton
            // 
            resources.ApplyResources(_previewButton, "_previewButton");
            _previewButton.Name = "_previewButton";
            _previewButton.Click += _previewButton_Click;
            // 
            // _printDialog
            // 
            _printDialog.Document = _printDocument;
            // 
            // _pageSetupButton
            // 
            resources.ApplyResources(_pageSetupButton, "_pageSetupButton");
            _pageSetupButton.Name = "_pageSetupButton";
            _pageSetupButton.Click += _pageSetupButton_Click;
            // 
            // _pageSetupDialog
            // 
            _pageSetupDialog.AllowMargins = false;
            _pageSetupDialog.Document = _printDocument;
            // 
            // panel17
            // 
            resources.ApplyResources(panel17, "panel17");
            panel17.BorderStyle = BorderStyle.FixedSingle;
            panel17.Controls.Add(richTextBoxExHistory);
            panel17.Name = "panel17";
            // 
            // richTextBoxExHistory
            // 
            resources.ApplyResources(richTextBoxExHistory, "richTextBoxExHistory");
            richTextBoxExHistory.Name = "richTextBoxExHistory";
            richTextBoxExHistory.ReadOnly = true;
            richTextBoxExHistory.ShowSelectionMargin = true;
            // 
            // panel19
            // 
            resources.ApplyResources(panel19, "panel19");
            panel19.BackColor = Color.DarkGray;
            panel19.BorderStyle = BorderStyle.FixedSingle;
            panel19.Controls.Add(labelHistory);
            panel19.Name = "panel19";
            // 
            // labelHistory
            // 
            labelHistory.BackColor = Color.DarkGray;
            resources.ApplyResources(labelHistory, "labelHistory");
            labelHistory.Name = "labelHistory";
            // 
            // _displayNames
            // 
            resources.ApplyResources(_displayNames, "_displayNames");
            _displayNames.Name = "_displayNames";
            _displayNames.UseVisualStyleBackColor = true;
            _displayNames.CheckedChanged += _displayNames_OnCheckedChanged;
            // 
            // PrintForm
            // 
            resources.ApplyResources(this, "$this");
            BackColor = Color.WhiteSmoke;
            CancelButton = _closeButton;
            Controls.Add(_displayNames);
            Controls.Add(panel19);
            Controls.Add(panel13);
            Controls.Add(panel17);
            Controls.Add(_pageSetupButton);
            Controls.Add(_previewButton);
            Controls.Add(_footerLabel);
            Controls.Add(panel14);
            Controls.Add(panel12);
            Controls.Add(panel11);
            Controls.Add(panel10);
            Controls.Add(panel9);
            Controls.Add(panel8);
            Controls.Add(panel6);
            Controls.Add(panel5);
            Controls.Add(panel4);
            Controls.Add(panel3);
            Controls.Add(panel2);
            Controls.Add(panel1);
            Controls.Add(_headlineTextBox);
            Controls.Add(_closeButton);
            Controls.Add(_printButton);
            Controls.Add(panel7);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "PrintForm";
            ShowIcon = false;
            Load += PrintForm_Load;
            HelpRequested += new HelpEventHandler(onHelp);
            panel2.ResumeLayout(false);
            panel3.ResumeLayout(false);
            panel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(_imagePictureBox)).EndInit();
            panel4.ResumeLayout(false);
            panel5.ResumeLayout(false);
            panel6.ResumeLayout(false);
            panel7.ResumeLayout(false);
            panel8.ResumeLayout(false);
            panel9.ResumeLayout(false);
            panel10.ResumeLayout(false);
            panel11.ResumeLayout(false);
            panel12.ResumeLayout(false);
            panel13.ResumeLayout(false);
            panel17.ResumeLayout(false);
            panel19.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion

        private void _closeButton_Click(object sender, EventArgs e)
        {
            // Also reached by pressing Escape, since this button is the form's CancelButton.
            Close();
        }

        private void _printButton_Click(object sender, EventArgs e)
        {
            // Uses the edited headline as the PrintDocument name.
            _printDocument.DocumentName = _headlineTextBox.Text;
            // The print dialog shares _printDocument, so printer choices made there apply to the
            // Print call.
            if (_printDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // Print raises _printDocument_PrintPage once per page; an exception thrown
                    // anywhere during it is reported in a message box instead of propagating.
                    _printDocument.Print();
                }
                catch (Exception)
                {
                    StyledMessageBox messageBox = new StyledMessageBox();
                    messageBox.Show(
                        VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings.StringResources.PrintErrorMessageBoxText,
                        VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings.StringResources.PrintErrorMessageBoxTitle,
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }    
            }
        
        }


        private void _previewButton_Click(object sender, EventArgs e)
        {
            try
            {
                _printDocument.DocumentName = _headlineTextBox.Text;
                // Preview renders through the same PrintPage handler, so it runs the page-counting
                // pass too; errors raised while showing it appear as a message with the exception
                // text.
                _printPreviewDialog.Width = 1000;
                _printPreviewDialog.Height = 800;
                _printPreviewDialog.ShowIcon = false;
                _printPreviewDialog.ShowDialog();
            }
            catch (Exception ex)
            {
                StyledMessageBox messageBox = new StyledMessageBox();
                messageBox.Show(ex.Message, "Page preview", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        private void PrintForm_Load(object sender, EventArgs e)
        {
            // Must run before the image section below, which reads the fields this call fills.
            SetImages();

            Text = VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings.StringResources.PrintFormTitle;
            _headlineTextBox.Text = string.Format(VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings.StringResources.DefaultPrintHeadline, HeadLine);
            _cameraNameValueLabel.Text = CameraName;
            _imageCaptureTimeValueLabel.Text = Time;
            // The label's resource text acts as a format string whose placeholder receives Mode.
            _imageCaptureTimeLabel.Text = string.Format(_imageCaptureTimeLabel.Text, Mode);
            _surveillanceReportLabel.Text = string.Format(_surveillanceReportLabel.Text, Mode);
            // Print time is the current local time converted into the client's selected time zone,
            // shown as long date followed by long time.
            DateTime thisMoment = TimeZoneInfo.ConvertTime(DateTime.Now, ClientControl.Instance.SelectedTimeZoneInfo);
            _reportPrintTimeValueLabel.Text = string.Format("{0} {1}", thisMoment.ToLongDateString(), thisMoment.ToLongTimeString());

            LoginSettings loginSetting = VideoOS.Platform.Login.LoginSettingsCache.GetLoginSettings(EnvironmentManager.Instance.MasterSite.ServerId);
            // Login settings for the master site are required; without them loading ends in an
            // exception instead of showing an empty user field.
            if (loginSetting == null)
                throw new DRARIVELException("LoginSettings not found while constructing Alarm.PrintForm");

            if (loginSetting.IsOAuthIdentity)
            {
                _userValueLabel.Text = string.Format("{0}", loginSetting.UserInformation.AccountName);
            }
            else
            {
                if (EnvironmentManager.Instance.LoginNetworkCredential.Equals(CredentialCache.DefaultNetworkCredentials))
                    _userValueLabel.Text = string.Format("{0}\\{1}", Environment.UserDomainName, Environment.UserName);
                else
                    _userValueLabel.Text = string.Format("{0}\\{1}", EnvironmentManager.Instance.LoginNetworkCredential.Domain,EnvironmentManager.Instance.LoginNetworkCredential.UserName);
            }


            // Fills the history box through the virtual hook; the base version leaves it empty.
            UpdateHistory();

            //Display the image
            _noImageLabel.Visible = false;
            // Same priority as the printed first page: source image, then first reference image,
            // otherwise the no-image label replaces the picture box.
            if (_sourceImage != null && _sourceImage.Image!=null)
            {
                _imagePictureBox.Image = ConvertImage(_sourceImage.Image);
            }
            else if (_referenceImages != null && _referenceImages.Count > 0)
            {
                _imagePictureBox.Image = ConvertImage(_referenceImages[0].Image);
            }
            else
            {                
                _noImageLabel.Visible = true;
                _imagePictureBox.Hide();
            }

            // Puts focus in the note box so the user can type the note straight away.
            _userNoteTextBox.Select();
        }

        /// <summary>
        /// Base version clears the history; overrides fill it, and it reruns whenever the
        /// display-names checkbox changes. An empty history means no history pages are printed.
        /// </summary>
        protected virtual void UpdateHistory()
        {
            richTextBoxExHistory.Text = "";
        }

        private void _pageSetupButton_Click(object sender, EventArgs e)
        {
            try
            {
                // In metric regions the margins are multiplied by 2.54 before the dialog opens,
                // e.g. 100 becomes 254; if the dialog is not confirmed they are divided back, 254
                // giving 100, so only a confirmed dialog keeps the scaled values.
                if (System.Globalization.RegionInfo.CurrentRegion.IsMetric)
                {
                    _pageSetupDialog.PageSettings.Margins.Top = (int)(_pageSetupDialog.PageSettings.Margins.Top * 2.54);
                    _pageSetupDialog.PageSettings.Margins.Bottom = (int)(_pageSetupDialog.PageSettings.Margins.Bottom * 2.54);
                    _pageSetupDialog.PageSettings.Margins.Left = (int)(_pageSetupDialog.PageSettings.Margins.Left * 2.54);
                    _pageSetupDialog.PageSettings.Margins.Right = (int)(_pageSetupDialog.PageSettings.Margins.Right * 2.54);
                }
                if (_pageSetupDialog.ShowDialog() != DialogResult.OK
                    && System.Globalization.RegionInfo.CurrentRegion.IsMetric)
                {
                    _pageSetupDialog.PageSettings.Margins.Top = (int)(_pageSetupDialog.PageSettings.Margins.Top / 2.54);
                    _pageSetupDialog.PageSettings.Margins.Bottom = (int)(_pageSetupDialog.PageSettings.Margins.Bottom / 2.54);
                    _pageSetupDialog.PageSettings.Margins.Left = (int)(_pageSetupDialog.PageSettings.Margins.Left / 2.54);
                    _pageSetupDialog.PageSettings.Margins.Right = (int)(_pageSetupDialog.PageSettings.Margins.Right / 2.54);
                }
            }
            catch (Exception ex)
            {
                StyledMessageBox messageBox = new StyledMessageBox();
                messageBox.Show(ex.Message, "Page setup", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        private void _printDocument_PrintPage(object sender, PrintPageEventArgs e)
        {
            // Bounds come from PrinterBounds built on the event args; all drawing below is
            // relative to this rectangle.
            PrinterBounds printBounds = new PrinterBounds(e);
            Rectangle bounds = printBounds.Bounds;
            
            // A page under 500 by 600 cannot hold the fixed first-page layout, which reaches 510
            // units before the note box and keeps 40 at the bottom for the footer, so the job is
            // cancelled with a message.
            if (bounds.Width < 500 || bounds.Height < 600)
            {
                StyledMessageBox messageBox = new StyledMessageBox();
                messageBox.Show(VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings.StringResources.UnableToPrintText, VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings.StringResources.UnableToPrintHeadline, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                e.Cancel = true;
                return;
            }

            // First call of a run: pages are counted by running the layout with simulate true,
            // which advances the same resume indexes and HasMorePages without drawing. E.g. a
            // short note, empty history and three related images that fit on one page give 2
            // pages.
            if (_numberOfPages == 0)
            {
                _lastPrintedImage = 0;
                PrintFirstPage(e, bounds, true); // Just simulate the print
                _numberOfPages = 1;
                while (e.HasMorePages)
                {
                    PrintAdditionalPage(e, bounds, true); // Just simulate the print
                    _numberOfPages++;
                }
                // Rewinds what the simulation advanced; the note and history indexes need no reset
                // here because PrintFirstPage restarts them itself.
                _currentPage = 0;
                _lastPrintedImage = 0;
            }

            if (_currentPage == 0)
            {
                PrintFirstPage(e, bounds, false);
            }
            else
            {
                PrintAdditionalPage(e, bounds, false);
            }

            _currentPage++;

            if (!e.HasMorePages)
            {
                // After the last page both counters return to 0, so the next print or preview
                // counts its pages afresh.
                _numberOfPages = 0;
                _currentPage = 0;
            }
        }

        /// <summary>
        /// Lays out the page top to bottom with a running yCoord: headline (30), black rule (10),
        /// title bar (30), image area (320), four label/value rows of 30 each, then a note box from
        /// 510 down to 40 above the bottom. With simulate true nothing is drawn, but the note
        /// resume index and HasMorePages are still computed.
        /// </summary>
        protected void PrintFirstPage(PrintPageEventArgs e, Rectangle printBounds, bool simulate)
        {
            int yCoord = 0;

            if (!simulate)
                e.Graphics.DrawString(_headlineTextBox.Text, _headlineTextBox.Font, Brushes.Black, new RectangleF(printBounds.Left, printBounds.Top + yCoord, printBounds.Width, _headlineTextBox.Font.Height));
            yCoord += 30;

            if (!simulate)
                e.Graphics.FillRectangle(Brushes.Black, printBounds.Left, printBounds.Top + yCoord, printBounds.Width, 3);
            yCoord += 10;

            if (!simulate)
            {
                e.Graphics.FillRectangle(Brushes.DarkGray, printBounds.Left, printBounds.Top + yCoord, printBounds.Width, 30);
                e.Graphics.DrawRectangle(Pens.Black, printBounds.Left, printBounds.Top + yCoord, printBounds.Width, 30);
                e.Graphics.DrawString(_surveillanceReportLabel.Text, _surveillanceReportLabel.Font, Brushes.Black, new RectangleF(printBounds.Left + 5, printBounds.Top + yCoord + 8, printBounds.Width - 10, _surveillanceReportLabel.Font.Height));
            }
            yCoord += 30;

            // Image section
            if (!simulate)
            {
                e.Graphics.DrawRectangle(Pens.Black, printBounds.Left, printBounds.Top + yCoord, printBounds.Width, 320);
                try
                {
                    if (_sourceImage != null && _sourceImage.Image != null)
                    {
                        // A null result from ConvertImage makes DrawImage throw, which the empty
                        // catch absorbs, leaving only the frame drawn after it.
                        e.Graphics.DrawImage(ConvertImage(_sourceImage.Image), new Rectangle(printBounds.Left + printBounds.Width / 2 - _labelBackgroundWidth, printBounds.Top + yCoord + 10, 400, 300));
                    }
                    else if (_referenceImages != null && _referenceImages.Count > 0)
                    {
                        e.Graphics.DrawImage(ConvertImage(_referenceImages[0].Image), new Rectangle(printBounds.Left + printBounds.Width / 2 - _labelBackgroundWidth, printBounds.Top + yCoord + 10, 400, 300));
                    }
                    else
                    {
                        // Places the no-image text near the box middle: box left plus 200 less
                        // half the on-screen label width, and 150 below the box top.
                        e.Graphics.DrawString(VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings.StringResources.Printform_NoImageSource, _noImageLabel.Font, Brushes.Black, new RectangleF(printBounds.Left + printBounds.Width / 2 - _labelBackgroundWidth + 200 - _noImageLabel.Size.Width/2, printBounds.Top + yCoord + 10 + 150, printBounds.Width - 10, _surveillanceReportLabel.Font.Height));
                    }
                }
                catch (Exception)
                {
                }
                e.Graphics.DrawRectangle(Pens.Black, printBounds.Left + printBounds.Width / 2 - _labelBackgroundWidth, printBounds.Top + yCoord + 10, 400, 300); // Display box
            }
            yCoord += 320;

            if (!simulate)
            {
                e.Graphics.FillRectangle(Brushes.DarkGray, printBounds.Left, printBounds.Top + yCoord, _labelBackgroundWidth, 30);
                e.Graphics.DrawRectangle(Pens.Black, printBounds.Left, printBounds.Top + yCoord, _labelBackgroundWidth, 30);
                e.Graphics.DrawString(_cameraNameLabel.Text, _cameraNameLabel.Font, Brushes.Black, new Rectangle(printBounds.Left + 5, printBounds.Top + yCoord + 8, _labelBackgroundWidth - 16, _cameraNameLabel.Font.Height));

                e.Graphics.DrawRectangle(Pens.Black, printBounds.Left + _labelBackgroundWidth, printBounds.Top + yCoord, printBounds.Width - _labelBackgroundWidth, 30);
                e.Graphics.DrawString(_cameraNameValueLabel.Text, _cameraNameValueLabel.Font, Brushes.Black, new RectangleF(printBounds.Left + _labelBackgroundWidth + 5, printBounds.Top + yCoord + 8, printBounds.Width - _labelBackgroundWidth - 16, _cameraNameValueLabel.Font.Height));
            }
            yCoord += 30;

            if (!simulate)
            {
                e.Graphics.FillRectangle(Brushes.DarkGray, printBounds.Left, printBounds.Top + yCoord, _labelBackgroundWidth, 30);
                e.Graphics.DrawRectangle(Pens.Black, printBounds.Left, printBounds.Top + yCoord, _labelBackgroundWidth, 30);
                e.Graphics.DrawString(_imageCaptureTimeLabel.Text, _imageCaptureTimeLabel.Font, Brushes.Black, new Rectangle(printBounds.Left + 5, printBounds.Top + yCoord + 8, _labelBackgroundWidth - 16, _imageCaptureTimeLabel.Font.Height));

                e.Graphics.DrawRectangle(Pens.Black, printBounds.Left + _labelBackgroundWidth, printBounds.Top + yCoord, printBounds.Width - _labelBackgroundWidth, 30);
                e.Graphics.DrawString(_imageCaptureTimeValueLabel.Text, _imageCaptureTimeValueLabel.Font, Brushes.Black, new Rectangle(printBounds.Left + _labelBackgroundWidth + 5, printBounds.Top + yCoord + 8, printBounds.Width - _labelBackgroundWidth - 16, _imageCaptureTimeValueLabel.Font.Height));
            }
            yCoord += 30;

            if (!simulate)
            {
                e.Graphics.FillRectangle(Brushes.DarkGray, printBounds.Left, printBounds.Top + yCoord, _labelBackgroundWidth, 30);
                e.Graphics.DrawRectangle(Pens.Black, printBounds.Left, printBounds.Top + yCoord, _labelBackgroundWidth, 30);
                e.Graphics.DrawString(_reportPrintTimeLabel.Text, _reportPrintTimeLabel.Font, Brushes.Black, new Rectangle(printBounds.Left + 5, printBounds.Top + yCoord + 8, _labelBackgroundWidth - 16, _reportPrintTimeLabel.Font.Height));

                e.Graphics.DrawRectangle(Pens.Black, printBounds.Left + _labelBackgroundWidth, printBounds.Top + yCoord, printBounds.Width - _labelBackgroundWidth, 30);
                e.Graphics.DrawString(_reportPrintTimeValueLabel.Text, _reportPrintTimeValueLabel.Font, Brushes.Black, new Rectangle(printBounds.Left + _labelBackgroundWidth + 5, printBounds.Top + yCoord + 8, printBounds.Width - _labelBackgroundWidth - 16, _reportPrintTimeValueLabel.Font.Height));
            }
            yCoord += 30;

            if (!simulate)
            {
                e.Graphics.FillRectangle(Brushes.DarkGray, printBounds.Left, printBounds.Top + yCoord, _labelBackgroundWidth, 30);
                e.Graphics.DrawRectangle(Pens.Black, printBounds.Left, printBounds.Top + yCoord, _labelBackgroundWidth, 30);
                e.Graphics.DrawString(_userLabel.Text, _userLabel.Font, Brushes.Black, new Rectangle(printBounds.Left + 5, printBounds.Top + yCoord + 8, _labelBackgroundWidth - 16, _userLabel.Font.Height));

                e.Graphics.DrawRectangle(Pens.Black, printBounds.Left + _labelBackgroundWidth, printBounds.Top + yCoord, printBounds.Width - _labelBackgroundWidth, 30);
                e.Graphics.DrawString(_userValueLabel.Text, _userValueLabel.Font, Brushes.Black, new Rectangle(printBounds.Left + _labelBackgroundWidth + 5, printBounds.Top + yCoord + 8, printBounds.Width - _labelBackgroundWidth - 16, _userValueLabel.Font.Height));
            }
            yCoord += 30;

            if (!simulate)
            {
                // The note row stretches to 40 units above the bottom, the band kept for the
                // footer.
                e.Graphics.FillRectangle(Brushes.DarkGray, printBounds.Left, printBounds.Top + yCoord, _labelBackgroundWidth, printBounds.Height-yCoord-40);
                e.Graphics.DrawRectangle(Pens.Black, printBounds.Left, printBounds.Top + yCoord, _labelBackgroundWidth, printBounds.Height - yCoord - 40);
                e.Graphics.DrawString(_userNoteLabel.Text, _userNoteLabel.Font, Brushes.Black, new Rectangle(printBounds.Left + 5, printBounds.Top + yCoord + 8, _labelBackgroundWidth - 16, _userNoteLabel.Font.Height));

                e.Graphics.DrawRectangle(Pens.Black, printBounds.Left + _labelBackgroundWidth, printBounds.Top + yCoord, printBounds.Width - _labelBackgroundWidth, printBounds.Height - yCoord - 40);
            }

            // User note print
            RichTextBoxEx printTextBox = new RichTextBoxEx();
            // A fresh text box receives only the note's plain Text and prints it from character 0;
            // the returned index marks where the next page must continue.
            printTextBox.Text = _userNoteTextBox.Text;
            _lastPrintetUsersNoteCharIndex = printTextBox.FormatRange(simulate, e, 
                0, printTextBox.Text.Length, 
                new Rectangle(printBounds.Left + _labelBackgroundWidth + 8, 
                              printBounds.Top + yCoord + 8, 
                              printBounds.Width - _labelBackgroundWidth - 16, 
                              printBounds.Height - yCoord - 40 - 10));
            // History always starts from its beginning after a first page, so the simulated and
            // real passes step through it the same way.
            _lastPrintetHistoryCharIndex = 0;

            // Footer line
            yCoord = printBounds.Height - 40 + 8;
            // The footer sits 32 above the bottom: a 3-unit rule, then 10 lower the centred footer
            // text and the right-aligned page info.
            if (!simulate)
                e.Graphics.FillRectangle(Brushes.Black, printBounds.Left, printBounds.Top + yCoord, printBounds.Width, 3);

            yCoord += 10;

            // Footer label
            if (!simulate)
            {
                int mLeft = printBounds.Left + (int)(printBounds.Width / 2 - e.Graphics.MeasureString(_footerLabel.Text, _footerLabel.Font).Width / 2.0);
                e.Graphics.DrawString(_footerLabel.Text, _footerLabel.Font, Brushes.Black, mLeft, printBounds.Top + yCoord);

                // Page info is filled from the one-based current page and the counted total, e.g.
                // 2 and 3 on the second of three pages.
                string pageNumberText = string.Format(VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings.StringResources.PrintPageInfo, _currentPage + 1, _numberOfPages);
                mLeft = printBounds.Left + printBounds.Width - (int)(e.Graphics.MeasureString(pageNumberText, _footerLabel.Font).Width);
                e.Graphics.DrawString(pageNumberText, _footerLabel.Font, Brushes.Black, mLeft, printBounds.Top + yCoord);
            }
            yCoord += 30;


            // More pages follow if the note did not fit, the history has any text, or any
            // reference image exists, because later pages print every reference image from
            // _lastPrintedImage on.
            e.HasMorePages = (_lastPrintetUsersNoteCharIndex < _userNoteTextBox.Text.Length ||
                richTextBoxExHistory.Text.Length != 0 ||
                _referenceImages != null && _referenceImages.Count > 0);
        }






        /// <summary>
        /// Draws one continuation page with the first page's headline, rule and footer, filling the
        /// body from the first unfinished section in order: the rest of the note, then the history,
        /// then related camera images. Each branch advances its resume index and sets HasMorePages
        /// from what remains.
        /// </summary>
        protected void PrintAdditionalPage(PrintPageEventArgs e, Rectangle printBounds, bool simulate)
        {
            int yCoord = 0;
            if (!simulate)
                e.Graphics.DrawString(_headlineTextBox.Text, _headlineTextBox.Font, Brushes.Black, new RectangleF(printBounds.Left, printBounds.Top + yCoord, printBounds.Width, _headlineTextBox.Font.Height));
            yCoord += 30;

            if (!simulate)
                e.Graphics.FillRectangle(Brushes.Black, printBounds.Left, printBounds.Top + yCoord, printBounds.Width, 3);
            yCoord += 10;

            // The note continues from where the previous page stopped, in a box that fills the
            // whole body height.
            if (_lastPrintetUsersNoteCharIndex < _userNoteTextBox.Text.Length)
            {
                if (!simulate)
                {
                    e.Graphics.FillRectangle(Brushes.DarkGray, printBounds.Left, printBounds.Top + yCoord, _labelBackgroundWidth, printBounds.Height - yCoord - 40);
                    e.Graphics.DrawRectangle(Pens.Black, printBounds.Left, printBounds.Top + yCoord, _labelBackgroundWidth, printBounds.Height - yCoord - 40);
                    e.Graphics.DrawString(_userNoteLabel.Text, _userNoteLabel.Font, Brushes.Black, new Rectangle(printBounds.Left + 5, printBounds.Top + yCoord + 8, _labelBackgroundWidth - 16, _userNoteLabel.Font.Height));

                    e.Graphics.DrawRectangle(Pens.Black, printBounds.Left + _labelBackgroundWidth, printBounds.Top + yCoord, printBounds.Width - _labelBackgroundWidth, printBounds.Height - yCoord - 40);
                }

                // User note print
                RichTextBoxEx printTextBox = new RichTextBoxEx();
                printTextBox.Text = _userNoteTextBox.Text;
                _lastPrintetUsersNoteCharIndex = 
                    printTextBox.FormatRange(simulate, 
                    e, 
                    _lastPrintetUsersNoteCharIndex, 
                    printTextBox.Text.Length, 
                    new Rectangle(printBounds.Left + _labelBackgroundWidth + 8, 
                                  printBounds.Top + yCoord + 8, 
                                  printBounds.Width - _labelBackgroundWidth - 16, 
                                  printBounds.Height - yCoord - 40 - 10));

                // Stays true while history or reference images remain, so they get their own pages
                // after the note.
                e.HasMorePages = (_lastPrintetUsersNoteCharIndex < _userNoteTextBox.Text.Length || 
                                  richTextBoxExHistory.Text.Length != 0 || 
                                  _referenceImages!=null && _referenceImages.Count > 0);
            }
            else if (_lastPrintetHistoryCharIndex < richTextBoxExHistory.Text.Length)
            {
                if (!simulate)
                {
                    e.Graphics.FillRectangle(Brushes.DarkGray, printBounds.Left, printBounds.Top + yCoord, _labelBackgroundWidth, printBounds.Height - yCoord - 40);
                    e.Graphics.DrawRectangle(Pens.Black, printBounds.Left, printBounds.Top + yCoord, _labelBackgroundWidth, printBounds.Height - yCoord - 40);
                    e.Graphics.DrawString(labelHistory.Text, labelHistory.Font, Brushes.Black, new Rectangle(printBounds.Left + 5, printBounds.Top + yCoord + 8, _labelBackgroundWidth - 16, labelHistory.Font.Height));

                    e.Graphics.DrawRectangle(Pens.Black, printBounds.Left + _labelBackgroundWidth, printBounds.Top + yCoord, printBounds.Width - _labelBackgroundWidth, printBounds.Height - yCoord - 40);
                }

                // History prints from _lastPrintetHistoryCharIndex, which PrintFirstPage set to 0.
                RichTextBoxEx printTextBox = new RichTextBoxEx();
                printTextBox.Text = richTextBoxExHistory.Text;
                _lastPrintetHistoryCharIndex = printTextBox.FormatRange(simulate, e, _lastPrintetHistoryCharIndex, printTextBox.Text.Length, new Rectangle(printBounds.Left + _labelBackgroundWidth + 8, printBounds.Top + yCoord + 8, printBounds.Width - _labelBackgroundWidth - 16, printBounds.Height - yCoord - 40 - 10));

                // Once the history is done, remaining reference images keep the job going.
                e.HasMorePages = (_lastPrintetHistoryCharIndex < richTextBoxExHistory.Text.Length || _referenceImages != null && _referenceImages.Count > 0);
            }

            else if (_referenceImages.Count > _lastPrintedImage)
            {
                //Header for related cameras
                if (!simulate)
                {
                    // The related-camera header band takes 32 units, plus a 10-unit gap before the
                    // first image.
                    e.Graphics.FillRectangle(Brushes.DarkGray, printBounds.Left, printBounds.Top + yCoord, printBounds.Width, 32);
                    e.Graphics.DrawRectangle(Pens.Black, printBounds.Left, printBounds.Top + yCoord, printBounds.Width, 32);
                    e.Graphics.DrawString(VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings.StringResources.PrintRelatedCameras,
                                          labelHistory.Font,
                                          Brushes.Black,
                                          new Rectangle(printBounds.Left + 5, printBounds.Top + yCoord + 8, _labelBackgroundWidth - 16, labelHistory.Font.Height));
                }
                yCoord += 32 + 10;

                //Images
                while (yCoord + 240 + _relatedCameraFont.Height + 18 <= printBounds.Height && _referenceImages.Count > _lastPrintedImage)
                {
                    // Each image needs 240 for the picture plus the caption font height and 18;
                    // images are placed while the next one fits within the height. E.g. starting
                    // at 82 with a font height of 13 (271 per image) and a height of 1000, three
                    // fit (ending at 353, 624, 895) and the fourth moves on. The 320-wide picture
                    // is centred: width 800 gives offset 240.
                    int mLeft = (printBounds.Width - 320) / 2;
                    // No image is decoded while simulating; a failed decode skips the picture but
                    // still reserves its space and caption.
                    Image referenceImage = simulate ? null : ConvertImage(_referenceImages[_lastPrintedImage].Image);
                    if (referenceImage != null)
                    {
                        e.Graphics.DrawImage(
                            referenceImage,
                            printBounds.Left + mLeft,
                            printBounds.Top + yCoord,
                            320,
                            240);
                    }
                    yCoord += 240;

                    string cameraName = _referenceImages[_lastPrintedImage].CameraName;
                    // Measured even when simulating; the width centres the caption under the
                    // picture.
                    SizeF textSize = e.Graphics.MeasureString(cameraName, _relatedCameraFont);

                    if (!simulate)
                    {
                        e.Graphics.DrawString(cameraName,
                                              _relatedCameraFont,
                                              Brushes.Black,
                                              new Rectangle(printBounds.Left + (int)((printBounds.Width - textSize.Width) / 2),
                                                            printBounds.Top + yCoord + 5,
                                                            (int)textSize.Width + 10,
                                                            (int)textSize.Height));
                    }

                    yCoord += _relatedCameraFont.Height + 18;
                    _lastPrintedImage++;
                }

                // Continues only while images remain; a page that filled up is followed by a page
                // that starts with another header.
                e.HasMorePages = (_referenceImages.Count > _lastPrintedImage);
            }
            else
            {
                // Every section is finished, so this page ends the job.
                e.HasMorePages = false;
            }

            // Footer
            yCoord = printBounds.Height - 40 + 8;
            // Same footer layout as the first page, with page numbers from _currentPage and
            // _numberOfPages.
            if (!simulate)
                e.Graphics.FillRectangle(Brushes.Black, printBounds.Left, printBounds.Top + yCoord, printBounds.Width, 3);

            yCoord += 10;
            
            if (!simulate)
            {
                int mLeft = printBounds.Left + (int)(printBounds.Width / 2 - e.Graphics.MeasureString(_footerLabel.Text, _footerLabel.Font).Width / 2.0);
                e.Graphics.DrawString(_footerLabel.Text, _footerLabel.Font, Brushes.Black, mLeft, printBounds.Top + yCoord);

                string pageNumberText = string.Format(VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings.StringResources.PrintPageInfo, _currentPage + 1, _numberOfPages);
                mLeft = printBounds.Left + printBounds.Width - (int)(e.Graphics.MeasureString(pageNumberText, _footerLabel.Font).Width);
                e.Graphics.DrawString(pageNumberText, _footerLabel.Font, Brushes.Black, mLeft, printBounds.Top + yCoord);
            }
            yCoord += 30;

        
        }

        private void onHelp(object sender, HelpEventArgs hlpevent)
        {
            // Marks the help request handled so it does not pass on to parent controls.
            hlpevent.Handled = true;
        }

        private void _displayNames_OnCheckedChanged(object sender, EventArgs e)
        {
            // Reruns the history hook so an override can rebuild the history for the new checkbox
            // state.
            UpdateHistory();
        }
  }
}
