namespace VideoOS.IM.Plugin.WPFControls.ManagementClient.ExceptionDialog
{
    /// <summary>
    /// Custom takes its button count and captions from the caller; every other member is a fixed
    /// button set.
    /// </summary>
    public enum ExceptionDialogButtons
    {
        //
        // Summary:
        //     Displays a message box with an OK button.
        OK,
        //
        // Summary:
        //     Displays a message box with OK and Cancel buttons.
        OKCancel,
        //
        // Summary:
        //     Displays a message box with Yes, No, and Cancel buttons.
        YesNoCancel,
        //
        // Summary:
        //     Displays a message box with Yes and No buttons.
        YesNo,
        //
        // Summary:
        //     Displays a message box with Abort, Retry, and Ignore buttons.
        AbortRetryIgnore,
        //
        // Summary:
        //     Displays a message box with Cancel and Retry buttons.
        RetryCancel,
        //
        // Summary:
        //     Displays a message box containing customized number of buttons with customizable
        //     text.
        Custom,
    }
}
