using System;

namespace VideoOS.Central.PlugIn
{
    /// <summary>
    /// This interface defines a type for a plug-in. It is recommended to define
    /// a single type per PlugIn. Not implementing this interface will result in the
    /// type not being loaded and all associated items not being displayed.
    /// </summary>
    public interface IMapPlugInType
    {
        /// <summary>
        /// Called when the type shoud initialize. Perform all necessary
        /// integration work here so that the DRARIVEL video system can properly display the
        /// type.
        /// </summary>
        /// <param name="plugInTypeEvents">The events for the type of plugin.</param>
        void Initialize(IMapPlugInTypeEvents plugInTypeEvents);

        /// <summary>
        /// Shutdown the system
        /// </summary>
        void Shutdown();

        /// <summary>
        /// The unique identifier of the type. This type must be unique against all plugins
        /// found in the system. The type must be the same for all instances of the plugin.
        /// </summary>
        Guid TypeID { get; }

        /// <summary>
        /// A short name of the type, for displaying in the VMS tree.
        /// </summary>
        string TypeName { get; }

        /// <summary>
        /// A long description of the type.
        /// </summary>
        string TypeDescription { get; }

        /// <summary>
        /// Gets all icons for this type of plug-in
        /// </summary>
        IMapPlugInIcon[] Icons { get; }

        /// <summary>
        /// Gets all items for this type of plug-in
        /// </summary>
        IMapPlugInItem[] Items { get; }

        /// <summary>
        /// Gets the default icon for this type of PlugIn item.
        /// </summary>
        Guid DefaultIcon { get; }

        /// <summary>
        /// Gets a status description of the item with the ID <code>itemID</code>.
        /// The message will be sent to the client instead of the default connection state
        /// description provided by the generic code when the related item is selected in the VMS tree.
        /// </summary>
        /// <param name="itemID">The item to get status information for.</param>
        /// <param name="language">The locale the status text should be based on.</param>
        string GetItemStatusDetails(string itemID, string language);

        /// <summary>
        /// When the user activates a context menu action on an item, this callback
        /// is called with the item ID and item instance ID of the item that the context menu
        /// was activated on. Use this method to take any action in the underlying
        /// subsystem for the item.
        /// </summary>
        void ActivateContextMenuAction(string itemID, string contextMenuID);

        /// <summary>
        /// Used to authenticate a user for an item. This method is consulted
        /// whenever a new update of the access control structure is available and
        /// the clients are updated. If the PlugIn relies on information
        /// not being shown to a specific user or group of users that information
        /// must be accounted for in this code.
        /// </summary>
        bool AuthenticateItem(string itemID, string userName);
    }
}
