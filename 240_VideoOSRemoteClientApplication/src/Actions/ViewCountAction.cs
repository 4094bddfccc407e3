using System;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common.Plugin;


namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Action that returns number of views.
    /// Useful for UI extensions when conditional support is needed.
    /// </summary>
    public class ViewCountAction : ActionBase, ICustomAction
    {
        /// <summary>
        /// Initializes a new instance of the ViewCountAction class
        /// </summary>
        public ViewCountAction()
        {
        }

        /// <summary>
        /// Identifier of the ViewCount action
        /// <para>This value is <c>"213F045C-0D6F-486e-A664-EBCCC5373F63"</c>.</para>
        /// </summary>
        public override Guid Id => new Guid("213F045C-0D6F-486e-A664-EBCCC5373F63");

        /// <summary>
        /// Check whether this action is enabled for all users
        /// </summary>
        public override bool PluginLicenseOk => true;

        /// <summary>
        /// The grouping of this action
        /// </summary>
        public override IActionGroup Group => ActionGroupManager.ViewsGroup;

        /// <summary>
        /// Implementation of the ViewCount method
        /// </summary>
        public override MethodInfo MethodInfo => GetType().GetMethod("ViewCount");

        /// <summary>
        /// If this action is visible via the API Gateway/so supports web keys
        /// </summary>
        public override bool ApiVisible => true;

        /// <summary>
        /// Get the number of configured Views
        /// </summary>
        /// <returns>Number of Views</returns>
        public int ViewCount()
        {
            // Counts every view from GetAllViews, while the view actions are built only from
            // visible groups, so the two totals can differ.
            return ControllerManager.ApplicationController.Configuration.ViewGroupManager.GetAllViews().Count;
        }

        /// <summary>
        /// Gets a value indicating whether this instance should be included in an export.
        /// <para>This value is <c>true</c>.</para>
        /// </summary>
        public bool IncludeInExport => true;
    }
}
