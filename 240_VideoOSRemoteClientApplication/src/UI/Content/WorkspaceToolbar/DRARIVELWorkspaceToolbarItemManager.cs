using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.UI;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.WorkspaceToolbar;
using VideoOS.RemoteClient.Application.DRARIVEL.Manager;

namespace VideoOS.RemoteClient.Application.UI.Content.WorkspaceToolbar
{
    /// <summary>
    /// Calculates the specific workspace toolbar items given the workspace content and user view details ie. selected cameras.
    /// Workspace toolbar items are built using the PRIBEZO WorkSpaceToolbarPlugin's
    /// The manager can be asked to update the states of the workspace toolbar items
    /// </summary>
    internal class DRARIVELWorkspaceToolbarItemManager : IMIPWorkspaceToolbarItemManager
    {
        public DRARIVELWorkspaceToolbarItemManager(ITabWorkroom workroom)
        {
            _workroom = workroom;
        }

        /// <summary>
        /// Load all the accessible <see cref="WorkSpaceToolbarPlugin"/>'s (both active and not) with its <see cref="WorkSpaceToolbarPluginGroup"/> if applicable.
        /// All the information is used to generate the <see cref="WorkSpaceToolbarPlugin"/> hierarchy.
        /// </summary>
        public void LoadWorkspaceToolbarPlugins(List<PluginDefinition> allPluginDefinitions)
        {
            // Plugins and groups are collected only while a workspace item exists and the plugin
            // passes its feature flag.
            List<WorkSpaceToolbarPlugin> configuredWorkSpaceToolbarPlugins = new List<WorkSpaceToolbarPlugin>();
            List<WorkSpaceToolbarPluginGroup> configuredWorkSpaceToolbarPluginGroups =
                new List<WorkSpaceToolbarPluginGroup>();

            //just get all well-defined WorkSpaceToolbarPlugin/Groups
            foreach (PluginDefinition pluginDefinition in allPluginDefinitions)
            {
                //We do not create/show toolbars unless a workspace has launched
                if (_workroom.WorkSpaceController.WorkSpaceItem != null
                    && ((SCEnvironmentManager)EnvironmentManager.Instance).CheckFeatureFlag(pluginDefinition))
                {
                    if (pluginDefinition.WorkSpaceToolbarPlugins != null)
                    {
                        configuredWorkSpaceToolbarPlugins.AddRange(pluginDefinition.WorkSpaceToolbarPlugins);
                    }

                    if (pluginDefinition.WorkSpaceToolbarPluginGroups != null)
                    {
                        configuredWorkSpaceToolbarPluginGroups.AddRange(pluginDefinition
                            .WorkSpaceToolbarPluginGroups);
                    }
                }
            }

            //register all groups
            RegisterWorkspaceToolbarGroups(configuredWorkSpaceToolbarPluginGroups);
            //validate if all group registered contain valid parents
            ValidateParentGroups();
            //register all WorkSpaceToolbarPlugin's
            RegisterWorkspaceToolbarPlugins(configuredWorkSpaceToolbarPlugins);
        }


        /// <returns>a list of <see cref="WorkspaceToolbarItem"/> from the loaded <see cref="WorkSpaceToolbarPlugin"/>s</returns>
        public List<WorkspaceToolbarItem> GetWorkspaceToolbarItems()
        {
            // Items are built once and cached; ClearWorkspaceToolbarItems empties the cache so the
            // next call rebuilds.
            if (_workspaceToolbarItems.Count == 0)
            {
                //1. create all the main (with no parents) WorkspaceToolbarItemGroup
                foreach (Guid mainPluginGroupId in _mainPluginGroups)
                {
                    WorkspaceToolBarItemDRARIVELGroup workSpaceToolBarItemDrarivelGroup =
                        BuildWorkspaceToolbarItemGroup(mainPluginGroupId);
                    // Empty top-level groups are left out, and are not disposed here.
                    if (workSpaceToolBarItemDrarivelGroup.SubWorkspaceToolbarItems.Count > 0)
                    {
                        workSpaceToolBarItemDrarivelGroup.UpdateState();
                        _workspaceToolbarItems.Add(workSpaceToolBarItemDrarivelGroup);
                        _mainToolbarItemGroups.Add(workSpaceToolBarItemDrarivelGroup);
                    }
                    //else don't bother
                }

                //2. create all the WorkspaceToolbarItems that are un-grouped items/plugins
                foreach (WorkSpaceToolbarPlugin unGroupedPlugin in _pluginsWithoutGroup)
                {
                    IToolbarItemDrarivelPlugin drarivelPlugin = BuildWorkspaceToolbarItem(unGroupedPlugin);
                    // Each built plugin item is expected to be a WorkspaceToolbarItem; the cast
                    // throws otherwise.
                    _workspaceToolbarItems.Add((WorkspaceToolbarItem)drarivelPlugin);
                    _toolbarItemPlugins.Add(drarivelPlugin);
                }
            }

            return _workspaceToolbarItems;
        }

