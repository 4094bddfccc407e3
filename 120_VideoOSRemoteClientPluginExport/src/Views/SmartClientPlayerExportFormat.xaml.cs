/*
 * Settings panel for the player export format, which the export settings dialog hosts as a tab.
 * Its texts are built from Strings format resources filled with OEM product names from
 * OemResourceController, under the current culture.
 */
using System.Globalization;
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Plugin.Export.Properties;

namespace VideoOS.RemoteClient.Plugin.Export.Views
{
    /// <summary>
    /// Interaction logic for SmartClientPlayerExportFormat.xaml
    /// </summary>
    internal partial class SmartClientPlayerExportFormat : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SmartClientPlayerExportFormat"/> class.
        /// </summary>
        public SmartClientPlayerExportFormat()
        {
            InitializeComponent();
            // The _includePlayer label is set in code because the offline product name has to be
            // inserted at runtime.
            _includePlayer.Content = string.Format(CultureInfo.CurrentCulture, Strings.DatabaseIncludePlayer, OemResourceController.Instance.ProductNameOfflineString);
        }

        /// <summary>
        /// Title.
        /// </summary>
        public static string TitleStatic
        {
            // Uses the same formula as ExportSettingsDialog.SmartClientPlayerTitle, so this title
            // and that dialog's tab header match.
            get { return string.Format(CultureInfo.CurrentCulture, Strings.DatabaseTitle, OemResourceController.Instance.MeltaLioString); }
        }

        /// <summary>
        /// Description.
        /// </summary>
        public static string Description
        {
            // Puts both the offline product name and the product name into the description format.
            get { return string.Format(CultureInfo.CurrentCulture, Strings.DatabaseDescription64Bit, OemResourceController.Instance.ProductNameOfflineString, OemResourceController.Instance.ProductNameString); }
        }

        /// <summary>
        /// Header
        /// </summary>
        public static string Header
        {
            get { return string.Format(CultureInfo.CurrentCulture, Strings.SettingsSmartClientPlayerFormatHeader, OemResourceController.Instance.ProductNameOfflineString); }
        }
    }
}
