/*
 * Button action that moves the view item selection left by one cell through the shared logic of
 * MoveViewItemSelectionActionBase. It is API-visible, always licensed and filed under the "Views"
 * group.
 */
using System;
using System.Reflection;

using VideoOS.RemoteClient.Application.Data.ViewLayouts;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{
    public class MoveViewItemSelectionLeftAction : MoveViewItemSelectionActionBase, IButtonAction, IAction, VideoOS.RemoteClient.Application.Common.Plugin.IActionPlugin, VideoOS.RemoteClient.Application.Common.Plugin.IPlugin, VideoOS.RemoteClient.Application.Common.Plugin.IPluginExporter
    {
        public MoveViewItemSelectionLeftAction()
        {
        }

        public override Guid Id
        {
            get { return new Guid("16DD9CC6-03A0-4330-890B-1F72B2DED290"); }
        }

        public override bool PluginLicenseOk { get { return true; } }

        public override MethodInfo MethodInfo
        {
            // Resolved by name through reflection, so this string must match
            // MoveViewItemSelectionLeft exactly or the lookup returns null.
            get { return GetType().GetMethod("MoveViewItemSelectionLeft"); }
        }

        public override IActionGroup Group { get { return ActionGroupManager.AddGroup("Views"); } }

        public override bool ApiVisible { get { return true; } }

        public void MoveViewItemSelectionLeft()
        {
            MoveViewItemSelection(ViewLayoutBase.DirectionType.Left);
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
