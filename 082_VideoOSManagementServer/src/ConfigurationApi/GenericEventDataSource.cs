/*
 * Stores the generic-event data source entries as one XML document in a global custom setting
 * keyed by GenericEventsToolsOptionsPluginId, and converts each DataSourceEntry element to and
 * from a GenericEventDataSource. Queries first seed the setting with the two factory entries when
 * it is missing, then parse the ArrayOfDataSourceEntry root. Save and delete load the whole
 * document, edit it in memory, write it back with the data version raised by one, and then copy
 * that version onto the Kind with the same id, so both versions move together. Serialize and the
 * XmlNode constructor use the same element names and must stay in step.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using VideoOS.WebService.Common.ServerCommandService;

namespace VideoOS.Management.Server.ConfigurationApi
{

    /// <summary>
    /// Hold stuff.
    /// </summary>
    internal class GenericEventDataSource
    {
        #region Factory Settings Ids
        /// <summary>
        /// Static field initializers run in textual order, and the factory fields below read
        /// GuidCompatible and GuidInternational, so these Guid fields must stay above them or the
        /// factory entries would get Guid.Empty.
        /// </summary>
        private static Guid _guidCompatible = new Guid("B867DB0C-BE9E-422B-B934-6FC7FA98C5D8");
        /// <summary>
        /// Guid of compatible datasource.
        /// </summary>
        public static Guid GuidCompatible { get { return _guidCompatible; } }

        private static Guid _guidInternational = new Guid("8607BCCC-2BB5-4B47-A7DE-8225D14C4213");
        /// <summary>
        /// Guid of international datasource
        /// </summary>
        public static Guid GuidInternational { get { return _guidInternational; } }
        #endregion


        /// <summary>
        /// Factory entry used only when seeding the setting; its code page comes from the process's
        /// default encoding when the type is initialized, and its empty separator serializes to an
        /// empty Base64 string, which GetBytes reads back as an empty array.
        /// </summary>
        private static GenericEventDataSource _factoryCompatible = new GenericEventDataSource(
            VideoOS.Management.Server.Properties.ConfigurationApiResources.GenericEventDataSourceNameCompatible,
            GuidCompatible,
            "Both",
            "InterNetwork",
            port:1234,
            separator:new byte[0],
            encoding:System.Text.Encoding.Default.CodePage,
            log:false,
            echo:"Full",
            allowed:"",
            allowed6:"",
            enabled:false);

        /// <summary>
        /// Second factory entry; its two separator bytes are stored as the Base64 text "DQo=" and
        /// decoded back by GetBytes.
        /// </summary>
        private static GenericEventDataSource _factoryInternational = new GenericEventDataSource(
            VideoOS.Management.Server.Properties.ConfigurationApiResources.GenericEventDataSourceNameInternational,
            GuidInternational,
            "Tcp",
            "Both",
            port:1235,
            separator:new byte[]{0x0D, 0x0A},
            encoding:System.Text.Encoding.UTF8.CodePage,
            log:false,
            echo:"Statistics",
            allowed:"",
            allowed6:"",
            enabled:false);

        /// <summary>
        /// Key under which the entry list is stored in global custom settings and under which the
        /// DRARIVEL Kind version is kept.
        /// </summary>
        internal static Guid GenericEventsToolsOptionsPluginId = new Guid("2DCC9D9D-688E-468D-AF6F-C2A9ACD623FE");

        /// <summary>
        /// These element names are shared by Serialize and the XmlNode constructor; renaming one
        /// makes entries already stored under the old name fall back to the reader's default for
        /// that field.
        /// </summary>
        private static string NameKey = "Name";
        private static string IdKey = "Guid";
        private static string EnabledKey = "Enabled"; // false
        private static string PortKey = "Port"; // 1235
        private static string SeparatorKey = "Separator"; // 0x0D0A
        private static string EncodingKey = "Encoding"; // 65001
        private static string LogKey = "Log";
        private static string EchoKey = "Echo"; // Statistics
        private static string AllowedKey = "Allowed"; // IP restriction
        private static string Allowed6Key = "Allowed6"; // IP restriction
        private static string ProtocolKey = "Protocol"; // Both, Tcp, Udp
        private static string AddressFamilyKey = "AddressFamily"; // InterNetwork


        internal string Name { get; set; }
        internal Guid Id { get; set; }
        internal int Port { get; set; }
        internal byte[] Separator { get; set; }
        internal int Encoding { get; set; }
        internal bool Log { get; set; }
        internal string Echo { get; set; }
        internal string Allowed { get; set; }
        internal string Allowed6 { get; set; }
        internal bool Enabled { get; set; }

        internal string Protocol { get; set; }
        internal string AddressFamily { get; set; }


        /// <summary>
        /// Create data source.
        /// </summary>
        /// <param name="name">Name of datasource.</param>
        /// <param name="guid">Guid of datasource.</param>
        /// <param name="protocol">Listening protocol.</param>
        /// <param name="family">Network family to listen on.</param>
        /// <param name="port">Port number</param>
        /// <param name="separator">Message separator</param>
        /// <param name="encoding">Code page</param>
        /// <param name="log">Whether to log.</param>
        /// <param name="echo">Echo level</param>
        /// <param name="allowed">List of allowed IP addresses</param>
        /// <param name="allowed6">List of allowed IPv6 addresses</param>
        /// <param name="enabled">Whether it is enabled.</param>
        public GenericEventDataSource(string name, Guid guid, string protocol, string family, int port, byte[] separator, int encoding, bool log, string echo, string allowed, string allowed6, bool enabled)
        {
            Protocol = protocol;
            AddressFamily = family;
            Enabled = enabled;
            Name = name;
            Id = guid;
            Port = port;
            Separator = separator;
            Encoding = encoding;
            Log = log;
            Echo = echo;
            Allowed = allowed;
            Allowed6 = allowed6;
        }

        /// <summary>
        /// Rebuilds an entry from one DataSourceEntry element; a missing element gives Port 1235,
        /// Encoding 1252, Echo "Full", Protocol "Both", AddressFamily "InterNetwork", an empty
        /// Separator and Id Guid.Empty, which are not the values of the compatible factory entry
        /// (port 1234).
        /// </summary>
        internal GenericEventDataSource(XmlNode node)
        {
            Name = GetString(node, NameKey, "");
            Id = GetGuid(node, IdKey);
            Port = GetInt(node, PortKey, 1235);
            Separator = GetBytes(node, SeparatorKey);
            Encoding = GetInt(node, EncodingKey, 1252);
            Log = GetBool(node, LogKey, false);
            Echo = GetString(node, EchoKey, "Full");
            Allowed = GetString(node, AllowedKey, "");
            Allowed6 = GetString(node, Allowed6Key, "");
            Enabled = GetBool(node, EnabledKey, false);
            Protocol = GetString(node, ProtocolKey, "Both");
            AddressFamily = GetString(node, AddressFamilyKey, "InterNetwork");
        }


        internal string Serialize()
        {
            var sb = new StringBuilder();
            XmlTextWriter xtw = null;
            try
            {
                // The writer targets sb through a StringWriter with the invariant culture, so the
                // result is read from sb after the writer is done.
                xtw = new XmlTextWriter(new System.IO.StringWriter(sb, CultureInfo.InvariantCulture));
                // No WriteStartDocument call, so the output is a bare element with no XML
                // declaration, which lets callers append it as a child through
                // XPathNavigator.AppendChild.
                xtw.WriteStartElement("DataSourceEntry");

                xtw.WriteElementString(NameKey, Name);
                xtw.WriteElementString(IdKey, Id.ToString());
                xtw.WriteElementString(PortKey, Port.ToString(CultureInfo.InvariantCulture));
                // Separator must not be null here, since Convert.ToBase64String throws
                // ArgumentNullException for null; for example { 0x0D, 0x0A } becomes "DQo=" and an
                // empty array becomes "".
                xtw.WriteElementString(SeparatorKey, Convert.ToBase64String(Separator));
                xtw.WriteElementString(EncodingKey, Encoding.ToString(CultureInfo.InvariantCulture));
                // Booleans are written in lowercase; GetBool reads them back with bool.TryParse,
                // which accepts either case.
                xtw.WriteElementString(LogKey, Log.ToString().ToLowerInvariant());
                xtw.WriteElementString(EchoKey, Echo);
                xtw.WriteElementString(AllowedKey, Allowed);
                xtw.WriteElementString(Allowed6Key, Allowed6);
                xtw.WriteElementString(EnabledKey, Enabled.ToString().ToLowerInvariant());
                xtw.WriteElementString(ProtocolKey, Protocol.ToString(CultureInfo.InvariantCulture));
                xtw.WriteElementString(AddressFamilyKey, AddressFamily);

                xtw.WriteEndElement();
                xtw.Flush();
                // Disposing before reading sb makes sure all written output has reached the
                // builder; setting xtw to null stops the finally block from disposing it a second
                // time, so that block only acts when an exception is thrown.
                xtw.Dispose();
                xtw = null;

                return sb.ToString();
            }
            finally { if (xtw != null) { xtw.Dispose(); } }
        }

        private static string GetString(XmlNode node, string key, string defaultValue)
        {
            // The indexer returns the first child element with this name or null; an element that
            // is present but empty yields "" rather than the default.
            var dataNode = node[key];
            if (dataNode != null) { return dataNode.InnerText; }
            return defaultValue;
        }

        private static byte[] GetBytes(XmlNode node, string key)
        {
            var dataNode = GetString(node, key, "");
            // Missing and empty elements both skip decoding and yield an empty array, so the
            // constructor never sets Separator to null.
            if (!string.IsNullOrEmpty(dataNode))
            {
                try
                {
                    // Text that is not valid Base64 raises FormatException, which is swallowed so
                    // the entry still loads with an empty separator.
                    return Convert.FromBase64String(dataNode);
                }
                catch (FormatException)
                {
                }
            }
            return new byte[0];
        }

        private static int GetInt(XmlNode node, string key, int defaultValue)
        {
            // A missing element returns defaultValue; parsing uses the invariant culture to match
            // how Serialize writes numbers.
            var dataNode = node[key];
            int value = defaultValue;

            if (dataNode != null)
            {
                int.TryParse(dataNode.InnerText, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
                return value;
            }

            return value;
        }
        private static bool GetBool(XmlNode node, string key, bool defaultValue)
        {
            var dataNode = node[key];
            bool value = defaultValue;

            if (dataNode != null)
            {
                bool val;
                // Parsing into a separate variable keeps defaultValue when the text is neither
                // "true" nor "false".
                var result = bool.TryParse(dataNode.InnerText, out val);
                if (result)
                {
                    value = val;
                }
            }

            return value;
        }

        private static Guid GetGuid(XmlNode node, string key)
        {
            var dataNode = node[key];
            if (dataNode != null)
            {
                Guid value;
                var result = Guid.TryParse(dataNode.InnerText, out value);
                if (result) { return value; }
            }

            // Missing or unparseable Ids become Guid.Empty, so a lookup by Guid.Empty matches such
            // entries.
            return Guid.Empty;
        }


        #region Static DB access methods for values stored in Kind
        internal static List<GenericEventDataSource> QueryDataSources(IGeminiRequestContext requestContext)
        {
            var result = new List<GenericEventDataSource>();

            // Both query methods read the whole stored document on every call; nothing is cached
            // between calls.
            var customSettingData = CustomSetting.GetCustomSettingDataGlobal(requestContext, GenericEventsToolsOptionsPluginId);

            // standard entries missing - lets add them now
            if (customSettingData == null)
            {
                CreateDefaultDataSources(requestContext);
                // Reads again after seeding; if the setting is still absent the method returns an
                // empty list instead of throwing.
                customSettingData = CustomSetting.GetCustomSettingDataGlobal(requestContext, GenericEventsToolsOptionsPluginId);
            }

            if (customSettingData != null)
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(customSettingData.CustomSettingDataXml);
                // The path is taken from the document root, so entries not under
                // ArrayOfDataSourceEntry are ignored, and the list keeps their stored order.
                foreach (XmlNode node in doc.SelectNodes("ArrayOfDataSourceEntry/DataSourceEntry"))
                {
                    result.Add(new GenericEventDataSource(node));
                }
            }

            return result;
        }

        internal static GenericEventDataSource QueryDataSource(IGeminiRequestContext requestContext, Guid id)
        {
            var customSettingData = CustomSetting.GetCustomSettingDataGlobal(requestContext, GenericEventsToolsOptionsPluginId);

            // standard entries missing - lets add them now
            if (customSettingData == null)
            {
                CreateDefaultDataSources(requestContext);
                customSettingData = CustomSetting.GetCustomSettingDataGlobal(requestContext, GenericEventsToolsOptionsPluginId);
            }

            if (customSettingData != null)
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(customSettingData.CustomSettingDataXml);
                // Linear scan that builds each entry until the first Id match; the method returns
                // null when nothing matches.
                foreach (XmlNode node in doc.SelectNodes("ArrayOfDataSourceEntry/DataSourceEntry"))
                {
                    var dataSource = new GenericEventDataSource(node);
                    if (dataSource.Id == id)
                        return dataSource;
                }
            }

            return null;
        }

        /// <summary>
        /// Inserts or replaces the entry with the same Id, then bumps the stored data version by
        /// one and copies it to the DRARIVEL Kind.
        /// </summary>
        internal static void SaveDataSource(IGeminiRequestContext requestContext, GenericEventDataSource dataSource)
        {
            // The stored data version read here is the base that the new version is computed from.
            var customSettingData = CustomSetting.GetCustomSettingDataGlobal(requestContext, GenericEventsToolsOptionsPluginId);
            var doc = new XmlDocument();
            // standard entries missing - lets add them now
            if (customSettingData != null)
            {
                doc.LoadXml(customSettingData.CustomSettingDataXml);
            }
            else if (customSettingData == null)
            {
                // When the setting is missing, the defaults are written at version 1 and the Kind
                // is updated, then this save writes version 2 over them.
                CreateDefaultDataSources(requestContext);
                customSettingData = CustomSetting.GetCustomSettingDataGlobal(requestContext, GenericEventsToolsOptionsPluginId);
                doc.LoadXml(customSettingData.CustomSettingDataXml);
            }

            XmlNode arrayNode = doc["ArrayOfDataSourceEntry"];
            XmlNodeList dsNodes = arrayNode.SelectNodes("DataSourceEntry");

            if (dsNodes != null)
            {
                // No break, so every entry with the same Id is removed and duplicates collapse
                // into the single entry appended below.
                foreach (XmlNode node in dsNodes)
                {
                    var dataSourceFromNode = new GenericEventDataSource(node);
                    if (dataSourceFromNode.Id == dataSource.Id)
                    {
                        arrayNode.RemoveChild(node);
                    }
                }
            }
            var navigator = arrayNode.CreateNavigator();
            // AppendChild parses the serialized fragment and adds it as the last child, so a
            // replaced entry moves to the end of the list order.
            navigator.AppendChild(dataSource.Serialize());

            // For example, a stored version of 4 is written back as 5 and the Kind then receives
            // 5.
            var newEntry = new CustomSettingInternalData
            {
                CustomSettingDataXml = doc.OuterXml,
                DataVersion = customSettingData.DataVersion + 1
            };
            // The Kind is updated only after the setting is written, so its version never gets
            // ahead of the stored data.
            CustomSetting.SetCustomSettingDataGlobal(requestContext, GenericEventsToolsOptionsPluginId, newEntry, false);
            // update DRARIVEL Kind
            UpdateKindVersion(requestContext, newEntry.DataVersion);
        }

        /// <summary>
        /// Removes the first entry with the given Id; throws RemoveNonExistingDRARIVELItemException when
        /// the setting or the entry does not exist, and leaves storage unchanged in that case.
        /// </summary>
        internal static void DeleteDataSource(IGeminiRequestContext requestContext, Guid dataSourceId)
        {
            var customSettingData = CustomSetting.GetCustomSettingDataGlobal(requestContext, GenericEventsToolsOptionsPluginId);
            var doc = new XmlDocument();
            // entry missing
            if (customSettingData == null)
            {
                // Unlike the other methods, delete does not seed the factory entries when the
                // setting is missing.
                throw new RemoveNonExistingDRARIVELItemException();
            }
            doc.LoadXml(customSettingData.CustomSettingDataXml);

            XmlNode arrayNode = doc["ArrayOfDataSourceEntry"];
            XmlNodeList dsNodes = arrayNode.SelectNodes("DataSourceEntry");
            bool found = false;
            if (dsNodes != null)
            {
                foreach (XmlNode node in dsNodes)
                {
                    var dataSourceFromNode = new GenericEventDataSource(node);
                    // Stops at the first match, so any later entries with the same Id stay stored.
                    if (dataSourceFromNode.Id == dataSourceId)
                    {
                        arrayNode.RemoveChild(node);
                        found = true;
                        break;
                    }
                }
            }
            // The exception is thrown before anything is written, so a failed delete changes
            // neither the setting nor the Kind.
            if (!found)
            {
                throw new RemoveNonExistingDRARIVELItemException();
            }

            var newEntry = new CustomSettingInternalData
            {
                CustomSettingDataXml = doc.OuterXml,
                DataVersion = customSettingData.DataVersion + 1
            };
            CustomSetting.SetCustomSettingDataGlobal(requestContext, GenericEventsToolsOptionsPluginId, newEntry, false);
            // update DRARIVEL Kind
            UpdateKindVersion(requestContext, newEntry.DataVersion);
        }

        private static void CreateDefaultDataSources(IGeminiRequestContext requestContext)
        {
            var doc = new XmlDocument();
            // Starts from an empty root, then adds the compatible and international entries in
            // that order.
            doc.LoadXml("<ArrayOfDataSourceEntry/>");

            XmlNode arrayNode = doc["ArrayOfDataSourceEntry"];
            XPathNavigator navigator = arrayNode.CreateNavigator();

            navigator.AppendChild(_factoryCompatible.Serialize());
            navigator.AppendChild(_factoryInternational.Serialize());

            // Seeded data starts at version 1; this writes over whatever is stored, so callers
            // invoke it only after finding the setting missing.
            var newEntry = new CustomSettingInternalData
            {
                CustomSettingDataXml = doc.OuterXml,
                DataVersion = 1
            };
            CustomSetting.SetCustomSettingDataGlobal(requestContext, GenericEventsToolsOptionsPluginId, newEntry, false);
            // update DRARIVEL Kind
            UpdateKindVersion(requestContext, newEntry.DataVersion);
        }

        /// <summary>
        /// Mirrors the setting's data version onto the DRARIVEL Kind; does nothing if no Kind exists for
        /// the plugin id.
        /// </summary>
        private static void UpdateKindVersion(IGeminiRequestContext requestContext, int newVersion)
        {
            var kind = DRARIVELKind.GetKind(requestContext, GenericEventsToolsOptionsPluginId);
            if (kind != null)
            {
                // The Kind takes the same version number as the setting just written, keeping the
                // two in step.
                kind.DataVersion = newVersion;
                DRARIVELKind.SaveKind(requestContext, kind);
            }
        }
        #endregion
    }
}
