namespace VideoOS.RemoteClient.Application.Controllers
{
    /// <summary>
    /// Window, the default, cascades the selection through every level.
    /// </summary>
    public enum SelectionSetterLevel
    {
        /// <summary>
        /// Cascade SetSelected to sub-levels - update Window (0), Workroom, View and ViewItem selections
        /// </summary>
        Window = 0,

        /// <summary>
        /// Only update Window (0), Workroom and View selections, and only update the ViewItem selection if the current selection is within this App process
        /// </summary>
        Application = 1
    }
}
