namespace VideoOS.IM.Plugin.WPFControls.ManagementClient.ExceptionDialog
{
    /// <summary>
    /// Zero-based: Button1 is 0, whereas ExceptionDialogResult.Button1 is 1.
    /// </summary>
    public enum ExceptionDialogDefaultButton
    {
        //
        // Summary:
        //     The first button on the message box is the default button.
        Button1,
        //
        // Summary:
        //     The second button on the message box is the default button.
        Button2,
        //
        // Summary:
        //     The third button on the message box is the default button.
        Button3,
        //
        // Summary:
        //     The fourth button on the message box is the default button.
        Button4,
        //
        // Summary:
        //     The fifth button on the message box is the default button.
        Button5,
    }
}
