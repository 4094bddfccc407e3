using System;
using VideoOS.Platform.JsonHandling;
using VideoOS.Platform.Proxy.RestApi;

namespace VideoOS.Management.Server.RestApi
{
    /// <summary>
    /// Wrapper for Json formatted links 
    /// </summary>
    internal class LinkValue
    {
        /// <summary>
        /// A replaceable name converter; it is already set when the constructors below run, because
        /// property initializers execute first.
        /// </summary>
        internal INameConvert NameConvert { get; set; } = new NameConvert();

        public LinkValue() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="LinkValue"/> class.
        /// </summary>
        /// <param name="relation">Kind of link</param>
        /// <param name="itemType">Some item type or <c>System</c> which will be converted to <c>sites</c></param>
        /// <param name="id">The id to the item</param>
        public LinkValue(string relation, string itemType, string id)
        {
            // A relation is required here because LinkList uses it as the JSON key.
            if (string.IsNullOrEmpty(relation))
            {
                throw new ArgumentException("Must have a relation", nameof(relation));
            }
            // A "System" item with no id links to this site, which relies on
            // RestApiCache.Initialize having set SiteId; before that it is the empty GUID.
            if (itemType == "System" && string.IsNullOrEmpty(id))
            {
                id = RestApiCache.SiteId.ToString();
            }
            if (string.IsNullOrEmpty(id))
            {
                throw new ArgumentException("Empty id", nameof(id));
            }
            Relation = relation;

            ResourcePlural = NameConvert.ItemTypeToResourcePlural(itemType);
            // GUID ids are normalized to lower case; any other id is kept as given.
            Id = CorpJsonBuilder.IdToLower(id);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LinkValue"/> class.
        /// </summary>
        /// <param name="itemType">Some item type or <c>System</c> which will be converted to <c>sites</c></param>
        /// <param name="id">The id to the item</param>
        public LinkValue(string itemType, string id)
        {
            // This overload sets no Relation, so the link must not be placed in a LinkList.
            if (string.IsNullOrEmpty(id))
            {
                throw new ArgumentException("Empty id", nameof(id));
            }
            // "any" is passed through as the type name instead of being converted.
            ResourcePlural = itemType == "any" ? itemType : NameConvert.ItemTypeToResourcePlural(itemType);
            Id = CorpJsonBuilder.IdToLower(id);
        }

        /// <summary>
        /// Gets or sets the kind of relation 
        /// </summary>
        public string Relation { get; set; }

        /// <summary>
        /// Gets or sets the name of resource
        /// </summary>
        public string ResourcePlural { get; set; }

        /// <summary>
        /// Gets or sets the Id
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Serialize to json formatted string.
        /// </summary>
        /// <returns>A string with the Json formatted error message.</returns>
        public string Serialize()
        {
            JsonBuilder link = new JsonBuilder(false);

            // Produces an object such as {"type":"cameras","id":"<guid>"}.
            link.AppendKeyString("type", ResourcePlural);
            link.AppendKeyString("id", Id);

            return link.ToJson();
        }
    }
}
