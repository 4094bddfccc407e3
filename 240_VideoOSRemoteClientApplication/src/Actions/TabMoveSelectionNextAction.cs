/*
 * Switches the globally selected window to the tab after the selected one in workroom order, and
 * does nothing on the last tab. In right-to-left UI cultures the display name is swapped with the
 * previous-tab label, so the label matches the visual direction.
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
    public class TabMoveSelectionNextAction : TabActionBase, IButtonAction, IActionPlugin
    {
        public override Guid Id { get; } = new Guid("34AA0246-8BBF-4DF4-A742-BB88AF909A25");

        public bool IncludeInExport => true;

        public override MethodInfo MethodInfo => GetType().GetMethod("TabMoveSelectionNext");

        /// <summary>
        /// Under a right-to-left culture this action shows the previous-tab text, and under any
        /// other culture the next-tab text.
        /// </summary>
        public override string DisplayName => CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft
            ? resources.Strings.Application_TabMoveSelectionPreviousDisplayName
            : resources.Strings.Application_TabMoveSelectionNextDisplayName;

        public void TabMoveSelectionNext()
        {
            if (!IsReady)
            {
                return;
            }
            System.Diagnostics.Trace.WriteLine(@"ExecuteAction: " + DisplayName);
            var wc = GetGlobalSelectedWindowManager.WorkroomController;
            // SkipWhile drops tabs up to the selected one and Skip(1) drops the selected tab
            // itself. With tabs A, B, C and B selected, the result is C; with C selected, it is
            // null.
            var item = wc.Workrooms
                .SkipWhile(item => item.Id != wc.SelectedWorkroom.Id)
                .Skip(1)
                .FirstOrDefault();
            if (item != null)
            {
                wc.SwitchWorkroom(item);
            }
        }
    }
}
