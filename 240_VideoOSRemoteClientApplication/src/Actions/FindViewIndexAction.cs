/*
 * Searches all views, in the order returned by the view group manager's sorted list, for one whose
 * display name or NameId equals the given name, starting from a given index. It returns the
 * position in that sorted list, or -1.
 */
using System;
using System.Collections;
using System.Reflection;

using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Configuration;

namespace VideoOS.RemoteClient.Application.Actions
{
    public class FindViewIndexAction : ActionBase, IPluginExporter
    {
        public FindViewIndexAction()
        {
        }

        #region ActionBase Members
        public override Guid Id
        {
            get { return new Guid("3F5A6577-68B1-4cef-B311-B92FA6A74BC9"); }
        }

        public override bool PluginLicenseOk
        {
            get { return true; }
        }

        public override MethodInfo MethodInfo
        {
            get { return GetType().GetMethod("FindViewIndex"); }
        }

        public override IActionGroup Group
        {
            get { return ActionGroupManager.ViewsGroup; }
        }

        #endregion

        public int FindViewIndex(string viewName, int startIndex)
        {
            ViewGroupManager viewGroupManager = ControllerManager.ApplicationController.Configuration.ViewGroupManager;
            // The returned index refers to this sorted order, so callers must interpret it against
            // the same list.
            IList list = viewGroupManager.GetAllViewsSorted();

            // Passing the last found index plus one finds the next match; a startIndex at or past
            // Count returns -1 at once.
            for (int i = startIndex; i < list.Count; i++)
            {
                // The display name is checked before NameId at each position.
                if ((list[i] as View).DisplayName == viewName)
                {
                    return i;
                }
                // For backwards compatibility
                if ((list[i] as View).NameId == viewName)
                {
                    return i;
                }
            }
            // Returned when no view from startIndex onward matches.
            return -1;
        }

        public bool IncludeInExport
        {
            get { return true; }
        }
    }
}
