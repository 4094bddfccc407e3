using System;
using System.Collections.Generic;
using VideoOS.Platform;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    /// <summary>
    /// Events for new updates
    /// </summary>
    public class FilterChangedArgs : EventArgs
    {
        /// <summary>
        /// The list is stored as passed, not copied, so it is shared with the sender.
        /// </summary>
        private List<ServerId> _servers;
        private CustomAlarmFilter _filter;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="filter">the filter that changed</param>
        /// <param name="servers">the servers that have instances of this filter.</param>
        public FilterChangedArgs(CustomAlarmFilter filter, List<ServerId> servers)
        {
            _filter = filter;
            _servers = servers;
        }

        /// <summary>
        /// The custom filter
        /// </summary>
        public CustomAlarmFilter Filter => _filter;

        /// <summary>
        /// List of servers having this filter
        /// </summary>
        public List<ServerId> Servers => _servers;
    }
}
