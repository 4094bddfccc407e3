/*
 * Exposes the title bar's _prevButton and _homeButton as internal properties so that other classes
 * in the assembly can reach them.
 */
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.ReportingType
{
    /// <summary>
    /// Interaction logic for Titlebar.xaml
    /// </summary>
    public partial class Titlebar : UserControl
    {
        internal Button PrevButton { get { return _prevButton; } }
        internal Button HomeButton { get { return _homeButton; } }

        public Titlebar()
        {
            InitializeComponent();
        }
    }

}