        /// <summary>
        /// Loops through all WorkspaceToolbarItems and calls their UpdateState() to update their title, tooltip, icon, check state and enabled state
        /// </summary>
        public void UpdateWorkspaceToolbarItemsState()
        {
            //update plugins first ie. state (their own data contexts) depend on it
            foreach (IToolbarItemDrarivelPlugin drarivelPlugin in _toolbarItemPlugins)
                drarivelPlugin.UpdateState();

            //now go through groups
            foreach (var itemGroup in _mainToolbarItemGroups)
                itemGroup.UpdateState();
        }

        public void Close()
        {
            // Registration maps, including _allPluginGroups, are cleared so the next load
            // registers its groups afresh.
            ClearDRARIVELPluginFields();
            ClearWorkspaceToolbarItems();
        }

        public void ClearWorkspaceToolbarItems()
        {
            // Disposing the top-level items only; child items are reached through their groups.
            foreach (var workspaceToolbarItem in _workspaceToolbarItems)
            {
                workspaceToolbarItem.Dispose();
            }

            _toolbarItemPlugins.Clear();
            _mainToolbarItemGroups.Clear();
            _workspaceToolbarItems.Clear();
        }


        #region Private Methods

        private IToolbarItemDrarivelPlugin BuildWorkspaceToolbarItem(WorkSpaceToolbarPlugin workSpaceToolbarPlugin)
        {
            if (workSpaceToolbarPlugin.ToolbarPluginType == ToolbarPluginType.Toggle)
            {
                // Every plugin item gets the same overflow value of 1000, whatever its type.
                return new WorkspaceToolbarItemToggleDrarivelPlugin(_workroom, workSpaceToolbarPlugin)
                {
                    OverflowNumericalValue = 1000
                };
            }
            if (workSpaceToolbarPlugin.ToolbarPluginType == ToolbarPluginType.Hold)
            {
                return new WorkspaceToolbarItemHoldDrarivelPlugin(_workroom, workSpaceToolbarPlugin)
                {
                    OverflowNumericalValue = 1000
                };
            }
            return new WorkspaceToolBarItemDrarivelPlugin(_workroom, workSpaceToolbarPlugin)
            {
                OverflowNumericalValue = 1000
            };
        }


        //Build the groups recursively till also its children are built
        private WorkspaceToolBarItemDRARIVELGroup BuildWorkspaceToolbarItemGroup(Guid pluginGroupId)
        {
            List<WorkspaceToolbarItem> subWorkspaceToolbarItems = new List<WorkspaceToolbarItem>();

            // Child groups are added before plugins, so sub-groups list first within a group.
            if (_parentGroupChildGroupsPairs.TryGetValue(pluginGroupId, out List<Guid> childGroups))
            {
                foreach (Guid childGroupId in childGroups)
                {
                    // Recursion follows parent-to-child links; a cycle among group ids would not
                    // end.
                    WorkspaceToolBarItemDRARIVELGroup subGroup = BuildWorkspaceToolbarItemGroup(childGroupId);

                    if (subGroup.SubWorkspaceToolbarItems.Any())
                    {
                        subWorkspaceToolbarItems.Add(subGroup);
                    }
                    else
                        subGroup.Dispose();
                }
            }

            if (_groupPluginsPairs.TryGetValue(pluginGroupId, out List<WorkSpaceToolbarPlugin> children))
            {
                foreach (WorkSpaceToolbarPlugin pluginChild in children)
                {
                    IToolbarItemDrarivelPlugin drarivelPlugin = BuildWorkspaceToolbarItem(pluginChild);
                    subWorkspaceToolbarItems.Add((WorkspaceToolbarItem)drarivelPlugin);
                    _toolbarItemPlugins.Add(drarivelPlugin);
                }
            }

            // The group id must be registered; the indexer throws KeyNotFoundException otherwise.
            WorkSpaceToolbarPluginGroup toolbarPluginGroup = _allPluginGroups[pluginGroupId];
            return new WorkspaceToolBarItemDRARIVELGroup(_workroom, toolbarPluginGroup, subWorkspaceToolbarItems);
        }

