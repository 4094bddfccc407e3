/*
 * Builds an admin help panel: the constructor fills the banner and header from OEM resources,
 * finds a help HTML file under the calling assembly's folder for the current UI culture, and gives
 * its text to the embedded browser after product-name markers are replaced. If no file exists for
 * that culture, the en-US copy is used.
 */
using System;
using System.Windows.Forms;
using System.IO;
using VideoOS.IM.Plugin.Localization;
using System.Threading;
using VideoOS.IM.Plugin.WPFControls.CommonCode.OEM;

namespace VideoOS.IM.Plugin.Admin
{
    public partial class HelpPage : System.Windows.Forms.UserControl
    {
        private string HTML_FOLDER = @"admin\HTML";
        private const string HTML_HELPFILE = "IncidentManagerHelp.html";
        private const string HTML_EN_US = "en-US";
      
        public HelpPage()
        {
            InitializeComponent();
            string pluginPath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetCallingAssembly().Location);

            _bannerLeft.BackgroundImage = OemResourcesController.Instance.BannerLeft;
            _bannerMiddle.BackgroundImage = OemResourcesController.Instance.BannerMiddle;
            _bannerRight.BackgroundImage = OemResourcesController.Instance.BannerRight;
            _incidentsIcon.Image = Properties.Resources.IncidentManager;
            _incidentsLabel.Text = Localization.Resources.Strings.Incidents + ":";

            // For a UI culture of de-DE this gives admin\HTML\de-DE\IncidentManagerHelp.html,
            // relative to the plugin folder.
            string relHtmlPath = $@"{HTML_FOLDER}\{Thread.CurrentThread.CurrentUICulture}\{HTML_HELPFILE}";
            string htmlFileAbsPath = Path.Combine(pluginPath, relHtmlPath);
            if (!File.Exists(htmlFileAbsPath))
            {
                // Only this one fallback is tried, so an en-US file that is also absent makes
                // File.ReadAllText throw in GetOemableHelp.
                relHtmlPath = HTML_FOLDER + @"\" + HTML_EN_US + @"\IncidentManagerHelp.html";
                htmlFileAbsPath = Path.Combine(pluginPath, relHtmlPath);
            }
            // The browser gets the text itself rather than the file path, so it shows the
            // OEM-substituted names.
            _centralHelpPage.DocumentText = GetOemableHelp(htmlFileAbsPath);
        }

        /// <summary>
        /// Gets the text of IncidentManagerHelp.html with the product name markers replaced by the OEM names.
        /// </summary>
        /// <param name="helpHtmlFilePath">The IncidentManagerHelp.html file path.</param>
        /// <returns>The parsed string.</returns>
        private string GetOemableHelp(string helpHtmlFilePath)
        {
            string ManagerAppMarker = "##IncidentManagerApplicationName##";
            string smartClientMarker = "##SmartClientProductName##";
            System.Text.StringBuilder sb = new System.Text.StringBuilder(File.ReadAllText(helpHtmlFilePath));
            // StringBuilder.Replace swaps every occurrence of the marker, not just the first.
            sb.Replace(ManagerAppMarker, OemResourcesController.Instance.IncidentManagerApplicationName);
            sb.Replace(smartClientMarker, OemResourcesController.Instance.SmartClientProductName);
            return sb.ToString();
        }
    }
}
