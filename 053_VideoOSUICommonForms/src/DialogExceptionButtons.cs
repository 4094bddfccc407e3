namespace VideoOS.UI.Common.Forms
{
    /// <summary>
    /// Identifies the buttons to display on the <see cref="DialogException"/> in a message box. 
    /// </summary>
    public enum DialogExceptionButtons
    {
        /// <summary>
        /// The message box displays an OK button
        /// </summary>
        OK,
        /// <summary>
        /// The message box displays OK and Cancel buttons
        /// </summary>
        OKCancel,
        /// <summary>
        /// The message box displays Yes, No, and Cancel buttons
        /// </summary>
        YesNoCancel,
        /// <summary>
        /// The message box displays Yes and No buttons 
        /// </summary>
        YesNo,
        /// <summary>
        /// The message box diplays Abort, Retry, and Ignore buttons
        /// </summary>
        AbortRetryIgnore,
        /// <summary>
        /// The message box displays Retry and Cancel buttons
        /// </summary>
        RetryCancel,
        /// <summary>
        /// Custom. Use <see cref="DialogException.CustomButton1"/>, <see cref="DialogException.CustomButton2"/>, <see cref="DialogException.CustomButton3"/>, <see cref="DialogException.CustomButton4"/>, or <see cref="DialogException.CustomButton5"/> property to add custom text to the button.
        /// </summary>

        Custom,
    }
}
