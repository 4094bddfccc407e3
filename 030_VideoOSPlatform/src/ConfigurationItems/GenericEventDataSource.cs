/*
 * Wraps one configuration item and exposes its settings as typed properties, each reading or
 * writing a named string value through the inherited Wrapper. Integer and yes/no settings are
 * parsed on read, falling back to 0 or false, and formatted back to text on write. Each Enum-typed
 * string property is paired with a *Values property that returns Wrapper.GetEnumValues for the
 * same name, listing its choices. Every setter sets Wrapper.IsDirty to true after writing. Id and
 * the *Values dictionaries are read-only.
 */
using System;
using System.Collections.Generic;
using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform.Proxy.ConfigApi;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Represents the GenericEventDataSource
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class GenericEventDataSource : IConfigurationItem
    {

        /// <summary>
        /// Creates a new instance of the object ConfigurationItems.GenericEventDataSource
        /// </summary>
        public GenericEventDataSource(ServerId serverId, ConfigurationItem genericEventDataSource) : base(serverId, genericEventDataSource)
        {
        }

        /// <summary>
        /// Creates a new instance of the object ConfigurationItems.GenericEventDataSource
        /// </summary>
        public GenericEventDataSource(ServerId serverId, string path) : base(serverId, path)
        {
        }

        /// <summary>
        /// Creates a new instance of the object ConfigurationItems.GenericEventDataSource
        /// </summary>
        public GenericEventDataSource(FQID fqid) : base(fqid)
        {
        }

        /// <summary>
        /// Get or set the value of the Enabled property.
        /// </summary>
        public bool Enabled
        {
            // Read from the item's EnableProperty rather than a named value, so no parsing or
            // default applies.
            get { return Wrapper.ConfigurationItem.EnableProperty.Enabled; }
            set 
            {
                Wrapper.ConfigurationItem.EnableProperty.Enabled = value;
				// Every setter in this class sets IsDirty after writing; Id and the *Values
				// dictionaries never do.
				Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// Property -- Id:GUID
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Id
        {
            // Raw stored string with no setter.
            get { return Wrapper.GetPropertyValue("Id"); }
        }
        /// <summary>
        /// Property -- DataSourcePort:Int
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int DataSourcePort
        {
            // The current-culture parse turns "1234" into 1234, while "" or non-numeric text gives
            // 0.
            get { string str = Wrapper.GetPropertyValue("DataSourcePort"); int v = 0; return int.TryParse(str, out v) ? v : 0; }
            // InvariantCulture formatting keeps the stored text digits-only, so 1234 comes back
            // through the getter as 1234.
            set { Wrapper.SetPropertyValue("DataSourcePort", value.ToString(CultureInfo.InvariantCulture));Wrapper.IsDirty = true; }
        }
        /// <summary>
        /// Property -- DataSourceSeparator:Text
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string DataSourceSeparator
        {
            // The separator is returned exactly as stored, with no trimming or parsing.
            get { return Wrapper.GetPropertyValue("DataSourceSeparator"); }
            set { Wrapper.SetPropertyValue("DataSourceSeparator", value); Wrapper.IsDirty = true; }
        }
        /// <summary>
        /// Property -- DataSourceEncoding:Int
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int DataSourceEncoding
        {
            // Returned as a plain int with no mapping applied; unparsable text reads as 0.
            get { string str = Wrapper.GetPropertyValue("DataSourceEncoding"); int v = 0; return int.TryParse(str, out v) ? v : 0; }
            set { Wrapper.SetPropertyValue("DataSourceEncoding", value.ToString(CultureInfo.InvariantCulture));Wrapper.IsDirty = true; }
        }
        /// <summary>
        /// Property -- DataSourceLog:YesNo
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool DataSourceLog
        {
            // Only "True" or "False" in any letter case parse; any other text or a missing value
            // reads as false.
            get { string str = Wrapper.GetPropertyValue("DataSourceLog"); bool v = false; return bool.TryParse(str, out v) ? v : false; }
            // bool.ToString writes "True" or "False", which the getter reads back unchanged.
            set { Wrapper.SetPropertyValue("DataSourceLog", value.ToString());Wrapper.IsDirty = true; }
        }
        /// <summary>
        /// The collection of possible DataSourceEcho values
        /// </summary>
        public Dictionary<string, string> DataSourceEchoValues
        {
            // Each read calls GetEnumValues again; the result lists the choices for the
            // DataSourceEcho string property.
            get { return Wrapper.GetEnumValues("DataSourceEcho"); }
        }
        /// <summary>
        /// Property -- DataSourceEcho:Enum
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string DataSourceEcho
        {
            get { return Wrapper.GetPropertyValue("DataSourceEcho"); }
            // The value is not checked against DataSourceEchoValues here; the string is passed on
            // as given.
            set { Wrapper.SetPropertyValue("DataSourceEcho", value); Wrapper.IsDirty = true; }
        }
        /// <summary>
        /// Property -- DataSourceAllowed:Text
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string DataSourceAllowed
        {
            get { return Wrapper.GetPropertyValue("DataSourceAllowed"); }
            set { Wrapper.SetPropertyValue("DataSourceAllowed", value); Wrapper.IsDirty = true; }
        }
        /// <summary>
        /// Property -- DataSourceAllowed6:Text
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string DataSourceAllowed6
        {
            // Stored and returned as plain text, handled the same way as DataSourceAllowed but
            // under its own property name.
            get { return Wrapper.GetPropertyValue("DataSourceAllowed6"); }
            set { Wrapper.SetPropertyValue("DataSourceAllowed6", value); Wrapper.IsDirty = true; }
        }
        /// <summary>
        /// The collection of possible DataSourceProtocol values
        /// </summary>
        public Dictionary<string, string> DataSourceProtocolValues
        {
            // Lists the choices for DataSourceProtocol, fetched the same way as
            // DataSourceEchoValues.
            get { return Wrapper.GetEnumValues("DataSourceProtocol"); }
        }
        /// <summary>
        /// Property -- DataSourceProtocol:Enum
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string DataSourceProtocol
        {
            get { return Wrapper.GetPropertyValue("DataSourceProtocol"); }
            // As with DataSourceEcho, the string is stored without checking it against
            // DataSourceProtocolValues.
            set { Wrapper.SetPropertyValue("DataSourceProtocol", value); Wrapper.IsDirty = true; }
        }
        /// <summary>
        /// The collection of possible DataSourceAddressFamily values
        /// </summary>
        public Dictionary<string, string> DataSourceAddressFamilyValues
        {
            // Lists the choices for DataSourceAddressFamily through GetEnumValues.
            get { return Wrapper.GetEnumValues("DataSourceAddressFamily"); }
        }
        /// <summary>
        /// Property -- DataSourceAddressFamily:Enum
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string DataSourceAddressFamily
        {
            get { return Wrapper.GetPropertyValue("DataSourceAddressFamily"); }
            // The value is stored as given, with no check against DataSourceAddressFamilyValues
            // before the dirty flag is set.
            set { Wrapper.SetPropertyValue("DataSourceAddressFamily", value); Wrapper.IsDirty = true; }
        }

    }   // end of Class
}   // end of namespace
