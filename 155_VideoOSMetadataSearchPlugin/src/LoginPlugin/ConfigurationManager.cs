/*
 * Loads the metadata search configuration from the management server and records whether the
 * feature is licensed. `Load` reads categories, namespaces and object definitions from the
 * `VmoClient` management server. It maps each one into the plugin's own configuration types and
 * builds a single `MetadataSearchConfiguration` from the three lists. `Configuration` stays null
 * until a `Load` call reaches that step, so it must be called before the search agent factory
 * reads `Configuration`. A `FeatureNotLicensedException` is logged and turns `IsLicensed` off; any
 * other exception leaves `Load`.
 */
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform;

using Configuration = VideoOS.MetadataSearch.Plugin.Configuration;
using VmoClient = VideoOS.Management.VmoClient;

namespace VideoOS.MetadataSearch.Plugin.LoginPlugin
{
    class ConfigurationManager
    {
        public ConfigurationManager()
        {
        }

        /// <summary>
        /// True once any `Load` has built a configuration; a later `Load` that fails as unlicensed
        /// does not reset it to false.
        /// </summary>
        public bool IsInitialized => Configuration != null;

        public bool IsLicensed { get; set; }

        public Configuration.IMetadataSearchConfiguration Configuration { get; private set; }

        /// <summary>
        /// If any read or mapping step throws, `Configuration` keeps its previous value, because
        /// the assignment is the last step before `IsLicensed` is set. Only
        /// `FeatureNotLicensedException` is caught here; other exceptions, such as a bad namespace
        /// URI, reach the caller.
        /// </summary>
        public void Load(VmoClient.VmoClient vmoClient)
        {
            try
            {
                var server = vmoClient.ManagementServer;
                var categories = GetCategories(server.MetadataCategories);
                var metadataNamespaces = GetNamespaces(server.MetadataSearchNamespaces);
                var objectDefinitions = GetObjectDefinitions(server.MetadataObjectDefinitions);

                Configuration = new Configuration.MetadataSearchConfiguration(categories, metadataNamespaces, objectDefinitions);
                // Set only after the configuration was built, so a true value from this call means
                // this call also produced a configuration.
                IsLicensed = true;
            }
            catch (VmoClient.FeatureNotLicensedException)
            {
                EnvironmentManager.Instance.Log(false, "MetadataSearchLoginPlugin", "Metadata search feature not licensed");
                IsLicensed = false;
            }
        }

        /// <summary>
        /// Each source category becomes one configuration category holding its filters, each filter
        /// carrying the names of its metadata properties, plus the names of its class candidates.
        /// The name sequences are passed on as deferred LINQ `Select` queries over the source
        /// collections, not as materialized lists.
        /// </summary>
        private static IEnumerable<Configuration.MetadataCategory> GetCategories(IEnumerable<VmoClient.MetadataCategory> sourceCategories)
        {
            var categories = new List<Configuration.MetadataCategory>();

            foreach (var category in sourceCategories)
            {
                var filters = new List<Configuration.MetadataFilter>();

                foreach (var filter in category.MetadataFilters)
                {
                    var propertyNames = filter.MetadataProperties.Select(p => p.Name);
                    var filterConfiguration = new Configuration.MetadataFilter(filter.Id, filter.Visibility, propertyNames);

                    filters.Add(filterConfiguration);
                }

                var candidates = category.MetadataClassCandidates.Select(cc => cc.Name);

                var configurationCategory = new Configuration.MetadataCategory(category.Id, category.Visibility, filters, candidates);

                categories.Add(configurationCategory);
            }

            return categories;
        }

        /// <summary>
        /// `new System.Uri(string)` throws on a null, relative or malformed namespace URI. `Load`
        /// does not catch that, so one bad entry makes the whole load fail.
        /// </summary>
        private static IEnumerable<Configuration.MetadataSearchNamespace> GetNamespaces(IEnumerable<VmoClient.MetadataSearchNamespace> sourcePathNamespaces)
        {
            var namespaces = new List<Configuration.MetadataSearchNamespace>();

            foreach (VmoClient.MetadataSearchNamespace sourceNamespace in sourcePathNamespaces)
            {
                var searchNamespace = new Configuration.MetadataSearchNamespace(
                    sourceNamespace.Prefix,
                    new System.Uri(sourceNamespace.Uri));

                namespaces.Add(searchNamespace);
            }

            return namespaces;
        }

        private static IEnumerable<Configuration.MetadataObjectDefinition> GetObjectDefinitions(IEnumerable<VmoClient.MetadataObjectDefinition> sourceObjectDefinitions)
        {
            var objectDefinitions = new List<Configuration.MetadataObjectDefinition>();

            foreach (VmoClient.MetadataObjectDefinition sourceObjectDefinition in sourceObjectDefinitions)
            {
                var propertyDefinitions = new List<Configuration.MetadataPropertyDefinition>();

                foreach (VmoClient.MetadataSearchPath sourceSearchPath in sourceObjectDefinition.SearchPaths)
                {
                    // A source search path becomes a property definition made of its `Id`, the
                    // name of its property and its path string.
                    var propertyDefinition = new Configuration.MetadataPropertyDefinition(sourceSearchPath.Id, sourceSearchPath.Property.Name, sourceSearchPath.Path);

                    propertyDefinitions.Add(propertyDefinition);
                }

                var objectDefinition = new Configuration.MetadataObjectDefinition(sourceObjectDefinition.ObjectRoot, propertyDefinitions);

                objectDefinitions.Add(objectDefinition);
            }

            return objectDefinitions;
        }
    }
}
