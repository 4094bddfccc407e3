using System;
using System.Linq;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkroomController;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Application.Actions
{
    public abstract class TabActionBase : ActionBase
    {
        public override bool ApiVisible { get; } = true;
        
        public override bool PluginLicenseOk { get; } = true;
        
        public override IActionGroup Group => ActionGroupManager.ApplicationGroup;

        /// <summary>
        /// The master tab shares its id with its workspace item and is never closed by the tab
        /// actions.
        /// </summary>
        protected bool IsMasterTab(TabWorkroom tabWorkroom) => tabWorkroom.Id == tabWorkroom.WorkSpaceItem.Id;

        /// <summary>
        /// Create a workroom given a workroom controller and a workspace using the workspace id of the desired workroom
        /// </summary>
        /// <param name="workroomController">Workroom controller for the window to create the workroom in</param>
        /// <param name="workSpaceId">Workspace id for the desired workroom</param>
        /// <returns>created workroom</returns>
        [CanBeNull]
        protected ITabWorkroom CreateWorkroom(ITabWorkroomController workroomController, Guid workSpaceId)
        {
            // Builds only the workspace matching the requested id; an unknown id yields no item
            // and a null result.
            var workSpaces = WorkSpaceController.CreateWorkSpaceItems(ControllerManager,
                wsi => wsi == workSpaceId);

            var workspace = workSpaces.FirstOrDefault();
            if (workspace == null)
            {
                return null;
            }
            
            // The state must be updated before Enabled is read, as it depends on whether the
            // window is the main one.
            WorkSpaceController.UpdateWorkspaceState(workspace, workroomController.WindowManager is IMainWindowManager, true, false, true, 
                ControllerManager);
            
            // A disabled workspace gets no workroom and the caller receives null.
            if (!workspace.Enabled)
            {
                return null;
            }

            return workroomController.CreateWorkroom(workspace);

        }
    }
}
