/*
 * Shows a logo built from three stacked picture boxes so that only the middle part grows or
 * shrinks when the control's height changes. The top box is docked to the top and the bottom box
 * to the bottom. The middle box fills the rest and stretches its background image into it. At run
 * time the constructor loads all three images from the OEM resource manager. The Logo properties
 * then read and write the picture boxes directly.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using VideoOS.Vms.Utilities.Oem;

namespace VideoOS.Common.Controls
{
    /// <summary>
    /// Vertically resizable UserControl for showing product logo
    /// </summary>
    public class LogoVerticalResizable : UserControl
    {
        private System.ComponentModel.IContainer components;
        private PictureBox PictureBoxTop;
        private PictureBox PictureBoxBottom;
        /// <summary>
        /// Holds the stretchable part. Because it is added to Controls first, WinForms docks it
        /// last, so with Dock Fill it gets only the height the top and bottom boxes leave. At the
        /// default 346 pixels that is 346 - 168 - 134 = 44, and at the 303 minimum it is 1.
        /// </summary>
        private PictureBox PictureBoxMiddle;

        /// <summary>
        /// Initializes a new instance of the control.
        /// </summary>
        public LogoVerticalResizable()
        {
            InitializeComponent();
            // In the designer UsageMode is Designtime, so the OEM images are not loaded and the
            // boxes keep whatever the designer assigned.
            if (LicenseManager.UsageMode != LicenseUsageMode.Designtime)
            {
                PictureBoxTop.Image = OemResources.Instance.Manager.WizardMainLogoTop;
                // The middle image goes into BackgroundImage, not Image, because only the
                // background honours the Stretch layout set in InitializeComponent.
                PictureBoxMiddle.BackgroundImage = OemResources.Instance.Manager.WizardMainLogoMiddle;
                PictureBoxBottom.Image = OemResources.Instance.Manager.WizardMainLogoBottom;
            }
        }

        /// <summary>
        /// Gets/Sets the top image of the logo
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.DefaultValue(null)]
        [System.ComponentModel.Description("Gets/Sets top image of the logo.")]
        public Image LogoTop
        {
            get
            {
                return PictureBoxTop.Image;
            }
            set
            {
                PictureBoxTop.Image = value;
            }
        }

        /// <summary>
        /// Gets/Sets the middle image of the logo
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.DefaultValue(null)]
        [System.ComponentModel.Description("Gets/Sets middle image of the logo. This image is stretched when the control is rezised.")]
        public Image LogoMiddle
        {
            get
            {
                // Reads BackgroundImage to match where the constructor and setter put the middle
                // image; Image on this box is not used.
                return PictureBoxMiddle.BackgroundImage;
            }
            set
            {
                PictureBoxMiddle.BackgroundImage = value;
            }
        }

        /// <summary>
        /// Gets/Sets the bottom image of the logo
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.DefaultValue(null)]
        [System.ComponentModel.Description("Gets/Sets bottom image of the logo.")]
        public Image LogoBottom
        {
            get
            {
                return PictureBoxBottom.Image;
            }
            set
            {
                PictureBoxBottom.Image = value;
            }
        }

        /// <summary>
        /// Releases the unmanaged resources used by the Control and its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to releases only unmanaged resources</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is released here; the picture boxes are child controls
            // and are disposed by the base class.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer generated initialization code.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            this.PictureBoxTop = new System.Windows.Forms.PictureBox();
            this.PictureBoxBottom = new System.Windows.Forms.PictureBox();
            this.PictureBoxMiddle = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBoxTop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBoxBottom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBoxMiddle)).BeginInit();
            this.SuspendLayout();
            // 
            // PictureBoxTop
            // 
            this.PictureBoxTop.BackColor = System.Drawing.SystemColors.HotTrack;
            this.PictureBoxTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.PictureBoxTop.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.PictureBoxTop.Location = new System.Drawing.Point(0, 0);
            this.PictureBoxTop.Name = "PictureBoxTop";
            this.PictureBoxTop.Size = new System.Drawing.Size(160, 168);
            this.PictureBoxTop.TabIndex = 8;
            this.PictureBoxTop.TabStop = false;
            // 
            // PictureBoxBottom
            // 
            this.PictureBoxBottom.BackColor = System.Drawing.SystemColors.HotTrack;
            this.PictureBoxBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.PictureBoxBottom.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.PictureBoxBottom.Location = new System.Drawing.Point(0, 212);
            this.PictureBoxBottom.Name = "PictureBoxBottom";
            this.PictureBoxBottom.Size = new System.Drawing.Size(160, 134);
            this.PictureBoxBottom.TabIndex = 22;
            this.PictureBoxBottom.TabStop = false;
            // 
            // PictureBoxMiddle
            // 
            this.PictureBoxMiddle.BackColor = System.Drawing.SystemColors.HotTrack;
            this.PictureBoxMiddle.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.PictureBoxMiddle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PictureBoxMiddle.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.PictureBoxMiddle.Location = new System.Drawing.Point(0, 168);
            this.PictureBoxMiddle.Name = "PictureBoxMiddle";
            this.PictureBoxMiddle.Size = new System.Drawing.Size(160, 44);
            this.PictureBoxMiddle.TabIndex = 23;
            this.PictureBoxMiddle.TabStop = false;
            // 
            // LogoVerticalResizable
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.PictureBoxMiddle);
            this.Controls.Add(this.PictureBoxBottom);
            this.Controls.Add(this.PictureBoxTop);
            this.Name = "LogoVerticalResizable";
            this.MinimumSize = new System.Drawing.Size(160, 303);
            this.Size = new System.Drawing.Size(160, 346);
            ((System.ComponentModel.ISupportInitialize)(this.PictureBoxTop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBoxBottom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBoxMiddle)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
