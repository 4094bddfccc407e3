using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VideoOS.RemoteClient.Plugin.HtmlViewItem.ViewModels;

namespace VideoOS.RemoteClient.Plugin.HtmlViewItem.Views
{
    /// <summary>
    /// Interaction logic for HtmlViewItemSetupWindow.xaml
    /// </summary>
    /// ComVisible has to be set on all WPF classes that was previously
    /// for legacy reasons used by the WPF/WinForms interop layer.
    [ComVisible(false)]
    public partial class HtmlViewItemSetupWindow : Window
    {
        public HtmlViewItemSetupWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Return pushes the typed text into URL straight away, instead of waiting for the
        /// binding's normal update trigger.
        /// </summary>
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                var bindingExpression = ((TextBox)sender).GetBindingExpression(TextBox.TextProperty);

                // https://stackoverflow.com/questions/29536650/force-textboxs-binding-to-update-the-source-property
                // Explicitly update the binding on a "Return" key press
                bindingExpression?.UpdateSource();
            }
        }

        private void HtmlSetupDialog_Loaded(object sender, RoutedEventArgs e)
        {
            _openTextBox.Focus();
        }

        /// <summary>
        /// Closing without OK, through Cancel or the window's close button, puts the view model's
        /// URL back to the item's saved URL.
        /// </summary>
        private void HtmlSetupDialog_Closed(object sender, System.EventArgs e)
        {
            if (DialogResult == null || DialogResult == false)
            {
                ((HtmlViewItemSetupWindowViewModel)DataContext).Cancel();
            }
        }
    }
}
