using System;
using System.Collections.Generic;

namespace VideoOS.Platform.Client
{
    /// <summary>
    /// Definitions about where the toolbar plugin place should be placed (default settings).
    /// </summary>
    /// <remarks>
    /// These will be resources/configuration in the plugins towards what workspaces in the smart client the place should be shown and in which state.
    /// How it should be placed inside/towards the plugins place (does it matter?).
    /// What toolbar plugin instances (by plugin definition id?) should be placed (via admin configuration with perhaps placement setting override?).
    /// </remarks>
    public class WorkSpaceToolbarPlaceDefinition
    {
        /// <summary>
        /// List of the workspaces (Guids) that the plugin should be placed in by default.
        /// Standard workspaces are 
        /// GUID_WORKSPACE_START_PAGE = "6006d127-d2f2-476f-a7b0-6b57c1f2e3f2", 
        /// GUID_WORKSPACE_LIVE = "6fc3c63d-74ac-43d0-a4d3-b5a9a9c130b4", 
        /// GUID_WORKSPACE_PLAYBACK = "222ba558-cad9-423b-8354-b353cefe588d", 
        /// GUID_WORKSPACE_SETUP = "048b81d0-a019-41bc-b7fe-dbfd1dfa87a1", 
        /// GUID_WORKSPACE_ALARMMANAGER = "7e386272-13d6-4771-9346-4d0f4ccfc4bf", 
        /// GUID_WORKSPACE_EXPORT = "9f2e0986-56e3-4e31-b1b5-12059df7a607", 
        /// GUID_WORKSPACECOMPACT_LIVE = "9ee2fbbb-aceb-42d9-97ba-8db10c3f392b", 
        /// GUID_WORKSPACECOMPACT_PLAYBACK = "b2b8ac57-5426-48d3-b85a-bff2ba33ac3b", 
        /// GUID_WORKSPACEBIG_LIVE = "ce53d176-0c13-4527-981b-920c69c20d06", 
        /// GUID_WORKSPACEBIG_PLAYBACK = "bada65f9-cf99-464d-b249-845ed7f2b64f"
        /// </summary>
        public List<Guid> WorkSpaceIds { get; set; }

        /// <summary>
        /// List of the workspace states that that the plugin should be placed in by default.
        /// </summary>
        public List<WorkSpaceState> WorkSpaceStates { get; set; }
    }
}
