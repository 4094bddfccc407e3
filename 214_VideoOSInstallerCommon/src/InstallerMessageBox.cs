/*
 * Custom dialog whose caller sets Title, Message, MessageBoxIcon and Buttons before it is shown.
 * On load it fills the title and label, adds an icon when one is available and inserts a button
 * strip. A click in the strip reaches UserControl_ButtonClicked, which stores the DialogResult and
 * closes the form. When the label resizes, the form grows so the buttons stay below the text.
 */
using System.Windows.Forms;
using VideoOS.Installer.Common;

namespace VideoOS.Installer.Common
{
    public class InstallerMessageBox : Form
    {
        private System.ComponentModel.IContainer components;
        private Panel buttonsPanel;
        private Label messageLabel;

        public InstallerMessageBox()
        {
            InitializeComponent();
            // Ampersands in the message are shown as written rather than read as mnemonic markers.
            messageLabel.UseMnemonic = false;

        }

        internal InstallerMessageBoxButtons Buttons
        {
            get;
            set;
        }


        internal InstallerMessageBoxIcon MessageBoxIcon
        {
            get;
            set;
        }

        internal string Message
        {
            get;
            set;
        }

        internal string Title
        {
            get;
            set;
        }

        private void SetButtons()
        {
            UserControl buttons = null;
            SuspendLayout();

            buttonsPanel.Controls.Clear();
            // Buttons values other than YesNo, OK and OKCancel leave this plain base control in
            // place, which has no buttons of its own.
            ButtonsUserControl temp = new ButtonsUserControl();

            if (Buttons == InstallerMessageBoxButtons.YesNo)
            {
                temp = new YesNoUserControl();
            }
            else if (Buttons == InstallerMessageBoxButtons.OK)
            {
                temp = new OKUserControl();
            }
            else if (Buttons == InstallerMessageBoxButtons.OKCancel)
            {
                temp = new OKCancelUserControl();
            }

            temp.OnButtonClicked += new ButtonClicked(UserControl_ButtonClicked);
            buttons = temp;

            buttonsPanel.Controls.Add(buttons);
            buttons.Dock = DockStyle.Fill;
            buttons.Parent = buttonsPanel;
            ResumeLayout();
        }

        private void SetIcon()
        {
            System.Drawing.Image icon = null;

            switch (MessageBoxIcon)
            {
                case InstallerMessageBoxIcon.Warning :
                    icon = IconsManager.WarningIcon;
                    break;
                case InstallerMessageBoxIcon.Question :
                    icon = IconsManager.QuestionIcon;
                    break;
                case InstallerMessageBoxIcon.Exclamation :
                    icon = IconsManager.ExclamationIcon;
                    break;
                case InstallerMessageBoxIcon.Error :
                    icon = IconsManager.ErrorIcon;
                    break;
            }

            if (icon != null)
            {
                // With an icon, the label moves right to x 60 and its maximum width drops from the
                // designer's 375 to 335, which leaves room for the 35-pixel picture box placed at
                // x 20.
                messageLabel.Location = new System.Drawing.Point(60, 30);
                messageLabel.MaximumSize = new System.Drawing.Size(335, 500);

                var pb = AddPictureBox();
                pb.Image = icon;
            }
        }

        private void UserControl_ButtonClicked(DialogResult result)
        {
            // The stored result is what the caller reads once the form has closed.
            DialogResult = result;
            Close();
        }

        private void InstallerMessageBox_Load(object sender, System.EventArgs e)
        {
            SuspendLayout();
            // Title and Message may be null, in which case empty strings are shown.
            Text = Title ?? "";
            messageLabel.Text = Message ?? "";
            SetIcon();
            SetButtons();
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ResumeLayout();
        }

        private System.Windows.Forms.PictureBox AddPictureBox()
        {
            PictureBox pb = new PictureBox();
            pb.Location = new System.Drawing.Point(20, 30);
            pb.Size = new System.Drawing.Size(35, 35);
            pb.SizeMode = PictureBoxSizeMode.Zoom;
            Controls.Add(pb);
            return pb;
        }

        private void messageLabel_Resize(object sender, System.EventArgs e)
        {
            // The available height runs from the label's top to 10 pixels above the button panel.
            // For a panel at y 120 and a label at y 30 it is 80, so a 100-pixel-high label gives
            // an extra 20: the form grows by 20 and the panel moves down 20. A shorter label
            // changes nothing, so the form never shrinks here.
            int distance = buttonsPanel.Location.Y - messageLabel.Location.Y - 10;
            int extra = messageLabel.Size.Height - distance;
            if (extra > 0)
            {
                Size = new System.Drawing.Size(Size.Width, Size.Height + extra);
                buttonsPanel.Location = new System.Drawing.Point(buttonsPanel.Location.X, buttonsPanel.Location.Y + extra);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InstallerMessageBox));
            this.buttonsPanel = new Panel();
            this.messageLabel = new Label();
            this.SuspendLayout();
            // 
            // buttonsPanel
            // 
            this.buttonsPanel.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.buttonsPanel, "buttonsPanel");
            this.buttonsPanel.Name = "buttonsPanel";
            // 
            // messageLabel
            // 
            resources.ApplyResources(this.messageLabel, "messageLabel");
            this.messageLabel.MaximumSize = new System.Drawing.Size(375, 500);
            this.messageLabel.Name = "messageLabel";
            this.messageLabel.Resize += new System.EventHandler(this.messageLabel_Resize);
            // 
            // InstallerMessageBox
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.messageLabel);
            this.Controls.Add(this.buttonsPanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InstallerMessageBox";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.InstallerMessageBox_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
