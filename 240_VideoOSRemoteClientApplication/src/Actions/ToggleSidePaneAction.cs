using System;
using System.Diagnostics;
using System.Reflection;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Action that Toggles the SidePane Expanded State
    /// </summary>
    public class ToggleSidePaneAction : ActionBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ToggleSidePaneAction"/> class.
        /// </summary>
        public ToggleSidePaneAction()
        {
        }

        /// <summary>
        /// Identifier of the ToggleSidePane action
        /// <para>This value is <c>"32998EC4-937E-4430-A4EC-155127A54BDC"</c>.</para> 
        /// </summary>
        public override Guid Id => new Guid("32998EC4-937E-4430-A4EC-155127A54BDC");

        /// <summary>
        /// Check whether this action is enabled for all users
        /// </summary>
        public override bool PluginLicenseOk => true;

        /// <summary>
        /// The grouping of this action
        /// </summary>
        public override IActionGroup Group => ActionGroupManager.ApplicationGroup;

        /// <summary>
        /// Implementation of the action when executed
        /// </summary>
        public override MethodInfo MethodInfo => GetType().GetMethod("ToggleSidePane");

        /// <summary>
        /// If this action is visible via the API Gateway/so supports web keys
        /// </summary>
        public override bool ApiVisible => true;

        /// <summary>
        /// Toggle Side Pane Expanded State
        /// </summary>
        public void ToggleSidePane()
        {
            // Does nothing until the action infrastructure reports ready.
            if (!IsReady)
                return;
            var tabWorkroom = SelectedWorkroom;
            // A missing workroom is only asserted in debug builds; release builds skip the toggle
            // through the null-conditional call.
            Debug.Assert(tabWorkroom != null);
            tabWorkroom?.ToggleSidePane();
        }

        /// <summary>
        /// Gets a value indicating whether this instance should be included in an export.
        /// <para>This value is <c>true</c>.</para>
        /// </summary>
        public bool IncludeInExport => true;
    }
}
