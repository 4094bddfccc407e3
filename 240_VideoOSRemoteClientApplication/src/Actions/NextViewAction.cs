/*
 * Provides an API and button action that advances the Views tab to the next view in the sorted
 * list of all views, wrapping around to the first. The public instance entry point checks
 * readiness and that a configuration is loaded, then hands the selected workroom to a static
 * overload that does the selection. Workrooms other than the Views tab are ignored. A small
 * comparer orders tagged items by their text.
 */
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;
using System.Collections;
using System.Diagnostics;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Action that goes to the next view
    /// </summary>
#pragma warning disable CS0618

    public class NextViewAction : ActionBase, IButtonAction
#pragma warning restore CS0618
    {
        /// <summary>
        /// Creates a NextViewAction
        /// </summary>
        public NextViewAction()
        {
        }

        #region Overrides
        public override System.Guid Id
        {
            get { return new System.Guid("AD8817CE-C0B5-4d2f-BB0B-28C309BC9B83"); }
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
            // Two public methods are named GotoNextView, so a GetMethod call by name alone would
            // be ambiguous. Restricting the binding flags to instance members picks the
            // parameterless API entry point.
            get { return GetType().GetMethod("GotoNextView", BindingFlags.Instance | BindingFlags.Public); }
        }

        /// <summary>
        /// Exposed in API.
        /// </summary>
        public override bool ApiVisible
        {
            get { return true; }
        }

        /// <summary>
        /// Goto next view
        /// </summary>
        public void GotoNextView()
        {
            // Calls made before the action is ready are dropped silently, without a trace entry.
            if (!IsReady)
                return;

            Trace.WriteLine("ExecuteAction: " + DisplayName);

            // The static overload reads ViewGroupManager from the configuration, so it must not
            // run before a configuration exists.
            if (ControllerManager.ApplicationController.Configuration == null)
                return;

            GotoNextView(SelectedWorkroom);
        }

        /// <summary>
        /// Implementation of GotoNextView.
        /// </summary>
        /// <param name="workroom">The workroom context.</param>
        public static void GotoNextView([NotNull] IWorkroom workroom)
        {
            workroom.NullCheck();

            // Only the Views tab workroom has a view list to step through; any other workroom
            // makes this a no-op.
            if (workroom is ViewsTabWorkroom)
            {
                var list = Application.ControllerManager.ApplicationController.Configuration.ViewGroupManager.GetAllViewsSorted();
                if (list.Count == 0)
                    return;

                var viewSelector = workroom.ViewSelector;
                // When nothing is selected yet, the first sorted view is chosen. When exactly one
                // view exists and it is already selected, nothing changes.
                if (viewSelector.SelectedView != null)
                {
                    if (list.Count > 1)
                    {
                        int currentIndex = -1;
                        // A linear search finds the position of the selected view in the sorted
                        // list, leaving -1 if it is not in the list.
                        for (int i = 0; i < list.Count; i++)
                        {
                            if (list[i] == viewSelector.SelectedView)
                            {
                                currentIndex = i;
                                break;
                            }
                        }

                        // The next index wraps around. For a list of 3: position 0 becomes 1, the
                        // last position 2 becomes 0, and a view not found (-1) also restarts at 0.
                        if (currentIndex < 0 || currentIndex >= list.Count - 1)
                            currentIndex = 0;
                        else
                            currentIndex++;

                        // Items of the sorted list are cast to View before selection. The
                        // selection is applied at window level.
                        viewSelector.SetSelectedView((View)list[currentIndex], false, SelectionSetterLevel.Window);
                    }
                }
                else
                {
                    viewSelector.SetSelectedView((View)list[0], false, SelectionSetterLevel.Window);
                }
            }
        }

        public bool IncludeInExport
        {
            get { return true; }
        }
        #endregion
    }

    /// <summary>
    /// Orders two TaggedItem objects by their ToString text using the named logical string
    /// comparer. Any pair where either item is not a TaggedItem compares as equal (0).
    /// </summary>
    class ViewComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            if (x is TaggedItem && y is TaggedItem)
            {
                return VideoOS.Universal.Utilities.Comparison.StringLogicalComparer.Compare(x.ToString(), y.ToString());
            }
            return 0;
        }
    }
}
