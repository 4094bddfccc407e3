/*
 * Hosts the option grid variant with two title columns. It binds the grid to an
 * OptionGridComponentModel and routes header clicks to its own sorter, which remembers the last
 * header and direction so that repeated clicks on one column flip the order.
 */
using System.Windows;
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.UI.Options.resources;

namespace VideoOS.RemoteClient.Application.UI.Options
{
    /// <summary>
    /// Interaction logic for OptionGridComponentTwoTitles.xaml
    /// </summary>
    public partial class OptionGridComponentTwoTitles : UserControl
    {
        OptionGridComponentSorter sorter = new OptionGridComponentSorter();

        public OptionGridComponentTwoTitles()
        {
            InitializeComponent();
        }

        public OptionGridComponentTwoTitles(OptionGridComponentModel model)
        {
            InitializeComponent();
            Application.ControllerManager.ThemeController.AddWpfControl(this, true);

            this.DataContext = model;

            // Remove "FollowServer" column if it is not used
            if (model.FollowServerVisibility == Visibility.Collapsed)
            {
                // Index 3 here, one higher than in the single-title grid, because the extra title
                // column sits before the follow-server column. The three collections are trimmed
                // together to stay aligned.
                _optionsGridView.Columns.RemoveAt(3);
                _helperGrid.Children.RemoveAt(3);
                _helperGrid.ColumnDefinitions.RemoveAt(3);
            }
        }

        private void _listView_Click(object sender, RoutedEventArgs e)
        {
            GridViewColumnHeader headerClicked = e.OriginalSource as GridViewColumnHeader;
            sorter.Sort(_listView, headerClicked);
        }

    }
}
