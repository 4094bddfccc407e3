using System;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Action to decrease the span of the timeline
    /// </summary>
    public class BrowseDecreaseTimelineSpan : ActionBase, IButtonAction, IActionPlugin
    {
        #region IAction Interface

        public override Guid Id => new Guid("11D8A5D4-6059-4DB9-8541-DD82FFE2E71F");

        public override bool PluginLicenseOk => true;

        public override IActionGroup Group => ActionGroupManager.BrowseGroup;

        /// <summary>
        /// Instance-only binding avoids an ambiguous match with the static overload of the same
        /// name.
        /// </summary>
        public override MethodInfo MethodInfo => GetType().GetMethod("DecreaseTimelineSpan", BindingFlags.Instance | BindingFlags.Public);
        
        public override bool ApiVisible => true;

        #endregion IAction Interface

        /// <summary>
        /// Decrease the timeline span of the selected workroom
        /// </summary>
        public void DecreaseTimelineSpan()
        {
            if (!IsReady)
            {
                return;
            }
            // A null SelectedWorkroom is rejected by the NullCheck in the static overload.
            DecreaseTimelineSpan(SelectedWorkroom);
        }

        /// <summary>
        /// Decrease the timeline span of the given workroom
        /// </summary>
        public static void DecreaseTimelineSpan([NotNull] ITabWorkroom workroom)
        {
            workroom.NullCheck();

            // This only requests the change; the timeline state decides how much, and whether, the
            // span shrinks.
            workroom.TimelineState.RequestTimelineSpanDecrease();
        }

        public bool IncludeInExport => true;
    }
}
