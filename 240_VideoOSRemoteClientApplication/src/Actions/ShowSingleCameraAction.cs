/*
 * Shows one camera by building a temporary view group that holds a single view with the smallest
 * available layout. The camera is placed in that view's first slot, and the view is then selected
 * in the current views workroom. The group is kept in _tempViewGroup and registered with the view
 * group manager. AttachTo subscribes to SelectedViewChanged so that, once selection moves to a
 * view outside that group, the handler removes the group and clears the field. The camera argument
 * is tried first as a GUID and then as a name.
 */
using System;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;
using VideoOS.Shared.ServerAPI;
using Group = VideoOS.RemoteClient.Application.Data.Configuration.Group;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Add action which changes the selected view to show a given camera in single layout
    /// </summary>
    public class ShowSingleCameraAction : ActionBase, ICustomAction, IPluginExporter
    {       
        /// <inheritdoc />
        public override System.Guid Id
        {
            get
            {
                return new System.Guid("8566D726-2EA7-4342-B1B3-86946EA09058");
            }
        }

        /// <inheritdoc />
        public override bool PluginLicenseOk
        {
            get
            {
                return true;
            }
        }

        /// <inheritdoc />
        public override IActionGroup Group
        {
            get
            {
                return ActionGroupManager.ViewsGroup; 
            }
        }
        
        /// <inheritdoc />
        public override MethodInfo MethodInfo
        {
            get 
            {
                return GetType().GetMethod("ShowSingleCamera");
            }
        }
        /// <summary>
        /// Holds the temporary group made by the last ShowSingleCamera call, or null when none is
        /// registered; the change handler compares against it to decide when to remove it.
        /// </summary>
        private ViewGroup _tempViewGroup = null;

        /// <inheritdoc />
        public override bool ApiVisible
        {
            get { return true; }
        }

        /// <inheritdoc />
        public override void AttachTo([NotNull] IMainWindowManager windowManager)
        {
            // Subscribing here and unsubscribing in Detach with the same method keeps the handler
            // balanced; attaching twice without a Detach would subscribe the handler twice.
            windowManager.NullCheck();
            
            base.AttachTo(windowManager);
            
            windowManager.WindowViewSelection.SelectedViewChanged += ViewSelector_SelectedViewChangedEvent;
        }

        /// <inheritdoc />
        public override void Detach([NotNull] IMainWindowManager windowManager)
        {
            windowManager.NullCheck();
            
            base.Detach(windowManager);

            windowManager.WindowViewSelection.SelectedViewChanged -= ViewSelector_SelectedViewChangedEvent;
        }

        /// <summary>
        /// Change the displayed view, showing the given camera in single layout
        /// </summary>
        /// <param name="camera">The camera by name</param>
        /// <param name="viewGroupName">Name for the temporary view group</param>
        /// <param name="groupName">Name for the temporary group</param>
        /// <param name="viewName">Name of the temporary view used for displaying the single camera</param>
        public void ShowSingleCamera(string camera, string viewGroupName, string groupName, string viewName)
        {
            // Returns quietly when the action isn't ready or the selected workroom is not a views
            // tab workroom, because the temporary view is only selected there.
            if (!IsReady)
            {
                return;
            }

            if (!(SelectedWorkroom is VideoOS.RemoteClient.Application.Controllers.Workroom.ViewsTabWorkroom))
            {
                return;
            }

            Camera c = null;
            
            if (_tempViewGroup != null)
            {
                // Clearing the selection hands a null view to the change handler if the selector
                // raises SelectedViewChanged for it, and a null view makes the handler drop the
                // previous temporary group before a new one is built.
                SelectedWorkroom.ViewSelector.SetSelectedView(null, false, SelectionSetterLevel.Window);
            }

            Guid g = Guid.Empty;
            // A string that is not a GUID makes the constructor throw, and the exception is
            // swallowed so g stays empty. For example, "Lobby" skips the id lookup and goes
            // straight to the name lookup.
            try
            {
                g = new Guid(camera);
            }
            catch (Exception) {}

            if (g != Guid.Empty)
            {
                c = ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(g);
            }

            // Also reached when a valid GUID matches no camera, so the same string is then tried
            // as a camera name.
            if (c == null)
            {
                c = ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(camera);
            }
        
            // When neither id nor name matches, the call ends with nothing shown, although an
            // earlier temporary view may already have been deselected above.
            if (c == null)
            {
                return ;
            }
      
            // Both the default and the current camera id are set to the found device, so the new
            // item starts on that camera.
            CameraViewItem cameraViewItem = (CameraViewItem)ContentTypesManager.CameraContentType.GenerateViewItem();
            cameraViewItem.DefaultCameraId = c.DeviceId;
            cameraViewItem.CameraId = c.DeviceId;

            VideoOS.RemoteClient.Application.Data.ViewLayouts.ViewLayoutBase chosen = null;
            // Keeps the layout with the smallest Size. With sizes 4, 1, 1 it picks 4, then the
            // first 1 because 4 > 1, and keeps that one because 1 > 1 is false, so the earliest of
            // equal sizes wins.
            foreach(VideoOS.RemoteClient.Application.Data.ViewLayouts.ViewLayoutBase layout in ControllerManager.ApplicationController.ViewLayouts)
            {
                if (chosen == null || chosen.Size > layout.Size)
                {
                    chosen = layout;
                }
            }

            if (chosen == null)
            {
                // Only an empty layout list leaves chosen null.
                return; //shouldn't happen
            }
            
            // A new group with a fresh GUID and the caller's names is built on each call. The view
            // is nested in a group inside it, so GetViewGroupContaining can later map the view
            // back to this group.
            _tempViewGroup = new VideoOS.RemoteClient.Application.Data.Configuration.ViewGroup(System.Guid.NewGuid(), viewGroupName, ViewGroup.ViewGroupTypes.Normal, true, 0);
            Group g2 = new Group(groupName);
            View v = new View(viewName, chosen);
            g2.Views.Add(v);
            _tempViewGroup.Groups.Add(g2);
           
            // Slot 0 of the chosen layout gets the camera item.
            v.ViewItems.ReplaceAt(0, cameraViewItem);
            // The group is registered with the manager before the view is selected, so the view
            // already belongs to a known group when the change handler runs.
            ControllerManager.ApplicationController.Configuration.ViewGroupManager.ViewGroups.Add(_tempViewGroup);

            SelectedWorkroom.ViewSelector.SetSelectedView(v, false, SelectionSetterLevel.Window);
        }

        /// <summary>
        /// Removes the temporary group once the selection is cleared or moves to a view in any
        /// other group; selecting the temporary view itself keeps the group. Resetting the field
        /// makes later changes do nothing until the next ShowSingleCamera.
        /// </summary>
        private void ViewSelector_SelectedViewChangedEvent(object sender, SelectedViewChangedEventArgs e)
        {
            if (_tempViewGroup != null)
            {
                if (e.View == null || ControllerManager.ApplicationController.Configuration.ViewGroupManager.GetViewGroupContaining(e.View) != _tempViewGroup)
                {
                    ControllerManager.ApplicationController.Configuration.ViewGroupManager.ViewGroups.Remove(_tempViewGroup);
                    _tempViewGroup = null;
                }
            }
        }        
        /// <inheritdoc />
        public bool IncludeInExport
        {
            get {return true;}
        }
    }
}
