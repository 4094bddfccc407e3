/*
 * Registers a built-in action in the application group whose reflected ShowSidePane method tells
 * the selected workroom of the main window to show its side pane. The MethodInfo getter finds that
 * method by name, so renaming the method would make the property return null. The action needs no
 * license, is visible to the API and is included in exports.
 */
using System.Linq;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Data.Configuration;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// ShowSidePaneAction builtin action plugin.
    /// </summary>
    public class ShowSidePaneAction : ActionBase, IButtonAction, IPluginExporter
    {          
        /// <inheritdoc />
        public override System.Guid Id
        {
            get
            {
                // A new Guid is parsed from the same string on each read, so every read returns an
                // equal value that identifies this action.
                return new System.Guid("B25396BD-72B9-449f-A9AE-0C06ED07AD75");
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
                return ActionGroupManager.ApplicationGroup;
            }
        }

        /// <inheritdoc />
        public override MethodInfo MethodInfo
        {
            get 
            {
                // GetMethod looks the method up by its exact public name.
                return GetType().GetMethod("ShowSidePane");
            }
        }

        /// <inheritdoc />
        public override bool ApiVisible
        {
            get { return true; }
        }

        /// <summary>
        /// Method, which should be executed. Toggles the visibility of the sidepane.
        /// </summary>
        public void ShowSidePane()
        {
            // Both checks protect the call below. Without a main window manager, or with no
            // workrooms at all, nothing happens, so SelectedWorkroom is only reached when at least
            // one workroom exists.
            if (ControllerManager.MultiWindowController.MainUIWindowManager != null &&
                ControllerManager.MultiWindowController.MainUIWindowManager.WorkroomController.Workrooms.Any())
            {
                ControllerManager.MultiWindowController.MainUIWindowManager.WorkroomController.SelectedWorkroom.ShowSidePane();
            }
        }      
        /// <inheritdoc />
        public bool IncludeInExport
        {
            // Always true, so this action is always part of an export.
            get {return true;}
        }
    }
}
