/*
 * Builds the settable DefinitionXml property that each converted monitor preset carries and that
 * preset validation reads back.
 */
using System;

using VideoOS.ConfigurationAPI;

namespace VideoOS.Management.Server.ConfigurationApi
{
    internal static class MonitorPresetPropertyDefinition
    {
        public static Property MonitorPresetDefinitionXmlProperty(string monitorDefinitionXml)
        {
            // ValidateItemInternal looks up the same "DefinitionXml" literal, so both names must
            // change together.
            return new Property("DefinitionXml", monitorDefinitionXml)
            {
                ValueType = "String",
                IsSettable = true,
                DisplayName = Properties.ConfigurationApiResources.PropertyMonitorPresetDefinitionXml,
                ItemReference = false,
                ServerValidation = false,
                ToolTipTranslationId = "PropertyMonitorPresetDefinitionXmlToolTip",
                TranslationId = "PropertyMonitorPresetDefinitionXml",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }
    }
}
