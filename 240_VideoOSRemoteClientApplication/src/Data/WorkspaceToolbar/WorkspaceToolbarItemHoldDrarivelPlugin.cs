/*
 * Wraps a workspace toolbar plugin as a hold-style toolbar item. It sets no Action; instead, each
 * IsHeld change on BindingModel is copied to the plugin instance's IsHeld. It creates and
 * initialises one instance and mirrors its title, tooltip and icon. It derives State from the
 * instance flags and the plugin's place definition, and closes the instance in Dispose.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Util;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.DRARIVEL.Manager;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;
using VideoOS.RemoteClient.Application.Data.ToolbarItem;

namespace VideoOS.RemoteClient.Application.Data.WorkspaceToolbar
{
    public class WorkspaceToolbarItemHoldDrarivelPlugin : WorkspaceToolbarItem, IToolbarItemDrarivelPlugin
    {
        private readonly WorkSpaceToolbarPlugin _workSpaceToolbarPlugin;
        private readonly WorkSpaceToolbarPluginInstance _workSpaceToolbarPluginInstance;
        private bool _disposed;

        public WorkspaceToolbarItemHoldDrarivelPlugin([NotNull] ITabWorkroom workroom, [NotNull] WorkSpaceToolbarPlugin workSpaceToolbarPlugin) : base(workroom)
        {
            workSpaceToolbarPlugin.NullCheck("workSpaceToolbarPlugin");

            _workSpaceToolbarPlugin = workSpaceToolbarPlugin;
            _workSpaceToolbarPluginInstance = workSpaceToolbarPlugin.GenerateWorkSpaceToolbarPluginInstance();

            // With no window id, Kind.Window is used as the key passed to FindWindow.
            Guid windowGuid = Workroom.WindowManager.WindowId;
            if (windowGuid == Guid.Empty)
                windowGuid = Kind.Window;
            Item item = ViewConfigurationManager.FindWindow(windowGuid);
            // The instance is initialised before the two subscriptions and the Update calls, which
            // read its properties.
            _workSpaceToolbarPluginInstance.Init(item);
            _workSpaceToolbarPluginInstance.ToolbarPropertyChanged += _workSpaceToolbarPluginInstance_ToolbarPropertyChanged;
            // BindingModel changes reach the instance only through this handler, which Dispose
            // removes.
            BindingModel.PropertyChanged += BindingModel_PropertyChanged;

            UpdateTitle();
            UpdateTooltip();
            UpdateIconSource();
            UpdateState();
        }

        #region IToolbarItemDrarivelPlugin

        public void UpdateState()
        {
            // Returns Hidden before enablement is evaluated. For example, a visible instance in a
            // workspace missing from a non-empty id list is Hidden, not Disabled.
            if (!_workSpaceToolbarPluginInstance.Visible || !IsPluginVisibleInCurrentWorkspace())
            {
                State = State.Hidden;
                return;
            }

            State = IsPluginEnabledInCurrentWorkspace() ? State.Enabled : State.Disabled;
        }

        #endregion

        private void _workSpaceToolbarPluginInstance_ToolbarPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == WorkSpaceToolbarPluginInstance.PropertyNameTitle)
            {
                UpdateTitle();
                return;
            }
            if (e.PropertyName == WorkSpaceToolbarPluginInstance.PropertyNameTooltip)
            {
                UpdateTooltip();
                return;
            }
            if (e.PropertyName == WorkSpaceToolbarPluginInstance.PropertyNameIconSource)
            {
                UpdateIconSource();
                return;
            }
            // Title, tooltip and icon changes each return after their single update; only Visible
            // or Enabled changes recompute State.
            if (e.PropertyName == WorkSpaceToolbarPluginInstance.PropertyNameVisible ||
                e.PropertyName == ViewItemToolbarPluginInstance.PropertyNameEnabled)
                UpdateState();
        }

        private void BindingModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only IsHeld changes are forwarded, copying the item's current IsHeld to the
            // instance; other properties are ignored.
            if (e.PropertyName == nameof(IsHeld))
                _workSpaceToolbarPluginInstance.IsHeld = IsHeld;
        }

        private void UpdateTitle()
        {
            Title = _workSpaceToolbarPluginInstance.Title;
        }

        private void UpdateTooltip()
        {
            Tooltip = _workSpaceToolbarPluginInstance.Tooltip;
        }

        private void UpdateIconSource()
        {
            IconSource = _workSpaceToolbarPluginInstance.IconSource;
        }

        private bool IsPluginVisibleInCurrentWorkspace()
        {
            // Null or empty ids allow every workspace. In live or playback, either built-in id
            // makes the item visible, whichever of the two modes is active.
            List<Guid> workspaceIds = _workSpaceToolbarPlugin.WorkSpaceToolbarPlaceDefinition.WorkSpaceIds;
            if (workspaceIds == null || workspaceIds.Count == 0)
            {
                //No Specific WorkspaceId specified would allow standard placements in all workspaces
                return true;
            }
            else
            {
                if (Workroom.WorkSpaceController.IsLiveOrPlayback)
                {
                    if (workspaceIds.Contains(ClientControl.LiveBuildInWorkSpaceId) ||
                        workspaceIds.Contains(ClientControl.PlaybackBuildInWorkSpaceId))
                    {
                        return true;
                    }
                }
                //DRARIVELWorkSpace
                Guid drarivelWorkSpaceId = SCClientControl.GetDrarivelWorkSpaceItem(Workroom.WorkSpaceItem).FQID.ObjectId;
                // Outside those cases the item is visible only when its id list contains the
                // current DRARIVEL workspace id.
                if (workspaceIds.Contains(drarivelWorkSpaceId))
                {
                    return true;
                }
            }

            return false;
        }

        private bool IsPluginEnabledInCurrentWorkspace()
        {
            // The DRARIVEL workspace id is looked up before it is known to be needed, so the
            // lookup runs on every call.
            Guid drarivelWorkSpaceId = SCClientControl.GetDrarivelWorkSpaceItem(Workroom.WorkSpaceItem).FQID.ObjectId;
            List<Guid> workspaceIds = _workSpaceToolbarPlugin.WorkSpaceToolbarPlaceDefinition.WorkSpaceIds;
            List<WorkSpaceState> workspaceStates = _workSpaceToolbarPlugin.WorkSpaceToolbarPlaceDefinition.WorkSpaceStates;
            bool isEnabledInPlugin = _workSpaceToolbarPluginInstance.Enabled;
            bool isEnableInWorkSpace;
            if (workspaceIds == null || workspaceIds.Count == 0)
            {
                isEnableInWorkSpace = true; //No Specific WorkspaceId specified would allow standard placements in all workspaces
            }
            else
            {
                // Each built-in id enables the item only in its own mode, and the DRARIVEL id
                // counts only outside live and playback. Example: with ids [live id, X], where X
                // is the current DRARIVEL workspace, in playback the item is visible (the live id
                // is listed) but Disabled. Neither built-in branch matches and the last branch
                // fails.
                if (Workroom.WorkSpaceController.IsLive && workspaceIds.Contains(ClientControl.LiveBuildInWorkSpaceId))
                {
                    isEnableInWorkSpace = true;
                }
                else
                {
                    if (Workroom.WorkSpaceController.IsPlayback && workspaceIds.Contains(ClientControl.PlaybackBuildInWorkSpaceId))
                    {
                        isEnableInWorkSpace = true;
                    }
                    else
                    {
                        //DRARIVELWorkSpace
                        isEnableInWorkSpace = !Workroom.WorkSpaceController.IsLiveOrPlayback && workspaceIds.Contains(drarivelWorkSpaceId);
                    }
                }
            }

            // The filter uses the global ClientControl.Instance workspace state; a null or empty
            // list places no restriction, and all three checks below must pass.
            bool enabledInWorkspaceState = workspaceStates == null || workspaceStates.Count == 0 ||
                                           workspaceStates.Contains(ClientControl.Instance.WorkSpaceState);

            return isEnabledInPlugin && isEnableInWorkSpace && enabledInWorkspaceState;
        }
        protected override void Dispose(bool disposing)
        {
            if (!_disposed & disposing)
            {
                _disposed = true;

                // Both handlers are detached before Close, so neither instance changes nor
                // BindingModel changes call into this item afterwards.
                _workSpaceToolbarPluginInstance.ToolbarPropertyChanged -= _workSpaceToolbarPluginInstance_ToolbarPropertyChanged;
                BindingModel.PropertyChanged -= BindingModel_PropertyChanged;
                _workSpaceToolbarPluginInstance.Close();
            }

            base.Dispose(disposing);
        }
    }
}
