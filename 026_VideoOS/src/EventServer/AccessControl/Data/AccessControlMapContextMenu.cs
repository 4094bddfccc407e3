/*
 * A map alarm context menu entry that also carries an id and a type id. IntegrationItemHandler
 * passes both to its read-permission check before showing the entry to users.
 */
using System;
using System.Drawing;
using VideoOS.Platform.Admin;


namespace VideoOS.EventServer.AccessControl.Data
{
    public class AccessControlMapContextMenu : MapAlarmContextMenu
    {
        public Guid Id { get; private set; }
        public Guid TypeId { get; private set; }

        public AccessControlMapContextMenu(string displayName, string command, Icon icon, Guid id, Guid typeId)
            : base(displayName, command, icon)
        {
            Id = id;
            TypeId = typeId;
        }
    }
}
