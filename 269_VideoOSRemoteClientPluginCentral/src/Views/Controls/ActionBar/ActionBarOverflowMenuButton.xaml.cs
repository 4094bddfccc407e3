/*
 * Code-behind for the overflow menu button of the action bar, which themes its icon dark at
 * construction and asks the bound view model for a fresh tooltip whenever one is about to open.
 */
using System.Windows;
using System.Windows.Controls;
using VideoOS.Platform.Client;
using VideoOS.Platform.UI;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Views.Controls.ActionBar
{
    /// <summary>
    /// Interaction logic for ActionBarOverflowMenuButton.xaml
    /// </summary>
    public partial class ActionBarOverflowMenuButton : Button
    {
        public ActionBarOverflowMenuButton()
        {
            InitializeComponent();
            ThemeManager.Instance.ApplyThemeOnElement(_buttonIcon, ThemeType.Dark);
        }

        /// <summary>
        /// Building the tooltip at each opening, rather than once, lets its text follow the view
        /// model's state at that moment; the DataContext must implement
        /// ISearchResultsActionViewModel.
        /// </summary>
        private void Button_ToolTipOpening(object sender, ToolTipEventArgs e)
        {
            ToolTip = ((ISearchResultsActionViewModel)DataContext).BuildToolTip();
        }
    }
}
