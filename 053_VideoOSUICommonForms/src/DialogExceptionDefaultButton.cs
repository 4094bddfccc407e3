namespace VideoOS.UI.Common.Forms
{
    /// <summary>
    /// Specifies the default button for a message box.
    /// </summary>
    public enum DialogExceptionDefaultButton
    {
        /// <summary>
        /// The first button on the message box is the default button. 
        /// </summary>
        Button1,
        /// <summary>
        /// The second button on the message box is the default button. 
        /// </summary>
        Button2,
        /// <summary>
        /// The third button on the message box is the default button. 
        /// </summary>
        Button3,
        /// <summary>
        /// The fourth button on the message box is the default button. 
        /// </summary>
        Button4,
        /// <summary>
        /// The fifth button on the message box is the default button.
        /// </summary>
        Button5,
    }
}
