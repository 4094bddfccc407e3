using System.ComponentModel;
using System.Windows.Forms;
using VideoOS.Vms.Utilities.Oem;

namespace VideoOS.Common.Controls
{
    /// <summary>
    /// Horizontally resizable UserControl for showing the product logo at the top of a dialog: the
    /// small wizard logo on the left of the stretched top bar.
    /// </summary>
    public class LogoHorizontalResizable : UserControl
    {
        private PictureBox PictureBoxLogo;

        /// <summary>
        /// Initializes a new instance of the control.
        /// </summary>
        public LogoHorizontalResizable()
        {
            InitializeComponent();
            // Outside the designer the images come from OemResources.
            if (LicenseManager.UsageMode != LicenseUsageMode.Designtime)
            {
                PictureBoxLogo.Image = OemResources.Instance.Manager.WizardSmallLogo;
                BackgroundImage = OemResources.Instance.Manager.WizardSmallTopBar;
            }
        }

        /// <summary>
        /// The logo on the left of the top bar.
        /// </summary>
        public System.Drawing.Image Logo
        {
            get { return PictureBoxLogo.Image; }
            set { PictureBoxLogo.Image = value; }
        }

        private void InitializeComponent()
        {
            this.PictureBoxLogo = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBoxLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // PictureBoxLogo
            // 
            this.PictureBoxLogo.BackColor = System.Drawing.Color.Transparent;
            this.PictureBoxLogo.Dock = System.Windows.Forms.DockStyle.Left;
            this.PictureBoxLogo.Name = "PictureBoxLogo";
            this.PictureBoxLogo.Size = new System.Drawing.Size(104, 59);
            this.PictureBoxLogo.TabStop = false;
            // 
            // LogoHorizontalResizable
            // 
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Controls.Add(this.PictureBoxLogo);
            this.Name = "LogoHorizontalResizable";
            this.Size = new System.Drawing.Size(400, 59);
            ((System.ComponentModel.ISupportInitialize)(this.PictureBoxLogo)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
