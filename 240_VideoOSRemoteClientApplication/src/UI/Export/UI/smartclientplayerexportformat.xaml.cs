using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.UI.Export.Formats.resources;
using ApplicationController = VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController;

namespace VideoOS.RemoteClient.Application.UI.Export.UI
{
    /// <summary>
    /// Interaction logic for SmartClientPlayerExportFormat.xaml
    /// </summary>
    internal partial class SmartClientPlayerExportFormat
    {
        /// <summary>
        /// Help topic opened from the 32-bit help link; passed unchanged to
        /// ApplicationController.ShowHelp.
        /// </summary>
        private const int _helpId = 22;

        /// <summary>
        /// Initializes a new instance of the <see cref="SmartClientPlayerExportFormat"/> class.
        /// </summary>
        public SmartClientPlayerExportFormat()
        {
            InitializeComponent();
            // The localized checkbox caption is built here in code because it needs the offline
            // product name inserted into the format string.
            _includePlayer.Content = string.Format(CultureInfo.CurrentCulture, Strings.DatabaseIncludePlayer, OemResourceController.Instance.ProductNameOfflineString);
        }

        /// <summary>
        /// Gets the static title.
        /// </summary>
        /// <value>
        /// The static title.
        /// </value>
        public static string TitleStatic
        {
            get
            {
                // Static so the title can be read without creating the control; formatted with the
                // current culture on each read.
                return string.Format(CultureInfo.CurrentCulture,
                    Strings.DatabaseTitle, OemResourceController.Instance.MeltaLioString);
            }
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public static string Description
        {
            get
            {
                // Chooses a different description text for a 64-bit process than for a 32-bit one,
                // so the text depends on the running process, not on the operating system.
                string desc = Is64BitProcess ? Strings.DatabaseDescription64Bit : Strings.DatabaseDescription;
                return string.Format(CultureInfo.CurrentCulture, desc, 
                    OemResourceController.Instance.ProductNameOfflineString, OemResourceController.Instance.ProductNameString);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is 64 bit process.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is 64 bit process; otherwise, <c>false</c>.
        /// </value>
        public static bool Is64BitProcess
        {
            get
            {
                return Environment.Is64BitProcess;
            }
        }

        /// <summary>
        /// The help link does not navigate to its URI; it only opens the help topic.
        /// </summary>
        private void Hyperlink32BitHelp_OnRequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            ApplicationController.ShowHelp(_helpId, null);
        }
    }
}
