using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using VideoOS.Platform;
using VideoOS.Platform.Proxy.Alarm;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    /// <summary>
    /// Serializale extension of Alarmfilter for All Filter
    /// </summary>
    [DataContract]
    public class CustomAlarmFilter
    {
        /// <summary>
        /// Marked as a DataContract. Serialization goes through the DataMember properties, not
        /// these fields.
        /// </summary>
        private Guid _id;

        private AlarmFilter _filter;

        private List<ServerId> _servers = new List<ServerId>();

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="filter">the filter to use</param>
        /// <param name="id">the id</param>
        /// <param name="servers">the servers to send to</param>
        public CustomAlarmFilter(AlarmFilter filter, Guid id, IEnumerable<ServerId> servers)
        {
            _id = id;
            _filter = filter;
            // A null server list keeps the empty list, so Servers is never null after
            // construction. The setter can still assign null.
            if (servers != null)
                _servers = servers.ToList();
        }

        /// <summary>
        /// The id
        /// </summary>
        [DataMember]
        public Guid Id
        {
            get => _id; set => _id = value;
        }

        /// <summary>
        /// The filter
        /// </summary>
        [DataMember]
        public AlarmFilter Filter
        {
            get => _filter; set => _filter = value;
        }

        /// <summary>
        /// the servers
        /// </summary>
        [DataMember]
        public List<ServerId> Servers
        {
            get => _servers; set => _servers = value;
        }
    }
}
