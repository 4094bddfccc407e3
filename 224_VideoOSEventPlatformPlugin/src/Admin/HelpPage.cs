/*
 * Shows a bundled HTML help page in a web browser control that fills the user control. The
 * constructor builds the file path from four parts: the calling assembly's folder, a subfolder
 * picked by the master site's server type, the current UI culture and the file name. If that
 * culture's file does not exist, the en-US copy is used instead. Any exception while setting the
 * address is swallowed, which leaves the browser empty.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using VideoOS.Platform;

namespace VideoOS.Event.PlatformPlugin.Admin
{
    /// <summary>
    /// Help page for displaying the Alarms.html where possible. If no help for the specific language is
    /// available en-US is shown instead.
    /// </summary>
    public class HelpPage : UserControl
    {

        #region Private constants
        private const string HTML_HELPFILE = "Alarms.html";
        private const string HTML_EN_US = "en-US";
        #endregion
        /// <summary>
        /// This is not a constant because the constructor switches it to the XPE folder when the
        /// master site's server type is "XPE".
        /// </summary>
        private string HTML_FOLDER = @"HTML\XPCO";

        private IContainer components;
        private WebBrowser _centralHelpPage;

        /// <summary>
        /// Constructor.
        /// </summary>
        public HelpPage()
        {
            // This must run before the path logic, because it creates the browser whose Url is set
            // below.
            InitializeComponent();
                        
            String directoryName = Path.GetDirectoryName(Assembly.GetCallingAssembly().Location);
            if (EnvironmentManager.Instance.MasterSite.ServerId.ServerType == "XPE")
              HTML_FOLDER = @"HTML\XPE";

            // For example, with UI culture da-DK on a non-XPE site this gives
            // HTML\XPCO\da-DK\Alarms.html.
            string helpExtension = string.Format(@"{0}\{1}\{2}", HTML_FOLDER, Thread.CurrentThread.CurrentUICulture, HTML_HELPFILE);
            string filename = string.Format(Path.Combine(directoryName, helpExtension));
            try
            {                
                // Check id the webbrowser url can be set to the html-file
                if (File.Exists(filename))
                {
                    _centralHelpPage.Url = new System.Uri(filename);
                }
                else
                {
                    // This uses the same layout as above with the culture replaced by en-US, for
                    // example HTML\XPCO\en-US\Alarms.html.
                    helpExtension = string.Format(@"{0}\{1}\{2}", HTML_FOLDER, HTML_EN_US, HTML_HELPFILE);
                    filename = string.Format(Path.Combine(directoryName, helpExtension));

                    _centralHelpPage.Url = new System.Uri(filename);
                }
            }
            catch
            {
                // Just ignore
            }
        }

        /// <summary>
        /// Perform the dispose of the controls used in the HelpPage.
        /// </summary>
        /// <param name="disposing">Release all unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initialize the visual part of the HelpPage.
        /// </summary>
        private void InitializeComponent()
        {
            this._centralHelpPage = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // _centralHelpPage
            // 
            this._centralHelpPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this._centralHelpPage.IsWebBrowserContextMenuEnabled = false;
            this._centralHelpPage.Location = new System.Drawing.Point(0, 0);
            this._centralHelpPage.MinimumSize = new System.Drawing.Size(20, 20);
            this._centralHelpPage.Name = "_centralHelpPage";
            this._centralHelpPage.ScriptErrorsSuppressed = true;
            this._centralHelpPage.Size = new System.Drawing.Size(204, 147);
            this._centralHelpPage.TabIndex = 0;
            this._centralHelpPage.WebBrowserShortcutsEnabled = false;
            // 
            // HelpPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = Color.Transparent;
            this.Controls.Add(this._centralHelpPage);
            this.Name = "HelpPage";
            this.Size = new System.Drawing.Size(204, 147);
            this.ResumeLayout(false);

        }
    }
}
