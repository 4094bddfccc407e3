namespace VideoOS.UI.Common.Forms
{
    /// <summary>
    /// Result of the open project dialog.
    /// </summary>
    public enum ResultTypes
    {
        /// <summary>
        /// OpenProject returned predefined values that can be used.
        /// </summary>
        Success,

        /// <summary>
        /// Something is wrong.
        /// </summary>
        Error,

        /// <summary>
        /// Wrong password provided. When OpenProject is called with OpenProjectPasswordMode == ProjectPassword switching to the new selected server might be the reason why the password is no longer right.
        /// </summary>
        WrongProjectPassword
    }
}
