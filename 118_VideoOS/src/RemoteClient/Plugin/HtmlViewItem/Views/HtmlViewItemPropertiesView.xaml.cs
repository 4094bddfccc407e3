using System.Runtime.InteropServices;
using System.Windows.Controls;

namespace VideoOS.RemoteClient.Plugin.HtmlViewItem.Views
{
    /// <summary>
    /// Interaction logic for HtmlViewItemPropertiesView.xaml
    /// </summary>
    /// ComVisible has to be set on all WPF classes that was previously
    /// for legacy reasons used by the WPF/WinForms interop layer.
    [ComVisible(false)]
    public partial class HtmlViewItemPropertiesView : UserControl
    {
        public HtmlViewItemPropertiesView()
        {
            InitializeComponent();
        }
    }
}
