using VideoOS.UI.Common.WPF.Annotations;
using System.ComponentModel;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.DRARIVEL.Manager;

namespace VideoOS.RemoteClient.Application.Data.WorkspaceToolbar
{
    /// <summary>
    /// This Workspace toolbar item is based on DRARIVEL's WorkSpaceToolbarPlugin.
    /// Provides a way to integrate DRARIVEL plugins into the Smart Client toolbar for workspace management.
    /// </summary>
    public class WorkspaceToolbarItemToggleDrarivelPlugin : WorkspaceToolbarItem, IToolbarItemDrarivelPlugin, System.IDisposable
    {
        /// <summary>
        /// The plugin holds the place definition (workspace ids and states); the instance holds
        /// per-button state such as title, visibility and check mark.
        /// </summary>
        private readonly WorkSpaceToolbarPlugin _workSpaceToolbarPlugin;
        private readonly WorkSpaceToolbarPluginInstance _workSpaceToolbarPluginInstance;
        private bool _disposed;

        
        /// <summary>
        /// Constructor for the Workspace Toolbar Drarivel Plugin
        /// </summary>
        /// <param name="workroom">Workroom instance</param>
        /// <param name="workSpaceToolbarPlugin">Workspace toolbar plugin</param>
        public WorkspaceToolbarItemToggleDrarivelPlugin(
            [NotNull] ITabWorkroom workroom,
            [NotNull] WorkSpaceToolbarPlugin workSpaceToolbarPlugin) : base(workroom)
        {
            Utilities.Validation.ValidationExtensions.NullCheck(workSpaceToolbarPlugin);

            _workSpaceToolbarPlugin = workSpaceToolbarPlugin;
            // A fresh instance is generated for each toolbar item, so each window's button has its
            // own state; Dispose closes it.
            _workSpaceToolbarPluginInstance = workSpaceToolbarPlugin.GenerateWorkSpaceToolbarPluginInstance();

            var workSpaceId = Workroom.WindowManager.WindowId;
            // An empty window id falls back to Kind.Window.
            if(workSpaceId == System.Guid.Empty)
                workSpaceId = Kind.Window;
            
            var drarivelWorkSpaceItem = ViewConfigurationManager.FindWindow(workSpaceId);
            // The instance is initialised with the DRARIVEL window item before its events are hooked,
            // so changes raised during Init are not handled here; the Update calls below read the
            // resulting values.
            _workSpaceToolbarPluginInstance.Init(drarivelWorkSpaceItem);
            
            _workSpaceToolbarPluginInstance.ToolbarPropertyChanged += _workSpaceToolbarPluginInstance_ToolbarPropertyChanged;
            // Forwards check-mark changes made on this item to the plugin instance.
            BindingModel.PropertyChanged += BindingModel_PropertyChanged;

            UpdateTitle();
            UpdateTooltip();
            UpdateIconSource();
            UpdateState();
            UpdateIsChecked();
        }

        /// <summary>
        /// Update State will make Toolbar item show/hide/enable/disable
        /// </summary>
        public void UpdateState()
        {
            // Hidden when the plugin says invisible or the current workspace is not listed;
            // otherwise shown, enabled or disabled per IsPluginEnabledInCurrentWorkspace.
            if (!_workSpaceToolbarPluginInstance.Visible || !IsPluginVisibleInCurrentWorkspace())
            {
                State = Data.ToolbarItem.State.Hidden;
                return;
            }

            State = IsPluginEnabledInCurrentWorkspace() ? Data.ToolbarItem.State.Enabled: Data.ToolbarItem.State.Disabled;
        }

