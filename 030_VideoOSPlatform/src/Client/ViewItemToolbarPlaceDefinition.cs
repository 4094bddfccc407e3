using System;
using System.Collections.Generic;

namespace VideoOS.Platform.Client
{
    /// <summary>
    /// Defines windows for a plugin to open in
    /// </summary>
    public class ViewItemToolbarPlaceDefinition
    {
        /// <summary>
        /// Gets or sets the view item ids.
        /// </summary>
        /// <value>
        /// The view item ids.
        /// </value>
        public List<Guid> ViewItemIds { get; set; }

        /// <summary>
        /// Gets or sets the work space ids.
        /// </summary>
        /// <value>
        /// The work space ids.
        /// </value>
        public List<Guid> WorkSpaceIds { get; set; }

        /// <summary>
        /// Gets or sets the work space states.
        /// </summary>
        /// <value>
        /// The work space states.
        /// </value>
        public List<WorkSpaceState> WorkSpaceStates { get; set; }
    }
}
