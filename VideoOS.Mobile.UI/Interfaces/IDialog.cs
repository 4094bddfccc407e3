namespace VideoOS.Mobile.UI.Interfaces
{
    /// <summary>How a dialog was closed: accepted (true), cancelled (false) or neither (null).</summary>
    public interface IDialogDismissEventArgs
    {
        bool? DialogResult { get; }
    }

    public delegate void DialogDismissedEventHandler(object sender, IDialogDismissEventArgs e);

    /// <summary>A dialog that is shown without blocking its caller and tells it when it is closed.</summary>
    public interface IDialog
    {
        event DialogDismissedEventHandler DialogDismissed;

        /// <summary>Shows the dialog, or brings it to the front when it is shown already.</summary>
        void ActivateDialog();
    }

    public delegate void RequestDismissDialogEventHandler(object sender, bool isCancel);

    /// <summary>The view model of a dialog: it asks its dialog to close and says with what result.</summary>
    public interface IDialogViewModel
    {
        event RequestDismissDialogEventHandler RequestDismissDialog;

        /// <summary>The result that the dialog hands to its caller when it closes.</summary>
        IDialogDismissEventArgs OnDismiss(bool isCancel);
    }
}
