using System.Windows.Controls;

namespace VideoOS.Administration.WpfControls.Mvvm.Sort
{
    /// <summary>
    /// Command for toggling sort order for requested element.
    /// </summary>
    public sealed class ToggleSortCommand : CommandWithTarget<ItemsControl>
    {
        /// <summary>
        /// Choosing the order already in effect flips its direction. Any other order is set as is,
        /// and a null parameter clears sorting.
        /// </summary>
        protected override void Execute(ItemsControl target, object parameter)
        {
            var newOrder = (SortBase) parameter;
            var currentOrder = SortProperties.GetSortOrder(target);

            // Reverse the direction if we already sort by that
            if (newOrder != null && currentOrder != null)
            {
                if (newOrder.Equals(currentOrder))
                {
                    newOrder = newOrder.Reverse;
                }
            }

            SortProperties.SetSortOrder(target, newOrder);
        }
    }
}
