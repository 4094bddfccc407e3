namespace VideoOS.IM.Plugin.WPFControls.ManagementClient.ExceptionDialog
{
    /// <summary>
    /// None (0) means no button has been chosen yet; ButtonN is 1 higher than
    /// ExceptionDialogDefaultButton.ButtonN.
    /// </summary>
    public enum ExceptionDialogResult
    {
        //
        // Summary:
        //     Nothing is returned from the dialog box. This means that the modal dialog continues
        //     running.
        None,
        //
        // Summary:
        //     The dialog box return value is the first button
        Button1,
        //
        // Summary:
        //     The dialog box return value is the second button
        Button2,
        //
        // Summary:
        //     The dialog box return value is the third button
        Button3,
        //
        // Summary:
        //     The dialog box return value is the fourth button
        Button4,
        //
        // Summary:
        //     The dialog box return value is the fifth button
        Button5,
    }
}
