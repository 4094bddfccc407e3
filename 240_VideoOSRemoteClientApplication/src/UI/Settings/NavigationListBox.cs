/*
 * Gives the settings navigation list a chance to save, or veto, before its selection moves. An
 * attached property on each ListBoxItem hooks preview mouse and navigation-key input, finds the
 * enclosing NavigationListBox in the visual tree and raises its SelectionChanging event. The
 * behaviour on the list handles that event by asking the list's data context to save. On failure
 * it asks the user whether to continue, and answering No sets Cancel. Cancel makes the item
 * handler mark the input handled, so the selection stays put. All handlers are removed when the
 * list or the item unloads.
 */
using System;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;
using System.Windows;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.UI.Settings.resources;
using VideoOS.Common.Definition;
using VideoOS.UI.Common.WPF.Utils;
using VideoOS.UI.Common.WPF.Utils.MessageBox;

namespace VideoOS.RemoteClient.Application.UI.Settings
{
    public class NavigationListBox : ListBox
    {
        /// <summary>
        /// Raised only by NavigationListBoxItemBehavior before input reaches the list, not by
        /// ListBox itself.
        /// </summary>
        public event EventHandler<SelectionChangingEventArgs> SelectionChanging;

        public void OnSelectionChanging(SelectionChangingEventArgs e)
        {
            SelectionChanging?.Invoke(this, e);
        }
    }

    /// <summary>
    /// SelectedComponentId is Guid.Empty for keyboard navigation, where the target item is not
    /// known; Cancel is set by handlers to block the move.
    /// </summary>
    public class SelectionChangingEventArgs : EventArgs
    {
        public SelectionChangingEventArgs(Guid selectedComponentId)
        {
            SelectedComponentId = selectedComponentId;
        }

        public Guid SelectedComponentId { get; set; }
        public bool Cancel { get; set; }
    }

