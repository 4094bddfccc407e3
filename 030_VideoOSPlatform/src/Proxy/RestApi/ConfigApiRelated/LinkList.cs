/*
 * Serializes links as one JSON object, in collection order. Each link's Relation is the key and
 * its {type, id} object is the value, so an empty collection gives an object with no keys.
 */
using System.Collections.ObjectModel;
using VideoOS.Platform.JsonHandling;

namespace VideoOS.Platform.Proxy.RestApi.ConfigApiRelated
{
    internal class LinkList : IRestSerializer
    {
        public Collection<LinkValue> Links { get; } = new Collection<LinkValue>();

        public LinkList()
        {
        }

        public string Serialize(bool noData)
        {
            var jsonBuilder = new ConfigApiRelatedJsonBuilder(false);
            for (var i = 0; i < Links.Count; i++)
            {
                var linkValue = Links[i];
                jsonBuilder.AppendKeyValue(linkValue.Relation, linkValue.Serialize(noData));
            }
            return jsonBuilder.ToJson();
        }
    }
}
