using System;
using System.Windows;
using System.Windows.Controls;
using VideoOS.LogViewer.UI.ViewModels;

namespace VideoOS.LogViewer.UI.Controls
{
    /// <summary>
    /// Horizontal panel that shows as many filter tags as fit on one line and counts the ones it
    /// hides.
    /// </summary>
    public class FilterSummaryStackPanel : StackPanel
    {
        protected override Size MeasureOverride(Size availableSize)
        {
            // A size is invalid if the Width or Height are not a number. This triggers an exception when VideoOS.LogViewer.exe is starting up.
            // Therefore we make sure we are using zeros, instead.
            var size = new Size(0, 0);
            // Without a FilterSelectionControlViewModel there are no counters to update, so the
            // panel measures as zero.
            var dataContext = DataContext as FilterSelectionControlViewModel;
            if (dataContext == null)
            {
                return size;
            }

            // Reset counters
            dataContext.NumberOfDisplayedTags = 0;
            dataContext.NumberOfHiddenTags = 0;
            // Tags are hidden once their running width plus these 200 units would exceed the
            // available width; with 800 available, tags are shown up to a total of 600.
            const int Reserved = 200; // Reserved space for other UI elements
            // Every child is made visible again before measuring, so tags hidden in an earlier
            // pass can reappear when the panel gets wider.
            foreach (UIElement child in InternalChildren)
            {
                // Make one child at a time visible to figure out how much space it requires
                child.Visibility = Visibility.Visible;
                child.Measure(availableSize);

                // Check if this child pushes us over the edge of the stack panel
                if (size.Width + child.DesiredSize.Width + Reserved > availableSize.Width)
                {
                    // Index out of range, so we do not show the remaining tags.
                    dataContext.NumberOfHiddenTags++;
                    child.Visibility = Visibility.Collapsed; //<- don't count invisible part
                }

                // Count the elements we are going to display
                if (child.DesiredSize.Width != 0.0 && child.DesiredSize.Height != 0.0)
                {
                    // This is necessary, because despite setting child.Visibility to false we still measure and add up
                    // the size requirement. In case all children did fit into the overall available width there would not be
                    // a single collapsed tag. Hence, the size of all tags would be calculated even though the stack panel can
                    // only display so much tags in a single line. This results in two lines of tags being displayed in the
                    // stack panel. In result only the tags being displayed in the first row upon the initial start of the
                    // software were displayed.
                    dataContext.NumberOfDisplayedTags++;
                }

                // Collapsed children measure to zero, so adding their size leaves the total
                // unchanged.
                size.Width += child.DesiredSize.Width;
                size.Height = Math.Max(size.Height, child.DesiredSize.Height);
            }
            return size;
        }
    }
}
