using System;
using System.Collections.Generic;
using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform.Proxy.ConfigApi;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Represents the GenericEvent
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class GenericEvent : IConfigurationItem
    {

        /// <summary>
        /// Creates a new instance of the object ConfigurationItems.GenericEvent
        /// </summary>
        public GenericEvent(ServerId serverId, ConfigurationItem genericEvent) : base(serverId, genericEvent)
        {
        }

        /// <summary>
        /// Creates a new instance of the object ConfigurationItems.GenericEvent
        /// </summary>
        public GenericEvent(ServerId serverId, string path) : base(serverId, path)
        {
        }

        /// <summary>
        /// Creates a new instance of the object ConfigurationItems.GenericEvent
        /// </summary>
        public GenericEvent(FQID fqid) : base(fqid)
        {
        }

        /// <summary>
        /// Get or set the value of the Enabled property.
        /// </summary>
        public bool Enabled
        {
            // The enable state comes from EnableProperty, not from a keyed property.
            get { return Wrapper.ConfigurationItem.EnableProperty.Enabled; }
            set 
            {
                Wrapper.ConfigurationItem.EnableProperty.Enabled = value;
				// The wrapper is flagged as changed only after the new state is set.
				Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// Property -- Id:GUID
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Id
        {
            get { return Wrapper.GetPropertyValue("Id"); }
        }
        /// <summary>
        /// The collection of possible DataSource values
        /// </summary>
        public Dictionary<string, string> DataSourceValues
        {
            // The wrapper looks up this dictionary again on each read. DataSource is meant to hold
            // one of its entries.
            get { return Wrapper.GetEnumValues("DataSource"); }
        }
        /// <summary>
        /// Property -- DataSource:ConfigurationItem
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string DataSource
        {
            // The server types this as a ConfigurationItem, but here the reference is passed as a
            // plain string. DataSourceValues lists the choices.
            get { return Wrapper.GetPropertyValue("DataSource"); }
            set { Wrapper.SetPropertyValue("DataSource", value); Wrapper.IsDirty = true; }
        }
        /// <summary>
        /// Property -- Expression:Text
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Expression
        {
            get { return Wrapper.GetPropertyValue("Expression"); }
            set { Wrapper.SetPropertyValue("Expression", value); Wrapper.IsDirty = true; }
        }
        /// <summary>
        /// The collection of possible ExpressionType values
        /// </summary>
        public Dictionary<string, string> ExpressionTypeValues
        {
            get { return Wrapper.GetEnumValues("ExpressionType"); }
        }
        /// <summary>
        /// Property -- ExpressionType:Enum
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ExpressionType
        {
            // The setter passes the string through without checking it, so the caller must take it
            // from ExpressionTypeValues.
            get { return Wrapper.GetPropertyValue("ExpressionType"); }
            set { Wrapper.SetPropertyValue("ExpressionType", value); Wrapper.IsDirty = true; }
        }
        /// <summary>
        /// Property -- Priority:Int
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int Priority
        {
            // A missing or non-numeric Priority reads as 0, the same as a stored 0.
            get { string str = Wrapper.GetPropertyValue("Priority"); int v = 0; return int.TryParse(str, out v) ? v : 0; }
            set { Wrapper.SetPropertyValue("Priority", value.ToString(CultureInfo.InvariantCulture));Wrapper.IsDirty = true; }
        }
        /// <summary>
        /// Property -- ShadowId:GUID
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ShadowId
        {
            // Like Id, ShadowId has no setter in this class.
            get { return Wrapper.GetPropertyValue("ShadowId"); }
        }
        /// <summary>
        /// Property -- LastModified:Text
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public DateTime LastModified
        {
			// The value is parsed with current-culture rules. If parsing fails, the getter returns
			// DateTime.MinValue.
			get { DateTime dt; return DateTime.TryParse(Wrapper.GetPropertyValue("LastModified"), out dt) ? dt : DateTime.MinValue; }
        }

    }   // end of Class
}   // end of namespace
