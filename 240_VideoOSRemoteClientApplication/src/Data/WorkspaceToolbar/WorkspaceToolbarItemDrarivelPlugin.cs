/*
 * Wraps a workspace toolbar plugin as a clickable toolbar button. The constructor creates one
 * plugin instance, initialises it with the window item, mirrors its title, tooltip and icon, and
 * follows its property changes. State combines the instance's Visible and Enabled flags with the
 * plugin's place definition (workspace ids and workspace states), checked against the current
 * workspace. A click either activates the instance or shows its user control as a popover. Dispose
 * unsubscribes and closes the instance.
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
    public class WorkspaceToolBarItemDrarivelPlugin : WorkspaceToolbarItem, IToolbarItemDrarivelPlugin
    {
        private readonly WorkSpaceToolbarPlugin _workSpaceToolbarPlugin;
        private readonly WorkSpaceToolbarPluginInstance _workSpaceToolbarPluginInstance;
        private bool _disposed;

        public WorkspaceToolBarItemDrarivelPlugin([NotNull] ITabWorkroom workroom, [NotNull] WorkSpaceToolbarPlugin workSpaceToolbarPlugin) : base(workroom)
        {
            workSpaceToolbarPlugin.NullCheck("workSpaceToolbarPlugin");

            _workSpaceToolbarPlugin = workSpaceToolbarPlugin;
            // Each toolbar item gets its own instance, which it closes in Dispose.
            _workSpaceToolbarPluginInstance = workSpaceToolbarPlugin.GenerateWorkSpaceToolbarPluginInstance();

            // An empty window id falls back to Kind.Window as the key for the window lookup.
            Guid windowGuid = Workroom.WindowManager.WindowId;
            if (windowGuid == Guid.Empty)
                windowGuid = Kind.Window;
            Item item = ViewConfigurationManager.FindWindow(windowGuid);
            // Init runs before the handler is attached and before the Update calls below read the
            // instance's properties.
            _workSpaceToolbarPluginInstance.Init(item);
            _workSpaceToolbarPluginInstance.ToolbarPropertyChanged += _workSpaceToolbarPluginInstance_ToolbarPropertyChanged;

            Action = ToolbarItemAction;

            UpdateTitle();
            UpdateTooltip();
            UpdateIconSource();
            UpdateState();
        }

        #region IToolbarItemDrarivelPlugin

        public void UpdateState()
        {
            // Hidden takes precedence: if either the instance or the place definition hides the
            // item, enablement is not evaluated.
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
            // A Visible or Enabled change can move the item between Hidden, Disabled and Enabled,
            // so the whole state is recomputed.
            if (e.PropertyName == WorkSpaceToolbarPluginInstance.PropertyNameVisible ||
                            e.PropertyName == ViewItemToolbarPluginInstance.PropertyNameEnabled)
                UpdateState();
        }

        private void ToolbarItemAction()
        {
            // Any plug-in type other than Action or UserControl (a popover) throws on click.
            switch (_workSpaceToolbarPlugin.ToolbarPluginType)
            {
                case ToolbarPluginType.Action:
                    _workSpaceToolbarPluginInstance.Activate();
                    break;
                case ToolbarPluginType.UserControl:
                    // GenerateWpfUserControl is called on every click, and its result replaces
                    // PopoverUserControl.
                    PopoverUserControl = _workSpaceToolbarPluginInstance.GenerateWpfUserControl();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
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

        /// <summary>
        /// A null or empty id list means the item is visible everywhere. In live or playback,
        /// listing either built-in id is enough, whichever of the two modes is active. Otherwise,
        /// or when neither built-in id is listed, the current DRARIVEL workspace id decides.
        /// </summary>
        private bool IsPluginVisibleInCurrentWorkspace()
        {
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
                // Otherwise visibility depends only on whether the current DRARIVEL workspace id is
                // listed.
                if (workspaceIds.Contains(drarivelWorkSpaceId))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Stricter than the visibility test: the live id counts only in live, the playback id only
        /// in playback, and the DRARIVEL id only outside both. Example: with ids [playback id]
        /// while in live, the item is visible but Disabled, because neither built-in branch matches
        /// and the last branch requires being outside live and playback.
        /// </summary>
        private bool IsPluginEnabledInCurrentWorkspace()
        {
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

            // The state filter reads ClientControl.Instance.WorkSpaceState rather than this
            // workroom's controller; a null or empty list allows every state.
            bool enabledInWorkspaceState = workspaceStates == null || workspaceStates.Count == 0 ||
                                           workspaceStates.Contains(ClientControl.Instance.WorkSpaceState);
                                         

            // The item is enabled only when the instance flag, the workspace id check and the
            // state filter all agree.
            return isEnabledInPlugin && isEnableInWorkSpace && enabledInWorkspaceState;
        }

        protected override void Dispose(bool disposing)
        {
            if (!_disposed & disposing)
            {
                _disposed = true;

                // The handler is detached before Close, so after this point instance property
                // changes no longer run this item's update methods.
                _workSpaceToolbarPluginInstance.ToolbarPropertyChanged -= _workSpaceToolbarPluginInstance_ToolbarPropertyChanged;
                _workSpaceToolbarPluginInstance.Close();
            }

            base.Dispose(disposing);
        }
    }
}
