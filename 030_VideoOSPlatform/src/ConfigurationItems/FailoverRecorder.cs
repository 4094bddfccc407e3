/*
 * Exposes one configuration item's settings as typed properties, each reading or writing a named
 * string value through the inherited Wrapper. Numbers, yes/no flags and dates are kept as text.
 * Getters parse that text and fall back to 0, false or DateTime.MinValue when parsing fails, and
 * setters format the value back to text. Every setter sets Wrapper.IsDirty to true after its
 * write. Properties without a setter are read-only from here. Enabled does not use a named value;
 * it goes through the item's EnableProperty instead.
 */
using System;
using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform.Proxy.ConfigApi;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Represents the FailoverRecorder
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class FailoverRecorder : IConfigurationItem
    {

        /// <summary>
        /// Creates a new instance of the object ConfigurationItems.FailoverRecorder
        /// </summary>
        public FailoverRecorder(ServerId serverId, ConfigurationItem failoverRecorder) : base(serverId, failoverRecorder)
        {
        }

        /// <summary>
        /// Creates a new instance of the object ConfigurationItems.FailoverRecorder
        /// </summary>
        public FailoverRecorder(ServerId serverId, string path) : base(serverId, path)
        {
        }

        /// <summary>
        /// Creates a new instance of the object ConfigurationItems.FailoverRecorder
        /// </summary>
        public FailoverRecorder(FQID fqid) : base(fqid)
        {
        }

        /// <summary>
        /// Get or set the value of the Enabled property.
        /// </summary>
        public bool Enabled
        {
            // The state comes straight from the item's EnableProperty, so there is no parse step
            // and no fallback default.
            get { return Wrapper.ConfigurationItem.EnableProperty.Enabled; }
            set 
            {
                Wrapper.ConfigurationItem.EnableProperty.Enabled = value;
				// Flags the wrapper as changed after the write; every setter in this class does
				// the same, while read-only properties such as Id and HostName never touch the
				// flag.
				Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// Property -- Id:GUID
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Id
        {
            // Returned as the raw stored string; with no setter it can only be read here.
            get { return Wrapper.GetPropertyValue("Id"); }
        }
        /// <summary>
        /// Property -- HostName:Text
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string HostName
        {
            get { return Wrapper.GetPropertyValue("HostName"); }
        }
        /// <summary>
        /// Property -- PortNumber:Int
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int PortNumber
        {
            // int.TryParse uses the current culture and yields 0 on missing or non-numeric text,
            // so "7563" gives 7563 while "" gives 0, and a stored "0" looks the same as an
            // unparsable value.
            get { string str = Wrapper.GetPropertyValue("PortNumber"); int v = 0; return int.TryParse(str, out v) ? v : 0; }
        }
        /// <summary>
        /// Property -- WebServerUri:Text
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string WebServerUri
        {
            get { return Wrapper.GetPropertyValue("WebServerUri"); }
        }
        /// <summary>
        /// Property -- ActiveWebServerUri:Text
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ActiveWebServerUri
        {
            get { return Wrapper.GetPropertyValue("ActiveWebServerUri"); }
        }
        /// <summary>
        /// Property -- PublicAccessEnabled:YesNo
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool PublicAccessEnabled
        {
            // bool.TryParse accepts "True" or "False" in any letter case; any other text, such as
            // "yes", or a missing value reads as false.
            get { string str = Wrapper.GetPropertyValue("PublicAccessEnabled"); bool v = false; return bool.TryParse(str, out v) ? v : false; }
            // bool.ToString writes "True" or "False", which the getter parses back to the same
            // value.
            set { Wrapper.SetPropertyValue("PublicAccessEnabled", value.ToString());Wrapper.IsDirty = true; }
        }
        /// <summary>
        /// Property -- PublicWebserverHostName:Text
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string PublicWebserverHostName
        {
            get { return Wrapper.GetPropertyValue("PublicWebserverHostName"); }
            set { Wrapper.SetPropertyValue("PublicWebserverHostName", value); Wrapper.IsDirty = true; }
        }
        /// <summary>
        /// Property -- PublicWebserverPort:Int
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int PublicWebserverPort
        {
            get { string str = Wrapper.GetPropertyValue("PublicWebserverPort"); int v = 0; return int.TryParse(str, out v) ? v : 0; }
            // Formatting with InvariantCulture stores 8081 as the plain digits "8081", which the
            // getter reads back as 8081.
            set { Wrapper.SetPropertyValue("PublicWebserverPort", value.ToString(CultureInfo.InvariantCulture));Wrapper.IsDirty = true; }
        }
        /// <summary>
        /// Property -- MulticastServerAddress:Text
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string MulticastServerAddress
        {
            get { return Wrapper.GetPropertyValue("MulticastServerAddress"); }
            // The string is stored exactly as given; nothing here checks that it holds an address.
            set { Wrapper.SetPropertyValue("MulticastServerAddress", value); Wrapper.IsDirty = true; }
        }
        /// <summary>
        /// Property -- UdpPort:Int
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int UdpPort
        {
            get { string str = Wrapper.GetPropertyValue("UdpPort"); int v = 0; return int.TryParse(str, out v) ? v : 0; }
            set { Wrapper.SetPropertyValue("UdpPort", value.ToString(CultureInfo.InvariantCulture));Wrapper.IsDirty = true; }
        }
        /// <summary>
        /// Property -- Position:Int
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int Position
        {
            // Read-only here; as with PortNumber, unparsable text yields 0.
            get { string str = Wrapper.GetPropertyValue("Position"); int v = 0; return int.TryParse(str, out v) ? v : 0; }
        }
        /// <summary>
        /// Property -- DatabasePath:Folder
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string DatabasePath
        {
            get { return Wrapper.GetPropertyValue("DatabasePath"); }
            // Although typed as a folder, the value is stored as plain text with no path check in
            // this setter.
            set { Wrapper.SetPropertyValue("DatabasePath", value); Wrapper.IsDirty = true; }
        }
        /// <summary>
        /// Property -- CreatedDate:Text
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public DateTime CreatedDate
        {
			// DateTime.TryParse uses the current culture; text that does not parse returns
			// DateTime.MinValue, which a caller can test to tell a missing date from a real one.
			get { DateTime dt; return DateTime.TryParse(Wrapper.GetPropertyValue("CreatedDate"), out dt) ? dt : DateTime.MinValue; }
        }
        /// <summary>
        /// Property -- LastModified:Text
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public DateTime LastModified
        {
			// Same parsing and DateTime.MinValue fallback as CreatedDate.
			get { DateTime dt; return DateTime.TryParse(Wrapper.GetPropertyValue("LastModified"), out dt) ? dt : DateTime.MinValue; }
        }

    }   // end of Class
}   // end of namespace
