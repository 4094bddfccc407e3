/*
 * Options panel for keyboard bindings, bound to the view model it is given.
 */
using System.Windows;
using System.Windows.Controls;

using VideoOS.RemoteClient.Plugin.KeyboardSupport.resources;

namespace VideoOS.RemoteClient.Plugin.KeyboardSupport
{
    /// <summary>
    /// Interaction logic for SettingsControl.xaml
    /// </summary>
    public partial class SettingsControl : UserControl
    {
        public SettingsControl(SettingsControlViewModel viewModel)
        {
            // The DataContext is set before InitializeComponent, so XAML bindings resolve against
            // the view model as soon as they are created.
            DataContext = viewModel;

            InitializeComponent();
        }

        /// <summary>
        /// Focuses _shortcutTextBox when loaded, so the next key press goes straight to it.
        /// </summary>
        private void SettingsControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            _shortcutTextBox.Focus();
        }
    }
}
