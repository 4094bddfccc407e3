/*
 * Code-behind for the footer view; it only loads its XAML, and the footer view model supplies the
 * data.
 */
using System.Windows;
using System.Windows.Controls;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Application.UI.Retrievals
{
    /// <summary>
    /// Interaction logic for RetrievalDialogFooter.xaml
    /// </summary>
    public partial class RetrievalDialogFooter : UserControl
    {
        public RetrievalDialogFooter()
        {
            InitializeComponent();
        }
    }
}
