/*
 * Event arguments carrying one Guid, set in the constructor and exposed read-only through ID.
 */
using System;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    public class AlarmInfoDisposedArgs : EventArgs
    {
        private Guid _id;

        public AlarmInfoDisposedArgs(Guid id)
        {
            _id = id;
        }

        public Guid ID
        {
            get { return _id; }
        }
    }
}
