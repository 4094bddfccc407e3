/*
 * Makes a DataGrid a single Tab stop and keeps arrow-key navigation inside it. When the grid
 * itself receives keyboard focus, focus moves to a cell of the selected row, and the first row is
 * selected if nothing is. The behavior detaches itself when the grid unloads.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Xaml.Behaviors;
using VideoOS.UI.Common.WPF.Utils.ExtensionMethods;

namespace VideoOS.RemoteClient.AccessControl.UI
{
    public class FocusableGridBehavior : Behavior<DataGrid>
    {
        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.IsTabStop = true;
            KeyboardNavigation.SetDirectionalNavigation(AssociatedObject, KeyboardNavigationMode.Contained);
            AssociatedObject.GotFocus += AssociatedObject_GotFocus;
            AssociatedObject.Unloaded += AssociatedObject_Unloaded;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            AssociatedObject.GotFocus -= AssociatedObject_GotFocus;
            AssociatedObject.Unloaded -= AssociatedObject_Unloaded;
        }

        private void AssociatedObject_GotFocus(object sender, RoutedEventArgs e)
        {
            // GotFocus is routed and also arrives from cells inside the grid; only focus that
            // lands on the grid itself is redirected.
            if (AssociatedObject.IsKeyboardFocused)
            {
                if (AssociatedObject.Items.Count > 0 && AssociatedObject.SelectedIndex == -1)
                    AssociatedObject.SelectedIndex = 0;
                ItemContainerGenerator generator = AssociatedObject.ItemContainerGenerator;
                if (generator != null)
                {
                    // Returns null when the row has no generated container, for example when it is
                    // virtualized, or when SelectedIndex is still -1 in an empty grid; focus then
                    // stays on the grid.
                    DependencyObject container = generator.ContainerFromIndex(AssociatedObject.SelectedIndex);
                    if (container != null)
                    {
                        // The first DataGridCell found among the row's descendants gets both
                        // logical and keyboard focus.
                        DataGridCell cell = container.GetDescendants<DataGridCell>().FirstOrDefault();
                        if (cell != null)
                        {
                            cell.Focus();
                            Keyboard.Focus(cell);
                        }
                    }
                }
            }
        }

        private void AssociatedObject_Unloaded(object sender, RoutedEventArgs e)
        {
            Detach();
        }
    }
}
