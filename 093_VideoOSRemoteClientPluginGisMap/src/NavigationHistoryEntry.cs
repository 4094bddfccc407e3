using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Plugin.GisMap
{
    using System.Diagnostics;
    using System;

    /// <summary>
    /// Represents a entry in the navigation history. The entry is aware about the instance
    /// of the map item used in placement of the entry but will be considered weak reference so
    /// the map item can be collected when not in use by the entry or by the map.
    /// </summary>
    [DebuggerDisplay("location:{Location} name:{Name}")]
    public struct NavigationHistoryEntry
    {
        public string Name;
        public MapPoint Position;
        public double Scale;
        /// <summary>
        /// Held weakly so the history does not keep a removed location alive.
        /// </summary>
        public WeakReference<LocationMapItem> LocationRef;

        public NavigationHistoryEntry(LocationMapItem location)
            : this(location.Name, location.Position, location.Scale)
        {
            LocationRef = new WeakReference<LocationMapItem>(location);
        }

        /// <summary>
        /// Entries made this way have no location, so Location is always null for them.
        /// </summary>
        public NavigationHistoryEntry(string name, MapPoint position, double scale)
        {
            Name = name;
            Position = position;
            Scale = scale;
            LocationRef = new WeakReference<LocationMapItem>(null);
        }

        [CanBeNull]
        public LocationMapItem Location
        {
            get
            {
                LocationMapItem location = null;
                // A collected or disposed location reads as null.
                if (!LocationRef.TryGetTarget(out location) || location.IsDisposed)
                {
                    return null;
                }

                return location;
            }
        }

        #region General : Equality, == !=
        public override bool Equals(object obj)
        {
            if (!(obj is NavigationHistoryEntry)) return false;

            NavigationHistoryEntry entry = (NavigationHistoryEntry)obj;
            return Equals(entry);
        }

        /// <summary>
        /// Two entries are equal if they have live locations with the same id, or if name, position
        /// and scale all match.
        /// </summary>
        public bool Equals(NavigationHistoryEntry other)
        {
            // Any two visible locations with the same device id are considered to be the same location.
            return Location != null && other.Location != null && Location.Id == other.Location.Id ||
                   string.Equals(Name, other.Name) && Position.Equals(other.Position) && Scale.Equals(other.Scale);
        }

        /// <summary>
        /// The hash uses only name, position and scale. Entries equal only by location id can hash
        /// differently, which matters for dictionaries and hash sets.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = (Name != null ? Name.GetHashCode() : 0);
                // 397 is an odd prime multiplier. Unchecked lets the product wrap without
                // throwing.
                hashCode = (hashCode * 397) ^ Position.GetHashCode();
                hashCode = (hashCode * 397) ^ Scale.GetHashCode();
                return hashCode;
            }
        }

        public static bool operator ==(NavigationHistoryEntry left, NavigationHistoryEntry right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(NavigationHistoryEntry left, NavigationHistoryEntry right)
        {
            return !left.Equals(right);
        }
        #endregion
    }
}
