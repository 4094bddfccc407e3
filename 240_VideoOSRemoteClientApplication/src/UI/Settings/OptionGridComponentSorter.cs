/*
 * Sorts a ListView by the column whose header was clicked and marks that header with an up or down
 * arrow template. It remembers the last header and direction between clicks, so clicking the same
 * header again reverses the order. A different header starts in ascending order and resets the old
 * header's template.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace VideoOS.RemoteClient.Application.UI.Settings;

public class OptionGridComponentSorter
{
    /// <summary>
    /// Compared by reference, so the same header object must come back on each click for the
    /// direction to toggle.
    /// </summary>
    private GridViewColumnHeader _lastHeaderClicked;
    private ListSortDirection _lastDirection;

    public void Sort(ListView listView, GridViewColumnHeader headerClicked)
    {
        // A null header and the padding header that fills the space after the last column are both
        // ignored.
        if (headerClicked is { Role: not GridViewColumnHeaderRole.Padding })
        {
            ListSortDirection direction;
            // Example: A gives ascending, A again gives descending, then B gives ascending, and A
            // after that starts ascending again because the last header was B.
            if (!ReferenceEquals(headerClicked, _lastHeaderClicked))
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

            // The header's Tag names the property to sort by.
            var header = headerClicked.Tag as string;
            Sort(header, direction, listView);

            if (direction == ListSortDirection.Ascending)
            {
                headerClicked.Column.HeaderTemplate = listView.FindResource("HeaderTemplateArrowUp") as DataTemplate;
            }
            else
            {
                headerClicked.Column.HeaderTemplate = listView.FindResource("HeaderTemplateArrowDown") as DataTemplate;
            }

            // Only the previous header is reset to the plain template; the clicked one keeps its
            // new arrow.
            if (_lastHeaderClicked != null && !ReferenceEquals(_lastHeaderClicked, headerClicked))
            {
                _lastHeaderClicked.Column.HeaderTemplate = listView.FindResource("HeaderTemplate") as DataTemplate;
            }

            _lastHeaderClicked = headerClicked;
            _lastDirection = direction;
        }
    }
    /// <summary>
    /// Clears any earlier sort descriptions so that only one column sorts at a time; it works on
    /// the default view of ItemsSource, which any other user of that view will also see sorted.
    /// </summary>
    private static void Sort(string sortBy, ListSortDirection direction, ListView listView)
    {
        ICollectionView dataView = CollectionViewSource.GetDefaultView(listView.ItemsSource);

        dataView.SortDescriptions.Clear();
        SortDescription sd = new SortDescription(sortBy, direction);
        dataView.SortDescriptions.Add(sd);
        dataView.Refresh();
    }
}
