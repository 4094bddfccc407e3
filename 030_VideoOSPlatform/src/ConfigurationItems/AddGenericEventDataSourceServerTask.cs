using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using VideoOS.Platform.Proxy.ConfigApi;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Server task that adds a generic event data source
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class AddGenericEventDataSourceServerTask : ServerTask
    {
        /// <summary>
        /// Instances come only from inside this assembly, with the wrapper that carries the data
        /// source fields.
        /// </summary>
        internal AddGenericEventDataSourceServerTask(ConfigurationApiItemWrapper paramWrapper)
            : base(paramWrapper)
        {
        }

        /// <summary>
        /// Start the Add GenericEventDataSource Server Task
        /// </summary>
        public ServerTask Execute()
        {
            // Sends every DataSource field set through this object; no extra arguments are passed.
            return new ServerTask(Wrapper.ExecuteMethod("AddGenericEventDataSource", null));
        }

        /// <summary>
        /// The value of the Name property
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Name
        {
            get
            {
                return Wrapper.GetPropertyValue("Name");
            }
            set
            {
                Wrapper.SetPropertyValue("Name", value);
                Wrapper.IsDirty = true;
            }
        }
        
        /// <summary>
        /// The value of the DataSourcePort property
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int DataSourcePort
        {
            get
            {
                var res = Wrapper.GetPropertyValue("DataSourcePort");
                int result = 0;
                // A missing or unparsable port reads as 0; no range check is made on the client
                // side.
                if (int.TryParse(res, out result))
                    return result;
                return 0;
            }
            set
            {
                // Written with invariant culture, so 1234 is stored as "1234" with no group
                // separator.
                Wrapper.SetPropertyValue("DataSourcePort", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }
        
        /// <summary>
        /// The value of the DataSourceSeparator property
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string DataSourceSeparator
        {
            get
            {
                return Wrapper.GetPropertyValue("DataSourceSeparator");
            }
            set
            {
                // Stored as given; the setter accepts any string, including an empty one.
                Wrapper.SetPropertyValue("DataSourceSeparator", value);
                Wrapper.IsDirty = true;
            }
        }
        
        /// <summary>
        /// The value of the DataSourceEncoding property
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int DataSourceEncoding
        {
            get
            {
                var res = Wrapper.GetPropertyValue("DataSourceEncoding");
                int result = 0;
                // Handled as a plain int and stored as its invariant text; a missing value reads
                // as 0.
                if (int.TryParse(res, out result))
                    return result;
                return 0;
            }
            set
            {
                Wrapper.SetPropertyValue("DataSourceEncoding", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }
        
        /// <summary>
        /// The value of the DataSourceLog property
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool DataSourceLog
        {
            get
            {
                var res = Wrapper.GetPropertyValue("DataSourceLog");
                var convertOk = false;
                // A missing or unparsable value reads as false.
                if (bool.TryParse(res, out convertOk))
                    return convertOk;
                return false;
            }
            set
            {
                // Stored as "True" or "False", which the getter parses back.
                Wrapper.SetPropertyValue("DataSourceLog", value.ToString());
                Wrapper.IsDirty = true;
            }
        }
        
        /// <summary>
        /// The Dictionary of key value pairs possible for the DataSourceEcho property
        /// The keys of this dictionary can be used with the DataSourceEcho property
        /// </summary>
        public Dictionary<string, string> DataSourceEchoValues 
        {
            get
            {
                // The keys are what DataSourceEcho accepts, as supplied by the server.
                return Wrapper.GetEnumValues("DataSourceEcho");
            }
        }
        
        /// <summary>
        /// The value of the DataSourceEcho property
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string DataSourceEcho
        {
            get
            {
                return Wrapper.GetPropertyValue("DataSourceEcho");
            }
            set
            {
                Wrapper.SetPropertyValue("DataSourceEcho", value);
                Wrapper.IsDirty = true;
            }
        }
        
        /// <summary>
        /// The value of the DataSourceAllowed property
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string DataSourceAllowed
        {
            get
            {
                return Wrapper.GetPropertyValue("DataSourceAllowed");
            }
            set
            {
                // Stored as one string; this class does not parse or validate the entries.
                Wrapper.SetPropertyValue("DataSourceAllowed", value);
                Wrapper.IsDirty = true;
            }
        }
        
        /// <summary>
        /// The value of the DataSourceAllowed6 property
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string DataSourceAllowed6
        {
            get
            {
                return Wrapper.GetPropertyValue("DataSourceAllowed6");
            }
            set
            {
                // Stored separately from DataSourceAllowed and also left unparsed here.
                Wrapper.SetPropertyValue("DataSourceAllowed6", value);
                Wrapper.IsDirty = true;
            }
        }
        
        /// <summary>
        /// The Dictionary of key value pairs possible for the DataSourceProtocol property
        /// The keys of this dictionary can be used with the DataSourceProtocol property
        /// </summary>
        public Dictionary<string, string> DataSourceProtocolValues 
        {
            get
            {
                return Wrapper.GetEnumValues("DataSourceProtocol");
            }
        }
        
        /// <summary>
        /// The value of the DataSourceProtocol property
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string DataSourceProtocol
        {
            get
            {
                return Wrapper.GetPropertyValue("DataSourceProtocol");
            }
            set
            {
                // Only keys from DataSourceProtocolValues are meaningful; other strings are still
                // stored.
                Wrapper.SetPropertyValue("DataSourceProtocol", value);
                Wrapper.IsDirty = true;
            }
        }
        
        /// <summary>
        /// The Dictionary of key value pairs possible for the DataSourceAddressFamily property
        /// The keys of this dictionary can be used with the DataSourceAddressFamily property
        /// </summary>
        public Dictionary<string, string> DataSourceAddressFamilyValues 
        {
            get
            {
                return Wrapper.GetEnumValues("DataSourceAddressFamily");
            }
        }
        
        /// <summary>
        /// The value of the DataSourceAddressFamily property
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string DataSourceAddressFamily
        {
            get
            {
                return Wrapper.GetPropertyValue("DataSourceAddressFamily");
            }
            set
            {
                // Only keys from DataSourceAddressFamilyValues are meaningful; the value is not
                // checked against DataSourceAllowed or DataSourceAllowed6.
                Wrapper.SetPropertyValue("DataSourceAddressFamily", value);
                Wrapper.IsDirty = true;
            }
        }
    }
}
