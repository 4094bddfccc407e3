using System;
using System.Reflection;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Action that Toggles the MaximizeState on the Selected View Item on the Selected Workroom
    /// </summary>
    public class ToggleSelectedViewItemMaximizedStateAction : ActionBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ToggleSelectedViewItemMaximizedStateAction"/> class.
        /// </summary>
        public ToggleSelectedViewItemMaximizedStateAction()
        {
        }

        /// <summary>
        /// Identifier of the ToggleSelectedViewItemMaximizedState action
        /// <para>This value is <c>"CF3931AF-ECE1-46a7-91C2-DF5BDFEC1A4F"</c>.</para> 
        /// </summary>
        public override Guid Id => new Guid("CF3931AF-ECE1-46a7-91C2-DF5BDFEC1A4F");

        /// <summary>
        /// Check whether this action is enabled for all users
        /// </summary>
        public override bool PluginLicenseOk => true;

        /// <summary>
        /// Implementation of the action when executed
        /// </summary>
        public override MethodInfo MethodInfo => GetType().GetMethod("ToggleSelectedViewItemMaximizedState");

        /// <summary>
        /// The grouping of this action
        /// </summary>
        public override IActionGroup Group =>  ActionGroupManager.AddGroup("Views");

        /// <summary>
        /// If this action is visible via the API Gateway/so supports web keys
        /// </summary>
        public override bool ApiVisible => true;

        /// <summary>
        /// Toggle the MaximizeState on the Selected View Item on the Selected Workroom
        /// </summary>
        public void ToggleSelectedViewItemMaximizedState()
        {
            // Returns silently when the action infrastructure is not ready rather than acting on a
            // partial UI.
            if (!IsReady)
                return;
            // A global selection must exist, yet the item actually toggled is the one selected in
            // the selected workroom's view selector.
            if (GetGlobalViewSelection.SelectedViewItem != null)
            {
                var selectedWorkroom = SelectedWorkroom;
                var selector = selectedWorkroom?.ViewSelector;
                if (selector != null && selector.SelectedViewItem != null)
                {
                    // SelectedWorkroom is read again here, so it is assumed not to change between
                    // the check above and this call.
                    ControllerManager.ViewAutomation.ToggleViewItemMaximizedStateRequest(SelectedWorkroom, selector.SelectedViewItem);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance should be included in an export.
        /// <para>This value is <c>true</c>.</para>
        /// </summary>
        public bool IncludeInExport => true;
    }
}
