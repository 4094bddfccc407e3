using System;
using System.Collections.Generic;
using System.Globalization;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;

namespace VideoOS.EventServer.AlarmPlugin.Admin.Admin.MapUpdate
{
    public class MapUpdateData: IEquatable<MapUpdateData>, IComparable<MapUpdateData>
    {
        // The id of the map object
        public string Id { get; set; }

        // The name of the map object
        public string Name { get; set; }

        // The id of the Recording Server the map is stored on
        public ServerId ServerId { get; set; }

        // the number of the Recording Server (in case multiple Recordings Servers decorate the Name)
        public int ServerOrder { get; set; }

        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentUICulture, "{0}", Name);
        }

        public bool Equals(MapUpdateData other)
        {
            if (other == null)
                return false;

            // Throws if Id, Name or ServerId is null on this instance. GetHashCode is not
            // overridden to match.
            return (Id.Equals(other.Id) && Name.Equals(other.Name) && ServerId.Equals(other.ServerId) &&
                    ServerOrder.Equals(other.ServerOrder));
        }

        /// <summary>
        /// Orders by ServerOrder and then by Name. A null Name or null other throws.
        /// </summary>
        public int CompareTo(MapUpdateData other)
        {
            if (ServerOrder < other.ServerOrder)
                return -1;
            if (ServerOrder > other.ServerOrder)
                return 1;
            return Name.CompareTo(other.Name);
        }
    }

    public class MapUpdateEventArgs : EventArgs
    {
        private List<MapUpdateData> _maps;
        private Exception _error;

        public MapUpdateEventArgs(List<MapUpdateData> maps, Exception error)
        {
            _maps = maps;
            _error = error;
        }

        public List<MapUpdateData> Maps { get { return _maps; } }
        public Exception Error { get { return _error; } }
    }
}
