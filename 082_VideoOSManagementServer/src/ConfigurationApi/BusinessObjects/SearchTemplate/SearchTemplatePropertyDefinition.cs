/*
 * Builds the Property objects that describe search template and search find values to the
 * configuration API. Each factory sets a property key, a value type, a display name from the
 * resources and a translation id equal to that resource's name, with ItemReference and
 * ServerValidation both off. Values become text in a fixed form: integers with the invariant
 * culture, and booleans and enums with ToString.
 */
using System;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.BusinessObjects.ManagementServer.SearchTemplate;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.ConfigurationApi.BusinessObjects.SearchTemplate
{
    [ExcludeFromCodeCoverage] // due to static
    public static class SearchTemplatePropertyDefinition
    {
        /// <summary>
        /// Creates the property keyed Id. The value is passed through as given, and IsSettable
        /// follows the caller, so an id can be shown read-only.
        /// </summary>
        public static Property StringProperty(string value, bool isSettable)
        {
            return new Property("Id", value)
            {
                ValueType = "String",
                IsSettable = isSettable,
                DisplayName = ConfigurationApiResources.PropertyGeneralId,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyGeneralId",
            };
        }

        public static Property SearchQueryProperty(string searchQuery)
        {
            return new Property("SearchQuery", searchQuery)
            {
                ValueType = "String",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertySearchQuery,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertySearchQuery",
            };
        }

        public static Property AvailabilityProperty(SearchTemplateAvailability availability, bool isSettable)
        {
            // The enum value is stored by its name, and ValueTypeInfos lists the
            // SearchTemplateAvailability members so a client can offer the allowed choices.
            return new Property("Availability", availability.ToString())
            {
                ValueType = "Enum",
                IsSettable = isSettable,
                DisplayName = ConfigurationApiResources.PropertySearchAvailability,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertySearchAvailability",
                ValueTypeInfos = PropertyTypesHelper.GetPropertyValueInfoItems(typeof(SearchTemplateAvailability))
            };
        }

        public static Property CountProperty(int count)
        {
            // Formatting uses the invariant culture, so the text does not depend on the server's
            // culture settings; a count of 1000 becomes "1000".
            return new Property("Count", count.ToString(CultureInfo.InvariantCulture))
            {
                ValueType = "Int",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertySearchCount,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertySearchCount",
            };
        }

        public static Property StartIndexProperty(int startIndex)
        {
            // Formatting matches CountProperty, so both paging values read back the same way on
            // any server.
            return new Property("StartIndex", startIndex.ToString(CultureInfo.InvariantCulture))
            {
                ValueType = "Int",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertySearchStartIndex,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertySearchStartIndex",
            };
        }

        public static Property KeywordFilterProperty(string nameFilter)
        {
            // The filter text is stored as given, including null or empty, with no server-side
            // validation.
            return new Property("KeywordFilter", nameFilter)
            {
                ValueType = "String",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertySearchKeywordFilter,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertySearchKeywordFilter",
            };
        }

        public static Property PrivateOnlyProperty(bool privateOnly)
        {
            // bool.ToString gives "True" or "False" in any culture, and that text is what a Tick
            // property stores here.
            return new Property("PrivateOnly", privateOnly.ToString())
            {
                ValueType = "Tick",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertySearchPrivateOnly,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertySearchPrivateOnly",
            };
        }

        public static Property IncludesScopeItemsProperty(bool includesScopeItems, bool isSettable)
        {
            // This value is stored the same way as PrivateOnly, as "True" or "False" with the Tick
            // value type.
            return new Property("IncludesScopeItems", includesScopeItems.ToString())
            {
                ValueType = "Tick",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertySearchIncludesScopeItems,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertySearchIncludesScopeItems",
            };
        }
    }
}
