/*
 * Builds the Configuration API property descriptors for a monitor's position, size, state, layout
 * options and assigned view. Each static method takes the current value and returns a new
 * Property. That Property carries a name, value text, value type, display name, translation ids
 * and, where one is given, a range or list of allowed values. The methods share no state and can
 * be called in any order.
 */
namespace VideoOS.Management.Server.ConfigurationApi
{
    using System;

    using VideoOS.ConfigurationAPI;
    using VideoOS.Management.Server.ConfigurationApi.Protected;
    using VideoOS.Management.Server.Properties;

    /// <summary>
    /// The eight factories that construct a Property directly all set ItemReference and
    /// ServerValidation to false, use default UI importance and use SortKey 100. Only
    /// MonitorStateProperty lets the caller decide IsSettable.
    /// </summary>
    internal static class MonitorPropertyDefinition
    {
        /// <summary>
        /// The coordinate is carried as value text from PropertyTypesHelper.GetValue and typed
        /// "Double". The attached range runs from 0 to double.MaxValue, so a negative X such as -1
        /// lies outside the advertised range.
        /// </summary>
        public static Property LocationXProperty(double locationX)
        {
            return new Property("LocationX", PropertyTypesHelper.GetValue(locationX))
                {
                    ValueType = "Double",
                    IsSettable = true,
                    DisplayName = ConfigurationApiResources.PropertyMonitorLocationX,
                    ItemReference = false,
                    ServerValidation = false,
                    ToolTipTranslationId = "PropertyMonitorLocationXToolTip",
                    TranslationId = "PropertyMonitorLocationX",
                    UIImportance = UIImportance.Default,
                    SortKey = 100,
                    ValueTypeInfos = PropertyTypesHelper.GetDoubleRange(0, double.MaxValue)
                };
        }

        /// <summary>
        /// Same shape as LocationXProperty, with the Y name, resource and translation ids. Keep the
        /// two in step when changing either.
        /// </summary>
        public static Property LocationYProperty(double locationY)
        {
            return new Property("LocationY", PropertyTypesHelper.GetValue(locationY))
                {
                    ValueType = "Double",
                    IsSettable = true,
                    DisplayName = ConfigurationApiResources.PropertyMonitorLocationY,
                    ItemReference = false,
                    ServerValidation = false,
                    ToolTipTranslationId = "PropertyMonitorLocationYToolTip",
                    TranslationId = "PropertyMonitorLocationY",
                    UIImportance = UIImportance.Default,
                    SortKey = 100,
                    ValueTypeInfos = PropertyTypesHelper.GetDoubleRange(0, double.MaxValue)
                };
        }

        /// <summary>
        /// Unlike the location properties, the advertised lower bound is 5 and the upper bound is
        /// float.MaxValue passed into a double range. A size of 4.9 falls outside it, and 5 is the
        /// smallest value inside.
        /// </summary>
        public static Property MonitorSizeProperty(double monitorSize)
        {
            return new Property("MonitorSize", PropertyTypesHelper.GetValue(monitorSize))
                {
                    ValueType = "Double",
                    IsSettable = true,
                    DisplayName = ConfigurationApiResources.PropertyMonitorSize,
                    ItemReference = false,
                    ServerValidation = false,
                    ToolTipTranslationId = "PropertyMonitorSizeToolTip",
                    TranslationId = "PropertyMonitorSize",
                    UIImportance = UIImportance.Default,
                    SortKey = 100,
                    ValueTypeInfos = PropertyTypesHelper.GetDoubleRange(5, float.MaxValue)
                };
        }

        /// <summary>
        /// Holds the same text as the name literal used in MonitorStateProperty below, so code that
        /// compares property names against this key matches that property.
        /// </summary>
        internal const string MonitorStateKey = "MonitorState";

        /// <summary>
        /// The state string is passed through as the value text without conversion, and no range or
        /// choice list is attached, so any string is accepted here. isSettable comes from the
        /// caller; this is the one property in this class whose settability varies.
        /// </summary>
        public static Property MonitorStateProperty(string monitorState, bool isSettable)
        {
            return new Property("MonitorState", monitorState)
                {
                    ValueType = "String",
                    IsSettable = isSettable,
                    DisplayName = ConfigurationApiResources.PropertyMonitorState,
                    ItemReference = false,
                    ServerValidation = false,
                    ToolTipTranslationId = "PropertyMonitorStateToolTip",
                    TranslationId = "PropertyMonitorState",
                    UIImportance = UIImportance.Default,
                    SortKey = 100
                };
        }

