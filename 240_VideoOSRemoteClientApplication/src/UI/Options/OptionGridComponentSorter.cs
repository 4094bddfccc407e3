using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using VideoOS.RemoteClient.Application.Common;

namespace VideoOS.RemoteClient.Application.UI.Options
{
    public class OptionGridComponentSorter
    {
        /// <summary>
        /// Last column header that was clicked for sorting
        /// </summary>
        private GridViewColumnHeader _lastHeaderClicked;
        /// <summary>
        /// Sort direction of the last header clicked for sorting
        /// </summary>
        private ListSortDirection _lastDirection;

        /// <summary>
        /// Sorts the ListView named listView by the specific column named by the
        /// GridViewHeaderinSortColumn.  Only Columns headers with "Tag" properties defined
        /// as a Binding, with a Path, can be sorted.
        /// </summary>
        /// <param name="listView">The individual ListView to be sorted</param>
        /// <param name="headerClicked">GridViewHeader to be sorted by columns's Tag binding property</param>
        public void Sort(ListView listView, GridViewColumnHeader headerClicked)
        {
            //only sort if not a padding column (for stretching content)
            if (headerClicked != null && headerClicked.Role != GridViewColumnHeaderRole.Padding)
            {
                ListSortDirection direction;
                // A new header always starts ascending; clicking the same header again flips the
                // direction.
                if (headerClicked != _lastHeaderClicked)
                {
                    direction = ListSortDirection.Ascending;
                }
                else
                {
                    if (_lastDirection == ListSortDirection.Ascending)
                    {
                        direction = ListSortDirection.Descending;
                    }
                    else
                    {
                        direction = ListSortDirection.Ascending;
                    }
                }

                // A header without a string Tag, like the Value column, gives a null sort path;
                // that header is not hit-test visible, so it does not raise clicks.
                string BindingOnTag = headerClicked.Tag as string;
                Sort(BindingOnTag, direction, listView);

                //set arrow for direction sorted
                if (direction == ListSortDirection.Ascending)
                {
                    // The arrow templates come from the list view's resources, so each grid XAML
                    // must define these three keys.
                    headerClicked.Column.HeaderTemplate =
                        listView.FindResource("HeaderTemplateArrowUp") as DataTemplate;
                }
                else
                {
                    headerClicked.Column.HeaderTemplate =
                        listView.FindResource("HeaderTemplateArrowDown") as DataTemplate;
                }

                // Remove arrow from previously sorted header 
                if (_lastHeaderClicked != null && _lastHeaderClicked != headerClicked)
                {
                    _lastHeaderClicked.Column.HeaderTemplate =
                        listView.FindResource("HeaderTemplate") as DataTemplate;
                }

                _lastHeaderClicked = headerClicked;
                _lastDirection = direction;
            }
        }

        /// <summary>
        /// Sorts the ListView named listView by the sortBy column in the direction passed
        /// </summary>
        /// <param name="sortBy">string name of the binding column to sort by</param>
        /// <param name="direction">ascending or descending direction to sort</param>
        /// <param name="listView">The listView to apply the sorting to</param>
        private static void Sort(string sortBy, ListSortDirection direction, ListView listView)
        {
            // Sorts the shared default view of the settings list, so other controls bound to the
            // same list see the same order.
            ICollectionView dataView = CollectionViewSource.GetDefaultView(listView.ItemsSource);
            // Only one sort key is kept at a time; earlier sort keys are dropped.
            dataView.SortDescriptions.Clear();
            SortDescription sd = new SortDescription(sortBy, direction);
            dataView.SortDescriptions.Add(sd);
            dataView.Refresh();
        }
    }
}
