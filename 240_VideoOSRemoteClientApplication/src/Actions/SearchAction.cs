using System;
using System.Reflection;
using System.Windows.Input;

using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers;
using ApplicationController = VideoOS.RemoteClient.Application.Controllers.ApplicationController;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// SearchAction action.
    /// </summary>
    public class SearchAction : ActionBase, IButtonAction, IPluginExporter
    {
        /// <summary>
        /// Gets the Guid for the Search action.
        /// </summary>
        /// <value>The Guid for the Search action.</value>
        public override Guid Id
        {
            get { return new Guid("D3741737-0EB8-4975-87A9-BCF16025C254"); }
        }

        ///<summary>
        /// The action group in which this action resides.
        ///</summary> 
        public override IActionGroup Group
        {
            get { return ActionGroupManager.ApplicationGroup; }
        }

        /// <summary>
        /// Gets the MethodInfo for the Search method.
        /// </summary>
        /// <value>The MethodInfo for the Search method.</value>
        public override MethodInfo MethodInfo
        {
            // GetMethod looks the method up by name, so renaming Search without updating this
            // string leaves the action with no method to invoke.
            get { return GetType().GetMethod("Search"); }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is available in current state.
        /// In case the plugin needs a license, and checks that
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this plugin instance is available <c>false</c>.
        /// </value>
        public override bool PluginLicenseOk
        {
            get { return true; }
        }

        public override bool ApiVisible
        {
            get { return true; }
        }

        /// <summary>
        /// Activate Search.
        /// </summary>
        public virtual void Search()
        {
            // Holding either Ctrl key sends the search request to the left pane instead of the
            // workspace toolbar.
            if ((Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)))
            {
                ControllerManager.ApplicationController.SearchRequest(ApplicationController.ViewSearchRequestType.LeftPane);
            }
            else
            {
                ControllerManager.ApplicationController.SearchRequest(ApplicationController.ViewSearchRequestType.WorkspaceToolBar);
            }
        }

        /// <summary>
        /// Results only contains one OutputEntry with the "Sort As" key.  This has
        /// been created for that reason.
        /// </summary>
        public bool IncludeInExport
        {
            get { return true; }
        }
    }
}
