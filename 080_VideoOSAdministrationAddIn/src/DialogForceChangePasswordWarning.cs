/*
 * Shows a fixed-size modal warning with an icon and a message loaded from resources. Its OK and
 * Cancel buttons close it with DialogResult.OK or DialogResult.Cancel. A copy icon puts the
 * message text on the clipboard when clicked.
 */
using System.Windows.Forms;
using VideoOS.Administration.AddIn.Properties;

namespace VideoOS.Administration.AddIn
{
    public class DialogForceChangePasswordWarning : Form
    {
        private System.ComponentModel.IContainer components;
        private Button btnAllow;
        private Button btnCancel;
        private Label lblWarning;
        private PictureBox pbWarning;
        private Label lblSeparator;
        private PictureBox pbCopy;

        public DialogForceChangePasswordWarning()
        {
            InitializeComponent();
        }

        private void pbCopy_Click(object sender, System.EventArgs e)
        {
            Clipboard.SetText(lblWarning.Text);
        }

        private void pbCopy_MouseDown(object sender, MouseEventArgs e)
        {
            // The border appears while the mouse button is held on the copy icon and MouseUp
            // removes it, which gives press feedback.
            pbCopy.BorderStyle = BorderStyle.FixedSingle;
        }

        private void pbCopy_MouseUp(object sender, MouseEventArgs e)
        {
            pbCopy.BorderStyle = BorderStyle.None;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogForceChangePasswordWarning));
            btnAllow = new Button();
            btnCancel = new Button();
            lblWarning = new Label();
            pbWarning = new PictureBox();
            lblSeparator = new Label();
            pbCopy = new PictureBox();
            ((System.ComponentModel.ISupportInitialize) pbWarning).BeginInit();
            ((System.ComponentModel.ISupportInitialize) pbCopy).BeginInit();
            SuspendLayout();
            //
            // btnAllow
            //
            resources.ApplyResources(btnAllow, "btnAllow");
            btnAllow.DialogResult = DialogResult.OK;
            btnAllow.Name = "btnAllow";
            btnAllow.UseVisualStyleBackColor = true;
            //
            // btnCancel
            //
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Name = "btnCancel";
            btnCancel.UseVisualStyleBackColor = true;
            //
            // lblWarning
            //
            resources.ApplyResources(lblWarning, "lblWarning");
            lblWarning.Name = "lblWarning";
            //
            // pbWarning
            //
            resources.ApplyResources(pbWarning, "pbWarning");
            pbWarning.Image = Resources.warning_dialog;
            pbWarning.Name = "pbWarning";
            pbWarning.TabStop = false;
            //
            // lblSeparator
            //
            resources.ApplyResources(lblSeparator, "lblSeparator");
            lblSeparator.BackColor = System.Drawing.Color.FromArgb(151, 151, 151);
            lblSeparator.Name = "lblSeparator";
            //
            // pbCopy
            //
            resources.ApplyResources(pbCopy, "pbCopy");
            pbCopy.Image = Resources.Copy_16_n_p;
            pbCopy.Name = "pbCopy";
            pbCopy.TabStop = false;
            pbCopy.Click += pbCopy_Click;
            pbCopy.MouseDown += pbCopy_MouseDown;
            pbCopy.MouseUp += pbCopy_MouseUp;
            //
            // DialogForceChangePasswordWarning
            //
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(pbCopy);
            Controls.Add(lblSeparator);
            Controls.Add(pbWarning);
            Controls.Add(lblWarning);
            Controls.Add(btnCancel);
            Controls.Add(btnAllow);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DialogForceChangePasswordWarning";
            ShowIcon = false;
            ((System.ComponentModel.ISupportInitialize) pbWarning).EndInit();
            ((System.ComponentModel.ISupportInitialize) pbCopy).EndInit();
            ResumeLayout(false);
        }
    }
}
