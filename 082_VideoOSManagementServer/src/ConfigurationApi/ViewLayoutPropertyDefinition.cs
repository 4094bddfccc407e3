/*
 * Creates the property that holds a view layout's definition XML as a plain String value. Its
 * value and settable flag come from the caller. The layout API passes true for the add-layout form
 * and the built-in check result for existing layouts.
 */
using VideoOS.Management.Server.Properties;
using ConfigurationItem = VideoOS.ConfigurationAPI.ConfigurationItem;
using Property = VideoOS.ConfigurationAPI.Property;
using UIImportance = VideoOS.ConfigurationAPI.UIImportance;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// Defines and creates the <see cref="ConfigurationItem"/> <see cref="Property"/>s for <see cref="ViewLayoutConfigurationApi"/>.
    /// </summary>
    internal static class ViewLayoutPropertyDefinition
    {
        /// <summary>
        /// Server validation is off here, so any checks on the XML happen in the layout API's
        /// validation path, not through this property.
        /// </summary>
        public static Property DefinitionXmlProperty(string definitionXml, bool isSettable)
        {
            return new Property("DefinitionXml", definitionXml)
            {
                ValueType = "String",
                IsSettable = isSettable,
                DisplayName = ConfigurationApiResources.PropertyViewLayoutDefinitionXml,
                ServerValidation = false,
                ToolTipTranslationId = "PropertyViewLayoutDefinitionXmlToolTip",
                TranslationId = "PropertyViewLayoutDefinitionXml",
                UIImportance = UIImportance.Default
            };
        }
    }
}
