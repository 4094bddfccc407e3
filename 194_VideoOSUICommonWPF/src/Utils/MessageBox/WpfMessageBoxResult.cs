namespace VideoOS.UI.Common.WPF.Utils.MessageBox
{
    /// <summary>
    /// The button the user chose in a message box; None when the box was closed without one.
    /// </summary>
    public enum WpfMessageBoxResult
    {
        None,
        OK,
        Cancel,
        Yes,
        No,
        Remove
    }
}
