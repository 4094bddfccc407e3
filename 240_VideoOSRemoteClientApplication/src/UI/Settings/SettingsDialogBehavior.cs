/*
 * Hooks the settings window's lifetime into its view model. After the first render, the current
 * size is stored without marking the state dirty. Closing is blocked unless the selected page
 * saves or the user agrees to drop changes. Unloading detaches the behavior and closes the view
 * model, and the Help command is routed to the view model. Every handler assumes the window's
 * DataContext is a SettingsDialogViewModel.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using Microsoft.Xaml.Behaviors;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.UI.Settings.resources;
using VideoOS.Common.Definition;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using Environment = System.Environment;

namespace VideoOS.RemoteClient.Application.UI.Settings
{
    /// <summary>
    /// Settings dialog behavior
    /// </summary>
    public class SettingsDialogBehavior : Behavior<Window>
    {
        /// <summary>
        /// One binding instance is created per behavior, so the same object can be removed again in
        /// OnDetaching.
        /// </summary>
        private readonly CommandBinding _helpCommandBinding;

        /// <summary>
        /// Constructor
        /// </summary>
        public SettingsDialogBehavior()
        {
            _helpCommandBinding = new CommandBinding(ApplicationCommands.Help, HelpCommandExecuted);
        }

        /// <inheritdoc />
        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.Unloaded += AssociatedObject_Unloaded;
            AssociatedObject.ContentRendered += AssociatedObject_ContentRendered;
            AssociatedObject.Closing += AssociatedObject_Closing;

            AssociatedObject.CommandBindings.Add(_helpCommandBinding);
        }

        /// <inheritdoc />
        protected override void OnDetaching()
        {
            base.OnDetaching();

            AssociatedObject.Closing -= AssociatedObject_Closing;
            AssociatedObject.ContentRendered -= AssociatedObject_ContentRendered;
            AssociatedObject.Unloaded -= AssociatedObject_Unloaded;

            AssociatedObject.CommandBindings.Remove(_helpCommandBinding);
        }

        private void AssociatedObject_Unloaded(object sender, RoutedEventArgs e)
        {
            // Detaching first removes the event handlers and the Help binding, so nothing calls
            // into the view model after Close clears its components.
            Detach();

            var viewModel = (SettingsDialogViewModel)((Window)sender).DataContext;
            viewModel.Close();
        }

        private void AssociatedObject_ContentRendered(object sender, EventArgs e)
        {
            var viewModel = (SettingsDialogViewModel)((Window)sender).DataContext;

            // Passing false leads to SetStateAsNonDirty, so the initial size is recorded without
            // flagging the state as changed.
            viewModel.SaveDialogState(false);
        }

        private void AssociatedObject_Closing(object sender, CancelEventArgs e)
        {
            var window = (Window)sender;
            var viewModel = (SettingsDialogViewModel)window.DataContext;

            // Allow close only if save is successful
            var result = viewModel.TrySaveChanges(out var errorMessage);

            if (!result)
            {
                // Show user why save failed and ask if allowed to close the window and ignore changes
                var messageBoxResult = WpfMessageBox.Show(window, $"{errorMessage ?? Strings.SettingsDialogSaveFailedUnknownError}{Environment.NewLine}{Environment.NewLine}{Strings.SettingsDialogSaveFailedErrorMessage}", Strings.SettingsDialogSaveFailedErrorMessageTitle, WpfMessageBoxButton.YesNo, WpfMessageBoxImage.Warning);

                // Cancel if not allowed to close
                if (messageBoxResult == WpfMessageBoxResult.No)
                {
                    // Cancelling the Closing event keeps the window open with its unsaved edits,
                    // and the size is not saved on this path.
                    e.Cancel = true;
                    return;
                }
            }
            // Reached when the save succeeded or the user chose Yes; true stores the window size
            // as a real state change.
            viewModel.SaveDialogState(true);
        }

        private void HelpCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var viewModel = (SettingsDialogViewModel)((Window)sender).DataContext;
            viewModel.Help();
            e.Handled = true;
        }
    }
}
