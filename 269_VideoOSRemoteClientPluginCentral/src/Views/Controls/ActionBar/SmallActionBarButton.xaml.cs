/*
 * Code-behind for the compact action bar button, which gives its icon the dark theme and rebuilds
 * the tooltip from the bound view model each time it is about to open.
 */
using System.Windows.Controls;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels;
using VideoOS.Platform.Client;
using VideoOS.Platform.UI;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Views.Controls.ActionBar
{
    /// <summary>
    /// Interaction logic for SmallActionBarButton.xaml
    /// </summary>
    public partial class SmallActionBarButton : Button
    {
        public SmallActionBarButton()
        {
            InitializeComponent();
            // Runs after InitializeComponent because the named _buttonIcon element only exists
            // once the XAML is loaded.
            ThemeManager.Instance.ApplyThemeOnElement(_buttonIcon, ThemeType.Dark);
        }

        private void Button_ToolTipOpening(object sender, System.Windows.Controls.ToolTipEventArgs e)
        {
            // The cast throws if the DataContext is not an ISearchResultsActionViewModel.
            ToolTip = ((ISearchResultsActionViewModel)DataContext).BuildToolTip();
        }
    }
}