        private void _workSpaceToolbarPluginInstance_ToolbarPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == WorkSpaceToolbarPluginInstance.PropertyNameTitle)
            {
                UpdateTitle();
            }
            else if (e.PropertyName == WorkSpaceToolbarPluginInstance.PropertyNameTooltip)
            {
                UpdateTooltip();
            }
            else if (e.PropertyName == WorkSpaceToolbarPluginInstance.PropertyNameIconSource)
            {
                UpdateIconSource();
            }
            else if(e.PropertyName == WorkSpaceToolbarPluginInstance.PropertyNameVisible ||
                    e.PropertyName == ViewItemToolbarPluginInstance.PropertyNameEnabled)
            {
                UpdateState();
            }
            else if(e.PropertyName == WorkSpaceToolbarPluginInstance.PropertyNameIsChecked)
            {
                UpdateIsChecked();
            }
        }

        private void BindingModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName == nameof(IsChecked))
            {
                // Setting IsChecked on the instance may raise ToolbarPropertyChanged, which calls
                // UpdateIsChecked and writes back the same value.
                _workSpaceToolbarPluginInstance.IsChecked = IsChecked;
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
        /// Using DRARIVEL's property to Check if the Toolbar Item is checked
        /// </summary>
        public void UpdateIsChecked()
        {
            IsChecked = _workSpaceToolbarPluginInstance.IsChecked;
        }

        /// <summary>
        /// Controls whether the plugin button should be visible in the current workspace by checking workspaceID
        /// </summary>
        /// <returns></returns>
        private bool IsPluginVisibleInCurrentWorkspace()
        {
            var workSpaceIds = _workSpaceToolbarPlugin.WorkSpaceToolbarPlaceDefinition.WorkSpaceIds;

            //When workSpaceIds is null or empty, that means plugin should always show
            if (workSpaceIds == null || workSpaceIds.Count == 0)
            {
                return true;
            }

            // In Live or Playback, listing either built-in id shows the button in both; enabling
            // (below) separates Live from Playback.
            if (Workroom.WorkSpaceController.IsLiveOrPlayback)
            {
                if (workSpaceIds.Contains(ClientControl.LiveBuildInWorkSpaceId) ||
                    workSpaceIds.Contains(ClientControl.PlaybackBuildInWorkSpaceId))
                {
                    return true;
                }
            }

            //All Setup Workspaces and plugins underneath is actually a plugin by DRARIVEL
            var curWorkSpace = SCClientControl.GetDrarivelWorkSpaceItem(Workroom.WorkSpaceItem);
            var setupWorkSpaceItemId = curWorkSpace.FQID.ObjectId;
            if (workSpaceIds.Contains(setupWorkSpaceItemId))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Controls whether the plugin button should be enabled with extra DRARIVEL's property WorkspaceIDs and WorkSpaceStates
        /// </summary>
        /// <returns></returns>
        private bool IsPluginEnabledInCurrentWorkspace()
        {
            var curWorkSpace = SCClientControl.GetDrarivelWorkSpaceItem(Workroom.WorkSpaceItem);
            var setupWorkSpaceItemId = curWorkSpace.FQID.ObjectId;

            var workSpaceIds = _workSpaceToolbarPlugin.WorkSpaceToolbarPlaceDefinition.WorkSpaceIds;
            var workSpaceStates = _workSpaceToolbarPlugin.WorkSpaceToolbarPlaceDefinition.WorkSpaceStates;
            bool IsPluginEnabled = _workSpaceToolbarPluginInstance.Enabled;

            // Stricter than visibility: the Live id matches only in Live, the Playback id only in
            // Playback, and a setup id only outside Live and Playback.
            bool workSpaceIdMatched =
                (workSpaceIds == null) ||
                (workSpaceIds.Count == 0) ||
                (
                    (Workroom.WorkSpaceController.IsLive && workSpaceIds.Contains(ClientControl.LiveBuildInWorkSpaceId)) ||
                    (Workroom.WorkSpaceController.IsPlayback && workSpaceIds.Contains(ClientControl.PlaybackBuildInWorkSpaceId)) ||
                    (!Workroom.WorkSpaceController.IsLiveOrPlayback && workSpaceIds.Contains(setupWorkSpaceItemId)));

            // A null or empty state list places no restriction on the client's current workspace
            // state.
            bool stateMatches =
                (workSpaceStates == null) ||
                (workSpaceStates.Count == 0) ||
                (workSpaceStates.Contains(ClientControl.Instance.WorkSpaceState));

            return IsPluginEnabled && workSpaceIdMatched && stateMatches;
        }

        /// <summary>
        /// Make sure to clean up event subscription in this DRARIVEL plugin.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed & disposing)
            {
                _disposed = true;
                _workSpaceToolbarPluginInstance.ToolbarPropertyChanged -= _workSpaceToolbarPluginInstance_ToolbarPropertyChanged;
                BindingModel.PropertyChanged -= BindingModel_PropertyChanged;
                // Closes the instance this item generated, after its events are detached.
                _workSpaceToolbarPluginInstance.Close();
            }

            base.Dispose(disposing);
        }
    }
}
