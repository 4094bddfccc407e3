/*
 * Registers a toolbar button for the Transact view item, shown only in the built-in live and
 * playback workspaces in their normal state. Each view item gets its own button from a new
 * ChangeFontViewItemToolbarPluginInstance.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Transact.Common;

namespace VideoOS.Transact.ClientPlugin.ViewItem
{
    public class ChangeFontViewItemToolbarPlugin : ViewItemToolbarPlugin
    {
        private static readonly Guid PluginId = new Guid("59aa1525-bc0d-45e7-a711-c9934ab3201e");

        public override void Init()
        {
            // These three lists together limit where the button appears: Transact view items, live
            // and playback workspaces, and normal workspace state.
            ViewItemToolbarPlaceDefinition.ViewItemIds = new List<Guid> { Constants.TransactViewItemPluginId };
            ViewItemToolbarPlaceDefinition.WorkSpaceIds = new List<Guid>
            {
                ClientControl.LiveBuildInWorkSpaceId,
                ClientControl.PlaybackBuildInWorkSpaceId
            };
            ViewItemToolbarPlaceDefinition.WorkSpaceStates = new List<WorkSpaceState>
            {
                WorkSpaceState.Normal
            };
        }

        public override void Close()
        {
        }

        public override ViewItemToolbarPluginInstance GenerateViewItemToolbarPluginInstance()
        {
            return new ChangeFontViewItemToolbarPluginInstance();
        }

        public override Guid Id { get { return PluginId; } }
        public override string Name { get { return "Change font size view item toolbar plugin"; } }
        /// <summary>
        /// The button always stays on the toolbar and is never moved into the overflow menu.
        /// </summary>
        public override ToolbarPluginOverflowMode ToolbarPluginOverflowMode { get { return ToolbarPluginOverflowMode.NeverInOverflow; } }
    }
}
