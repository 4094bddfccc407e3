/*
 * Code-behind for a control whose export name text box selects all its text whenever its binding
 * pushes a new value in, and which writes the typed text back to the bound source as soon as
 * Return is pressed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace VideoOS.RemoteClient.Application.UI.Export.UI
{
    /// <summary>
    /// Interaction logic for GeneralSectionComponent.xaml
    /// </summary>
    public partial class GeneralSectionComponent
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GeneralSectionComponent"/> class.
        /// </summary>
        public GeneralSectionComponent()
        {
            InitializeComponent();
        }

        private void _txtExportName_TargetUpdated(object sender, DataTransferEventArgs e)
        {
            // Focus comes before SelectAll so the next keystroke replaces the whole name.
            _txtExportName.Focus();
            _txtExportName.SelectAll();
        }

        private void _txtExportName_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                TextBox textBox = (TextBox)sender;
                DependencyProperty prop = TextBox.TextProperty;

                BindingExpression binding = BindingOperations.GetBindingExpression(textBox, prop);
                // The null check covers a Text property with no binding. Handled stays false, so
                // Return keeps routing to other handlers.
                if (binding != null)
                    binding.UpdateSource();
            }
        }
    }
}
