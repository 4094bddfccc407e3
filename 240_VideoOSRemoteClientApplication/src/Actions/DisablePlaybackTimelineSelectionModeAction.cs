/*
 * Turns off timeline selection mode in the selected workroom's timeline state, as an
 * application-group action found by reflection and included in plugin export.
 */
using System;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{
    public class DisablePlaybackTimelineSelectionModeAction : ActionBase, IPluginExporter
    {
        public DisablePlaybackTimelineSelectionModeAction()
        {
        }

        #region ActionBase Members

        public override Guid Id
        {
            get { return new Guid("B23B1C3C-CCBA-4915-96BD-6D91B5C0A902"); }
        }

        public override MethodInfo MethodInfo
        {
            get { return GetType().GetMethod("DisablePlaybackTimelineSelectionMode"); }
        }

        public override IActionGroup Group
        {
            get { return ActionGroupManager.ApplicationGroup; }
        }

        public override bool PluginLicenseOk
        {
            get { return true; }
        }

        public override bool ApiVisible
        {
            get { return true; }

        }

        #endregion

        /// <summary>
        /// Sets the mode directly on SelectedWorkroom without an IsReady or null check, and returns
        /// true in every case where it does not throw.
        /// </summary>
        public bool DisablePlaybackTimelineSelectionMode()
        {
            SelectedWorkroom.TimelineState.Mode = Controllers.TimelineState.TimelineSelectionModeType.TimelineSelectionModeDisabled;
            return true;
        }

        public bool IncludeInExport
        {
            get { return true; }
        }
    }
}
