/*
 * Button action that moves the view item selection up by one cell through the shared logic of
 * MoveViewItemSelectionActionBase. It is API-visible, always licensed and filed under the "Views"
 * group.
 */
using System;
using System.Reflection;

using VideoOS.RemoteClient.Application.Data.ViewLayouts;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{
    public class MoveViewItemSelectionUpAction : MoveViewItemSelectionActionBase, IButtonAction, IAction, VideoOS.RemoteClient.Application.Common.Plugin.IActionPlugin, VideoOS.RemoteClient.Application.Common.Plugin.IPlugin, VideoOS.RemoteClient.Application.Common.Plugin.IPluginExporter
    {
        public MoveViewItemSelectionUpAction()
        {
        }

        public override Guid Id
        {
            get { return new Guid("D155348B-E990-4332-862F-51D160FFF250");}
        }

        public override bool PluginLicenseOk { get { return true; } }

        public override MethodInfo MethodInfo
        {
            // Resolved by name through reflection, so this string must match
            // MoveViewItemSelectionUp exactly or the lookup returns null.
            get { return GetType().GetMethod("MoveViewItemSelectionUp"); }
        }

        public override IActionGroup Group { get { return ActionGroupManager.AddGroup("Views"); } }

        public override bool ApiVisible { get { return true; } }

        public void MoveViewItemSelectionUp()
        {
            MoveViewItemSelection(ViewLayoutBase.DirectionType.Up);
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
