namespace VideoOS.RemoteClient.Application.Data.Export
{
    /// <summary>
    /// This class specifies the button types.
    /// </summary>
    public enum ButtonType
    {
        /// <summary>
        /// Opens the Details dialog box.
        /// </summary>
        Details = 1,

        /// <summary>
        /// Closes the  form.
        /// </summary>
        Cancel = 2,

        /// <summary>
        /// No button
        /// </summary>
        None = 0
    }
}
