using System;
using System.Windows;
using Microsoft.Xaml.Behaviors;
using VideoOS.RemoteClient.Plugin.GisMap.UI.Controls.NavigationListBoxes.EventArgs;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.GisMap.UI.Controls.NavigationListBoxes.Behaviors
{
    /// <summary>
    /// Interaction logic for <see cref="NavigationListBoxBehaviorBase{TViewModel}"/> that controls the different states in a <see cref="NavigationListBox"/> user control.
    /// </summary>
    /// <typeparam name="TViewModel">
    /// The view model containing states for the <see cref="NavigationListBox"/>.
    /// </typeparam>
    internal abstract class NavigationListBoxBehaviorBase<TViewModel> : Behavior<NavigationListBox> where TViewModel : class
    {
        /// <summary>
        /// On selection changing.
        /// </summary>
        /// <param name="viewModel">
        /// The view model.
        /// </param>
        /// <param name="selectedComponentId">
        /// The selected Component ID.
        /// </param>
        protected abstract void OnSelectionChanging(TViewModel viewModel, Guid selectedComponentId);

        /// <inheritdoc />
        protected override void OnAttached()
        {
            base.OnAttached();
            // When the list box is unloaded, the behavior detaches itself, which removes both
            // handlers and so cannot leak through the list box.
            this.AssociatedObject.Unloaded += this.AssociatedObject_Unloaded;
            this.AssociatedObject.SelectionChanging += this.AssociatedObject_SelectionChanging;
        }

        /// <inheritdoc />
        protected override void OnDetaching()
        {
            this.AssociatedObject.Unloaded -= this.AssociatedObject_Unloaded;
            this.AssociatedObject.SelectionChanging -= this.AssociatedObject_SelectionChanging;
            // The handlers are removed before base detaching, while AssociatedObject is still set.
            base.OnDetaching();
        }

        private void AssociatedObject_Unloaded(object sender, RoutedEventArgs e)
        {
            this.Detach();
        }

        private void AssociatedObject_SelectionChanging(object sender, SelectionChangingEventArgs e)
        {
            sender.NullCheck();
            NavigationListBox eventSender = (NavigationListBox)sender;
            // The DataContext must be a TViewModel. Any other type makes the cast throw, and a
            // null DataContext passes null on to the derived class.
            TViewModel viewModel = (TViewModel)(eventSender.DataContext);
            this.OnSelectionChanging(viewModel, e.SelectedComponentId);
        }
    }
}
