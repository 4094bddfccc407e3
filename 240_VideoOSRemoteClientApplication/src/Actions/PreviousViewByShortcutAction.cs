using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Properties;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;
using VideoOS.RemoteClient.Application.Common.Plugin;


namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Perform the action.
    /// Only works in main window
    /// Go to the shortcut view before the selected view
    /// </summary>
    public class PreviousViewByShortcutAction : ActionBase, IButtonAction
    {
        /// <summary>
        /// Unique id for this action
        /// </summary>
        public override System.Guid Id => new System.Guid("E9F9FC88-0FAB-4048-A16F-9B11557E2843");

        /// <summary>
        /// Is license ok
        /// </summary>
        public override bool PluginLicenseOk => true;

        /// <summary>
        /// Action group for placement
        /// </summary>
        public override IActionGroup Group => ActionGroupManager.ViewsGroup;

        /// <summary>
        /// Method to invoke for API
        /// </summary>
        public override MethodInfo MethodInfo => GetType().GetMethod(nameof(GotoPreviousViewByShortcut), BindingFlags.Instance | BindingFlags.Public);

        /// <summary>
        /// Action is available in API
        /// </summary>
        public override bool ApiVisible => true;

        /// <summary>
        /// Action to go to previous view by shortct
        /// </summary>
        public void GotoPreviousViewByShortcut()
        {
            if (!IsReady)
            {
                return;
            }

            Trace.WriteLine("ExecuteAction: " + DisplayName);

            if (ControllerManager.ApplicationController.Configuration != null)
            {
                GotoPreviousViewByShortcut(SelectedWorkroom);
            }
        }

        /// <summary>
        /// Goto Previous View By Shortcut of this workroom
        /// </summary>
        /// <param name="workroom"></param>
        public static void GotoPreviousViewByShortcut([NotNull] IWorkroom workroom)
        {
            // Throws on a null workroom before any of the checks below run.
            workroom.NullCheck();

            if (!(workroom is ViewsTabWorkroom))
            {
                return;
            }

            // Only views that have a shortcut are included, so views without one are skipped while
            // stepping back.
            List<View> allViews = Application.ControllerManager.ApplicationController.Configuration.ViewGroupManager.GetAllViewsWithShortcutsSorted();
            if (allViews.Count == 0)
            {
                return;
            }

            // This is the default when nothing is selected, when the selection has no shortcut, or
            // when only one shortcut view exists.
            View usingView = allViews.Last();
            var viewSelector = workroom.ViewSelector;
            // Contains comes before IndexOf, so a selected view without a shortcut falls back to
            // the last shortcut view and never gets index -1.
            if (allViews.Count > 1 && viewSelector.SelectedView != null && allViews.Contains(viewSelector.SelectedView))
            {
                int index = allViews.IndexOf(viewSelector.SelectedView);
                // Index 0 wraps to the last view. With 3 shortcut views, index 0 gives 2 and index
                // 2 gives 1.
                if (index > 0)
                {
                    usingView = allViews[index - 1];
                }
                else
                {
                    usingView = allViews.Last();
                }
            }

            // Unlike the all-views action, this always sets a view, even when it is the one
            // already selected.
            viewSelector.SetSelectedView(usingView, false, SelectionSetterLevel.Window);
        }

        #region Button Support

        /// <summary>
        /// Button should be included in export
        /// </summary>
        public bool IncludeInExport => true;

        #endregion
    }
}
