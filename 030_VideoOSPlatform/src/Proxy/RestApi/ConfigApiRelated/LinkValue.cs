/*
 * Holds one link to a configuration item: a relation name, the item type's REST resource plural
 * and a normalized id. It serializes as a JSON object with type and id.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.JsonHandling;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.Proxy.RestApi.ConfigApiRelated
{
    internal class LinkValue : IRestSerializer
    {
        /// <summary>
        /// The initializer runs before either constructor body, so the constructors convert with
        /// the default NameConvert. Replacing it afterwards does not change a ResourcePlural that
        /// was already computed.
        /// </summary>
        internal INameConvert NameConvert { get; set; } = new NameConvert();

        public LinkValue()
        {
        }

        public LinkValue(string relation, string itemType, string id)
        {
            if (string.IsNullOrEmpty(relation))
                throw new ArgumentException("Must have a relation", nameof(relation));
            // For a System item, an empty id becomes Guid.Empty, so it passes the empty-id check
            // below.
            if (itemType == "System" && string.IsNullOrEmpty(id))
            {
                // Special build in item the FOM... And the Rest api uses Guid.Empty for ConfigAPI.Empty ...
                Guid g = Guid.Empty;
                id = g.ToString();
            }
            if (string.IsNullOrEmpty(id))
                throw new ArgumentException("Empty id", nameof(id));

            Relation = relation;
            ResourcePlural = NameConvert.ItemTypeToResourcePlural(itemType);
            Id = ConfigApiRelatedJsonBuilder.IdToLower(id);
        }

        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase",
            Justification = "Needs to be lower")]
        public LinkValue(string itemType, string id)
        {
            if (string.IsNullOrEmpty(id))
                throw new ArgumentException("Empty id", nameof(id));

            ResourcePlural = NameConvert.ItemTypeToResourcePlural(itemType);
            Id = ConfigApiRelatedJsonBuilder.IdToLower(id);
        }

        public string Relation { get; set; }

        public string ResourcePlural { get; set; }        // Must be previously converted with ItemTypeToResourcePlural
        public string Id { get; set; }

        public string Serialize(bool NoData)
        {
            var jsonBuilder = new ConfigApiRelatedJsonBuilder(false);
            jsonBuilder.AppendKeyString("type", ResourcePlural);
            jsonBuilder.AppendKeyString("id", Id);

            return jsonBuilder.ToJson();
        }
    }
}
