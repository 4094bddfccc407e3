/*
 * Factory methods that build the four editable GIS map location properties: the X and Y position,
 * scale and color. Each sets the property name, value type, translation ids and display settings,
 * and numbers are written with the invariant culture so ValidateItemInternal's invariant parsing
 * reads them back unchanged. All four share UIImportance.Summary and SortKey 100.
 */
using System.Globalization;

using VideoOS.ConfigurationAPI;

using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.ConfigurationApi
{
    internal static class GisMapLocationProperties
    {
        #region

        /// <summary>
        /// The name "PositionX" has to match PositionXKey, because incoming values are looked up by
        /// that key; for example, val -12.5 is stored as "-12.5".
        /// </summary>
        public static VideoOS.ConfigurationAPI.Property PositionXProperty(double val, bool isSettable)
        {
            return new VideoOS.ConfigurationAPI.Property("PositionX", val.ToString(CultureInfo.InvariantCulture))
            {
                ValueType = "Double",
                IsSettable = isSettable,
                DisplayName = ConfigurationApiResources.PropertyGisMapLocationPositionX,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyGisMapLocationPositionX",
                ToolTipTranslationId = "PropertyGisMapLocationPositionXTooltip",
                UIImportance = UIImportance.Summary,
                SortKey = 100
            };
        }

        public static VideoOS.ConfigurationAPI.Property PositionYProperty(double val, bool isSettable)
        {
            // The name "PositionY" has to match PositionYKey.
            return new VideoOS.ConfigurationAPI.Property("PositionY", val.ToString(CultureInfo.InvariantCulture))
            {
                ValueType = "Double",
                IsSettable = isSettable,
                DisplayName = ConfigurationApiResources.PropertyGisMapLocationPositionY,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyGisMapLocationPositionY",
                ToolTipTranslationId = "PropertyGisMapLocationPositionYTooltip",
                UIImportance = UIImportance.Summary,
                SortKey = 100
            };
        }

        /// <summary>
        /// The name "Scale" has to match ScaleKey; for example, 1 is written as "1" and 0.75 as
        /// "0.75".
        /// </summary>
        public static VideoOS.ConfigurationAPI.Property ScaleProperty(double val, bool isSettable)
        {
            return new VideoOS.ConfigurationAPI.Property("Scale", val.ToString(CultureInfo.InvariantCulture))
            {
                ValueType = "Double",
                IsSettable = isSettable,
                DisplayName = ConfigurationApiResources.PropertyGisMapLocationScale,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyGisMapLocationScale",
                ToolTipTranslationId = "PropertyGisMapLocationScaleTooltip",
                UIImportance = UIImportance.Summary,
                SortKey = 100
            };
        }

        /// <summary>
        /// The value is passed through unformatted; the color check runs in ValidateItemInternal,
        /// not here, since ServerValidation is false.
        /// </summary>
        public static VideoOS.ConfigurationAPI.Property ColorProperty(string val, bool isSettable)
        {
            return new VideoOS.ConfigurationAPI.Property("Color", val)
            {
                ValueType = "String",
                IsSettable = isSettable,
                DisplayName = ConfigurationApiResources.PropertyGisMapLocationColor,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyGisMapLocationColor",
                ToolTipTranslationId = "PropertyGisMapLocationColorTooltip",
                UIImportance = UIImportance.Summary,
                SortKey = 100
            };
        }
        #endregion 
    }
}
