using System;
using System.Reflection;
using System.Windows.Controls;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Global build in 'Increase timeline span' action
    /// </summary>
    public class BrowseIncreaseTimelineSpan : ActionBase, IButtonAction, IPluginExporter
    {
        /// <summary>
        /// Unique id, remember to change the id if you copy this action :)
        /// </summary>
        public override Guid Id
        {
            get { return new Guid("B537B73D-AE8A-413F-9021-BA892541626E"); }
        }

        /// <summary>
        /// The action is always licensed
        /// </summary>
        public override bool PluginLicenseOk
        {
            get { return true; }
        }

        /// <summary>
        /// The group this action belongs to. IActionGroup objects can be found in ActionGroupManager
        /// </summary>
        public override IActionGroup Group
        {
            get { return ActionGroupManager.BrowseGroup; }
        }

        /// <summary>
        /// The workspace method info of this action.
        /// </summary>
        public override MethodInfo MethodInfo
        {
            // The string must match the public method name, or the action cannot be invoked.
            get { return GetType().GetMethod("IncreaseTimelineSpan", BindingFlags.Instance | BindingFlags.Public); }
        }

        /// <summary>
        /// Action can be triggered from script
        /// </summary>
        public override bool ApiVisible => true;

        /// <summary>
        /// Action to increase the timeline span
        /// </summary>
        public void IncreaseTimelineSpan()
        {
            // Nothing happens until the action is ready, so early button or script calls are
            // dropped.
            if (!IsReady)
                return;

            IncreaseTimelineSpan(SelectedWorkroom);
        }

        /// <summary>
        /// Action to increase the timeline span
        /// </summary>
        /// <param name="workroom">The workroom, where the action should be executed</param>
        public static void IncreaseTimelineSpan([NotNull] ITabWorkroom workroom)
        {
            workroom.NullCheck(nameof(workroom));
            // This only requests a wider span; the timeline state decides how much it widens.
            workroom.TimelineState.RequestTimelineSpanIncrease();
        }

        /// <summary>
        /// This action will be included in the export
        /// </summary>
        public bool IncludeInExport => true;
    }
}
