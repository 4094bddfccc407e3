/*
 * Reports the browse time of the selected workroom, or DateTime.MinValue when actions are not
 * ready or no workroom is selected. It is a custom browse-group action found by reflection and
 * included in plugin export.
 */
using System;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{
    public class GetBrowseDateAction : ActionBase, ICustomAction, IPluginExporter
    {
        public GetBrowseDateAction()
        {
        }

        #region ActionBase Members

        public override Guid Id
        {
            get { return new Guid("8982C42C-5044-4748-AECF-FCD727F0C211"); }
        }

        public override bool PluginLicenseOk
        {
            get { return true; }
        }

        public override IActionGroup Group
        {
            get { return ActionGroupManager.BrowseGroup; }
        }

        public override MethodInfo MethodInfo
        {
            get { return GetType().GetMethod("GetDate"); }
        }

        public override bool ApiVisible
        {
            get { return true; }
        }
        #endregion
        public DateTime GetDate()
        {
            if (IsReady)
            {
                var workroom = SelectedWorkroom;
                if (workroom != null)
                {
                    // Reads the workroom's BrowseController time at the moment of the call.
                    return workroom.BrowseController.BrowseTime;
                }
            }
            // DateTime.MinValue is the marker for "no browse time available", so callers should
            // test for it.
            return DateTime.MinValue;
        }

        public bool IncludeInExport
        {
            get { return true; }
        }
    }
}
