using System;
using System.Reflection;

using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Action "GroupCount" for the MeltaLio Smart Client. 
    /// </summary>
    public class GroupCountAction : ActionBase
    {
        /// <summary>
        /// The unique id for this action.
        /// </summary>
        public override Guid Id => new Guid("5FB685C7-3447-4355-A075-8A4CBD5C7D75");

        /// <summary>
        /// Gets a value indicating whether the plugin has a valid license.
        /// </summary>
        public override bool PluginLicenseOk => true;

        /// <summary>
        /// Gets the action group of the action.
        /// </summary>
        public override IActionGroup Group => ActionGroupManager.ViewsGroup;

        /// <summary>
        /// Method to get the count of all the groups in the Smart Client.
        /// </summary>
        public override MethodInfo MethodInfo => GetType().GetMethod("GroupCount");
        
        /// <summary>
        /// Return the number of groups in the meltalio smart client
        /// </summary>
        public int GroupCount()
        {
            // This counts all groups, not views, so it is not the upper bound for the flat view
            // index used by GetViewId and GetViewFullName.
            return ControllerManager.ApplicationController.Configuration.ViewGroupManager.GetAllGroups().Count;
        }
        
        /// <summary>
        /// Gets a value indicating whether the action should be included in export.
        /// </summary>
        public bool IncludeInExport => true;
    }
}
