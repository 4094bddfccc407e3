/*
 * A layout group identified by a Guid and a name, both plain settable properties that XML and
 * binary serialization can round-trip.
 */
using System;

namespace VideoOS.RemoteClient.Data.ViewLayout
{
    [Serializable]
    public class ViewLayoutGroup
    {
        private Guid _id;
        private string _name;

        public Guid Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
    }
}
