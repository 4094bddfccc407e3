/*
 * Hosts the option grid variant with a single title column. It binds the grid to an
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
    /// Interaction logic for OptionGridComponentOneTitle.xaml
    /// </summary>
    public partial class OptionGridComponentOneTitle : UserControl
    {
        OptionGridComponentSorter sorter = new OptionGridComponentSorter();

        public OptionGridComponentOneTitle()
        {
            InitializeComponent();
        }

        public OptionGridComponentOneTitle(OptionGridComponentModel model)
        {
            InitializeComponent();
            Application.ControllerManager.ThemeController.AddWpfControl(this, true);

            this.DataContext = model;

            // Remove "FollowServer" column if it is not used
            if (model.FollowServerVisibility == Visibility.Collapsed)
            {
                // Index 2 is the follow-server column. The grid view column, the helper grid child
                // and the helper column definition are removed together so all three stay aligned.
                _optionsGridView.Columns.RemoveAt(2);
                _helperGrid.Children.RemoveAt(2);
                _helperGrid.ColumnDefinitions.RemoveAt(2);
            }
        }

        private void _listView_Click(object sender, RoutedEventArgs e)
        {
            GridViewColumnHeader headerClicked = e.OriginalSource as GridViewColumnHeader;
            sorter.Sort(_listView, headerClicked);
        }
    }
}
