using System;
using System.Collections.Generic;
using VideoOS.Platform;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    /// <summary>
    /// Container for updates received from a fetch (server): the inserted, updated and deleted items.
    /// </summary>
    public class FetchUpdateData<T>
    {
        /// <summary>
        /// Subclasses fill the protected arrays and lists. Until they do, Deleted, Inserted and
        /// Updated are null.
        /// </summary>
        private ServerId _server;

        /// <summary>
        /// A list of the id's that was deleted from the server
        /// </summary>
        protected Guid[] _deleted;

        /// <summary>
        /// Container for all the updates from server.
        /// </summary>
        protected List<T> _inserted;

        /// <summary>
        /// List of alarms that had some changes, but is still in query
        /// </summary>
        protected List<T> _updated;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="server"></param>
        public FetchUpdateData(ServerId server) { _server = server; }

        /// <summary>
        /// The server Id the data came from
        /// </summary>
        public ServerId ServerId => _server;

        /// <summary>
        /// A list of the id's that was deleted from the server
        /// </summary>
        public Guid[] Deleted => _deleted;

        /// <summary>
        /// Container for all the updates from server.
        /// </summary>
        public List<T> Inserted => _inserted;

        /// <summary>
        /// List of alarms that had some changes, but is still in query
        /// </summary>
        public List<T> Updated => _updated;
    }
}
