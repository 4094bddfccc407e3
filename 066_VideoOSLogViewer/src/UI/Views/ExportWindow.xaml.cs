/*
 * Shows the export dialog bound to the given view model. When the name box loads, it is filled
 * with the view model's ExportName, focused and fully selected, so typing replaces that name.
 */
using System.Windows;
using System.Windows.Controls;
using VideoOS.LogViewer.UI.ViewModels;

namespace VideoOS.LogViewer.UI.Views
{
    /// <summary>
    /// Interaction logic for ExportWindow.xaml
    /// </summary>
    internal partial class ExportWindow : Window
    {
        public ExportWindow(ExportWindowViewModel exportWindowViewModel)
        {
            InitializeComponent();
            DataContext = exportWindowViewModel;
        }

        private void ExportNameTextBox_Loaded(object sender, RoutedEventArgs e)
        {
            exportNameTextBox.Text = ((ExportWindowViewModel)DataContext).ExportName;
            exportNameTextBox.Focus();
            exportNameTextBox.SelectAll();
        }
    }
}
