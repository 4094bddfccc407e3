using System;
using System.Collections.ObjectModel;

namespace VideoOS.Management.Server.BusinessObjects.EventTypes
{
    /// <summary>
    /// Contains information about StateGroup.
    /// </summary>
    public class StateGroupInfo
    {
        /// <summary>
        /// Gets or sets StateGroup Id.
        /// </summary>
        public Guid Id { get; set;}

        /// <summary>
        /// Gets or sets a displayable name of the data.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets a Collection of States.
        /// </summary>
        public Collection<string> States { get; set; }

        /// <summary>
        /// Gets or sets Datetime of State update 
        /// </summary>
        public DateTime LastModified { get; set; }
    }
}
