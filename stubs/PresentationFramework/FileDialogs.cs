// Stand-in for WPF's file dialogs (PresentationFramework, Microsoft.Win32): the open file dialog that
// 118's HTML view item setup keeps, so that its class loads. No dialog is shown here: ShowDialog
// answers that the user chose no file.
namespace Microsoft.Win32
{
    public class OpenFileDialog
    {
        public string FileName { get; set; } = string.Empty;

        public bool? ShowDialog()
        {
            return false;
        }
    }
}
