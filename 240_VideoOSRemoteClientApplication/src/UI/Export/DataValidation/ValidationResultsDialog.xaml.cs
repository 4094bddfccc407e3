/*
 * Creates the dialog's view model and assigns it as DataContext before InitializeComponent, so the
 * XAML bindings find it once the markup loads; callers reach it through ViewModel.
 */
using System.Windows;

namespace VideoOS.RemoteClient.Application.UI.Export.DataValidation
{
    /// <summary>
    /// Interaction logic for ValidationResultDialog.xaml
    /// </summary>
    internal partial class ValidationResultsDialog : Window
    {
        internal ValidationResultsDialogViewModel ViewModel { get; private set; }

        public ValidationResultsDialog()
        {
            ViewModel = new ValidationResultsDialogViewModel();
            DataContext = ViewModel;
            
            InitializeComponent();
        }
    }
}
