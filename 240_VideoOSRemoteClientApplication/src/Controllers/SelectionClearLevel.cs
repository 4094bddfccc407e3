namespace VideoOS.RemoteClient.Application.Controllers
{
    /// <summary>
    /// Each level also clears every level below it. A higher value clears more.
    /// </summary>
    public enum SelectionClearLevel
    {
        /// <summary>
        /// Only clear selected ViewItem
        /// </summary>
        ViewItem = 1,

        /// <summary>
        /// Clear selected ViewItem and selected View
        /// </summary>
        View = 2,

        /// <summary>
        /// Clear selected ViewItem, selected View and selected Workroom
        /// </summary>
        Workroom = 3,

        /// <summary>
        /// Clear selected ViewItem, selected View, selected Workroom and selected Window
        /// </summary>
        Window = 4,

        /// <summary>
        /// Clear everything Window clears, and the application's selected window as well (the application view
        /// selection observer reads it).
        /// </summary>
        Application = 5
    }
}
