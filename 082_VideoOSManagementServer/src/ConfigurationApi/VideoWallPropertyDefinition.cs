/*
 * Builds the display properties that describe a video wall on a configuration item. Each static
 * method wraps one value in a Property with its value type, settable flag, localized display name
 * and translation ids. Height and Width are read-only numbers formatted through
 * PropertyTypesHelper. StatusText and TitleBar are the two properties a client may change.
 */
using System;
using System.Linq;
using VideoOS.Management.Server.Properties;
using ConfigurationItem = VideoOS.ConfigurationAPI.ConfigurationItem;
using Property = VideoOS.ConfigurationAPI.Property;
using UIImportance = VideoOS.ConfigurationAPI.UIImportance;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// Defines and creates the <see cref="ConfigurationItem"/> <see cref="Property"/>s for <see cref="VideoWallConfigurationApi"/>.
    /// </summary>
    internal static class VideoWallPropertyDefinition
    {
        /// <summary>
        /// Returns a read-only Double property whose value text comes from
        /// PropertyTypesHelper.GetValue. It is set up the same way as WidthProperty and uses the
        /// same SortKey of 100.
        /// </summary>
        public static Property HeightProperty(double height)
        {
            return new Property("Height", PropertyTypesHelper.GetValue(height))
            {
                ValueType = "Double",
                IsSettable = false,
                DisplayName = ConfigurationApiResources.PropertyVideoWallHeight,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyVideoWallHeight",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }

        public static Property WidthProperty(double width)
        {
            return new Property("Width", PropertyTypesHelper.GetValue(width))
            {
                ValueType = "Double",
                IsSettable = false,
                DisplayName = ConfigurationApiResources.PropertyVideoWallWidth,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyVideoWallWidth",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }

        /// <summary>
        /// The value is bool.ToString(), so it is "True" or "False". The "Tick" type and the bool
        /// value infos let a client show a checkbox. Unlike the other properties here, it sets no
        /// UIImportance or SortKey.
        /// </summary>
        public static Property StatusTextProperty(bool statusText)
        {
            return new Property("StatusText", statusText.ToString())
            {
                ValueType = "Tick",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyVideoWallStatusText,
                ItemReference = false,
                ServerValidation = false,
                ToolTipTranslationId = "PropertyVideoWallStatusTextToolTip",
                TranslationId = "PropertyVideoWallStatusText",
                ValueTypeInfos = PropertyTypesHelper.GetBoolValueTypeInfos()
            };
        }

        public static Property TitleBarProperty(TitleBar titleBar)
        {
            var property = new Property("TitleBar", titleBar.ToString())
            {
                ValueType = "Enum",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyVideoWallTitleBar,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyVideoWallTitleBar",
                ToolTipTranslationId = "PropertyVideoWallTitleBarToolTip",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
            // The last entry of the TitleBar value list is removed, so a client is not offered the
            // last enum member as a choice. The property's current value is still the text of
            // whatever titleBar was passed in.
            var valueTypeInfos = PropertyTypesHelper.GetPropertyValueInfoItems(typeof(TitleBar)).ToList();
            valueTypeInfos.Remove(valueTypeInfos.Last());
            property.ValueTypeInfos = valueTypeInfos.ToArray();
            return property;
        }
    }
}
