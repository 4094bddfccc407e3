/*
 * Code-behind for the error view. Double-clicking its file path box selects and copies the text.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace Calbevia.Patch.Bootstrapper.NET8.Views
{
    /// <summary>
    /// Interaction logic for ErrorView.xaml
    /// </summary>
    public partial class ErrorView : UserControl
    {
        public ErrorView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Selects all the text for visual feedback, then puts the same text on the clipboard
        /// through the Windows Forms Clipboard API.
        /// </summary>
        private void FilePathTextBox_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (sender is TextBox tb)
            {
                tb.SelectAll();
                System.Windows.Forms.Clipboard.SetText(tb.Text);
            }
        }
    }
}