        /// <summary>
        /// The value text is the enum's ToString(), which gives the member name. The choice list is
        /// built from the AspectRatio type. No tooltip translation id is set here, unlike most
        /// properties in this class.
        /// </summary>
        public static Property AspectRatioProperty(AspectRatio aspectRatio)
        {
            return new Property("AspectRatio", aspectRatio.ToString())
                {
                    ValueType = "Enum",
                    IsSettable = true,
                    DisplayName = ConfigurationApiResources.PropertyMonitorAspectRatio,
                    ItemReference = false,
                    ServerValidation = false,
                    TranslationId = "PropertyMonitorAspectRatio",
                    UIImportance = UIImportance.Default,
                    SortKey = 100,
                    ValueTypeInfos = PropertyTypesHelper.GetPropertyValueInfoItems(typeof(AspectRatio))
                };
        }

        /// <summary>
        /// Follows the same enum pattern as AspectRatioProperty, built from ElementInsertionMethod,
        /// and also sets no tooltip translation id.
        /// </summary>
        public static Property InsertionMethodProperty(ElementInsertionMethod insertionMethod)
        {
            return new Property("InsertionMethod", insertionMethod.ToString())
                {
                    ValueType = "Enum",
                    IsSettable = true,
                    DisplayName = ConfigurationApiResources.PropertyMonitorInsertionMethod,
                    ItemReference = false,
                    ServerValidation = false,
                    TranslationId = "PropertyMonitorInsertionMethod",
                    UIImportance = UIImportance.Default,
                    SortKey = 100,
                    ValueTypeInfos = PropertyTypesHelper.GetPropertyValueInfoItems(typeof(ElementInsertionMethod))
                };
        }

        /// <summary>
        /// EmptyViewItems and NoLayout both take a PresetLayoutMethod and offer the same choice
        /// list. They differ only in name, display name and translation ids.
        /// </summary>
        public static Property EmptyViewItemsProperty(PresetLayoutMethod emptyViewItems)
        {
            return new Property("EmptyViewItems", emptyViewItems.ToString())
                {
                    ValueType = "Enum",
                    IsSettable = true,
                    DisplayName = ConfigurationApiResources.PropertyMonitorEmptyViewItems,
                    ItemReference = false,
                    ServerValidation = false,
                    ToolTipTranslationId = "PropertyMonitorEmptyViewItemsToolTip",
                    TranslationId = "PropertyMonitorEmptyViewItems",
                    UIImportance = UIImportance.Default,
                    SortKey = 100,
                    ValueTypeInfos = PropertyTypesHelper.GetPropertyValueInfoItems(typeof(PresetLayoutMethod))
                };
        }

        public static Property NoLayoutProperty(PresetLayoutMethod noLayout)
        {
            return new Property("NoLayout", noLayout.ToString())
                {
                    ValueType = "Enum",
                    IsSettable = true,
                    DisplayName = ConfigurationApiResources.PropertyMonitorNoLayout,
                    ItemReference = false,
                    ServerValidation = false,
                    ToolTipTranslationId = "PropertyMonitorNoLayoutToolTip",
                    TranslationId = "PropertyMonitorNoLayout",
                    UIImportance = UIImportance.Default,
                    SortKey = 100,
                    ValueTypeInfos = PropertyTypesHelper.GetPropertyValueInfoItems(typeof(PresetLayoutMethod))
                };
        }

        /// <summary>
        /// Builds the property through the shared path-property helper, passing "View" both as the
        /// property name and inside the array argument. The tooltip translation id is then set on
        /// the returned object because none of the arguments carries it.
        /// </summary>
        public static Property ViewProperty(string viewPath)
        {
            var property = GeneralPropertyDefinitions.GetPathProperty(
                "View", 
                ConfigurationApiResources.PropertyMonitorView, 
                viewPath,
                new[] { "View" },
                "PropertyMonitorView",
                false);
            property.ToolTipTranslationId = "PropertyMonitorViewToolTip";
            return property;
        }
    }
}
