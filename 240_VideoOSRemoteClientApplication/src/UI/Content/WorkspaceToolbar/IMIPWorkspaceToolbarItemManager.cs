/*
 * Declares the life of workspace toolbar items built from plug-ins. The manager loads them from
 * the full list of plug-in definitions, refreshes their state, clears them, returns the current
 * list, and is closed at the end.
 */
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
    /// Implemented by <see cref="DRARIVELWorkspaceToolbarItemManager"/>.
    /// </summary>
    public interface IMIPWorkspaceToolbarItemManager
    {
        void LoadWorkspaceToolbarPlugins(List<PluginDefinition> allPluginDefinitions);

        void UpdateWorkspaceToolbarItemsState();

        void ClearWorkspaceToolbarItems();

        List<WorkspaceToolbarItem> GetWorkspaceToolbarItems();

        void Close();
    }
}
