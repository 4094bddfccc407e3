using System.Diagnostics;
using System.Reflection;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Properties;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;
using VideoOS.RemoteClient.Application.Common.Plugin;


namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Perform the action.
    /// Only works in main window
    /// Come back to previous view according to views in list view
    /// </summary>
    public class PreviousViewAction : ActionBase, IButtonAction
    {
        // Unique instance id for this action
        /// <summary>
        /// Definition of unique id and license requirement
        /// </summary>
        public override System.Guid Id => new System.Guid("6ABE3BEF-E09A-47e6-8B14-8F0E259FBC6C");

        /// <summary>
        /// Is license ok
        /// </summary>
        public override bool PluginLicenseOk
        {
            get { return true; }
        }

        /// <summary>
        /// Action group for placement
        /// </summary>
        public override IActionGroup Group
        {
            get { return ActionGroupManager.ViewsGroup; }
        }

        /// <summary>
        /// Method to invoke for API
        /// </summary>
        public override MethodInfo MethodInfo
        {
            get { return GetType().GetMethod("GotoPreviousView", BindingFlags.Instance | BindingFlags.Public); }
        }

        /// <summary>
        /// Action is available in API
        /// </summary>
        public override bool ApiVisible { get { return true; } }

        /// <summary>
        /// Action to go to previous view
        /// </summary>
        public void GotoPreviousView()
        {
            // Does nothing until the action reports ready, so a call made before setup has
            // finished has no effect.
            if (!IsReady)
                return;
            Trace.WriteLine("ExecuteAction: " + DisplayName);

            // Without a loaded configuration there is no view list to step through, so the call is
            // dropped.
            if (ControllerManager.ApplicationController.Configuration != null)
            {
                GotoPreviousView(SelectedWorkroom);
            }
        }

        /// <summary>
        /// Goto Previous View
        /// </summary>
        /// <param name="workroom"></param>
        public static void GotoPreviousView([NotNull] IWorkroom workroom)
        {
            workroom.NullCheck();

            // Only the views tab has a view list to cycle, so every other workroom is ignored.
            if (!(workroom is ViewsTabWorkroom))
                return;

            var allViews = Application.ControllerManager.ApplicationController.Configuration.ViewGroupManager.GetAllViewsSorted();
            // An empty list leaves the selection as it is.
            if (allViews.Count == 0)
                return;

            IViewSelector viewSelector = workroom.ViewSelector;
            if (viewSelector.SelectedView != null)
            {
                // With a single view, going back would land on the same view, so nothing is
                // changed.
                if (allViews.Count > 1)
                {
                    var selectedViewIndex = -1;
                    for (var i = 0; i < allViews.Count; i++)
                    {
                        // The cast to object makes this a reference comparison, so only the same
                        // instance counts as a match.
                        if (allViews[i] == (object)viewSelector.SelectedView)
                        {
                            selectedViewIndex = i;
                            break;
                        }
                    }

                    // A selected view that is not in the list, or that is first, wraps to the last
                    // view. With 4 views, index 0 gives 3 and index 2 gives 1.
                    if (selectedViewIndex < 0 || selectedViewIndex == 0)
                        selectedViewIndex = allViews.Count - 1;
                    else
                        selectedViewIndex--;

                    // The "as" cast gives null if the entry is not a View, and null is then passed
                    // to the selector.
                    var previousView = allViews[selectedViewIndex] as View;
                    viewSelector.SetSelectedView(previousView, false, SelectionSetterLevel.Window);
                }
            }
            else
            {
                // With nothing selected, the last view is used as the starting point.
                var usingView = allViews[allViews.Count - 1] as View;
                viewSelector.SetSelectedView(usingView, false, SelectionSetterLevel.Window);
            }
        }

        #region Button Support
        /// <summary>
        /// Button should be included in export
        /// </summary>
        public bool IncludeInExport => true;

        #endregion
    }
}
