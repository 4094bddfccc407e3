using System;
using System.Drawing;

namespace VideoOS.EventServer.AccessControl.Plugin.Data
{
    /// <summary>
    /// AccessControlMapContextMenu class definition. Used for Maps to add a context menu item in the Map Context menu for an AccessControlplugin.
    /// </summary>
    public class AccessControlMapContextMenu : VideoOS.Platform.Admin.MapAlarmContextMenu
    {
        /// <summary>
        /// Id and TypeId are set only in the constructor.
        /// </summary>
        public Guid Id { get; private set; }
        public Guid TypeId { get; private set; }

        /// <summary>
        /// displayName, command and icon are passed on to the base map alarm context menu.
        /// </summary>
        public AccessControlMapContextMenu(string displayName, string command, Icon icon, Guid id, Guid typeId)
            : base(displayName, command, icon)
        {
            Id = id;
            TypeId = typeId;
        }
    }
}
