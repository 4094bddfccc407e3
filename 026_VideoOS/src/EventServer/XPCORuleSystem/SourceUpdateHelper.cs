using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.EventServer.Events.Domain.RuleItems;
using VideoOS.Management.VmoClient;

namespace VideoOS.EventServer.XPCORuleSystem
{
    using Log = VideoOS.EventServer.Common.Infrastructure.Logging.Log;
    /// <summary>
    /// Brings the management server's DRARIVEL object groups (the folder sources) and DRARIVEL objects
    /// (the item sources) in line with the event sources that a provider reports, as the event and
    /// action helpers do for event types and actions.
    /// </summary>
    internal static class SourceUpdateHelper
    {
        /// <summary>
        /// Creates the provider's new sources and renames changed ones; with removeObsolete, the
        /// provider's sources that it no longer reports are deleted. Sources of providers that are not
        /// in providerIds are always deleted.
        /// </summary>
        internal static void UpdateVMOSources(IVmoClient vmoClient, IEnumerable<EventSource> eventSources, Guid providerId,
            HashSet<Guid> providerIds, bool removeObsolete)
        {
            var sources = eventSources.Distinct().ToList();
            var folders = sources.Where(s => s.IsFolder).ToDictionary(s => s.Id);

            var groups = new Dictionary<Guid, DRARIVELObjectGroup>();
            var objects = new Dictionary<Guid, DRARIVELObject>();
            var groupsToDelete = new List<DRARIVELObjectGroup>();
            CollectGroups(vmoClient.ManagementServer.DRARIVELObjectGroups, providerId, providerIds, groups, objects, groupsToDelete);

            var keptGroups = new HashSet<Guid>();
            foreach (var folder in folders.Values)
            {
                AddOrUpdateGroup(folder, folders, groups, keptGroups, vmoClient.ManagementServer, providerId);
            }

            foreach (var item in sources.Where(s => !s.IsFolder))
            {
                if (objects.TryGetValue(item.Id, out var vmoObject))
                {
                    objects.Remove(item.Id);
                    if (vmoObject.Name != item.Name)
                    {
                        Log.Debug(nameof(SourceUpdateHelper), string.Format(CultureInfo.CurrentCulture, "Updating event source: {0}", item.Name));
                        vmoObject.Name = item.Name;
                        vmoObject.Update();
                    }
                    continue;
                }

                if (!groups.TryGetValue(item.Parent, out var parentGroup))
                {
                    Log.Debug(nameof(SourceUpdateHelper), string.Format(CultureInfo.CurrentCulture, "Event source not added to rule system, its folder is not listed: {0}", item.Name));
                    continue;
                }

                Log.Debug(nameof(SourceUpdateHelper), string.Format(CultureInfo.CurrentCulture, "Creating event source: {0}", item.Name));
                new DRARIVELObject(parentGroup, item.Id, item.FolderKind, item.SubKindId, providerId) { Name = item.Name }.Create();
            }

            if (removeObsolete)
            {
                foreach (var vmoObject in objects.Values)
                {
                    Log.Debug(nameof(SourceUpdateHelper), string.Format(CultureInfo.CurrentCulture, "Deleting event source: {0}", vmoObject.Name));
                    vmoObject.Delete();
                }

                groupsToDelete.AddRange(groups.Values.Where(g => !keptGroups.Contains(g.Id)));
            }

            DeleteGroups(groupsToDelete);
        }

        /// <summary>
        /// Deletes the sources of every provider that is not in providerIds.
        /// </summary>
        internal static void CleanupVMOSources(IVmoClient vmoClient, HashSet<Guid> providerIds)
        {
            var groupsToDelete = new List<DRARIVELObjectGroup>();
            CollectGroups(vmoClient.ManagementServer.DRARIVELObjectGroups, Guid.Empty, providerIds,
                new Dictionary<Guid, DRARIVELObjectGroup>(), new Dictionary<Guid, DRARIVELObject>(), groupsToDelete);
            DeleteGroups(groupsToDelete);
        }

        /// <summary>
        /// Walks the group tree: groups and objects of the provider go to groups and objects, groups of
        /// providers that are not present go to groupsToDelete (their sub-groups go with them).
        /// </summary>
        private static void CollectGroups(IEnumerable<DRARIVELObjectGroup> vmoGroups, Guid providerId, HashSet<Guid> providerIds,
            Dictionary<Guid, DRARIVELObjectGroup> groups, Dictionary<Guid, DRARIVELObject> objects, List<DRARIVELObjectGroup> groupsToDelete)
        {
            foreach (var group in vmoGroups)
            {
                if (!providerIds.Contains(group.PluginId))
                {
                    groupsToDelete.Add(group);
                    continue;
                }

                if (group.PluginId.Equals(providerId))
                {
                    groups[group.Id] = group;
                    foreach (var vmoObject in group.DRARIVELObjects.Where(o => o.PluginId.Equals(providerId)))
                    {
                        objects[vmoObject.Id] = vmoObject;
                    }
                }

                CollectGroups(group.DRARIVELObjectGroups, providerId, providerIds, groups, objects, groupsToDelete);
            }
        }

        /// <summary>
        /// Creates a folder's group after its parent folder's; a folder whose parent is not listed is
        /// created at the top of the tree.
        /// </summary>
        private static DRARIVELObjectGroup AddOrUpdateGroup(EventSource folder, Dictionary<Guid, EventSource> folders,
            Dictionary<Guid, DRARIVELObjectGroup> groups, HashSet<Guid> keptGroups, ManagementServer server, Guid providerId)
        {
            if (!keptGroups.Add(folder.Id))
            {
                return groups[folder.Id];
            }

            if (groups.TryGetValue(folder.Id, out var group))
            {
                if (group.Name != folder.Name)
                {
                    Log.Debug(nameof(SourceUpdateHelper), string.Format(CultureInfo.CurrentCulture, "Updating event source folder: {0}", folder.Name));
                    group.Name = folder.Name;
                    group.Update();
                }
                return group;
            }

            Log.Debug(nameof(SourceUpdateHelper), string.Format(CultureInfo.CurrentCulture, "Creating event source folder: {0}", folder.Name));
            group = folders.TryGetValue(folder.Parent, out var parentFolder) && parentFolder != folder
                ? new DRARIVELObjectGroup(folder.Id, AddOrUpdateGroup(parentFolder, folders, groups, keptGroups, server, providerId), folder.Name, folder.FolderKind, providerId)
                : new DRARIVELObjectGroup(folder.Id, server, folder.Name, folder.FolderKind, providerId);
            group.Create();
            groups[folder.Id] = group;
            return group;
        }

        private static void DeleteGroups(IEnumerable<DRARIVELObjectGroup> groupsToDelete)
        {
            foreach (var group in groupsToDelete)
            {
                Log.Debug(nameof(SourceUpdateHelper), string.Format(CultureInfo.CurrentCulture, "Deleting event source folder: {0}", group.Name));
                group.Delete();
            }
        }
    }
}
