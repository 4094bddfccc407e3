using System;
using System.Collections.Generic;
using VideoOS.IM.Plugin.Localization.Resources;
using VideoOS.Platform;
using VideoOS.Platform.Client;

namespace VideoOS.IM.Plugin.Client
{
    /// <summary>
    /// Places the incident toolbar button on camera view items.
    /// </summary>
    internal class IncidentManagerPluginViewItemToolbarPlugin : ViewItemToolbarPlugin
    {
        /// <summary>
        /// Gets the Id - A unique Id, randomly generated in the setup.
        /// </summary>
        public override Guid Id
        {
            get
            {
                // Must stay stable across sessions because the platform identifies the toolbar
                // plugin by this Id.
                return IncidentManagerPluginDefinition.IncidentManagerViewItemToolbarPluginId;
            }
        }

        /// <summary>
        /// Gets the friendly name of the plugin.
        /// </summary>
        public override string Name
        {
            get { return "Incident Manager Plugin"; }
        }

        /// <summary>
        /// The button never appears directly on the toolbar; it is always in the overflow menu.
        /// </summary>
        public override ToolbarPluginOverflowMode ToolbarPluginOverflowMode
        {
            get { return ToolbarPluginOverflowMode.AlwaysInOverflow; }
        }

        /// <summary>
        /// Called after discovery of plugins by the platform.
        /// </summary>
        public override void Init()
        {
            // Limits the button to built-in camera view items.
            ViewItemToolbarPlaceDefinition.ViewItemIds = new List<Guid> { ViewAndLayoutItem.CameraBuiltinId };

            // Shown in Live, Playback and the incidents workspace added by this plugin.
            ViewItemToolbarPlaceDefinition.WorkSpaceIds = new List<Guid> { ClientControl.LiveBuildInWorkSpaceId, ClientControl.PlaybackBuildInWorkSpaceId, IncidentManagerPluginDefinition.IncidentManagerWorkSpacePluginId };

            // Only in the Normal workspace state, not in setup.
            ViewItemToolbarPlaceDefinition.WorkSpaceStates = new List<WorkSpaceState> { WorkSpaceState.Normal };
        }

        /// <summary>
        /// Is called when the plugin is going to close, all allocated resources should be freed.
        /// </summary>
        public override void Close()
        {
        }

        /// <summary>
        /// Generates the related toolbar plugin instance.
        /// </summary>
        /// <returns>A toolbar plugin instance that matches this toolbar plugin definition.</returns>
        public override ViewItemToolbarPluginInstance GenerateViewItemToolbarPluginInstance()
        {
            // Each camera view item gets its own instance, so the per-view camera and theme
            // handler stay separate.
            return new IncidentManagerPluginViewItemToolbarPluginInstance();
        }
    }
}
