/*
 * Code-behind that only loads the view's XAML-defined content.
 */
using System.Windows.Controls;

namespace VideoOS.RemoteClient.Application.UI.Search
{
    public partial class KeywordsView
    {
        public KeywordsView()
        {
            InitializeComponent();
        }
    }
}
