/*
 * Code-behind for the grid with two title columns; it matches the one-title grid, except that the
 * extra title column moves the follow-server column one place to the right.
 */
using System.Windows;
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.Controllers.Theme;

namespace VideoOS.RemoteClient.Application.UI.Settings
{
    /// <summary>
    /// Interaction logic for OptionGridComponentTwoTitles.xaml
    /// </summary>
    public partial class OptionGridComponentTwoTitles : UserControl
    {
        /// <summary>
        /// Keeps the sort state for this control only.
        /// </summary>
        OptionGridComponentSorter sorter = new OptionGridComponentSorter();
        public OptionGridComponentTwoTitles()
        {
            InitializeComponent();
        }

        public OptionGridComponentTwoTitles(OptionGridComponentModel model, ThemeController themeController)
        {
            InitializeComponent();
            themeController.AddWpfControl(this, true);
            DataContext = model;
            // Here the follow-server column is at index 3, and the gridview column, the helper
            // grid child and the column definition must be removed together.
            if (model.FollowServerVisibility == Visibility.Collapsed)
            {
                _optionsGridView.Columns.RemoveAt(3);
                _helperGrid.Children.RemoveAt(3);
                _helperGrid.ColumnDefinitions.RemoveAt(3);
            }
        }

        /// <summary>
        /// Only clicks that come from a column header start a sort.
        /// </summary>
        private void _listView_Click(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource is GridViewColumnHeader headerClicked)
            {
                sorter.Sort(_listView, headerClicked);
            }
        }
    }
}
