/*
 * Converts a saved search to and from XML text. The Search root holds an optional Scope (duration
 * type, From/To times and camera items), an optional CombineType and a Definitions list in which
 * each Definition names a search agent plugin and its filters' serialized values. Serialize walks
 * SerializerData top-down and omits any part with nothing to write. Deserialize parses the text
 * once, then reads each section independently, collecting problems into a shared error list
 * instead of stopping, so a partly broken document still yields whatever could be rebuilt. Items
 * and definitions are resolved against the platform configuration and the injected search manager,
 * and entries unknown to them are dropped with an error.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using VideoOS.Platform;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.FilterValues;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Serialization;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Combiners;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.DRARIVELPlugin;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Serialization
{
    internal class SearchSerializer : ISearchSerializer
    {
        /// <summary>
        /// "o" is the round-trip format, and parsing uses the same format with RoundtripKind so the
        /// DateTimeKind that was written is restored.
        /// </summary>
        private const string _dateTimeFormat = "o";

        // Root
        private const string _lexRoot = "Search";

        // Scope
        private const string _lexScope = "Scope";
        private const string _lexItems = "Items";
        private const string _lexItem = "Item";
        private const string _lexId = "Id";
        private const string _lexKind = "Kind";
        private const string _lexItemName = "Name";
        private const string _lexScopeDurationType = "ScopeDurationType";
        private const string _lexFrom = "From";
        private const string _lexTo = "To";

        // SearchCriteria
        private const string _lexCombineType = "CombineType";
        private const string _lexDefinitions = "Definitions";
        private const string _lexDefinition = "Definition";
        private const string _lexPluginId = "PluginId";
        private const string _lexFilters = "Filters";
        private const string _lexFilter = "Filter";
        private const string _lexValues = "Values";
        private const string _lexValue = "Value";

        /// <summary>
        /// XPath expressions
        /// </summary>
        private const string _xpathScopeDurationType = "./ScopeDurationType";
        private const string _xpathFrom = "./From";
        private const string _xpathTo = "./To";
        private const string _xpathItems = "./Items/Item";
        private const string _xpathDefinitions = "Definitions/Definition";
        private const string _xpathFilters = "Filters/Filter";
        private const string _xpathValues = "Values/Value";

        /// <summary>
        /// Supplies the known filter categories and creates the search definition instances that
        /// deserialized filter values are loaded into.
        /// </summary>
        private readonly IScSearchManager _searchManager;

        public SearchSerializer([NotNull] IScSearchManager searchManager)
        {
            _searchManager = searchManager;
        }

        /// <summary>
        /// The output is built as one XElement tree and written through an invariant-culture
        /// StringWriter; sections are added in the order Scope, CombineType, Definitions, and an
        /// empty SerializerData produces just an empty Search root.
        /// </summary>
        public string Serialize([NotNull] SerializerData data)
        {
            data.NullCheck();

            var xml = new XElement(XName.Get(_lexRoot));
            var xmlScope = SerializeScope(data);
            if (xmlScope != null)
                xml.Add(xmlScope);
            var xmlCombineType = SerializeCombineType(data);
            if (xmlCombineType != null)
                xml.Add(xmlCombineType);
            // A null or empty definition list writes no Definitions element, which Deserialize
            // later reports as DefinitionsSectionIsMissing.
            if (data.SearchDefinitions != null && data.SearchDefinitions.Any())
            {
                var xmlDefinitions = new XElement(XName.Get(_lexDefinitions));
                foreach (var searchDefinition in data.SearchDefinitions)
                    xmlDefinitions.Add(SerializeDefinition(searchDefinition));
                xml.Add(xmlDefinitions);
            }

            using (var sw = new StringWriter(CultureInfo.InvariantCulture))
            {
                xml.Save(sw);
                return sw.ToString();
            }
        }

        /// <summary>
        /// Returns null only when the duration type, both times and the items are all absent, so a
        /// scope with just a duration type still produces a Scope element.
        /// </summary>
        private XElement SerializeScope(SerializerData data)
        {
            if (!data.ScopeDurationType.HasValue && !data.FromTime.HasValue && !data.ToTime.HasValue &&
                (data.Items == null || !data.Items.Any()))
            {
                return null;
            }

            var xmlItems = new XElement(XName.Get(_lexItems));
            if (data.Items != null)
            {
                foreach (var item in data.Items)
                {
                    var xmlItem = new XElement(XName.Get(_lexItem));
                    // Each item is stored by object id and kind, the pair GetConfigurationItemBy
                    // needs to look it up again; the name is read back only for error messages
                    // about unknown items.
                    xmlItem.Add(new XAttribute(_lexId, item.FQID.ObjectId));
                    xmlItem.Add(new XAttribute(_lexKind, item.FQID.Kind));
                    xmlItem.Add(new XAttribute(_lexItemName, item.Name));
                    xmlItems.Add(xmlItem);
                }
            }

            var xmlScope = new XElement(_lexScope);
            if (data.ScopeDurationType.HasValue)
                xmlScope.Add(new XElement(_lexScopeDurationType, data.ScopeDurationType.Value.ToString(CultureInfo.InvariantCulture)));
            if (data.FromTime.HasValue)
                xmlScope.Add(new XElement(_lexFrom, data.FromTime.Value.ToString(_dateTimeFormat, CultureInfo.InvariantCulture)));
            if (data.ToTime.HasValue)
                xmlScope.Add(new XElement(_lexTo, data.ToTime.Value.ToString(_dateTimeFormat, CultureInfo.InvariantCulture)));
            // An Items element without children is left out, so a scope without cameras is read
            // back with an ItemsSectionIsMissing error.
            if (xmlItems.HasElements)
                xmlScope.Add(xmlItems);
            return xmlScope;
        }

        /// <summary>
        /// The combine type is written as its integer value, e.g. an enum member with value 1
        /// becomes the text "1"; ParseCombineType accepts that number as well as the member name.
        /// </summary>
        private XElement SerializeCombineType(SerializerData data)
        {
            if (data != null)
            {
                if (data.CombineType != null)
                    return new XElement(XName.Get(_lexCombineType), ((int)data.CombineType).ToString(CultureInfo.InvariantCulture));
            }

            return null;
        }

        /// <summary>
        /// The definition's Id becomes an attribute and its plugin id a child element;
        /// ParseDefinition uses the plugin id to find the matching filter category.
        /// </summary>
        private XElement SerializeDefinition(SearchDefinitionSerializable searchDefinition)
        {
            var xmlSearch = new XElement(XName.Get(_lexDefinition),
                new XAttribute(_lexId, searchDefinition.Id),
                new XElement(_lexPluginId,searchDefinition.SearchAgentPluginId));
            var filterValues = searchDefinition.Instance.SearchCriteria.AllFilterValues.ToList();
            // Filters that yield no element are skipped, but the Filters element is still added
            // whenever the criteria had any entries, even if none of them produced output.
            if (filterValues.Any())
            {
                var xmlFilters = new XElement(XName.Get(_lexFilters));
                foreach (var filterValue in filterValues)
                {
                    var xmlFilter = SerializeFilter(filterValue);
                    if (xmlFilter != null)
                        xmlFilters.Add(xmlFilter);
                }

                xmlSearch.Add(xmlFilters);
            }

            return xmlSearch;
        }

        /// <summary>
        /// Receives one filter with all its values; a filter whose values all serialize to null is
        /// dropped entirely.
        /// </summary>
        private XElement SerializeFilter(KeyValuePair<SearchFilter, IEnumerable<FilterValueBase>> filterValues)
        {
            if (!filterValues.Value.Any())
                return null;

            var xmlValues = new XElement(XName.Get(_lexValues));
            foreach (var filterValue in filterValues.Value)
            {
                var values = filterValue.Serialize();
                if (values != null)
                {
                    // Each value's serialized text is XML-encoded here and decoded with
                    // XmlDecodeValue in ParseDefinition, so the two must stay paired.
                    xmlValues.Add(new XElement(_lexValue, XmlEncoders.XmlEncodeValue(filterValue.Serialize())));
                }
            }
            if (xmlValues.HasElements)
            {
                var xmlFilter = new XElement(XName.Get(_lexFilter), xmlValues);
                xmlFilter.Add(new XAttribute(_lexId, filterValues.Key.Id));
                return xmlFilter;
            }
            return null;
        }

        /// <summary>
        /// Only XML syntax errors end parsing early; every later problem is appended to the error
        /// list and parsing continues, so the result can hold both errors and partial data.
        /// searchScope is handed to each created search definition.
        /// </summary>
        public DeserializeResult Deserialize([NotNull] string xml, [CanBeNull] SearchScope searchScope)
        {
            xml.NullCheck();
            XElement rootElement;
            try
            {
                rootElement = XElement.Parse(xml);
            }
            catch (XmlException e)
            {
                // The complete format is malformed or broken
                return new DeserializeResult(new List<SerializerError> {new InvalidDataSerializerError(e)});
            }
            // The navigator sits on the root element, so relative paths such as "Scope" or
            // "Definitions" select its direct children.
            var navigator = rootElement.CreateNavigator();

            var errors = new List<SerializerError>();
            var parsedScope = ParseScope(navigator, errors);
            var combineType = ParseCombineType(navigator, errors);

            var searchFilterCategories = new List<SearchFilterCategory>();
            var searchDefinitions = ParseDefinitions(navigator, errors, searchFilterCategories, searchScope);
            // Sections that failed leave their values null, e.g. a missing Scope gives null times
            // and items in the returned data.
            var data = new SerializerData(parsedScope.ScopeDurationType, combineType, parsedScope.FromTime, parsedScope.ToTime, parsedScope.Items, searchDefinitions);

            return new DeserializeResult(errors.AsReadOnly(), data, searchFilterCategories);
        }

        /// <summary>
        /// Each scope value is parsed on its own, so a bad From still lets To and the items be
        /// read; a missing or unparseable value adds its own error and leaves the property null.
        /// </summary>
        private static ParsedScope ParseScope(XPathNavigator navigator, List<SerializerError> errors)
        {
            var parsedScope = new ParsedScope();
            var navScope = navigator.SelectSingleNode(_lexScope);
            if (navScope == null)
            {
                errors.Add(new ScopeSerializerError(ScopeSerializerError.ScopeErrors.ScopeSectionIsMissing));
                return parsedScope;
            }

            var navDurationType = navScope.SelectSingleNode(_xpathScopeDurationType);
            // The duration type must be an invariant-culture integer; text such as "abc" leaves
            // ScopeDurationType null and adds ScopeDurationTypeIsMissing.
            if(navDurationType != null && int.TryParse(navDurationType.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var durationType))
                parsedScope.ScopeDurationType = durationType;
            else
                errors.Add(new ScopeSerializerError(ScopeSerializerError.ScopeErrors.ScopeDurationTypeIsMissing));
            var navFrom = navScope.SelectSingleNode(_xpathFrom);
            if (navFrom != null && DateTime.TryParseExact(navFrom.Value, _dateTimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var fromTime))
                parsedScope.FromTime = fromTime;
            else
                errors.Add(new ScopeSerializerError(ScopeSerializerError.ScopeErrors.FromIsMissing));
            var navTo = navScope.SelectSingleNode(_xpathTo);
            if(navTo != null && DateTime.TryParseExact(navTo.Value, _dateTimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var toTime))
                parsedScope.ToTime = toTime;
            else
                errors.Add(new ScopeSerializerError(ScopeSerializerError.ScopeErrors.ToIsMissing));
            // Only checks that the Items section exists; the item list below is read either way,
            // and an absent section simply yields no items.
            var navItems = navigator.SelectSingleNode("Scope/Items");
            if(navItems == null)
                errors.Add(new ScopeSerializerError(ScopeSerializerError.ScopeErrors.ItemsSectionIsMissing));
            var navListItems = navScope.Select(_xpathItems);
            while (navListItems.MoveNext())
            {
                // Both the Id and Kind attributes must be valid Guids; if either fails, the item
                // is skipped with ItemIdIsMissing.
                if (!Guid.TryParse(navListItems.Current.GetAttribute(_lexId, string.Empty), out var id) || !Guid.TryParse(navListItems.Current.GetAttribute(_lexKind, string.Empty), out var kind))
                {
                    errors.Add(new ScopeSerializerError(ScopeSerializerError.ScopeErrors.ItemIdIsMissing));
                    continue;
                }

                var configurationItem = GetConfigurationItemBy(id, kind);
                if (configurationItem != null)
                {
                    parsedScope.AddItem(configurationItem);
                }
                else
                {
                    // The stored name is used only to report an item that the configuration does
                    // not know.
                    var name = navListItems.Current.GetAttribute(_lexItemName, "");
                    errors.Add(new ScopeSerializerError(ScopeSerializerError.ScopeErrors.UnknownItem, id, name));
                }
            }

            return parsedScope;
        }

        /// <summary>
        /// Enum.TryParse with ignoreCase accepts a member name or any integer, and IsDefined then
        /// rejects integers that match no member, e.g. "99" when no member has that value,
        /// reporting Invalid.
        /// </summary>
        private SearchResultCombineType? ParseCombineType(XPathNavigator navigator, List<SerializerError> errors)
        {
            var navCombineType = navigator.SelectSingleNode(_lexCombineType);
            if (navCombineType != null)
            {
                if (Enum.TryParse(navCombineType.Value, true,
                        out SearchResultCombineType combineType) &&
                    Enum.IsDefined(typeof(SearchResultCombineType), combineType))
                {
                    return combineType;
                }

                errors.Add(new CombineTypeSerializerError(CombineTypeSerializerError.CombineTypeErrors.Invalid));
                return null;
            }

            errors.Add(new CombineTypeSerializerError(CombineTypeSerializerError.CombineTypeErrors.Missing));
            return null;
        }

        /// <summary>
        /// Returns null when the Definitions element is missing, but an empty read-only list when
        /// it exists and no definition could be parsed.
        /// </summary>
        private IReadOnlyCollection<SearchDefinitionSerializable> ParseDefinitions(XPathNavigator navigator, List<SerializerError> errors,
            List<SearchFilterCategory> categories, SearchScope searchScope)
        {
            var navSearches = navigator.SelectSingleNode(_lexDefinitions);
            if (navSearches == null)
            {
                errors.Add(new DefinitionSerializerError( DefinitionSerializerError.DefinitionErrors.DefinitionsSectionIsMissing, false));
                return null;
            }

            var searchDefinitions = new List<SearchDefinitionSerializable>();
            var navSearchDefinitions = navigator.Select(_xpathDefinitions);
            while (navSearchDefinitions.MoveNext())
            {
                // A definition that fails to parse is left out while its errors stay in the list,
                // so the other definitions are still restored.
                var searchDefinition = ParseDefinition(navSearchDefinitions.Current, errors, categories, searchScope);
                if (searchDefinition != null)
                    searchDefinitions.Add(searchDefinition);
            }

            return searchDefinitions.AsReadOnly();
        }

        /// <summary>
        /// Rebuilds one definition in order: validate the plugin id, find its loaded filter
        /// category, create a new search definition for the given or a fresh scope, then load each
        /// known filter's values; any failure before the filters returns null.
        /// </summary>
        private SearchDefinitionSerializable ParseDefinition(XPathNavigator navDefinition, List<SerializerError> errors, List<SearchFilterCategory> categories, SearchScope searchScope)
        {
            var navPluginId = navDefinition.SelectSingleNode(_lexPluginId);
            if (navPluginId == null)
            {
                errors.Add(new DefinitionSerializerError(DefinitionSerializerError.DefinitionErrors.PluginIdInvalidOrMissing));
                return null;
            }

            if (!Guid.TryParse(navPluginId.Value, out var pluginId))
            {
                errors.Add(new DefinitionSerializerError(DefinitionSerializerError.DefinitionErrors.PluginIdInvalidOrMissing));
                return null;
            }
            // The first loaded category whose SearchAgentPluginId matches is used; a plugin that
            // is not loaded gives UnknownFilterCategory.
            var loadedSearchFilterCategory = _searchManager.SearchFilterCategories.FirstOrDefault(i =>
                i.SearchAgentPluginId == pluginId);
            if (loadedSearchFilterCategory == null)
            {
                errors.Add(new DefinitionSerializerError(DefinitionSerializerError.DefinitionErrors.UnknownFilterCategory, pluginId));
                return null;
            }

            // A missing or malformed Id attribute gets a fresh Guid, so every restored definition
            // has an id.
            if (!Guid.TryParse(navDefinition.GetAttribute(_lexId, string.Empty), out var id))
                id = Guid.NewGuid();
            var searchDefinition = _searchManager.CreateSearchDefinition(loadedSearchFilterCategory, searchScope ?? new SearchScope());
            if (searchDefinition == null)
            {
                errors.Add(new DefinitionSerializerError(DefinitionSerializerError.DefinitionErrors.UnknownFilterCategory, pluginId));
                return null;
            }
            var deserializedSearchDefinition = new SearchDefinitionSerializable(id, searchDefinition);

            var navFilters = navDefinition.Select(_xpathFilters);
            while (navFilters.MoveNext())
            {
                var navFilter = navFilters.Current;
                // Filter-level problems skip only that filter, so the definition is kept with its
                // remaining filters.
                if (!Guid.TryParse(navFilter.GetAttribute(_lexId, string.Empty), out var filterId))
                {
                    errors.Add(new DefinitionSerializerError(DefinitionSerializerError.DefinitionErrors.FilterIdInvalidOrMissing, pluginId));
                    continue;
                }

                // Determine if this filter is known by the loaded category module.
                var searchFilter = loadedSearchFilterCategory.Filters.FirstOrDefault(i => i.Id == filterId);
                if (searchFilter == null)
                {
                    errors.Add(new DefinitionSerializerError(DefinitionSerializerError.DefinitionErrors.FilterIdInvalidOrMissing, filterId));
                    continue;
                }

                // Deserialize each filter value.
                var navFilterValues = navFilter.Select(_xpathValues);
                while (navFilterValues.MoveNext())
                {
                    var navFilterValue = navFilterValues.Current;
                    var value = navFilterValue.Value;

                    // Create an empty value object of the specific class name ...
                    var filterValue = searchFilter.CreateValue();
                    // ... and let it deserialize the value, at which point it may not be knowing what the value
                    // is, but at least it will know to discard it as it is malformed.
                    filterValue.Deserialize(XmlEncoders.XmlDecodeValue(value));
                    // Every Value element adds a separate value object to the same filter, in
                    // document order.
                    deserializedSearchDefinition.Instance.SearchCriteria.AddFilterValue(searchFilter, filterValue);
                }
            }
            // The category is added once per successfully parsed definition, so two definitions
            // for the same plugin put it in the list twice.
            categories.Add(loadedSearchFilterCategory);
            return deserializedSearchDefinition;
        }

        /// <summary>
        /// Looks up the platform configuration item by object id and kind; ParseScope treats a null
        /// result as an unknown item.
        /// </summary>
        private static Item GetConfigurationItemBy(Guid id, Guid ofKind) =>
            // As a configuration item is necessary for accessing the camera information from the state provider, look it up here.
            VideoOS.Platform.Configuration.Instance.GetItem(id, ofKind);

        /// <summary>
        /// Collects scope values during parsing; each property stays null until its element parses
        /// successfully.
        /// </summary>
        private class ParsedScope
        {
            internal int? ScopeDurationType { get; set; }
            internal DateTime? FromTime { get; set; }
            internal DateTime? ToTime { get; set; }
            internal IReadOnlyCollection<Item> Items { get; private set; }

            /// <summary>
            /// Items stays null until the first item is added, so a scope with no resolved items
            /// hands null rather than an empty list to SerializerData; the cast holds because this
            /// method is the only setter.
            /// </summary>
            internal void AddItem(Item item)
            {
                if (Items == null)
                    Items = new List<Item>();
                ((List<Item>) Items).Add(item);
            }
        }
    }

    /// <summary>
    /// Immutable holder used in both directions; null in any property means that part is absent,
    /// and Serialize omits it.
    /// </summary>
    public class SerializerData
    {
        public int? ScopeDurationType { get; }
        public DateTime? FromTime { get; }
        public DateTime? ToTime { get; }
        public IReadOnlyCollection<Item> Items { get; }
        public SearchResultCombineType? CombineType { get; }
        public IReadOnlyCollection<SearchDefinitionSerializable> SearchDefinitions { get; }

        public SerializerData([CanBeNull] int? scopeDurationType = default, [CanBeNull] SearchResultCombineType? combineType = default, 
            [CanBeNull] DateTime? fromTime = default, [CanBeNull] DateTime? toTime = default, [CanBeNull] IReadOnlyCollection<Item> items = default,
            [CanBeNull] IReadOnlyCollection<SearchDefinitionSerializable> searchDefinitions = default)
        {
            ScopeDurationType = scopeDurationType;
            CombineType = combineType;
            FromTime = fromTime;
            ToTime = toTime;
            Items = items;
            SearchDefinitions = searchDefinitions;
        }
    }
}
