/*
 * Button action that moves the view item selection down by one cell through the shared logic of
 * MoveViewItemSelectionActionBase. It is API-visible, always licensed and filed under the "Views"
 * group.
 */
using System;
using System.Reflection;

using VideoOS.RemoteClient.Application.Data.ViewLayouts;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{
    public class MoveViewItemSelectionDownAction : MoveViewItemSelectionActionBase, IButtonAction, IAction, VideoOS.RemoteClient.Application.Common.Plugin.IActionPlugin, VideoOS.RemoteClient.Application.Common.Plugin.IPlugin, VideoOS.RemoteClient.Application.Common.Plugin.IPluginExporter
    {
        public MoveViewItemSelectionDownAction()
        {
        }

        public override Guid Id
        {
            get { return new Guid("B183C00A-3A6C-4a50-B5DC-D61847FC2625");}
        }

        public override bool PluginLicenseOk { get { return true; } }

        public override MethodInfo MethodInfo
        {
            // Resolved by name through reflection, so this string must match
            // MoveViewItemSelectionDown exactly or the lookup returns null.
            get { return GetType().GetMethod("MoveViewItemSelectionDown"); }
        }

        public override IActionGroup Group { get { return ActionGroupManager.AddGroup("Views"); } }

        public override bool ApiVisible { get { return true; } }

        public void MoveViewItemSelectionDown()
        {
            MoveViewItemSelection(ViewLayoutBase.DirectionType.Down);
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
