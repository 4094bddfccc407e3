/*
 * Provides an API and button action that cycles the Views tab through only those views that have
 * shortcuts, in sorted order, wrapping from the last back to the first. The instance entry point
 * checks readiness and configuration, then passes the selected workroom to a static overload. That
 * overload defaults to the first shortcut view and only steps forward when the current selection
 * is among the shortcut views.
 */
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Action that goes to the next view with a shortcut
    /// </summary>
#pragma warning disable CS0618

    public class NextViewByShortcutAction : ActionBase, IButtonAction
#pragma warning restore CS0618
    {
        /// <summary>
        /// Creates a NextViewByShortcutAction
        /// </summary>
        public NextViewByShortcutAction()
        {
        }

        #region Overrides
        public override System.Guid Id
        {
            get { return new System.Guid("22221F47-1848-4715-96C6-AB52AE859CC6"); }
        }

        /// <summary>
        /// This action is licensed in all versions
        /// </summary>
        public override bool PluginLicenseOk
        {
            get { return true; }
        }

        public override IActionGroup Group
        {
            get { return ActionGroupManager.ViewsGroup; }
        }

        /// <summary>
        /// Exposed in API
        /// </summary>
        public override MethodInfo MethodInfo
        {
            // The binding flags select the parameterless instance method, because a static
            // GotoNextViewByShortcut overload with the same name also exists.
            get { return GetType().GetMethod("GotoNextViewByShortcut", BindingFlags.Instance | BindingFlags.Public); }
        }

        /// <summary>
        /// Exposed in API.
        /// </summary>
        public override bool ApiVisible
        {
            get { return true; }
        }

        /// <summary>
        /// Goto next view by shortcut
        /// </summary>
        public void GotoNextViewByShortcut()
        {
            if (!IsReady)
                return;

            // The trace entry is written only after the readiness check has passed.
            Trace.WriteLine("ExecuteAction: " + DisplayName);

            if (ControllerManager.ApplicationController.Configuration == null)
                return;

            GotoNextViewByShortcut(SelectedWorkroom);
        }

        /// <summary>
        /// Implementation of GotoNextViewByShortcut.
        /// </summary>
        /// <param name="workroom">The workroom context.</param>
        public static void GotoNextViewByShortcut([NotNull] IWorkroom workroom)
        {
            workroom.NullCheck();

            if (workroom is ViewsTabWorkroom)
            {
                // Only views that have shortcuts take part. When there are none, the selection is
                // left untouched.
                var list = Application.ControllerManager.ApplicationController.Configuration.ViewGroupManager.GetAllViewsWithShortcutsSorted();
                if (list.Count == 0)
                    return;

                // The first shortcut view is the default target, used when nothing is selected,
                // when the selection has no shortcut, or when only one shortcut view exists.
                View nextView = list.First();

                var viewSelector = workroom.ViewSelector;
                if (list.Count > 1 && viewSelector.SelectedView != null && list.Contains(viewSelector.SelectedView))
                {
                    int currentIndex = list.IndexOf(viewSelector.SelectedView);
                    // With 3 shortcut views, index 0 goes to 1 and the last index 2 wraps to the
                    // first. Unlike the plain next-view action, a single shortcut view is
                    // reselected on each call.
                    if (currentIndex + 1 < list.Count)
                        nextView = list[currentIndex + 1];
                    else
                        nextView = list.First();
                }

                viewSelector.SetSelectedView(nextView, false, SelectionSetterLevel.Window);
            }
        }

        public bool IncludeInExport
        {
            get { return true; }
        }
        #endregion
    }
}
