using System;
using System.ComponentModel;
using System.Windows.Forms;
using VideoOS.Mobile.TrayController.Resources;

namespace VideoOS.Mobile.TrayController
{
    /// <summary>
    /// Form that prompts user for port numbers.
    /// </summary>
    public class ShowChangePortForm : Form
    {
        /// <summary>
        /// Current port number.
        /// </summary>
        private int _currentPort;

        /// <summary>
        /// Current secured port number.
        /// </summary>
        private int _currentSecuredPort;

        /// <summary>
        /// Gets the port number supplied in the constructor.
        /// </summary>
        /// <value>The current port.</value>
        public int CurrentPort
        {
            get { return _currentPort; }
        }

        /// <summary>
        /// Gets the secured port number supplied in the constructor.
        /// </summary>
        /// <value>The current secured port.</value>
        public int CurrentSecuredPort
        {
            get { return _currentSecuredPort; }
        }

        /// <summary>
        /// New port specified in the form.
        /// </summary>
        public int NewPort;

        /// <summary>
        /// New secured port number specified in the form.
        /// </summary>
        public int NewSecuredPort;

        /// <summary>
        /// Used internally.
        /// </summary>
        private IContainer components;
        private Label lblPort;
        private TextBox tbPort;
        private Button btnOK;
        private Button btnCancel;
        private PictureBox pictureBox1;
        private TextBox tbSecuredPort;
        private Label label1;

        /// <summary>
        /// Initializes a new instance of the <see cref="ShowChangePortForm"/> class.
        /// </summary>
        private ShowChangePortForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ShowChangePortForm"/> class.
        /// </summary>
        /// <param name="currentPort">Current port.</param>
        /// <param name="currentSecuredPort">Current secured port.</param>
        public ShowChangePortForm(int currentPort, int currentSecuredPort): this()
        {
            this.Text = Messages.MsgCaptionShowPort;
            
            // Kept so btnOK_Click can tell whether either port changed.
            _currentPort = currentPort;
            _currentSecuredPort = currentSecuredPort;
            this.tbPort.Text = currentPort.ToString();
            this.tbSecuredPort.Text = currentSecuredPort.ToString();

            this.Icon = ImageResources.mobile16x16;
        }

        /// <summary>
        /// Both ports must parse as 1..65535 after trimming, and they must differ. "0", "70000",
        /// "-1" and "abc" are rejected.
        /// </summary>
        private bool ValidatePort()
        {
            string sPort = tbPort.Text.Trim();
            ushort port;
            if (string.Empty == sPort || !ushort.TryParse(sPort, out port) || 0 == port)
            {
                TrayUtil.ReportWarning(Messages.MsgInvalidPortNumber);
                TrayUtil.SelectTextBox(tbPort);
                return false;
            }

            // The first port is saved here because `port` is reused for the secured port.
            ushort nonSecuredPort = port;
            sPort = tbSecuredPort.Text.Trim();
            
            if (string.Empty == sPort || !ushort.TryParse(sPort, out port) || 0 == port)
            {
                TrayUtil.ReportWarning(Messages.MsgInvalidPortNumber);
                TrayUtil.SelectTextBox(tbSecuredPort);
                return false;
            }

            // Equal plain and secured ports are rejected, and focus moves to the secured box.
            if (nonSecuredPort == port)
            {
                TrayUtil.ReportWarning(Messages.MsgPortNumbersMustDiffer);
                TrayUtil.SelectTextBox(tbSecuredPort);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Accepts the current entry in the form.
        /// </summary>
        /// <param name="sender">The <see cref="System.Object"/> instance containing the event data.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (!ValidatePort())
                return;

            // The result stays Cancel unless a change is confirmed, including when the ports are
            // unchanged or the prompt is declined.
            DialogResult = DialogResult.Cancel;

            // int.Parse accepts the surrounding whitespace that ValidatePort trimmed, and the
            // value has already passed the 1..65535 check.
            NewPort = int.Parse(tbPort.Text);
            NewSecuredPort = int.Parse(tbSecuredPort.Text);
            
            // The prompt appears only when at least one port differs. For example, 8081/8082
            // entered again over 8081/8082 closes without asking.
            if ((NewPort != this._currentPort) || (NewSecuredPort != _currentSecuredPort))
            {
                if (MessageBox.Show(Messages.MsgPromptPortChange, Messages.MsgCaptionWarning, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                    return;

                DialogResult = DialogResult.OK;
            }
            Close();
        }

        /// <summary>
        /// Discard the entry made.
        /// </summary>
        /// <param name="sender">The <see cref="System.Object"/> instance containing the event data.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Capture enter
        /// </summary>
        /// <param name="sender">The <see cref="System.Object"/> instance containing the event data.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.KeyPressEventArgs"/> instance containing the event data.</param>
        private void tbPort_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter in either port box acts as OK.
            if (e.KeyChar == '\r')
                btnOK_Click(btnOK, new EventArgs());
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShowChangePortForm));
            this.lblPort = new System.Windows.Forms.Label();
            this.tbPort = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.tbSecuredPort = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // lblPort
            // 
            resources.ApplyResources(this.lblPort, "lblPort");
            this.lblPort.Name = "lblPort";
            // 
            // tbPort
            // 
            resources.ApplyResources(this.tbPort, "tbPort");
            this.tbPort.Name = "tbPort";
            this.tbPort.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbPort_KeyPress);
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // tbSecuredPort
            // 
            resources.ApplyResources(this.tbSecuredPort, "tbSecuredPort");
            this.tbSecuredPort.Name = "tbSecuredPort";
            this.tbSecuredPort.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbPort_KeyPress);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // ShowChangePortForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tbSecuredPort);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.tbPort);
            this.Controls.Add(this.lblPort);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ShowChangePortForm";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
