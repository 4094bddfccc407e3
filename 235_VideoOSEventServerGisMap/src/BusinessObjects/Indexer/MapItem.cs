/*
 * Flattens a platform item, or a separately supplied FQID, name, position and enabled flag, into a
 * map item with a GUID, kind, name and coordinates. Both constructors go through Init, which
 * rejects null inputs before copying any values.
 */
using System;
using VideoOS.EventServer.GisMap.Extensions;
using VideoOS.Platform;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Indexer
{
    /// <summary>
    ///     An immutable wrapper class for the <code>VideoOS.Platform.Item</code> class
    /// </summary>
    public class MapItem : IMapItem
    {
        public MapItem(VideoOS.Platform.Item item)
        {
            item.ValidateNotNull(nameof(item));

            Init(item.FQID, item.Name, item.PositioningInformation, item.Enabled);
        }

        public MapItem(FQID id, string name, PositioningInformation position, bool isEnabled)
        {
            Init(id, name, position, isEnabled);
        }

        private void Init(FQID id, string name, PositioningInformation position, bool isEnabled)
        {
            id.ValidateNotNull(nameof(id));
            name.ValidateNotNull(nameof(name));
            position.ValidateNotNull(nameof(position));

            // Only the FQID's ObjectId and Kind are kept; its other parts are dropped.
            Id = id.ObjectId;
            Kind = id.Kind;
            // An item shows on the map only when it is enabled and its position has a defined
            // point; an enabled item without a point yields false.
            IsMapEnabled = isEnabled && position.IsPointDefined;
            Name = name;
            Longitude = position.Longitude;
            Latitude = position.Latitude;
        }

        public Guid Id { get; private set; }

        public Guid Kind { get; private set; }

        public bool IsMapEnabled { get; private set; }

        public string Name { get; set; }

        public double Longitude { get; set; }

        public double Latitude { get; set; }
    }
}
