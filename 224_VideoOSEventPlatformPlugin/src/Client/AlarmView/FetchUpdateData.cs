/*
 * Holds one server's change set for a list: the ids of deleted entries plus the inserted and
 * updated items. The server is fixed by the constructor, and derived classes fill the protected
 * collections.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform;
using VideoOS.Platform.Data;


namespace VideoOS.Event.PlatformPlugin.Client.AlarmView
{
    public class FetchUpdateData<T>
    {
        private ServerId _server;
        protected Guid[] _deleted;
        protected List<T> _inserted;
        protected List<T> _updated;

        public FetchUpdateData(ServerId server)
        {
            _server = server;
        }

        public ServerId ServerId
        { get { return _server; } }

        public Guid[] Deleted
        { get { return _deleted; } }

        public List<T> Inserted
        { get { return _inserted; } }

        public List<T> Updated
        { get { return _updated; } }
    }
}
