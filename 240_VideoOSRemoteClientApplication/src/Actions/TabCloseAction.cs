/*
 * Closes a views tab. With no id it targets the selected tab of the globally selected window; with
 * an id it uses the first views tab with that id found across all windows. The master tab, whose
 * id equals its workspace item id, is never closed. If other tabs remain in the same window, the
 * tab is removed. If it is the last tab, a secondary window is closed as a whole, while the main
 * window keeps it.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;

namespace VideoOS.RemoteClient.Application.Actions
{
    public class TabCloseAction : TabActionBase, IButtonAction, IActionPlugin
    {
        public override Guid Id { get; } = new Guid("4369DF08-B741-4601-A789-4AF85010479D");

        public override MethodInfo MethodInfo => GetType().GetMethod("CloseTab");

        /// <summary>
        /// The default value is Guid.Empty, so calling without an argument targets the selected
        /// tab.
        /// </summary>
        public void CloseTab(Guid workroomId = default) 
        {
            if (!IsReady)
            {
                return;
            }
            
            System.Diagnostics.Trace.WriteLine($@"ExecuteAction: {DisplayName}, workroomId={workroomId}");

            ViewsTabWorkroom closableWorkroom = null;
            if (workroomId == Guid.Empty)
            {
                var windowManager = GetGlobalSelectedWindowManager;
                // A selected workroom of another type becomes null through the as cast, and
                // nothing is closed.
                closableWorkroom = windowManager.WorkroomController.SelectedWorkroom as ViewsTabWorkroom;
            }
            else
            {
                foreach (var windowManager in Application.ControllerManager.MultiWindowController.GetAllWindowManagers())
                {
                    // SingleOrDefault throws if one window holds two workrooms with the same id. A
                    // match that is not a views tab also becomes null, and the search moves on to
                    // the next window.
                    closableWorkroom = windowManager.WorkroomController.Workrooms
                        .SingleOrDefault(x => x.Id == workroomId) as ViewsTabWorkroom;
                    if (closableWorkroom != null)
                    {
                        break;
                    }
                }
            }
            
            if (closableWorkroom != null && !IsMasterTab(closableWorkroom))
            {
                // Remove worktab but stay if there are other work tabs
                if (closableWorkroom.WindowManager.WorkroomController.Workrooms.Count() > 1)
                {
                    closableWorkroom.WindowManager.WorkroomController.RemoveWorkroom(closableWorkroom);
                }
                else if (!(closableWorkroom.WindowManager is IMainWindowManager))
                {
                    // The cast expects GetWindow to return a WPF Window for the tab's window id.
                    var window = (Window) ControllerManager.MultiWindowController.GetWindow(closableWorkroom.WindowManager.WindowId);
                    window.Close();
                }
            }
        }
    }
}
