using System.Windows.Forms;
using System.Drawing;
using VideoOS.Event.PlatformPlugin.Resources.Strings;
using System.ComponentModel;
using VideoOS.Platform;

namespace VideoOS.Event.PlatformPlugin.Client.AlarmView.Dialogs
{
    /// <summary>
    /// Styled Messagebox
    /// </summary>
    public class StyledMessageBox : Form
    {
        /// <summary>
        /// Creates the MessageBox
        /// </summary>
        public StyledMessageBox()
        {
            InitializeComponent();
            ClientControl.Instance.RegisterUIControlForAutoTheming(this);
            _messageLabel.BackColor = ClientControl.Instance.Theme.BackgroundColor;
        }

        /// <summary>
        /// Shows the Message box
        /// </summary>
        /// <param name="msg">Messages on dialog</param>
        /// <param name="header">Header for dialog</param>
        /// <param name="button">Which buttons to use</param>
        /// <param name="icon">The icon to show</param>
        /// <returns></returns>
        public DialogResult Show(string msg, string header, MessageBoxButtons button, MessageBoxIcon icon)
        {
            DialogResult dResult;
            // Information (the same value as Asterisk) falls to default and keeps whatever image
            // the box already shows, which is none on a new instance.
            switch (icon)
            {
                case MessageBoxIcon.Error:
                    _pictureBox.Image = SystemIcons.Error.ToBitmap();
                    break;
                case MessageBoxIcon.None:
                    _pictureBox.Image = null;
                    break;
                case MessageBoxIcon.Question:
                    _pictureBox.Image = SystemIcons.Question.ToBitmap();
                    break;
                case MessageBoxIcon.Warning:
                    _pictureBox.Image = SystemIcons.Warning.ToBitmap();
                    break;
                default:
                    break;
            }

            // YesNo keeps the buttons' current texts: Yes and No on a new instance, but OK and
            // Cancel after an earlier OK or OKCancel call. YesNoCancel, AbortRetryIgnore and
            // RetryCancel leave the buttons unchanged.
            switch (button)
            {
                case MessageBoxButtons.OK:
                    _noButton.Visible = false;
                    _yesButton.Text = StringResources.AlarmEditOk;
                    _yesButton.Visible = true;
                    break;
                case MessageBoxButtons.OKCancel:
                    _noButton.Text = StringResources.AlarmEditCancel;
                    _noButton.Visible = true;
                    _yesButton.Text = StringResources.AlarmEditOk;
                    _yesButton.Visible = true;
                    break;
                case MessageBoxButtons.YesNo:
                    _noButton.Visible = true;
                    _yesButton.Visible = true;
                    break;
                case MessageBoxButtons.RetryCancel:
                    //not in use
                    break;
            }

            _messageLabel.Text = msg;
            Text = header;

            // The yes button carries DialogResult.OK and the no button Cancel, so a YesNo answer
            // comes back as OK or Cancel, never Yes or No.
            dResult = ShowDialog();
            return dResult;
        }

        /// <summary>
        /// Form close
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so it is null here.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The flow panel lays out right to left, so the no button, added first, sits at the right
        /// edge with yes to its left. Enter triggers yes and Escape triggers no.
        /// </summary>
        private void InitializeComponent()
        {
            this._noButton = new System.Windows.Forms.Button();
            this._yesButton = new System.Windows.Forms.Button();
            this._pictureBox = new System.Windows.Forms.PictureBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this._messageLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this._pictureBox)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _noButton
            // 
            this._noButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._noButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._noButton.Location = new System.Drawing.Point(88, 3);
            this._noButton.Name = "_noButton";
            this._noButton.Size = new System.Drawing.Size(75, 23);
            this._noButton.TabIndex = 1;
            this._noButton.Text = "No";
            this._noButton.UseVisualStyleBackColor = true;
            // 
            // _yesButton
            // 
            this._yesButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._yesButton.Location = new System.Drawing.Point(7, 3);
            this._yesButton.Name = "_yesButton";
            this._yesButton.Size = new System.Drawing.Size(75, 23);
            this._yesButton.TabIndex = 0;
            this._yesButton.Text = "Yes";
            this._yesButton.UseVisualStyleBackColor = true;
            // 
            // _pictureBox
            // 
            this._pictureBox.Location = new System.Drawing.Point(20, 3);
            this._pictureBox.Name = "_pictureBox";
            this._pictureBox.Size = new System.Drawing.Size(44, 43);
            this._pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this._pictureBox.TabIndex = 3;
            this._pictureBox.TabStop = false;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.flowLayoutPanel1.Controls.Add(this._noButton);
            this.flowLayoutPanel1.Controls.Add(this._yesButton);
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(303, 93);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(166, 31);
            this.flowLayoutPanel1.TabIndex = 4;
            // 
            // _messageLabel
            // 
            this._messageLabel.Location = new System.Drawing.Point(70, 9);
            this._messageLabel.Name = "_messageLabel";
            this._messageLabel.Size = new System.Drawing.Size(399, 81);
            this._messageLabel.TabIndex = 6;
            // 
            // StyledMessageBox
            // 
            this.AcceptButton = this._yesButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._noButton;
            this.ClientSize = new System.Drawing.Size(481, 136);
            this.Controls.Add(this._messageLabel);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this._pictureBox);
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "StyledMessageBox";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this._pictureBox)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #region properties

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button _noButton;
        private System.Windows.Forms.Button _yesButton;
        private System.Windows.Forms.PictureBox _pictureBox;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Label _messageLabel;

        #endregion
    }
}
