/*
 * Wraps the network options of a configuration item. A list of network ranges is exposed as an
 * observable collection that writes itself back whenever it changes. An IPv6 flag and LAN and WAN
 * address strings are stored as named property values.
 */
namespace VideoOS.Platform.ConfigurationItems
{
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Diagnostics.CodeAnalysis;

    using VideoOS.ConfigurationApi.ClientService;

    [ExcludeFromCodeCoverage]
    public class ToolOptionNetwork : IConfigurationItem
    {
        public ToolOptionNetwork(ServerId serverId, ConfigurationItem toolOptionNetwork) : base(serverId, toolOptionNetwork)
        {
        }


        public ToolOptionNetwork(ServerId serverId, string path) : base(serverId, path)
        {
        }


        public ToolOptionNetwork(FQID fqid) : base(fqid)
        {
        }
        #region Properties
        /// <summary>
        /// Null until NetworkRangeList is first read; it then holds the collection fetched from the
        /// Wrapper with the change handler attached.
        /// </summary>
        private ObservableCollection<string> _NetworkRangeList;
        /// <summary>
        /// Gets the "NetworkRangeList" property
        /// </summary>
        public ObservableCollection<string> NetworkRangeList
        {
            get
            {
                // Loads the list once and attaches the handler only at that point, so the handler
                // is never subscribed twice and later reads return the same instance.
                if (_NetworkRangeList == null)
                {
                    _NetworkRangeList = Wrapper.GetPropertyArrayString("NetworkRangeList");
                    _NetworkRangeList.CollectionChanged += NetworkRangeList_CollectionChanged;
                }
                return _NetworkRangeList;
            }
        }

        private void NetworkRangeList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Pushes the entire current list back to the Wrapper on any change to the collection,
            // whatever the kind of change.
            Wrapper.SetPropertyArrayString("NetworkRangeList", _NetworkRangeList);
        }

        /// <summary>
        /// Gets and sets the "ServerRecorderIPv6Comm" parameter
        /// </summary>		
        public bool ServerRecorderIPv6Comm
        {
            // A missing or unparsable stored value yields false instead of throwing.
            get { if (bool.TryParse(Wrapper.GetPropertyValue("ServerRecorderIPv6Comm"), out var result)) return result; return false; }
            set { Wrapper.SetPropertyValue("ServerRecorderIPv6Comm", value.ToString()); Wrapper.IsDirty = true; }
        }
        /// <summary>
        /// Gets and sets the "ServerLanAddress" parameter
        /// </summary>		
        public string ServerLanAddress
        {
            get { return Wrapper.GetPropertyValue("ServerLanAddress"); }
            set { Wrapper.SetPropertyValue("ServerLanAddress", value); Wrapper.IsDirty = true; }
        }
        /// <summary>
        /// Gets and sets the "ServerWanAddress" parameter
        /// </summary>		
        public string ServerWanAddress
        {
            get { return Wrapper.GetPropertyValue("ServerWanAddress"); }
            set { Wrapper.SetPropertyValue("ServerWanAddress", value); Wrapper.IsDirty = true; }
        }
        #endregion
    }
}
