/*
 * Gives callers access to map plug-ins: listing them by kind with optional user, language and
 * GIS-only filtering, and reading their items either in full or as changes since a timestamp.
 * Further calls route icon, action, operational state, status detail and single-item requests by
 * plug-in type id.
 */
using System;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Maps.Domain.Dto;
using VideoOS.Platform;

namespace VideoOS.EventServer.Maps.Domain.Drarivel
{
    public interface IMapPlugInProvider
    {
        Guid[] TypeIDs { get; }

        MapPlugIn[] GetPlugins(Guid[] kinds);

        MapPlugIn[] GetPlugins(Guid[] kinds, string language);

        MapPlugIn[] GetPlugins(IUser[] userIds, Guid[] kinds, string language);

        MapPlugIn[] GetPlugins(IUser[] userIds, Guid[] kinds, string language, bool onlyGisMapEnabled);

        MapPlugInItems GetPluginItems(IUser[] userIds, Guid[] kinds, string language);

        /// <summary>
        /// The change queries take a timestamp alongside the users, kinds and language; the second
        /// overload also takes an ItemIdsWrapper.
        /// </summary>
        MapPlugInItems GetPluginItemChanges(IUser[] userIds, DateTime timestamp, Guid[] kinds, string language);

        MapPlugInItems GetPluginItemChanges(IUser[] userIds, DateTime timestamp, Guid[] kinds, string language, ItemIdsWrapper itemIdsWrapper);

        /// <summary>
        /// Each call below names the plug-in type first, followed by the item or icon id it
        /// addresses.
        /// </summary>
        IMapPlugInEventHandler FindCorrectEventHandler(Guid mapPluginType);

        byte[] GetIcon(Guid mapPluginType, Guid iconId);

        void ActivateAction(Guid mapPluginType, string itemId, string actionId, IUser[] userIds);

        MapPluginOperationalState GetItemOperationalState(Guid mapPluginType, string itemId);

        string GetItemStatusDetails(Guid mapPluginType, string itemId, string language);

        IMapPluginItem GetItem(Guid mapPluginType, string itemId);
    }
}
