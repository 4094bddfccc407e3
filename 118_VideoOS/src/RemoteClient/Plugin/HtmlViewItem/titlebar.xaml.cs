/*
 * Navigation title bar control whose internal properties give other code in the assembly access to
 * its previous, next, home, refresh and print buttons, which are declared in the XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.RemoteClient.Plugin.HtmlViewItem
{
    public partial class Titlebar : UserControl
    {
        public Titlebar()
        {
            this.InitializeComponent();
        }

        internal Button PrevButton
        {
            get { return _prevButton; }
        }
        internal Button NextButton
        {
            get { return _nextButton; }
        }
        internal Button HomeButton
        {
            get { return _homeButton; }
        }
        internal Button RefreshButton
        {
            get { return _refreshButton; }
        }
        internal Button PrintButton
        {
            get { return _printButton; }
        }
    }
}
