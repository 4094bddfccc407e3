/*
 * Creates the Property descriptors for each data source setting. These are used both when a stored
 * source is rendered and when the add form is seeded. Each property uses its key from
 * GenericEventDataSourceConfigurationApi so that the readers there find it by exact key. Numbers
 * and booleans are written with the invariant culture and separators as comma-joined decimals, the
 * forms GetIntValue, GetBoolValue and GetSeparator parse back. The enum properties attach
 * ValueTypeInfos listing their allowed stored values, and SortKey gives each property its place in
 * the order.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.ConfigurationApi
{
    internal static class GenericEventDataSourceProperties
    {
        /// <summary>
        /// These strings are what gets stored and compared. The address-family values match the
        /// names of System.Net.Sockets.AddressFamily members.
        /// </summary>
        public const string ProtocolKeyBoth = "Both";
        public const string ProtocolKeyTcp = "Tcp";
        public const string ProtocolKeyUdp = "Udp";
        public const string AddressFamilyKeyIPv4 = "InterNetwork";
        public const string AddressFamilyKeyIPv6 = "InterNetworkV6";
        public const string AddressFamilyKeyBoth = "Both";
        public const string PropertyEchoKeyFull = "Full";
        public const string PropertyEchoKeyNone = "None";
        public const string PropertyEchoKeyStatistics = "Statistics";

        /// <summary>
        /// Carries no ValueTypeInfos, so GetIntValue applies no MinValue or MaxValue bounds to the
        /// port it reads back.
        /// </summary>
        public static Property PortProperty(int val)
        {
            return new Property(GenericEventDataSourceConfigurationApi.DataSourcePortKey, val.ToString(CultureInfo.InvariantCulture))
            {
                ValueType = ValueTypes.IntType,
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyGenericEventDataSourcePort,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyGenericEventDataSourcePort",
                UIImportance = UIImportance.Summary,
                SortKey = 100,
            };
        }

        /// <summary>
        /// Writes each byte in decimal followed by a comma, then trims the trailing comma: {13,10}
        /// becomes "13,10" and an empty array becomes "". GetSeparator splits this same format back
        /// into bytes.
        /// </summary>
        public static Property SeparatorProperty(byte[] val)
        {
            StringBuilder sb = new StringBuilder();
            foreach (var b in val)
            {
                sb.Append(b);
                sb.Append(',');
            }
            return new Property(GenericEventDataSourceConfigurationApi.DataSourceSeparatorKey, sb.ToString().TrimEnd(new[] { ',' }))
            {
                ValueType = ValueTypes.StringType,
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyGenericEventDataSourceSeparator,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyGenericEventDataSourceSeparator",
                UIImportance = UIImportance.Summary,
                SortKey = 102,
            };
        }

        /// <summary>
        /// The encoding is stored as a plain integer, such as the default 1252, with no bounds or
        /// list of allowed values attached.
        /// </summary>
        public static Property EncodingProperty(int val)
        {
            return new Property(GenericEventDataSourceConfigurationApi.DataSourceEncodingKey, val.ToString(CultureInfo.InvariantCulture))
            {
                ValueType = ValueTypes.IntType,
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyGenericEventDataSourceEncoding,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyGenericEventDataSourceEncoding",
                UIImportance = UIImportance.Summary,
                SortKey = 103,
            };
        }

        /// <summary>
        /// bool.ToString writes "True" or "False", which bool.TryParse in GetBoolValue reads back
        /// regardless of case.
        /// </summary>
        public static Property LogProperty(bool val)
        {
            return new Property(GenericEventDataSourceConfigurationApi.DataSourceLogKey, val.ToString(CultureInfo.InvariantCulture))
            {
                ValueType = ValueTypes.TickType,
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyGenericEventDataSourceLog,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyGenericEventDataSourceLog",
                UIImportance = UIImportance.Summary,
                SortKey = 104,
            };
        }

        /// <summary>
        /// An enum property whose ValueTypeInfos pair a localized display Name with the stored
        /// Value key. On the way back in, echo is read with GetStringValue, which does not check
        /// the value against this list.
        /// </summary>
        public static Property EchoProperty(string val)
        {
            var prop = new Property(GenericEventDataSourceConfigurationApi.DataSourceEchoKey, val)
            {
                ValueType = ValueTypes.EnumType,
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyGenericEventDataSourceEcho,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyGenericEventDataSourceEcho",
                UIImportance = UIImportance.Summary,
                SortKey = 105,
            };
            // Listed in the order Full, Statistics, None; only the Value strings are stored.
            prop.ValueTypeInfos = new[] {
                new ValueTypeInfo() { Name = ConfigurationApiResources.GenericEventDataSourceEchoFull, Value = PropertyEchoKeyFull,TranslationId = "GenericEventDataSourceEchoFull"},
                new ValueTypeInfo() { Name = ConfigurationApiResources.GenericEventDataSourceEchoStatistics, Value = PropertyEchoKeyStatistics,TranslationId = "GenericEventDataSourceEchoStatistics"},
                new ValueTypeInfo() { Name = ConfigurationApiResources.GenericEventDataSourceEchoNone, Value = PropertyEchoKeyNone,TranslationId = "GenericEventDataSourceEchoNone"}
            };
            return prop;
        }

        public static Property AllowedProperty(string val)
        {
            return new Property(GenericEventDataSourceConfigurationApi.DataSourceAllowedKey, val)
            {
                ValueType = ValueTypes.StringType,
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyGenericEventDataSourceAllowed,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyGenericEventDataSourceAllowed",
                UIImportance = UIImportance.Summary,
                SortKey = 106,
            };
        }

        /// <summary>
        /// Uses SortKey 106, the same as the IPv4 list, so the sort key alone does not order these
        /// two properties.
        /// </summary>
        public static Property Allowed6Property(string val)
        {
            return new Property(GenericEventDataSourceConfigurationApi.DataSourceAllowed6Key, val)
            {
                ValueType = ValueTypes.StringType,
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyGenericEventDataSourceAllowed6,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyGenericEventDataSourceAllowed6",
                UIImportance = UIImportance.Summary,
                SortKey = 106,
            };
        }

        /// <summary>
        /// Allowed stored values are Tcp, Udp and Both; the literal "Both" equals ProtocolKeyBoth,
        /// the default used by the readers and the add form.
        /// </summary>
        public static Property ProtocolProperty(string val)
        {
            var prop = new Property(GenericEventDataSourceConfigurationApi.DataSourceProtocolKey, val)
            {
                ValueType = ValueTypes.EnumType,
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyGenericEventDataSourceProtocol,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyGenericEventDataSourceProtocol",
                UIImportance = UIImportance.Summary,
                SortKey = 110,
            };
            prop.ValueTypeInfos = new[] {
                new ValueTypeInfo() { Name = ConfigurationApiResources.GenericEventDataSourceProtocolTCP, TranslationId = "GenericEventDataSourceProtocolTCP", Value = ProtocolKeyTcp},
                new ValueTypeInfo() { Name = ConfigurationApiResources.GenericEventDataSourceProtocolUDP, TranslationId = "GenericEventDataSourceProtocolUDP", Value = ProtocolKeyUdp},
                new ValueTypeInfo() { Name = ConfigurationApiResources.GenericEventDataSourceProtocolBoth, TranslationId = "GenericEventDataSourceProtocolBoth", Value = "Both"},
            };
            return prop;
        }

        /// <summary>
        /// Allowed stored values are InterNetwork, InterNetworkV6 and Both. SortKey 112 places this
        /// property last.
        /// </summary>
        public static Property AddressFamilyProperty(string val)
        {
            var prop = new Property(GenericEventDataSourceConfigurationApi.DataSourceAddressFamilyKey, val)
            {
                ValueType = ValueTypes.EnumType,
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyGenericEventDataSourceAddressFamily,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyGenericEventDataSourceAddressFamily",
                UIImportance = UIImportance.Summary,
                SortKey = 112,
            };
            prop.ValueTypeInfos = new[] {
                new ValueTypeInfo() { Name = ConfigurationApiResources.GenericEventDataSourceAddressFamily4, TranslationId = "GenericEventDataSourceAddressFamily4", Value = AddressFamilyKeyIPv4},
                new ValueTypeInfo() { Name = ConfigurationApiResources.GenericEventDataSourceAddressFamily6, TranslationId = "GenericEventDataSourceAddressFamily6", Value = AddressFamilyKeyIPv6},
                new ValueTypeInfo() { Name = ConfigurationApiResources.GenericEventDataSourceAddressFamilyBoth, TranslationId = "GenericEventDataSourceAddressFamilyBoth", Value = "Both"},
            };
            return prop;
        }
    }
}
