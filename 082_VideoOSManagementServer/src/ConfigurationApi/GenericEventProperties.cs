/*
 * Builds the ConfigurationAPI.Property descriptors for the fields of a generic event: expression,
 * expression type, data source, priority and shadow id. Each factory method creates one property
 * whose key comes from GenericEventConfigurationApi and whose value is the caller's string. Each
 * one also sets a value type, a display name from ConfigurationApiResources, a translation id, a
 * UI importance and a sort key. Callers choose through isSettable whether the value may be edited,
 * except for the shadow id, which is always read-only. The methods share no state and can be
 * called in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// Construction of the property objects
    /// </summary>
    internal static class GenericEventProperties
    {
        /// <summary>
        /// Construction of the expression property
        /// </summary>
        /// <param name="val">The value of the property</param>
        /// <param name="isSettable">The setting of the property</param>
        /// <returns></returns>
        public static ConfigurationAPI.Property ExpressionProperty(string val, bool isSettable)
        {
            // A plain editable string shown in the summary; ServerValidation is false, so this
            // descriptor asks for no server-side check of the text.
            ConfigurationAPI.Property item = new ConfigurationAPI.Property(GenericEventConfigurationApi.ExpressionKey, val)
            {
                ValueType = "String",
                IsSettable = isSettable,
                DisplayName = ConfigurationApiResources.PropertyGenericEventExpression,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyGenericEventExpression",
                UIImportance = ConfigurationAPI.UIImportance.Summary,
                SortKey = 100
            };
            return item;
        }
        /// <summary>
        /// Construction of the expressiontype property
        /// </summary>
        /// <param name="val">The value of the property</param>
        /// <param name="isSettable">The setting of the property</param>
        /// <returns></returns>
        public static ConfigurationAPI.Property ExpressionTypeProperty(string val, bool isSettable)
        {
            // An Enum property with three fixed choices whose stored values are the strings "0",
            // "1" and "2", for search, match and regular expression; each choice has a resource
            // name and a translation id.
            ConfigurationAPI.Property item = new ConfigurationAPI.Property(GenericEventConfigurationApi.ExpressionTypeKey, val)
            {
                ValueType = "Enum",
                IsSettable = isSettable,
                DisplayName = ConfigurationApiResources.PropertyGenericEventExpressiontype,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyGenericEventExpressiontype",
                UIImportance = ConfigurationAPI.UIImportance.Summary,
                SortKey = 101,
                ValueTypeInfos = new ConfigurationAPI.ValueTypeInfo[]
                    {
                        new ConfigurationAPI.ValueTypeInfo(){ Name = ConfigurationApiResources.PropertyGenericEventExpressionTypeSearch, TranslationId = "PropertyGenericEventExpressionTypeSearch", Value = "0"},
                        new ConfigurationAPI.ValueTypeInfo(){ Name = ConfigurationApiResources.PropertyGenericEventExpressionTypeMatch, TranslationId = "PropertyGenericEventExpressionTypeMatch", Value = "1"},
                        new ConfigurationAPI.ValueTypeInfo(){ Name = ConfigurationApiResources.PropertyGenericEventExpressionTypeRegularExpression, TranslationId = "PropertyGenericEventExpressionTypeRegularExpression", Value = "2"}
                    }
            };
            return item;
        }
        /// <summary>
        /// Construction of the datasource property
        /// </summary>
        /// <param name="val">The value of the property</param>
        /// <param name="isSettable">The setting of the property</param>
        /// <param name="datasources">The list of available sources (config)</param>
        /// <returns></returns>
        public static ConfigurationAPI.Property DataSourceProperty(string val, bool isSettable, List<GenericEventDataSource> datasources)
        {
            // Unlike the expression type, the choices for this Enum are not fixed. They are filled
            // in below from the data sources passed by the caller.
            ConfigurationAPI.Property item = new ConfigurationAPI.Property(GenericEventConfigurationApi.DataSourceKey, val)
            {
                ValueType = "Enum",
                IsSettable = isSettable,
                DisplayName = ConfigurationApiResources.PropertyGenericEventDataSource,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyGenericEventDataSource",
                UIImportance = ConfigurationAPI.UIImportance.Summary,
                SortKey = 101
            };
            // One choice per data source, in list order; an empty list gives an empty choice
            // array, and a null list throws when the foreach starts.
            List<ConfigurationAPI.ValueTypeInfo> infos = new List<ConfigurationAPI.ValueTypeInfo>();
            foreach (GenericEventDataSource dsource in datasources)
            {
                // The choice shows the source's Name but stores an item path built from the
                // "GenericEventDataSource" type and the source Id, so the property value refers to
                // a data source item by path rather than by name.
                infos.Add(new ConfigurationAPI.ValueTypeInfo() { Name = dsource.Name, Value = ConfigurationItemPath.CreateItemPath("GenericEventDataSource", dsource.Id.ToString()).Text });
            }
            // Choices are assigned after construction because they depend on the runtime list,
            // unlike the inline arrays of the other properties.
            item.ValueTypeInfos = infos.ToArray();
            return item;
        }
        /// <summary>
        /// Construction of the priority property
        /// </summary>
        /// <param name="val">The value of the property</param>
        /// <param name="isSettable">The setting of the property</param>
        /// <returns></returns>
        public static ConfigurationAPI.Property PriorityProperty(string val, bool isSettable)
        {
            // An Int property whose allowed range travels as two ValueTypeInfo entries named
            // MinValue and MaxValue, here 0 to 999999, rather than as enum choices.
            ConfigurationAPI.Property item = new ConfigurationAPI.Property(GenericEventConfigurationApi.PriorityKey, val)
            {
                ValueType = "Int",
                IsSettable = isSettable,
                DisplayName = ConfigurationApiResources.PropertyGenericEventPriority,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyGenericEventPriority",
                UIImportance = ConfigurationAPI.UIImportance.Summary,
                SortKey = 103,
                ValueTypeInfos = new ConfigurationAPI.ValueTypeInfo[]
                    {
                        new ConfigurationAPI.ValueTypeInfo(){ Name = "MinValue", Value = "0"},
                        new ConfigurationAPI.ValueTypeInfo(){ Name = "MaxValue", Value = "999999"}
                    }
            };
            return item;
        }
        /// <summary>
        /// Construction of the shadowid property
        /// </summary>
        /// <param name="val">The value of the property</param>
        /// <returns></returns>
        public static ConfigurationAPI.Property ShadowIdProperty(string val)
        {
            // Always created read-only and with Hidden importance; it is the only property here
            // that also sets a tooltip translation id.
            ConfigurationAPI.Property item = new ConfigurationAPI.Property(GenericEventConfigurationApi.ShadowIdKey, val)
            {
                ValueType = "String",
                IsSettable = false,
                DisplayName = ConfigurationApiResources.PropertyGenericEventShadowId,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyGenericEventShadowId",
                ToolTipTranslationId = "PropertyGenericEventShadowIdTooltip",
                UIImportance = ConfigurationAPI.UIImportance.Hidden,
                SortKey = 104
            };
            return item;
        }
    }
}