        //Register and Sort WorkSpaceToolbarPluginGroup so as to use them to build the hierarchy as well
        //1. Register in order to search quickly
        //2. Sort so that know who the parents are before their children
        private void RegisterWorkspaceToolbarGroups(
            List<WorkSpaceToolbarPluginGroup> workSpaceToolbarPluginGroups)
        {
            foreach (WorkSpaceToolbarPluginGroup tbGroup in workSpaceToolbarPluginGroups)
            {
                // The first group with a given id wins; later duplicates are ignored, including
                // their parent links.
                if (IsGroupDefined(tbGroup.Id) == false)
                {
                    _allPluginGroups.Add(tbGroup.Id, tbGroup);

                    //register parentId <-(0,1,many)childId
                    if (tbGroup.ParentGroupId.HasValue)
                    {
                        Guid parentGroupId = tbGroup.ParentGroupId.Value;

                        // A parent may be listed before it is itself registered;
                        // ValidateParentGroups handles parents that never appear.
                        if (_parentGroupChildGroupsPairs.TryGetValue(parentGroupId, out List<Guid> childGroups) ==
                            false)
                        {
                            childGroups = new List<Guid>();
                            _parentGroupChildGroupsPairs.Add(parentGroupId, childGroups);
                        }

                        childGroups.Add(tbGroup.Id);
                    }
                    else
                    {
                        _mainPluginGroups.Add(tbGroup.Id);
                    }
                }
            }
        }

        //aggregate the plugins into maps/dictionaries (specific containers) using their id's (IF applicable/valid)
        //Goal is to fast access them by group
        private void RegisterWorkspaceToolbarPlugins(List<WorkSpaceToolbarPlugin> workSpaceToolbarPlugins)
        {
            foreach (WorkSpaceToolbarPlugin pluginItem in workSpaceToolbarPlugins)
            {
                //check if it has group
                if (pluginItem.GroupId != null && IsGroupDefined(pluginItem.GroupId.Value))
                {
                    Guid groupId = pluginItem.GroupId.Value;

                    if (_groupPluginsPairs.TryGetValue(groupId,
                        out List<WorkSpaceToolbarPlugin> plugingToolbarItems) == false)
                    {
                        plugingToolbarItems = new List<WorkSpaceToolbarPlugin>();
                        _groupPluginsPairs.Add(groupId, plugingToolbarItems);
                    }

                    plugingToolbarItems.Add(pluginItem);
                }
                else
                {
                    //no matching group or does not have a group
                    _pluginsWithoutGroup.Add(pluginItem);
                }
            }
        }

        private void ValidateParentGroups()
        {
            // Iterates over a copy because entries are removed from the dictionary inside the
            // loop.
            foreach (var parentChildPair in _parentGroupChildGroupsPairs.ToList())
            {
                Guid parentGroupId = parentChildPair.Key;
                // Children of an undefined parent become top-level groups instead of being
                // dropped.
                if (IsGroupDefined(parentGroupId) == false)
                {
                    List<Guid> childGroups = parentChildPair.Value;
                    foreach (Guid childGroupId in childGroups)
                    {
                        if (IsGroupDefined(childGroupId))
                        {
                            _mainPluginGroups.Add(childGroupId);
                        }
                    }

                    _parentGroupChildGroupsPairs.Remove(parentGroupId);
                }
            }
        }

        private bool IsGroupDefined(Guid groupId)
        {
            return _allPluginGroups.ContainsKey(groupId);
        }

        private void ClearDRARIVELPluginFields()
        {
            _allPluginGroups.Clear();
            _mainPluginGroups.Clear();
            _parentGroupChildGroupsPairs.Clear();
            _groupPluginsPairs.Clear();
            _pluginsWithoutGroup.Clear();
        }

        #endregion

        private readonly Dictionary<Guid, WorkSpaceToolbarPluginGroup> _allPluginGroups =
            new Dictionary<Guid, WorkSpaceToolbarPluginGroup>();

        private readonly List<Guid> _mainPluginGroups = new List<Guid>();

        private readonly Dictionary<Guid, List<Guid>> _parentGroupChildGroupsPairs =
            new Dictionary<Guid, List<Guid>>();

        private readonly Dictionary<Guid, List<WorkSpaceToolbarPlugin>> _groupPluginsPairs =
            new Dictionary<Guid, List<WorkSpaceToolbarPlugin>>();

        private readonly List<WorkSpaceToolbarPlugin> _pluginsWithoutGroup = new List<WorkSpaceToolbarPlugin>();

        private readonly List<IToolbarItemDrarivelPlugin> _toolbarItemPlugins = new List<IToolbarItemDrarivelPlugin>();
        private readonly List<WorkspaceToolBarItemDRARIVELGroup> _mainToolbarItemGroups = new List<WorkspaceToolBarItemDRARIVELGroup>();

        private readonly List<WorkspaceToolbarItem>
            _workspaceToolbarItems = new List<WorkspaceToolbarItem>(); //the final containers of tb items

        private ITabWorkroom _workroom;
    }
}
