namespace VideoOS.Central.PlugIn
{
    /// <summary>
    /// This interface defines the contextmenu items for exisiting items. Detailed descriptions
    /// is available for each entry to handle the direction man and the intricate details about
    /// images etc.
    /// </summary>
    public interface IMapPlugInContextMenuItem
    {
        /// <summary>
        /// The unique ID of the context menu item.
        /// </summary>
        string ContextMenuID { get; }

        /// <summary>
        /// Gets the text in the context menu.
        /// </summary>
        string Text { get; }

        /// <summary>
        /// States whether the item can be enabled.
        /// </summary>
        bool Enabled { get; }

        /// <summary>
        /// States whether the item can be checked.
        /// </summary>
        bool Checked { get; }

        /// <summary>
        /// States whether the item is checkable.
        /// </summary>
        bool IsCheckable { get; }

        /// <summary>
        /// Gets the icon for this contextmenu item.
        /// </summary>
        IMapPlugInIcon Icon { get; }

        /// <summary>
        /// Provides access to a list of submenu items. Should contain any available options to
        /// this context menu item.
        /// </summary>
        IMapPlugInContextMenuItem[] SubMenuItems { get; }
    }
}
