/*
 * Adds a camera-group action that starts snapshot creation on the content holder of the globally
 * selected view item. SnapshotSelectedViewItem finds the holder through the selected workroom and
 * triggers it only when IsSnapshotEnable agrees. That static check is internal, so other code in
 * the assembly can apply the same rule. The rule combines four conditions: offline re-export
 * permission, browse rights in playback or async browse mode, the workspace not being in setup,
 * and the snapshot option being set to Available.
 */
using System;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentHolderToolbar;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.Extensions;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// A Snapshot action plugin to snapshot selected ViewItem
    /// </summary>
    public class SnapshotSelectedViewItemAction : ActionBase, IButtonAction, IPluginExporter
    {
        /// <inheritdoc />
        public override bool PluginLicenseOk
        {
            get
            {
                return true;
            }
        }

        /// <inheritdoc />
        public override MethodInfo MethodInfo
        {
            get 
            { 
                return GetType().GetMethod("SnapshotSelectedViewItem");
            }
        }

        /// <inheritdoc />
        public override IActionGroup Group
        {
            get
            {
                return ActionGroupManager.CameraGroup; 
            }
        }

        /// <inheritdoc />
        public override System.Guid Id
        {
            get
            {
                return new System.Guid("E1E76756-65AF-4381-BC49-528740435874");
            }
        }

        /// <inheritdoc />
        public override bool ApiVisible
        {
            get { return true; }
        }

        /// <summary>
        /// Method, which should be executed.
        /// Snapshot selected ContentHolder if this is supported
        /// </summary>        
        public void SnapshotSelectedViewItem()
        {
            // The method stops quietly if the action isn't ready, if no view item is selected, if
            // the item has no content holder in the selected workroom, or if snapshots are not
            // allowed for it.
            if ( !IsReady )
            {
                return;
            } 

            ViewItemBase viewItem = GetGlobalViewSelection.SelectedViewItem;
            if ( viewItem != null )
            {
                ContentHolderBase contentHolder = viewItem.GetContentHolder(SelectedWorkroom);
                if (contentHolder != null)
                {
                    if (IsSnapshotEnable(SelectedWorkroom, contentHolder))
                    {
                        contentHolder.ActivateSnapshotCreation();
                    }
                }
            }
        }
        /// <inheritdoc />
        public bool IncludeInExport
        {
            get {return true;}
        }

        /// <summary>
        /// Returns true only when every check passes. Offline re-export must be allowed, browse
        /// access must be present when it is needed, and the content type must be known. The holder
        /// must provide a snapshot toolbar item, the workspace must not be in setup, and the option
        /// must be Available.
        /// </summary>
        internal static bool IsSnapshotEnable(IWorkroom workroom, ContentHolderBase contentHolder)
        {
            // Starts as allowed; only the offline re-export check can switch it off.
            bool enabled = true;
            var aCtrl = workroom.WindowManager.ControllerManager;
            
            // The offline rule only affects camera items whose camera resolves to an
            // OfflineCamera; every other item keeps enabled true.
            if (aCtrl.ApplicationController.IsOffline)
            {
                var cvi = contentHolder.ViewItem as CameraViewItem;
                if (cvi != null)
                {
                    var camera = aCtrl.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(cvi.CameraId) as OfflineCamera;
                    if (camera != null)
                    {
                        VideoOS.Common.Proxy.Server.WCF.OfflineSourceInfo sInfo = aCtrl.ApplicationController.SystemInformation.ServerConfiguration.GetOfflineSource(camera.SourceId);
                        var reExportPossible = sInfo.ReExportPossible;
                        // A source with ReExportPossible false sets enabled to false, and the
                        // method then ends with false.
                        if (reExportPossible == false)
                            enabled = false;
                    }
                }
            }

            if (enabled)
            {
                CameraContentHolder camContentHolder = contentHolder as CameraContentHolder;
                if (camContentHolder != null)
                {
                    // In playback or async browse mode, a camera the user may not browse blocks
                    // snapshots. A null CameraDevice skips this check.
                    if (workroom.WorkSpaceController.IsPlayback || camContentHolder.AsyncBrowseMode)
                    {
                        if (camContentHolder.CameraDevice != null && camContentHolder.CameraDevice.CameraAccess.Browse == false)
                        {
                            return false;
                        }
                    }
                }

                ContentTypeBase contentType = ContentTypesManager.GetContentTypeUsingViewItem(contentHolder.ViewItem);
                // Holders that are not camera holders can still pass if their content type is
                // known and they provide a snapshot toolbar item. Setup state blocks every holder.
                if (contentType != null && contentHolder is IToolBarItemSnapshotProvider && workroom.WorkSpaceController.WorkSpaceState != Controllers.WorkSpace.WorkSpaceState.Setup)
                {
                    var snapshotOption = aCtrl.ApplicationController.OptionManager.GetOption(OptionId.EnableSnapshotCreation) as EnumOption;
                    // A missing option, or a value that is not an EnumOption, counts as disabled,
                    // as does any value other than Available.
                    if (snapshotOption != null && (OptionAvailable)snapshotOption.Value == OptionAvailable.Available) // Not null check is special because we have just released this option (the new Easy Mode concept)
                        return true;
                }
            }
            // Reached when enabled is false or any of the final conditions fails.
            return false;
        }
    }
}
