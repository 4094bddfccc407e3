/*
 * Code-behind for a WPF user control; its constructor only builds the control's content from its
 * XAML.
 */
using System.Windows;
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.UI.Panels.ViewModels;
using VideoOS.UI.Common.WPF.Utils.RightToLeft;
using VideoOS.UI.Common.Utils;

namespace VideoOS.RemoteClient.Application.UI.Panels.Views
{
    /// <summary>
    /// Interaction logic for SelectBoundingBoxProvidersView.xaml
    /// </summary>
    public partial class SelectBoundingBoxProvidersView : UserControl
    {
        /// <summary>
        /// Constructor for SelectBoundingBoxProvidersView
        /// </summary>
        public SelectBoundingBoxProvidersView()
        {
            // Until this returns the control has no child elements, so any setup that uses them
            // belongs below it.
            InitializeComponent();
        }
    }
}
