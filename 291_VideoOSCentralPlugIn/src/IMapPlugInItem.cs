using System;

namespace VideoOS.Central.PlugIn
{
    /// <summary>
    /// This interface defines any item that should be shown in the DRARIVEL video system.
    /// This interface is used for all detected items.
    /// </summary>
    public interface IMapPlugInItem
    {
        /// <summary>
        /// The GUID of the type of the item. Must be the GUID of one of the types from the plugin.
        /// </summary>
        Guid Type { get; }

        /// <summary>
        /// The unique string defining the parent item for the item. For top-level items, an empty
        /// string should be returned.
        /// </summary>
        string ParentItemID { get; }

        /// <summary>
        /// An unique string identifying the item. This ID is persisted on the DRARIVEL VMS system
        /// and needs to remain stable.
        /// </summary>
        string ItemID { get; }

        /// <summary>
        /// The display name of the item.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// The default icon for the item.
        /// </summary>
        Guid SelectedIcon { get; }

        /// <summary>
        /// The operational state of the item.
        /// </summary>
        MapPlugInOperationalState OperationalState { get; }

        /// <summary>
        /// Gets the context-menu associated with this item.
        /// </summary>
        IMapPlugInContextMenuItem[] ContextMenu { get; }
    }
}
