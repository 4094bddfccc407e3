using System.ComponentModel;

namespace VideoOS.UI.Common.Controllers
{
    /// <summary>
    /// Raised by a dialog's view model to close its dialog with the given result.
    /// </summary>
    public delegate void ClosingDialogEventHandler(object sender, ClosingDialogEventArgs e);

    public class ClosingDialogEventArgs : System.EventArgs
    {
        public ClosingDialogEventArgs(bool? dialogResult)
        {
            DialogResult = dialogResult;
        }

        public bool? DialogResult { get; }
    }

    /// <summary>
    /// The content of a dialog that the dialog controller shows.
    /// </summary>
    public interface IDialogViewModel
    {
        /// <summary>
        /// Asks the dialog to close with a result.
        /// </summary>
        event ClosingDialogEventHandler ClosingRequested;

        /// <summary>
        /// Called when the dialog window is first activated, with the dialog's own window.
        /// </summary>
        void OnActivated(IWindowContext windowContext);

        /// <summary>
        /// Called when the dialog closes; may cancel the close through e, and returns the dialog
        /// result to close with.
        /// </summary>
        bool? OnClosing(bool? dialogResult, CancelEventArgs e);
    }
}
