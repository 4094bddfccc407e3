/*
 * Creates the three failover-specific property descriptors that
 * ConvertToFailoverRecorderConfigurationItem adds to each recorder: UDP port, group position and
 * database path. Each one wraps a value with its type label, resource display name, translation
 * ids, default importance and sort key 100. Property names come from nameof on FailoverServer
 * members, so "UdpPort" and "DatabasePath" match the keys that ValidateItemInternal reads.
 * Renaming those members would change the outgoing names but not the literal keys read back.
 */
using System;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.ConfigurationApi
{
    class FailoverRecorderPropertyDefinitions
    {
        /// <summary>
        /// The port is always settable, and SetItem writes it back after parsing. A non-numeric
        /// value arrives at the server as 0.
        /// </summary>
        public static VideoOS.ConfigurationAPI.Property UdpPortNumberProperty(int portNumber)
        {
            return new ConfigurationAPI.Property(nameof(FailoverServer.UdpPort), portNumber.GetValue())
            {
                ValueType = "Int",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyFailoverServerUdpPortNumber,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyFailoverServerUdpPortNumber",
                ToolTipTranslationId = "PropertyFailoverServerUdpPortNumberToolTip",
                UIImportance = ConfigurationAPI.UIImportance.Default,
                SortKey = 100
            };
        }

        /// <summary>
        /// Settability is left to the caller. The recorder converter passes false, so position is
        /// read-only there.
        /// </summary>
        public static VideoOS.ConfigurationAPI.Property GroupPositionProperty(int position, bool isSettable)
        {
            return new ConfigurationAPI.Property(nameof(FailoverServer.Position), position.GetValue())
            {
                ValueType = "Int",
                IsSettable = isSettable,
                DisplayName = ConfigurationApiResources.PropertyFailoverServerPosition,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyFailoverServerPosition",
                ToolTipTranslationId = "PropertyFailoverServerPositionToolTip",
                UIImportance = ConfigurationAPI.UIImportance.Default,
                SortKey = 100
            };
        }

        /// <summary>
        /// The path string is passed through unchanged as the property value.
        /// </summary>
        public static VideoOS.ConfigurationAPI.Property DatabasePathProperty(string path)
        {
            return new ConfigurationAPI.Property(nameof(FailoverServer.DatabasePath), path)
            {
                ValueType = "String",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyFailoverServerDatabasePath,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyFailoverServerDatabasePath",
                ToolTipTranslationId = "PropertyFailoverServerDatabasePathToolTip",
                UIImportance = ConfigurationAPI.UIImportance.Default,
                SortKey = 100
            };
        }
    }
}
