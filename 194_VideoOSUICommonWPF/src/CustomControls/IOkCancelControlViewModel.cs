using System.Windows.Input;

namespace VideoOS.UI.Common.WPF.CustomControls
{
    /// <summary>
    /// The OK and Cancel buttons of a dialog: OK runs the command with the dialog window as its parameter, while
    /// OkEnabled is set; Cancel closes the dialog.
    /// </summary>
    public interface IOkCancelControlViewModel
    {
        ICommand OkCommand { get; }
        bool OkEnabled { get; set; }
    }
}
