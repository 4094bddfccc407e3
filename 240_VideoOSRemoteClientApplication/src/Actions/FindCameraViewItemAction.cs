/*
 * Returns the first camera view item in the selected view of the views-tab workroom whose camera
 * has the given shortcut. It reads cameras from the server configuration by id, and returns null
 * when actions are not ready, the workroom is of another type, there is no selected view, the
 * shortcut is null, or nothing matches.
 */
using System;
using System.Reflection;

using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.Shared.ServerAPI;


namespace VideoOS.RemoteClient.Application.Actions
{
    public class FindCameraViewItemAction : ActionBase, IPluginExporter
    {
        public FindCameraViewItemAction()
        {
        }

        #region ActionBase Members
        public override Guid Id
        {
            get { return new Guid("5664FD57-35BC-498d-B348-DE0638F38F13"); }
        }

        public override bool PluginLicenseOk
        {
            get { return true; }
        }

        public override MethodInfo MethodInfo
        {
            get { return GetType().GetMethod("FindCameraViewItem"); }
        }

        public override IActionGroup Group
        {
            get { return ActionGroupManager.ViewsGroup; }
        }

        #endregion
        public CameraViewItem FindCameraViewItem(string shortCut)
        {
            if (IsReady)
            {
                // The "as" cast yields null for any other workroom type, so only the views tab is
                // searched.
                IWorkroom workroom = SelectedWorkroom as ViewsTabWorkroom;
                if (workroom != null)
                {
                    View view = workroom.ViewSelector.SelectedView;
                    if (view != null && shortCut != null)
                    {
                        foreach (ViewItemBase item in view.ViewItems)
                        {
                            if (item is CameraViewItem)
                            {
                                CameraViewItem cameraViewItem = item as CameraViewItem;
                                // Items whose camera id is not found in the server configuration
                                // are skipped.
                                Camera camera = ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(cameraViewItem.CameraId);
                                // string.Equals here is ordinal and case-sensitive, so "A1" does
                                // not match "a1"; the first match in view-item order wins.
                                if (camera != null && camera.Shortcut != null && camera.Shortcut.Equals(shortCut))
                                {
                                    return cameraViewItem;
                                }
                            }
                        }
                    }
                }
            }
            return null;
        }

        public bool IncludeInExport
        {
            get { return true; }
        }
    }
}
