namespace VideoOS.Common.Controls
{
    using System;
    using System.Windows.Forms;

    public partial class StatusDialogForm : Form
    {
        private System.ComponentModel.IContainer components;
        private PictureBox PictureLogo;
        private SpinnerBox statusProgressBar;
        private Infragistics.Win.Misc.UltraLabel lblStatus;

        /// <summary>
        /// Status dialog window form.
        /// The form displays a progress bar and some kind of "spinner" control to make the activity more visible.
        /// OEM Specfific graphics is used to update the logo and colors of the progress bar.
        /// </summary>
        public StatusDialogForm()
        {
            InitializeComponent();
        }

        private void StatusDialogForm_Load(object sender, EventArgs e)
        {
            try
            {
                PictureLogo.Image = Vms.Utilities.Oem.OemResources.Instance.Manager.LoginLogo;
                statusProgressBar.GradientColor1 = System.Drawing.Color.FromName(Vms.Utilities.Oem.OemResources.Instance.Manager.LoginBarColorName1);
                statusProgressBar.GradientColor2 = System.Drawing.Color.FromName(Vms.Utilities.Oem.OemResources.Instance.Manager.LoginBarColorName2);
            }
            catch (System.IO.FileNotFoundException)
            {
            }
            catch (NullReferenceException)
            {
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///   Dispose of resources
        /// </summary>
        /// <param name="disposing">true to dispose Managed Resources</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(StatusDialogForm));
            var appearance1 = new Infragistics.Win.Appearance();
            PictureLogo = new PictureBox();
            statusProgressBar = new SpinnerBox();
            lblStatus = new Infragistics.Win.Misc.UltraLabel();
            ((System.ComponentModel.ISupportInitialize)PictureLogo).BeginInit();
            SuspendLayout();
            // 
            // PictureLogo
            // 
            resources.ApplyResources(PictureLogo, "PictureLogo");
            PictureLogo.Name = "PictureLogo";
            PictureLogo.TabStop = false;
            // 
            // statusProgressBar
            // 
            statusProgressBar.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(statusProgressBar, "statusProgressBar");
            statusProgressBar.GradientColor1 = System.Drawing.Color.DodgerBlue;
            statusProgressBar.GradientColor2 = System.Drawing.Color.White;
            statusProgressBar.Interval = 10;
            statusProgressBar.Name = "statusProgressBar";
            statusProgressBar.ScrollWay = SpinnerBox.SCROLLGRADIENTALIGN.HORIZONTAL;
            statusProgressBar.Speed = 0;
            // 
            // lblStatus
            // 
            resources.ApplyResources(appearance1, "appearance1");
            resources.ApplyResources(appearance1.FontData, "appearance1.FontData");
            appearance1.ForceApplyResources = "FontData|";
            lblStatus.Appearance = appearance1;
            resources.ApplyResources(lblStatus, "lblStatus");
            lblStatus.Name = "lblStatus";
            lblStatus.UseWaitCursor = true;
            // 
            // StatusDialogForm
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            ControlBox = false;
            Controls.Add(lblStatus);
            Controls.Add(statusProgressBar);
            Controls.Add(PictureLogo);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "StatusDialogForm";
            ShowInTaskbar = false;
            Load += new EventHandler(StatusDialogForm_Load);
            ((System.ComponentModel.ISupportInitialize)PictureLogo).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