    public class NavigationListBoxBehavior : Behavior<NavigationListBox>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Unloaded += AssociatedObject_Unloaded;
            AssociatedObject.SelectionChanging += AssociatedObject_SelectionChanging;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.Unloaded -= AssociatedObject_Unloaded;
            AssociatedObject.SelectionChanging -= AssociatedObject_SelectionChanging;
        }

        /// <summary>
        /// Detach on unload also runs OnDetaching, which removes both subscriptions.
        /// </summary>
        private void AssociatedObject_Unloaded(object sender, RoutedEventArgs e)
        {
            Detach();
        }

        private void AssociatedObject_SelectionChanging(object sender, SelectionChangingEventArgs e)
        {
            // The sender is the list itself, and its DataContext must implement
            // IPersistableComponent, or the cast throws.
            var dataContext = (NavigationListBox)sender;
            var navigationListViewModel = (IPersistableComponent)dataContext.DataContext;
            string errorMessage;
            // A successful save does nothing more, so the click or key press moves the selection
            // as usual.
            bool saveChangesResult = navigationListViewModel.TrySaveChanges(out errorMessage);
            if (!saveChangesResult)
            {
                // The message is the error text (or a generic one when null), a blank line, then
                // the prompt; Yes goes on despite the failed save.
                WpfMessageBoxResult messageBoxResult = WpfMessageBox.Show(
                    dataContext,
                    string.Format(
                        "{0}{1}{1}{2}",
                        errorMessage ?? Strings.SettingsDialogSaveFailedUnknownError,
                        Environment.NewLine,
                        Strings.SettingsDialogSaveFailedErrorMessage),
                    Strings.SettingsDialogSaveFailedErrorMessageTitle,
                    WpfMessageBoxButton.YesNo,
                    WpfMessageBoxImage.Warning
                    );
                if (messageBoxResult == WpfMessageBoxResult.No)
                {
                    e.Cancel = true;
                    return;
                }

                // After a click, the target id is passed on explicitly; keyboard input carries
                // Guid.Empty and is left to the list's own handling.
                if (e.SelectedComponentId != Guid.Empty)
                {
                    navigationListViewModel.SetSelectedComponent(e.SelectedComponentId);
                }
            }
        }
    }

    internal static class NavigationListBoxItemBehavior
    {
        public static bool GetIsAttached(ListBoxItem listBoxItem)
        {
            return (bool)listBoxItem.GetValue(IsAttachedProperty);
        }

        public static void SetIsAttached(ListBoxItem listBoxItem, bool value)
        {
            listBoxItem.SetValue(IsAttachedProperty, value);
        }

        // Using a DependencyProperty as the backing store for IsAttached.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IsAttachedProperty =
            DependencyProperty.RegisterAttached("IsAttached", typeof(bool), typeof(NavigationListBoxItemBehavior), new UIPropertyMetadata(false, OnIsAttachedChanged));

        private static void OnIsAttachedChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            var listBoxItem = dependencyObject as ListBoxItem;
            if (listBoxItem == null)
                return;

            // Only true attaches handlers; setting false removes nothing, and the handlers come
            // off only in ListBoxItem_Unloaded.
            if (e.NewValue is bool && (bool)e.NewValue == true)
            {
                listBoxItem.PreviewMouseDown += ListBoxItem_PreviewMouseDown;
                listBoxItem.PreviewKeyDown += ListBoxItem_PreviewKeyDown;
                listBoxItem.Unloaded += ListBoxItem_Unloaded;
            }
        }
        /// <summary>
        /// Keys that move a list selection; all other keys pass through without a save attempt.
        /// </summary>
        static readonly Key[] _listBoxNavigationKeys = new[] { Key.Up, Key.Down, Key.PageUp, Key.PageDown, Key.Home, Key.End };

        private static void ListBoxItem_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var listBoxItem = (ListBoxItem)sender;

            // Clicks on the selected item, or on content without a component id, are swallowed, so
            // they never trigger a save.
            if (listBoxItem.IsSelected)
            {
                e.Handled = true;

                return;
            }

            var component = listBoxItem.Content as IComponentIdentity;
            if (component == null)
            {
                e.Handled = true;

                return;
            }

            // The callback marks the mouse event handled only if a handler cancelled, which keeps
            // the list from selecting this item.
            FireSelectionChanging(listBoxItem, component.Id, () => e.Handled = true);
        }

        private static void ListBoxItem_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (!_listBoxNavigationKeys.Contains(e.Key))
            {
                return;
            }

            var listBoxItem = (ListBoxItem)sender;
            // A key alone does not say which item comes next, so Guid.Empty is sent.
            FireSelectionChanging(listBoxItem, Guid.Empty, () => e.Handled = true);
         }

        static void ListBoxItem_Unloaded(object sender, RoutedEventArgs e)
        {
            var listBoxItem = (ListBoxItem)sender;
            listBoxItem.PreviewMouseDown -= ListBoxItem_PreviewMouseDown;
            listBoxItem.PreviewKeyDown -= ListBoxItem_PreviewKeyDown;
            listBoxItem.Unloaded -= ListBoxItem_Unloaded;
        }

        /// <summary>
        /// Without an enclosing NavigationListBox, no event is raised and the input proceeds.
        /// </summary>
        private static void FireSelectionChanging(ListBoxItem listBoxItem, Guid selectedComponentId, Action setEventHandled)
        {
            var navigationListBox = FindParent<NavigationListBox>(listBoxItem);
            if (navigationListBox != null)
            {
                var e = new SelectionChangingEventArgs(selectedComponentId);
                navigationListBox.OnSelectionChanging(e);
                if (e.Cancel)
                {
                    setEventHandled();
                }
            }
        }

        /// <summary>
        /// Walks up the visual tree recursively, starting from the parent, and returns the nearest
        /// ancestor of type T, or null at the root.
        /// </summary>
        private static T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            DependencyObject parentDependencyObject = VisualTreeHelper.GetParent(child);

            if (parentDependencyObject == null)
                return null;

            var parent = parentDependencyObject as T;
            if (parent == null)
            {
                parent = FindParent<T>(parentDependencyObject);
            }

            return parent;
        }
    }
}
