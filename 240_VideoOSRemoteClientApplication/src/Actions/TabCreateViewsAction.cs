/*
 * Opens a new views tab in the globally selected window, switches to it and, when a view name is
 * given and found, selects that view. The workroom comes from TabActionBase.CreateWorkroom for the
 * views workspace id. That call yields null when the workspace can't be created or is disabled,
 * and in that case nothing changes.
 */
using System;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkroomController;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;

namespace VideoOS.RemoteClient.Application.Actions
{
    public class TabCreateViewsAction : TabActionBase, IButtonAction, IActionPlugin
    {
        public override Guid Id { get; } = new Guid("3A3266B8-C1F7-416F-8208-5F5FA4EC6D08");

        public override MethodInfo MethodInfo => GetType().GetMethod("CreateViewsTab");

        public void CreateViewsTab(string viewName = default) 
        {
            if (!IsReady)
            {
                return;
            }
            System.Diagnostics.Trace.WriteLine(@"ExecuteAction: " + DisplayName);
            var wc = GetGlobalSelectedWindowManager.WorkroomController;
            // Returns null for a disabled or missing views workspace, so the tab switch below is
            // skipped.
            var workroom = CreateWorkroom(wc, WorkSpaceController.WsViewId);
            if (workroom != null)
            {
                wc.SwitchWorkroom(workroom);
                // The new tab's selection is cleared first, so a missing or unknown view name
                // leaves it with no view selected.
                workroom.ViewSelector.SetSelectedView(null, true, SelectionSetterLevel.Window);
                var view = ControllerManager.ApplicationController.Configuration.ViewGroupManager.GetView(viewName);
                if (view != null)
                {
                    // Only a name that the view group manager resolves to a view gets selected.
                    workroom.ViewSelector.SetSelectedView(view, true, SelectionSetterLevel.Window);
                }
            }
        }
    }
}
