/*
 * WPF user control whose construction consists only of loading the visual tree described by its
 * XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.UI.Panels.ViewModels;
using VideoOS.RemoteClient.SharedComponent.Utils;
using VideoOS.UI.Common.WPF.Utils.RightToLeft;
using VideoOS.UI.Common.Utils;

namespace VideoOS.RemoteClient.Application.UI.Panels.Views
{
    /// <summary>
    /// Interaction logic for PlatformPropertiesView.xaml
    /// </summary>
    public partial class PlatformPropertiesView : UserControl
    {
        /// <summary>
        /// Constructor for Platformpropertiesview
        /// </summary>
        public PlatformPropertiesView()
        {
            // Any constructor code that reads named elements or resources from the markup must run
            // after this call.
            InitializeComponent();
        }
    }

}
