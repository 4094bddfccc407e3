using System;
using System.Collections.Generic;

namespace VideoOS.Platform.Client
{
    /// <summary>
    /// Defines a place where to put the sidepanel
    /// </summary>
    public class SidePanelPlaceDefinition
    {
        /// <summary>
        /// Put the plugin in tabs under the main window.
        /// Example: Matrix, Setup or timeline will all become buttons below the window.
        /// </summary>
        public Guid WorkSpaceId { get; set; }

        /// <summary>
        /// If Client is in the list, the plugin becomes visible.
        /// </summary>
        public List<WorkSpaceState> WorkSpaceStates { get; set; }
    }
}
