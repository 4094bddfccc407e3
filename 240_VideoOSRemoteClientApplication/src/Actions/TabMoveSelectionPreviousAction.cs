/*
 * Switches the globally selected window to the tab before the selected one in workroom order, and
 * does nothing on the first tab. In right-to-left UI cultures the display name uses the next-tab
 * label, so the label matches the visual direction.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkroomController;

namespace VideoOS.RemoteClient.Application.Actions
{
    public class TabMoveSelectionPreviousAction : TabActionBase, IButtonAction, IActionPlugin
    {
        public override Guid Id { get; } = new Guid("461BBF7B-4B9B-496C-A78B-48F0176D8817");

        public bool IncludeInExport => true;

        public override MethodInfo MethodInfo => GetType().GetMethod("TabMoveSelectionPrevious");

        public override string DisplayName => CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft
            ? resources.Strings.Application_TabMoveSelectionNextDisplayName
            : resources.Strings.Application_TabMoveSelectionPreviousDisplayName;

        public void TabMoveSelectionPrevious()
        {
            if (!IsReady)
            {
                return;
            }
            System.Diagnostics.Trace.WriteLine(@"ExecuteAction: " + DisplayName);
            var wc = GetGlobalSelectedWindowManager.WorkroomController;
            var selectedId = wc.SelectedWorkroom.Id;
            // TakeWhile keeps the tabs before the selected one and LastOrDefault picks the nearest
            // of them. With tabs A, B, C and B selected, the result is A; with A selected, it is
            // null.
            var item = wc.Workrooms
                .TakeWhile(item => item.Id != wc.SelectedWorkroom.Id)
                .LastOrDefault();
            if (item != null)
            {
                wc.SwitchWorkroom(item);
            }
        }
    }
}
