using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace VideoOS.RemoteClient.Plugin.Transact.Base
{
    public class PrintForm : Form
    {
        private Container components = null;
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
        private System.Drawing.Printing.PrintDocument _printDocument;
        private PrintPreviewDialog _printPreviewDialog;
        private Button _previewButton;
        private Label _surveillanceReportLabel;
        private Label _imageCaptureTimeLabel;
        private Label _userLabel;
        private Label _sourceCaptureTimeValueLabel;
        private Label _userValueLabel;
        private Label _userNoteLabel;
        private Label _reportPrintTimeLabel;
        private Label _sourceNameValueLabel;
        private Label _reportPrintTimeValueLabel;
        private VideoOS.Central.ClientControl.Controls.General.RichTextBoxEx _userNoteTextBox;
        private PrintDialog _printDialog;
        private Button _pageSetupButton;
        private PageSetupDialog _pageSetupDialog;

        protected System.Resources.ResourceManager _stringResourceManager;
        protected Image _image;
        protected string _companyName = "";
        protected string _productName = "";
        protected string _userName = "";
        protected string _sourceName = "";
        protected System.DateTime _captureDateTime = DateTime.Now;
        protected int _numberOfPages;
        protected int _currentPage;
        protected int _lastPrintetUsersNoteCharIndex;
        private Button _printButton;
        private PictureBox _imagePictureBox;
        private Label _footerLabel;

        public PrintForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
            string assemblyName = assembly.GetName().Name;
            _stringResourceManager = new System.Resources.ResourceManager(assemblyName + ".resources.Strings", assembly);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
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
            this._sourceNameValueLabel = new System.Windows.Forms.Label();
            this.panel6 = new System.Windows.Forms.Panel();
            this._imageCaptureTimeLabel = new System.Windows.Forms.Label();
            this.panel7 = new System.Windows.Forms.Panel();
            this._reportPrintTimeLabel = new System.Windows.Forms.Label();
            this.panel8 = new System.Windows.Forms.Panel();
            this._userLabel = new System.Windows.Forms.Label();
            this.panel9 = new System.Windows.Forms.Panel();
            this._sourceCaptureTimeValueLabel = new System.Windows.Forms.Label();
            this.panel10 = new System.Windows.Forms.Panel();
            this._reportPrintTimeValueLabel = new System.Windows.Forms.Label();
            this.panel11 = new System.Windows.Forms.Panel();
            this._userValueLabel = new System.Windows.Forms.Label();
            this.panel12 = new System.Windows.Forms.Panel();
            this._userNoteLabel = new System.Windows.Forms.Label();
            this.panel13 = new System.Windows.Forms.Panel();
            this._userNoteTextBox = new VideoOS.Central.ClientControl.Controls.General.RichTextBoxEx();
            this.panel14 = new System.Windows.Forms.Panel();
            this._footerLabel = new System.Windows.Forms.Label();
            this._printDocument = new System.Drawing.Printing.PrintDocument();
            this._printPreviewDialog = new System.Windows.Forms.PrintPreviewDialog();
            this._previewButton = new System.Windows.Forms.Button();
            this._printDialog = new System.Windows.Forms.PrintDialog();
            this._pageSetupButton = new System.Windows.Forms.Button();
            this._pageSetupDialog = new System.Windows.Forms.PageSetupDialog();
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
            this.panel13.SuspendLayout();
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
            this._closeButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this._closeButton, "_closeButton");
            this._closeButton.Name = "_closeButton";
            this._closeButton.Click += new System.EventHandler(this._closeButton_Click);
            // 
            // _headlineTextBox
            // 
            this._headlineTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this._headlineTextBox, "_headlineTextBox");
            this._headlineTextBox.Name = "_headlineTextBox";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.DarkGray;
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Controls.Add(this._surveillanceReportLabel);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // _surveillanceReportLabel
            // 
            this._surveillanceReportLabel.BackColor = System.Drawing.Color.DarkGray;
            resources.ApplyResources(this._surveillanceReportLabel, "_surveillanceReportLabel");
            this._surveillanceReportLabel.Name = "_surveillanceReportLabel";
            // 
            // panel3
            // 
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel3.Controls.Add(this._imagePictureBox);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // _imagePictureBox
            // 
            this._imagePictureBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._imagePictureBox.ErrorImage = null;
            resources.ApplyResources(this._imagePictureBox, "_imagePictureBox");
            this._imagePictureBox.InitialImage = null;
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
            this.panel5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel5.Controls.Add(this._sourceNameValueLabel);
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.Name = "panel5";
            // 
            // _sourceNameValueLabel
            // 
            this._sourceNameValueLabel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._sourceNameValueLabel, "_sourceNameValueLabel");
            this._sourceNameValueLabel.Name = "_sourceNameValueLabel";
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
            this.panel9.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel9.Controls.Add(this._sourceCaptureTimeValueLabel);
            resources.ApplyResources(this.panel9, "panel9");
            this.panel9.Name = "panel9";
            // 
            // _sourceCaptureTimeValueLabel
            // 
            this._sourceCaptureTimeValueLabel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._sourceCaptureTimeValueLabel, "_sourceCaptureTimeValueLabel");
            this._sourceCaptureTimeValueLabel.Name = "_sourceCaptureTimeValueLabel";
            // 
            // panel10
            // 
            this.panel10.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel10.Controls.Add(this._reportPrintTimeValueLabel);
            resources.ApplyResources(this.panel10, "panel10");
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
            this.panel11.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel11.Controls.Add(this._userValueLabel);
            resources.ApplyResources(this.panel11, "panel11");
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
            this.panel12.BackColor = System.Drawing.Color.DarkGray;
            this.panel12.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel12.Controls.Add(this._userNoteLabel);
            resources.ApplyResources(this.panel12, "panel12");
            this.panel12.Name = "panel12";
            // 
            // _userNoteLabel
            // 
            this._userNoteLabel.BackColor = System.Drawing.Color.DarkGray;
            resources.ApplyResources(this._userNoteLabel, "_userNoteLabel");
            this._userNoteLabel.Name = "_userNoteLabel";
            // 
            // panel13
            // 
            this.panel13.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel13.Controls.Add(this._userNoteTextBox);
            resources.ApplyResources(this.panel13, "panel13");
            this.panel13.Name = "panel13";
            // 
            // _userNoteTextBox
            // 
            resources.ApplyResources(this._userNoteTextBox, "_userNoteTextBox");
            this._userNoteTextBox.Name = "_userNoteTextBox";
            // 
            // panel14
            // 
            this.panel14.BackColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.panel14, "panel14");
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
            // PrintForm
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.WhiteSmoke;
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
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PrintForm";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.PrintForm_Load);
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
            this.panel13.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region Properties

        public string FooterText
        {
            set { _footerLabel.Text = value; }
            get { return _footerLabel.Text; }
        }

        public string CompanyNameText
        {
            set { _companyName = value; }
            get { return _companyName; }
        }

        public string ProductNameText
        {
            set { _productName = value; }
            get { return _productName; }
        }

        public DateTime CaptureDateTime
        {
            set { _captureDateTime = value; }
        }

        public Image Image
        {
            set { _image = value; }
        }

        public string SourceName
        {
            set { _sourceName = value; }
        }

        public string UserName
        {
            set { _userName = value; }
        }

        #endregion Properties

        #region Event Methods

        private void _closeButton_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        private void _printButton_Click(object sender, System.EventArgs e)
        {
            if (System.Drawing.Printing.PrinterSettings.InstalledPrinters.Count == 0)
            {
                System.Windows.Forms.MessageBox.Show(_stringResourceManager.GetString("NoInstalledPrintersErrorMessageBoxText"), _stringResourceManager.GetString("PrintErrorMessageBoxTitle"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            }
            else
            {
                _printDocument.DocumentName = _headlineTextBox.Text;

                if (_printDialog.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        _printDocument.Print();
                    }
                    catch (Exception)
                    {
                        System.Windows.Forms.MessageBox.Show(_stringResourceManager.GetString("PrintErrorMessageBoxText"), _stringResourceManager.GetString("PrintErrorMessageBoxTitle"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    }
                }
            }
        }

        private void _previewButton_Click(object sender, System.EventArgs e)
        {
            if (System.Drawing.Printing.PrinterSettings.InstalledPrinters.Count == 0)
            {
                System.Windows.Forms.MessageBox.Show(_stringResourceManager.GetString("NoInstalledPrintersErrorMessageBoxText"), _stringResourceManager.GetString("PrintErrorMessageBoxTitle"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            }
            else
            {
                _printDocument.DocumentName = _headlineTextBox.Text;

                _printPreviewDialog.Width = 1000;
                _printPreviewDialog.Height = 800;
                _printPreviewDialog.ShowDialog();
            }
        }

        private void _pageSetupButton_Click(object sender, System.EventArgs e)
        {
            if (System.Drawing.Printing.PrinterSettings.InstalledPrinters.Count == 0)
            {
                System.Windows.Forms.MessageBox.Show(_stringResourceManager.GetString("NoInstalledPrintersErrorMessageBoxText"), _stringResourceManager.GetString("PrintErrorMessageBoxTitle"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            }
            else
            {
                if (System.Globalization.RegionInfo.CurrentRegion.IsMetric)
                {
                    _pageSetupDialog.PageSettings.Margins.Top = (int)(_pageSetupDialog.PageSettings.Margins.Top * 2.54);
                    _pageSetupDialog.PageSettings.Margins.Bottom = (int)(_pageSetupDialog.PageSettings.Margins.Bottom * 2.54);
                    _pageSetupDialog.PageSettings.Margins.Left = (int)(_pageSetupDialog.PageSettings.Margins.Left * 2.54);
                    _pageSetupDialog.PageSettings.Margins.Right = (int)(_pageSetupDialog.PageSettings.Margins.Right * 2.54);
                }

                DialogResult result = _pageSetupDialog.ShowDialog();

                if (result != DialogResult.OK && System.Globalization.RegionInfo.CurrentRegion.IsMetric)
                {
                    _pageSetupDialog.PageSettings.Margins.Top = (int)(_pageSetupDialog.PageSettings.Margins.Top / 2.54);
                    _pageSetupDialog.PageSettings.Margins.Bottom = (int)(_pageSetupDialog.PageSettings.Margins.Bottom / 2.54);
                    _pageSetupDialog.PageSettings.Margins.Left = (int)(_pageSetupDialog.PageSettings.Margins.Left / 2.54);
                    _pageSetupDialog.PageSettings.Margins.Right = (int)(_pageSetupDialog.PageSettings.Margins.Right / 2.54);
                }
            }
        }

        // Refer to .NET's MSDN documentation for details on PrintPage event
        private void _printDocument_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            VideoOS.Central.ClientControl.Dialogs.Print.PrinterBounds printerBounds = new VideoOS.Central.ClientControl.Dialogs.Print.PrinterBounds(e);
            Rectangle printBounds = printerBounds.Bounds;

            if (printBounds.Width < 500 || printBounds.Height < 851)
            {
                System.Windows.Forms.MessageBox.Show(_stringResourceManager.GetString("UnableToPrintText"), _stringResourceManager.GetString("UnableToPrintHeadline"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                e.Cancel = true;
                return;
            }

            if (_numberOfPages == 0)
            {
                // Calculate number of pages
                PrintFirstPage(e, printBounds, true);
                _numberOfPages = 1;
                while (e.HasMorePages)
                {
                    PrintAdditionalPage(e, printBounds, true);
                    _numberOfPages++;
                }
                _currentPage = 0;
            }

            if (_currentPage == 0)
            {
                PrintFirstPage(e, printBounds, false);
            }
            else
            {
                PrintAdditionalPage(e, printBounds, false);
            }

            _currentPage++;

            if (!e.HasMorePages)
            {
                _numberOfPages = 0;
                _currentPage = 0;
            }
        }

        private void PrintForm_Load(object sender, EventArgs e)
        {
            this.Text = String.Format(_stringResourceManager.GetString("PrintFormTitle"), (_companyName + " " + _productName));

            _headlineTextBox.Text = String.Format(_stringResourceManager.GetString("DefaultPrintHeadline"), _productName);
            _sourceNameValueLabel.Text = _sourceName;
            _sourceCaptureTimeValueLabel.Text = _captureDateTime.ToLongDateString() + " " + _captureDateTime.ToLongTimeString();
            _reportPrintTimeValueLabel.Text = DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToLongTimeString();
            _userValueLabel.Text = _userName;
            _imagePictureBox.Image = _image;

            _userNoteTextBox.Select();
        }

        #endregion Event Methods

        #region Protected Methods

        protected void PrintFirstPage(System.Drawing.Printing.PrintPageEventArgs e, Rectangle printBounds, bool simulate)
        {
            int y = 0;

            StringFormat centeredStringFormat = new StringFormat();
            centeredStringFormat.LineAlignment = StringAlignment.Center;

            if (!simulate)
            {
                // Print headline
                e.Graphics.DrawString(_headlineTextBox.Text, _headlineTextBox.Font, Brushes.Black, new RectangleF(printBounds.Left, printBounds.Top + y, printBounds.Width, _headlineTextBox.Font.Height));
            }
            y += 30;

            // Print black line
            if (!simulate)
            {
                e.Graphics.FillRectangle(Brushes.Black, printBounds.Left, printBounds.Top + y, printBounds.Width, 3);
            }
            y += 10;

            // Print Surveillance Report label
            if (!simulate)
            {
                e.Graphics.FillRectangle(Brushes.DarkGray, printBounds.Left, printBounds.Top + y, printBounds.Width, 30);
                e.Graphics.DrawRectangle(Pens.Black, printBounds.Left, printBounds.Top + y, printBounds.Width, 30);
                e.Graphics.DrawString(_surveillanceReportLabel.Text, _surveillanceReportLabel.Font, Brushes.Black, new RectangleF(printBounds.Left + 5, printBounds.Top + y, printBounds.Width - 10, _surveillanceReportLabel.Font.Height*2), centeredStringFormat);
            }
            y += 30;

            // Print image
            if (!simulate)
            {
                e.Graphics.DrawRectangle(Pens.Black, printBounds.Left, printBounds.Top + y, printBounds.Width, 620);
                e.Graphics.DrawImage(_image, new Rectangle(printBounds.Left + (printBounds.Width / 2) - 200, printBounds.Top + y + 10, 400, 600));
                e.Graphics.DrawRectangle(Pens.Black, printBounds.Left + (printBounds.Width / 2) - 200, printBounds.Top + y + 10, 400, 600);
            }
            y += 620;

            // Print camera name row
            if (!simulate)
            {
                // Left - camera name
                e.Graphics.FillRectangle(Brushes.DarkGray, printBounds.Left, printBounds.Top + y, 200, 30);
                e.Graphics.DrawRectangle(Pens.Black, printBounds.Left, printBounds.Top + y, 200, 30);
                e.Graphics.DrawString(_cameraNameLabel.Text, _cameraNameLabel.Font, Brushes.Black, new Rectangle(printBounds.Left + 5, printBounds.Top + y, 184, _cameraNameLabel.Font.Height*2), centeredStringFormat);

                // Right - camera name
                e.Graphics.DrawRectangle(Pens.Black, printBounds.Left + 200, printBounds.Top + y, printBounds.Width - 200, 30);
                e.Graphics.DrawString(_sourceNameValueLabel.Text, _sourceNameValueLabel.Font, Brushes.Black, new RectangleF(printBounds.Left + 200 + 5, printBounds.Top + y, printBounds.Width - 200 - 16, _sourceNameValueLabel.Font.Height*2), centeredStringFormat);
            }
            y += 30;

            // Print camera capture row
            if (!simulate)
            {
                // Left - capture time
                e.Graphics.FillRectangle(Brushes.DarkGray, printBounds.Left, printBounds.Top + y, 200, 30);
                e.Graphics.DrawRectangle(Pens.Black, printBounds.Left, printBounds.Top + y, 200, 30);
                e.Graphics.DrawString(_imageCaptureTimeLabel.Text, _imageCaptureTimeLabel.Font, Brushes.Black, new Rectangle(printBounds.Left + 5, printBounds.Top + y, 184, _imageCaptureTimeLabel.Font.Height*2), centeredStringFormat);

                // Right - camera capture time
                e.Graphics.DrawRectangle(Pens.Black, printBounds.Left + 200, printBounds.Top + y, printBounds.Width - 200, 30);
                e.Graphics.DrawString(_sourceCaptureTimeValueLabel.Text, _sourceCaptureTimeValueLabel.Font, Brushes.Black, new Rectangle(printBounds.Left + 200 + 5, printBounds.Top + y, printBounds.Width - 200 - 16, _sourceCaptureTimeValueLabel.Font.Height*2), centeredStringFormat);
            }
            y += 30;

            // Print report print time row
            if (!simulate)
            {
                // Left - report print time
                e.Graphics.FillRectangle(Brushes.DarkGray, printBounds.Left, printBounds.Top + y, 200, 30);
                e.Graphics.DrawRectangle(Pens.Black, printBounds.Left, printBounds.Top + y, 200, 30);
                e.Graphics.DrawString(_reportPrintTimeLabel.Text, _reportPrintTimeLabel.Font, Brushes.Black, new Rectangle(printBounds.Left + 5, printBounds.Top + y, 184, _imageCaptureTimeLabel.Font.Height*2), centeredStringFormat);

                // Right - report print time
                e.Graphics.DrawRectangle(Pens.Black, printBounds.Left + 200, printBounds.Top + y, printBounds.Width - 200, 30);
                e.Graphics.DrawString(_reportPrintTimeValueLabel.Text, _reportPrintTimeValueLabel.Font, Brushes.Black, new Rectangle(printBounds.Left + 200 + 5, printBounds.Top + y, printBounds.Width - 200 - 16, _reportPrintTimeValueLabel.Font.Height*2), centeredStringFormat);
            }
            y += 30;

            // Print user row
            if (!simulate)
            {
                // Left - user (name)
                e.Graphics.FillRectangle(Brushes.DarkGray, printBounds.Left, printBounds.Top + y, 200, 30);
                e.Graphics.DrawRectangle(Pens.Black, printBounds.Left, printBounds.Top + y, 200, 30);
                e.Graphics.DrawString(_userLabel.Text, _userLabel.Font, Brushes.Black, new Rectangle(printBounds.Left + 5, printBounds.Top + y, 184, _userLabel.Font.Height*2), centeredStringFormat);

                // Right - user (name)
                e.Graphics.DrawRectangle(Pens.Black, printBounds.Left + 200, printBounds.Top + y, printBounds.Width - 200, 30);
                e.Graphics.DrawString(_userValueLabel.Text, _userValueLabel.Font, Brushes.Black, new Rectangle(printBounds.Left + 200 + 5, printBounds.Top + y, printBounds.Width - 200 - 16, _userValueLabel.Font.Height*2), centeredStringFormat);
            }
            y += 30;

            // Print user note row
            if (!simulate)
            {
                // Left - user note
                e.Graphics.FillRectangle(Brushes.DarkGray, printBounds.Left, printBounds.Top + y, 200, printBounds.Height - y - 40);
                e.Graphics.DrawRectangle(Pens.Black, printBounds.Left, printBounds.Top + y, 200, printBounds.Height - y - 40);
                e.Graphics.DrawString(_userNoteLabel.Text, _userNoteLabel.Font, Brushes.Black, new Rectangle(printBounds.Left + 5, printBounds.Top + y, 184, _userNoteLabel.Font.Height*2), centeredStringFormat);

                // Right - user note
                e.Graphics.DrawRectangle(Pens.Black, printBounds.Left + 200, printBounds.Top + y, printBounds.Width - 200, printBounds.Height - y - 40);
            }
            _lastPrintetUsersNoteCharIndex = _userNoteTextBox.FormatRange(simulate, e, 0, _userNoteTextBox.Text.Length, new Rectangle(printBounds.Left + 200 + 8, printBounds.Top + y + 8, printBounds.Width - 200 - 16, printBounds.Height - y - 40 - 10));

            // Check to see if more pages are to be printed
            if (_lastPrintetUsersNoteCharIndex < _userNoteTextBox.Text.Length)
            {
                e.HasMorePages = true;
            }
            else
            {
                e.HasMorePages = false;
            }

            y = printBounds.Height - 40 + 8;

            // Print black line
            if (!simulate)
            {
                e.Graphics.FillRectangle(Brushes.Black, printBounds.Left, printBounds.Top + y, printBounds.Width, 3);
            }
            y += 10;

            // Print footer
            if (!simulate)
            {
                // Center - footer
                int xPos = printBounds.Left + (int)(printBounds.Width / 2 - e.Graphics.MeasureString(_footerLabel.Text, _footerLabel.Font).Width / 2);
                e.Graphics.DrawString(_footerLabel.Text, _footerLabel.Font, Brushes.Black, xPos, printBounds.Top + y);

                // Right - page number
                string pageNumberText = String.Format(_stringResourceManager.GetString("PageNumber"), _currentPage + 1, _numberOfPages);
                xPos = printBounds.Left + printBounds.Width - (int)e.Graphics.MeasureString(pageNumberText, _footerLabel.Font).Width;
                e.Graphics.DrawString(pageNumberText, _footerLabel.Font, Brushes.Black, xPos, printBounds.Top + y);
            }
            y += 30;
        }

        protected void PrintAdditionalPage(System.Drawing.Printing.PrintPageEventArgs e, Rectangle printBounds, bool simulate)
        {
            int y = 0;

            StringFormat centeredStringFormat = new StringFormat();
            centeredStringFormat.LineAlignment = StringAlignment.Center;

            // Print black line
            if (!simulate)
            {
                e.Graphics.FillRectangle(Brushes.Black, printBounds.Left, printBounds.Top + y, printBounds.Width, 3);
            }
            y += 10;

            // Print user note row
            if (!simulate)
            {
                // Left - user note
                e.Graphics.FillRectangle(Brushes.DarkGray, printBounds.Left, printBounds.Top + y, 200, printBounds.Height - y - 40);
                e.Graphics.DrawRectangle(Pens.Black, printBounds.Left, printBounds.Top + y, 200, printBounds.Height - y - 40);
                e.Graphics.DrawString(_userNoteLabel.Text, _userNoteLabel.Font, Brushes.Black, new Rectangle(printBounds.Left + 5, printBounds.Top + y, 184, _userNoteLabel.Font.Height*2), centeredStringFormat);

                // Right - user note
                e.Graphics.DrawRectangle(Pens.Black, printBounds.Left + 200, printBounds.Top + y, printBounds.Width - 200, printBounds.Height - y - 40);
            }
            _lastPrintetUsersNoteCharIndex = _userNoteTextBox.FormatRange(simulate, e, _lastPrintetUsersNoteCharIndex, _userNoteTextBox.Text.Length, new Rectangle(printBounds.Left + 200 + 8, printBounds.Top + y + 8, printBounds.Width - 200 - 16, printBounds.Height - y - 40 - 10));

            // Check to see if more pages are to be printed
            if (_lastPrintetUsersNoteCharIndex < _userNoteTextBox.Text.Length)
            {
                e.HasMorePages = true;
            }
            else
            {
                e.HasMorePages = false;
            }

            y = printBounds.Height - 40 + 8;

            // Print black line
            if (!simulate)
            {
                e.Graphics.FillRectangle(Brushes.Black, printBounds.Left, printBounds.Top + y, printBounds.Width, 3);
            }
            y += 10;

            // Print footer
            if (!simulate)
            {
                // Center - footer
                int xPos = printBounds.Left + (int)(printBounds.Width / 2 - e.Graphics.MeasureString(_footerLabel.Text, _footerLabel.Font).Width / 2);
                e.Graphics.DrawString(_footerLabel.Text, _footerLabel.Font, Brushes.Black, xPos, printBounds.Top + y);

                // Right - page number
                string pageNumberText = String.Format(_stringResourceManager.GetString("PageNumber"), _currentPage + 1, _numberOfPages);
                xPos = printBounds.Left + printBounds.Width - (int)e.Graphics.MeasureString(pageNumberText, _footerLabel.Font).Width;
                e.Graphics.DrawString(pageNumberText, _footerLabel.Font, Brushes.Black, xPos, printBounds.Top + y);
            }
            y += 30;
        }

        #endregion Protected Methods
    }
}
