/*
 * Button action that moves the view item selection right by one cell through the shared logic of
 * MoveViewItemSelectionActionBase. It is API-visible, always licensed and filed under the "Views"
 * group.
 */
using System;
using System.Reflection;

using VideoOS.RemoteClient.Application.Data.ViewLayouts;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{
    public class MoveViewItemSelectionRightAction : MoveViewItemSelectionActionBase, IButtonAction, IAction, VideoOS.RemoteClient.Application.Common.Plugin.IActionPlugin, VideoOS.RemoteClient.Application.Common.Plugin.IPlugin, VideoOS.RemoteClient.Application.Common.Plugin.IPluginExporter
    {
        public MoveViewItemSelectionRightAction()
        {
        }

        public override Guid Id
        {
            get { return new Guid("D5C26632-1492-4eca-A546-5ADAC7551288"); }
        }

        public override bool PluginLicenseOk { get { return true; } }

        public override MethodInfo MethodInfo
        {
            // Resolved by name through reflection, so this string must match
            // MoveViewItemSelectionRight exactly or the lookup returns null.
            get { return GetType().GetMethod("MoveViewItemSelectionRight"); }
        }
        public override IActionGroup Group { get { return ActionGroupManager.AddGroup("Views"); } }
        public override bool ApiVisible { get { return true; } }
        public void MoveViewItemSelectionRight()
        {
            MoveViewItemSelection(ViewLayoutBase.DirectionType.Right);
        }
        /// <summary>
        /// Marks the action for inclusion when actions are exported.
        /// </summary>
        public bool IncludeInExport
        {
            get { return true; }
        }
    }
}
