/*
 * WPF user control whose constructor only loads the elements declared in its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.UI.Panels.ViewModels;
using VideoOS.Platform.Messaging;
using VideoOS.UI.Common.WPF.Utils.RightToLeft;
using VideoOS.UI.Common.Utils;
using VideoOS.Platform.Live.TransparentHostControl;

namespace VideoOS.RemoteClient.Application.UI.Panels.Views
{
    /// <summary>
    /// Interaction logic for CameraPropertiesView.xaml
    /// </summary>
    public partial class CameraPropertiesView : UserControl
    {
        /// <summary>
        /// Constructor for Camerapropertiesview
        /// </summary>
        public CameraPropertiesView()
        {
            // Named elements stay null until this call returns, so any added setup that uses them
            // must follow it.
            InitializeComponent();
        }
    }

}
