/*
 * Code-behind for an action bar button that applies the dark theme to its icon and, each time a
 * tooltip is about to open, replaces the tooltip with one built by the bound view model.
 */
using System.Windows;
using System.Windows.Controls;
using VideoOS.Platform.Client;
using VideoOS.Platform.UI;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Views.Controls.ActionBar
{
    /// <summary>
    /// Interaction logic for ActionBarButton.xaml
    /// </summary>
    public partial class ActionBarButton : Button
    {
        public ActionBarButton()
        {
            InitializeComponent();
            // _buttonIcon is created by InitializeComponent, so the theme can only be applied
            // after that call.
            ThemeManager.Instance.ApplyThemeOnElement(_buttonIcon, ThemeType.Dark);
        }

        private void Button_ToolTipOpening(object sender, ToolTipEventArgs e)
        {
            // The DataContext must implement ISearchResultsActionViewModel, or the cast throws.
            ToolTip = ((ISearchResultsActionViewModel)DataContext).BuildToolTip();
        }
    }
}
