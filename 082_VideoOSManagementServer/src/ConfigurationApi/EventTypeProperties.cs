/*
 * Builds the ConfigurationAPI Property objects that describe an event type, each keyed by one of
 * the string constants that clients also use to index an item's properties. Most builders delegate
 * to the GeneralPropertyDefinitions string or tick helpers, passing the key, the value, a
 * localized display name and its translation id. The two array builders set up a read-only string
 * array Property by hand, and the two state builders add a tooltip translation id after
 * delegating. EventTypeGroupResources is a small holder that pairs a resource id with a generator
 * type and subtype.
 */
using System;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Common;
using VideoOS.Management.Server.BusinessObjects.EventTypes;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// The collection of strings used to index the properties dictionary <see cref="ConfigurationItem.Properties"/>
    /// when requesting or assigning a value.
    /// </summary>
    
    public static class EventTypeProperties
    {
        /// <summary>
        /// These keys are the contract with clients that read or write
        /// ConfigurationItem.Properties, so renaming one changes the name callers must look up.
        /// </summary>
        internal const string 
            DescriptionKey = "Description",
            GeneratorTypeKey = "GeneratorType",
            GeneratorSubtypeKey = "GeneratorSubtype",
            GeneratorIDKey = "GeneratorID",
            GeneratorNameKey = "GeneratorName",
            GeneratorGroupIdKey = "GeneratorGroupId",
            GeneratorGroupNameKey = "GeneratorGroupName",
            OccursGloballyKey = "OccursGlobally",
            BuiltInKey = "BuiltIn",
            CounterEventIDKey = "CounterEventID",
            SourceArrayKey = "SourceArray",
            SourceFilterArrayKey = "SourceFilterArray",
            StateGroupIdKey = "StateGroupId",
            StateKey = "State";
        // Event type properties
         internal static Property GetDescriptionProperty(string text)
        {
            // The display name comes from the localized resources, and the literal string is the
            // translation id that clients can use to localize it again.
            return GeneralPropertyDefinitions.GetStringProperty(DescriptionKey, text, ConfigurationApiResources.PropertyGeneralDescription, "PropertyGeneralDescription");
        }

        internal static Property GetGeneratorTypeProperty(string text)
        {
            return GeneralPropertyDefinitions.GetStringProperty(GeneratorTypeKey, text, ConfigurationApiResources.PropertyEventDefinitionGeneratorType, "PropertyEventDefinitionGeneratorType");
        }

        internal static Property GetGeneratorSubtypeProperty(string text)
        {
            return GeneralPropertyDefinitions.GetStringProperty(GeneratorSubtypeKey, text, ConfigurationApiResources.PropertyEventDefinitionGeneratorSubtype, "PropertyEventDefinitionGeneratorSubtype");
        }

        internal static Property GetGeneratorIDProperty(string text)
        {
            return GeneralPropertyDefinitions.GetStringProperty(GeneratorIDKey, text, ConfigurationApiResources.PropertyEventDefinitionGeneratorID, "PropertyEventDefinitionGeneratorID");
        }

        internal static Property GetGeneratorNameProperty(string text)
        {
            return GeneralPropertyDefinitions.GetStringProperty(GeneratorNameKey, text, ConfigurationApiResources.PropertyEventDefinitionGeneratorName, "PropertyEventDefinitionGeneratorName");
        }

        internal static Property GetGeneratorGroupIdProperty(string text)
        {
            return GeneralPropertyDefinitions.GetStringProperty(GeneratorGroupIdKey, text, ConfigurationApiResources.PropertyEventDefinitionGeneratorGroupId, "PropertyEventDefinitionGeneratorGroupId");
        }

        internal static Property GetGeneratorGroupNameProperty(string text)
        {
            return GeneralPropertyDefinitions.GetStringProperty(GeneratorGroupNameKey, text, ConfigurationApiResources.PropertyEventDefinitionGeneratorGroupName, "PropertyEventDefinitionGeneratorGroupName");
        }
        
        /// <summary>
        /// The bool is turned into text with ToString, so the tick property holds "True" or
        /// "False". GetTickProperty takes the display name before the value, which is the reverse
        /// of GetStringProperty's order.
        /// </summary>
        internal static Property GetOccursGloballyProperty(bool text)
        {
            return GeneralPropertyDefinitions.GetTickProperty(OccursGloballyKey, ConfigurationApiResources.PropertyEventDefinitionOccursGlobally, text.ToString(), "PropertyEventDefinitionOccursGlobally");
        }

        internal static Property GetBuiltInProperty(bool text)
        {
            // Same conversion as GetOccursGloballyProperty, so true becomes "True".
            return GeneralPropertyDefinitions.GetTickProperty(BuiltInKey, ConfigurationApiResources.PropertyEventDefinitionBuiltIn, text.ToString(), "PropertyEventDefinitionBuiltIn");
        }
        
        internal static Property GetCounterEventIDProperty(string text)
        {
            return GeneralPropertyDefinitions.GetStringProperty(CounterEventIDKey, text, ConfigurationApiResources.PropertyEventDefinitionCounterEventID, "PropertyEventDefinitionCounterEventID");
        }

        internal static Property GetSourceArrayProperty(string[] sources)
        {
            // The string array is stored as the value as it is. ValueType "Array" together with an
            // ArrayValueType of "String" tells clients the element type.
            Property property = new Property(EventTypeProperties.SourceArrayKey, sources);
            {                                       
                property.ValueType = "Array";
                // IsSettable false marks the source list as read-only for clients.
                // ServerValidation false means no server validation round is requested for it.
                property.IsSettable = false;        
                property.DisplayName = ConfigurationApiResources.PropertyEventDefinitionSources;
                property.ItemReference = false;
                property.ServerValidation = false;
                property.TranslationId = "PropertyEventDefinitionSources";
                property.ToolTipTranslationId = "PropertyEventDefinitionSourcesTooltip";
                property.UIImportance = UIImportance.Default;
                property.SortKey = 100;
                property.ValueTypeInfos = new[] { new ValueTypeInfo() { Name = "ArrayValueType", Value = "String" } };
            }
            return property;
        }

        /// <summary>
        /// Mirrors GetSourceArrayProperty except for the key, the display name and the translation
        /// ids, and it is read-only as well.
        /// </summary>
        internal static Property GetSourceFilterArrayProperty(string[] filters)
        {
            Property property = new Property(EventTypeProperties.SourceFilterArrayKey, filters);
            {                                       
                property.ValueType = "Array";
                property.IsSettable = false;        
                property.DisplayName = ConfigurationApiResources.PropertyEventDefinitionSourceFilters;
                property.ItemReference = false;
                property.ServerValidation = false;
                property.TranslationId = "PropertyEventDefinitionSourceFilters";
                property.ToolTipTranslationId = "PropertyEventDefinitionSourceFiltersTooltip";
                property.UIImportance = UIImportance.Default;
                property.SortKey = 100;
                property.ValueTypeInfos = new[] { new ValueTypeInfo() { Name = "ArrayValueType", Value = "String" } };
            }
            return property;
        }

        internal static Property GetStateGroupId(Guid? id)
        {
            // A null id becomes an empty string, so the property is present even when the event
            // type has no state group. For example, null gives "", and a Guid gives its default
            // hyphenated form.
            string text = id?.ToString() ?? string.Empty;
            // The tooltip id is set after delegating because GetStringProperty is only given the
            // display translation id.
            var property = GeneralPropertyDefinitions.GetStringProperty(StateGroupIdKey, text, ConfigurationApiResources.PropertyStateGroupId, "PropertyStateGroupId");
            property.ToolTipTranslationId = "PropertyStateGroupIdTooltip";
            return property;
        }

        internal static Property GetState(string state)
        {
            // The state text is passed through unchanged, so a null or empty state reaches the
            // property as it is.
            var property = GeneralPropertyDefinitions.GetStringProperty(StateKey, state, ConfigurationApiResources.PropertyStateGroupState, "PropertyStateGroupState");
            property.ToolTipTranslationId = "PropertyStateGroupStateTooltip";
            return property;
        }
    }

    /// <summary>
    /// A plain holder. Its fields are internal and not readonly, so code in this assembly can
    /// reassign them after the constructor has set them.
    /// </summary>
    internal class EventTypeGroupResources
    {
        internal string ResourceId;
        internal GeneratorType GeneratorType;
        internal string GeneratorSubType;

        internal EventTypeGroupResources(string resourceId, GeneratorType generatorType, string generatorSubType)
        {
            ResourceId = resourceId;
            GeneratorType = generatorType;
            GeneratorSubType = generatorSubType;
        }

    }
}
