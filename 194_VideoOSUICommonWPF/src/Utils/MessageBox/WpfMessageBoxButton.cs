namespace VideoOS.UI.Common.WPF.Utils.MessageBox
{
    /// <summary>
    /// The buttons a message box shows.
    /// </summary>
    public enum WpfMessageBoxButton
    {
        OK,
        OKCancel,
        YesNoCancel,
        YesNo,
        RemoveCancel
    }
}
