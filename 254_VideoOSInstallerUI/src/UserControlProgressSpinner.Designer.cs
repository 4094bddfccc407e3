namespace VideoOS.Installer.UI
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    partial class UserControlProgressSpinner
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pictureBoxSpinner = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSpinner)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBoxSpinner
            // 
            this.pictureBoxSpinner.BackColor = System.Drawing.Color.Transparent;
            this.pictureBoxSpinner.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBoxSpinner.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxSpinner.Margin = new System.Windows.Forms.Padding(0);
            this.pictureBoxSpinner.Name = "pictureBoxSpinner";
            this.pictureBoxSpinner.Size = new System.Drawing.Size(25, 25);
            this.pictureBoxSpinner.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBoxSpinner.TabIndex = 0;
            this.pictureBoxSpinner.TabStop = false;
            // 
            // UserControlProgressSpinner
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.pictureBoxSpinner);
            this.Name = "UserControlProgressSpinner";
            this.Size = new System.Drawing.Size(25, 25);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSpinner)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private PictureBox pictureBoxSpinner;
    }
}
