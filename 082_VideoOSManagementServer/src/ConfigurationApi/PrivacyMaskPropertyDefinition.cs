/*
 * Builds configuration-API Property descriptors for two privacy mask settings: a grid size chosen
 * from GridSizeType and a regions string. Each static method wraps its argument with
 * PropertyTypesHelper.GetValue and fills in the same kind of metadata: display name from
 * resources, translation and tooltip ids, settable and server-validation flags, and sort key 100.
 */
using VideoOS.ConfigurationAPI;
using static VideoOS.Management.Common.GridSize;
using VideoOS.Management.Server.EnhancedCore;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// Property definition for PrivacyMask Properties
    /// </summary>
    public static class PrivacyMaskPropertyDefinition
    {
        /// <summary>
        /// GridSize
        /// </summary>
        /// <param name="size">GridSizeType enum</param>
        /// <returns>Property</returns>
        public static Property GridSize(GridSizeType size)
        {
            // The enum argument is converted by PropertyTypesHelper, and ValueTypeInfos is built
            // from every member of GridSizeType, so a client can offer the permitted choices.
            return new Property("GridSize", PropertyTypesHelper.GetValue(size))
            {
                ValueType = "Enum",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyPrivacyMaskGridSize,
                ItemReference = false,
                ServerValidation = true,
                TranslationId = "PropertyPrivacyMaskGridSize",
                ToolTipTranslationId = "PropertyPrivacyMaskGridSizeToolTip",
                UIImportance = UIImportance.Default,
                SortKey = 100,
                ValueTypeInfos = PropertyTypesHelper.GetPropertyValueInfoItems(typeof(GridSizeType))
            };
        }

        /// <summary>
        /// Grid selection.
        /// </summary>
        /// <param name="regions">string.</param>
        /// <returns>Property</returns>
        public static Property PrivacyMaskRegions(string regions)
        {
            // Unlike GridSize, this property sets no ValueTypeInfos, so the regions text carries
            // no list of allowed values.
            return new Property("PrivacyMaskRegions", PropertyTypesHelper.GetValue(regions))
            {
                ValueType = "String",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyPrivacyMaskRegions,
                ItemReference = false,
                ServerValidation = true,
                TranslationId = "PropertyPrivacyMaskRegions",
                ToolTipTranslationId = "PropertyPrivacyMaskRegionsToolTip",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }
    }
}
