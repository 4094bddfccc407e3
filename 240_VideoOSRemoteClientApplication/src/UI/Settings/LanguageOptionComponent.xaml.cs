/*
 * Code-behind for the language options view. It sets the view model as DataContext, registers the
 * control for theming, and stops the list from scrolling items into view except during arrow-key
 * navigation.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace VideoOS.RemoteClient.Application.UI.Settings
{
    /// <summary>
    /// Interaction logic for LanguageOptionComponent.xaml
    /// </summary>
    internal partial class LanguageOptionComponent
    {
        public LanguageOptionComponent(LanguageOptionComponentViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;

            Application.ControllerManager.ThemeController.AddWpfControl(this);
        }
        
        /// <summary>
        /// Marking the request handled keeps the list from jumping when an item is clicked; Up and
        /// Down are left alone so keyboard selection stays visible.
        /// </summary>
        private void LanguageList_OnRequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            if (Keyboard.IsKeyDown(Key.Up) || Keyboard.IsKeyDown(Key.Down))
                return;

            e.Handled = true;
        }
    }
}
