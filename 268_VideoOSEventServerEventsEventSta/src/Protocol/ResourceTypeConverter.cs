/*
 * Maps a resource type string to a kind Guid. Known names are looked up in a table inverted from
 * Factory.KindToItemType, plus two extra entries. Any other string must itself parse as a Guid,
 * otherwise Parse throws FormatException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.EventServer.Events.Infrastructure.EventSource;
using VideoOS.Platform;
using VideoOS.Platform.ConfigurationItems;
using VideoOS.Platform.Proxy.RestApi;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Protocol
{
    public class ResourceTypeConverter
    {
        private readonly INameConvert _nameConvert = new NameConvert();

        private Dictionary<string, Guid> _typeNameToKind = Factory.KindToItemType
            .ToDictionary(x => x.Value, x => x.Key);

        public ResourceTypeConverter()
        {
            // Extra entries make an empty item type resolve to ManagementServer and
            // RecordingServer resolve to its extended kind.
            _typeNameToKind.Add("", ExtendedKind.ManagementServer);
            _typeNameToKind.Add("RecordingServer", ExtendedKind.RecordingServer);
        }

        public Guid Parse(string resourceType)
        {
            var itemType = _nameConvert.ResourcePluralToItemType(resourceType, false);
            if (itemType != null && _typeNameToKind.TryGetValue(itemType, out var kind))
            {
                return kind;
            }

            // A raw Guid string is returned as the kind without being checked against the table.
            if (Guid.TryParse(resourceType, out kind))
            {
                return kind;
            }

            throw new FormatException("Invalid resource type: " + resourceType);
        }
    }
}
