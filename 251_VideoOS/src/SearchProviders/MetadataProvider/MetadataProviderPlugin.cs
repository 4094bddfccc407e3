/*
 * Builds one search provider for each value of the configured "Class" enumeration property.
 * GenerateMetadataProviderPlugins reads the metadata property items, finds the Class property and
 * creates one plugin per value, giving each plugin the same property list. Init must run before
 * SearchAttributeCategory is read, because Init narrows that list to the properties relevant to
 * the plugin's class and builds the category with a matching icon.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using VideoOS.MetadataIndexingFramework.Common;
using VideoOS.MetadataIndexingFramework.Common.MetadataProperties;
using VideoOS.MetadataIndexingFramework.Common.MetadataProperties.DRARIVELItem;
using VideoOS.Platform;
using VideoOS.Platform.Search;

namespace VideoOS.SearchProviders.MetadataProvider
{
    [ExcludeFromCodeCoverage]
    public class MetadataProviderPlugin : SearchProviderPlugin
    {
        private SearchAttributeCategory _searchAttributeCategory;
        private readonly String _searchCategoryName;
        private readonly Guid _searchCategoryId;
        private readonly List<PropertyBase> _metadataProperties;

        public static List<MetadataProviderPlugin> GenerateMetadataProviderPlugins()
        {
            List<MetadataProviderPlugin> result = new List<MetadataProviderPlugin>();
            var items = Configuration.Instance.GetItemConfigurations(Constants.AdminPluginId, null, Constants.MetadataPropertyKind);
            var properties = items.Select(x => new MetadataPropertyItem(x).Property).ToList();
            // The cast throws if Class is not an EnumerationProperty, and SingleOrDefault throws
            // if more than one property has that key. No Class property gives an empty result.
            var classProperty = (EnumerationProperty)properties.SingleOrDefault(x => x.Key == "Class");
            if (classProperty != null)
            {
                foreach (var value in classProperty.Values)
                {
                    // Every plugin shares this one list. The Class property's Id is later passed
                    // on by CreateSearchDefinition.
                    result.Add(new MetadataProviderPlugin(value, classProperty.Id, properties));
                }
            }
            return result;
        }

        public override Guid Id { get; }
        public override String Name { get; }

        /// <summary>
        /// "Human" and "Person" map to the same icon, and any other class name gets no icon.
        /// </summary>
        private static readonly Dictionary<String, Icon> _categoryNameToResourceIconMap;

        static MetadataProviderPlugin()
        {
            _categoryNameToResourceIconMap = new Dictionary<string, Icon>();
            _categoryNameToResourceIconMap["Human"] = Properties.Icons.Human;
            _categoryNameToResourceIconMap["Person"] = Properties.Icons.Human;
            _categoryNameToResourceIconMap["Vehicle"] = Properties.Icons.Vehicle;
        }

        public MetadataProviderPlugin(string searchCategoryName, Guid searchCategoryId, List<PropertyBase> metadataProperties)
        {
            _searchCategoryName = searchCategoryName;
            _searchCategoryId = searchCategoryId;
            _metadataProperties = metadataProperties;
            // The Id is derived from the name, so the same class name gives the same Id within a
            // process.
            Id = GenerateSeededGuid(searchCategoryName);
            this.Name = $"MetadataProvider ({_searchCategoryName})";
        }

        /// <summary>
        /// Null until Init has run.
        /// </summary>
        public override SearchAttributeCategory SearchAttributeCategory { get { return _searchAttributeCategory; } }

        public override SearchDefinition CreateSearchDefinition()
        {
            return new MetadataSearchDefinition(_searchCategoryName, _searchCategoryId);
        }

        public override void Init()
        {
            // Keeps each property except Class that has no related classes or lists this class by
            // its exact name or with a trailing "*". For "Vehicle", a property related to
            // "Vehicle*" is kept and one related only to "Human" is dropped. The stable descending
            // sort puts class-specific properties first.
            var searchAttributes = _metadataProperties
                .Where(x => x.Key != "Class" &&
                            (!x.RelatedClasses.Any() || x.RelatedClasses.Contains(_searchCategoryName) || x.RelatedClasses.Contains($"{_searchCategoryName}*")))
                .OrderByDescending(x=> x.RelatedClasses.Any())
                .Select((metadataProperty) => new MetadataSearchAttribute(metadataProperty)).ToList();
            Icon icon = null;
            // A class with no map entry leaves icon null.
            _categoryNameToResourceIconMap.TryGetValue(_searchCategoryName, out icon);

            _searchAttributeCategory = new SearchAttributeCategory
            {
                Name = _searchCategoryName,
                Attributes = searchAttributes,
                Icon = icon
            };
        }

        public System.Guid GenerateSeededGuid(string seed)
        {
            // Random seeded with the string's hash gives the same 16 bytes for equal strings in
            // one process, so the Guid repeats rather than being unique.
            var random = new System.Random(seed.GetHashCode());
            byte[] buffer = new byte[16];
            random.NextBytes(buffer);
            return new System.Guid(buffer);
        }

    }
}
