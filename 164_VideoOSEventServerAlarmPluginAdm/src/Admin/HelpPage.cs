/*
 * A user control that shows a banner of three OEM images above an embedded browser displaying the
 * localized Alarms help page. The constructor looks for the page under HTML\<UI culture>\ next to
 * the calling assembly. When that file is missing it uses the en-US folder. Any exception while
 * setting the URL is swallowed.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using VideoOS.EventServer.AlarmPlugin.Shared.Resources;

namespace VideoOS.EventServer.AlarmPlugin.Admin.Admin
{
    public class HelpPage : UserControl
    {
        //Help file paths
        private const string HTML_HELPFILE = "Alarms.html";
        /// <summary>
        /// Folder beside the assembly that holds one subfolder per culture name.
        /// </summary>
        private string HTML_FOLDER = "HTML";
        private const string HTML_EN_US = "en-US";

        private System.ComponentModel.IContainer components = null;
        private WebBrowser _centralHelpPage;
        private Panel _banner;
        private PictureBox _bannerMiddle;
        private PictureBox _bannerLeft;
        private PictureBox _bannerRight;

        public HelpPage()
        {
            InitializeComponent();

            // The calling assembly's location decides where the HTML folder is looked up.
            var myPath = Path.GetDirectoryName(Assembly.GetCallingAssembly().Location);

            // The banner height follows the left image so the three pieces line up, and the middle
            // image is stretched between the two ends.
            _banner.Height = OemResources.BannerLeft.Height;
            _bannerLeft.Image = OemResources.BannerLeft;
            _bannerMiddle.BackgroundImage = OemResources.BannerMiddle;
            _bannerRight.Image = OemResources.BannerRight;

            // Example: with UI culture da-DK this yields HTML\da-DK\Alarms.html.
            var strPath = $"{HTML_FOLDER}\\{Thread.CurrentThread.CurrentUICulture}\\{HTML_HELPFILE}";

            var helpFile = string.Format(Path.Combine(myPath, strPath));
            try
            {
                if (File.Exists(helpFile))
                {
                    _centralHelpPage.Url = new Uri(helpFile);
                }
                else
                {
                    // Unlike the first path, the en-US path is assigned without an existence
                    // check.
                    strPath = $"{HTML_FOLDER}\\{HTML_EN_US}\\{HTML_HELPFILE}";
                    helpFile = string.Format(Path.Combine(myPath, strPath));
                    _centralHelpPage.Url = new Uri(helpFile);
                }
            }
            catch
            {
                // Browser may not be available on the computer.
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the components container is released here, and the rest goes to the base
            // control.
            if (disposing && (components != null))
            {
                components.Dispose();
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
            this._centralHelpPage = new System.Windows.Forms.WebBrowser();
            this._banner = new System.Windows.Forms.Panel();
            this._bannerRight = new System.Windows.Forms.PictureBox();
            this._bannerLeft = new System.Windows.Forms.PictureBox();
            this._bannerMiddle = new System.Windows.Forms.PictureBox();
            this._banner.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._bannerRight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._bannerLeft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._bannerMiddle)).BeginInit();
            this.SuspendLayout();
            // 
            // _centralHelpPage
            // 
            this._centralHelpPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this._centralHelpPage.IsWebBrowserContextMenuEnabled = false;
            this._centralHelpPage.Location = new System.Drawing.Point(0, 52);
            this._centralHelpPage.MinimumSize = new System.Drawing.Size(20, 20);
            this._centralHelpPage.Name = "_centralHelpPage";
            this._centralHelpPage.ScriptErrorsSuppressed = true;
            this._centralHelpPage.Size = new System.Drawing.Size(204, 95);
            this._centralHelpPage.TabIndex = 0;
            this._centralHelpPage.WebBrowserShortcutsEnabled = false;
            // 
            // _banner
            // 
            this._banner.Controls.Add(this._bannerMiddle);
            this._banner.Controls.Add(this._bannerLeft);
            this._banner.Controls.Add(this._bannerRight);
            this._banner.Dock = System.Windows.Forms.DockStyle.Top;
            this._banner.Location = new System.Drawing.Point(0, 0);
            this._banner.Name = "_banner";
            this._banner.Size = new System.Drawing.Size(204, 52);
            this._banner.TabIndex = 1;
            // 
            // _bannerRight
            // 
            this._bannerRight.Dock = System.Windows.Forms.DockStyle.Right;
            this._bannerRight.Location = new System.Drawing.Point(143, 0);
            this._bannerRight.Name = "_bannerRight";
            this._bannerRight.Size = new System.Drawing.Size(61, 52);
            this._bannerRight.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this._bannerRight.TabIndex = 0;
            this._bannerRight.TabStop = false;
            // 
            // _bannerLeft
            // 
            this._bannerLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this._bannerLeft.Location = new System.Drawing.Point(0, 0);
            this._bannerLeft.Name = "_bannerLeft";
            this._bannerLeft.Size = new System.Drawing.Size(60, 52);
            this._bannerLeft.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this._bannerLeft.TabIndex = 1;
            this._bannerLeft.TabStop = false;
            // 
            // _bannerMiddle
            // 
            this._bannerMiddle.Dock = System.Windows.Forms.DockStyle.Fill;
            this._bannerMiddle.Location = new System.Drawing.Point(60, 0);
            this._bannerMiddle.Name = "_bannerMiddle";
            this._bannerMiddle.Size = new System.Drawing.Size(83, 52);
            this._bannerMiddle.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this._bannerMiddle.TabIndex = 2;
            this._bannerMiddle.TabStop = false;
            // 
            // HelpPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this._centralHelpPage);
            this.Controls.Add(this._banner);
            this.Name = "HelpPage";
            this.Size = new System.Drawing.Size(204, 147);
            this._banner.ResumeLayout(false);
            this._banner.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._bannerRight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._bannerLeft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._bannerMiddle)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
