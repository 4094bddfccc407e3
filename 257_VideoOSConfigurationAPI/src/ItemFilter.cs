namespace VideoOS.ConfigurationAPI
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Selects the items of one type by their properties and enabled state (QueryItems,
    /// GetChildItemsHierarchy).
    /// </summary>
    [DataContract]
    public class ItemFilter
    {
        public ItemFilter()
        {
        }

        public ItemFilter(string itemType, PropertyFilter[] propertyFilters, EnableFilter enableFilter)
        {
            ItemType = itemType;
            PropertyFilters = propertyFilters;
            EnableFilter = enableFilter;
        }

        [DataMember]
        public EnableFilter EnableFilter { get; set; }

        [DataMember]
        public string ItemType { get; set; }

        [DataMember]
        public PropertyFilter[] PropertyFilters { get; set; }
    }

    /// <summary>
    /// One condition of an ItemFilter: the property Key compared with Value by Operator.
    /// </summary>
    [DataContract]
    public class PropertyFilter
    {
        public PropertyFilter()
        {
        }

        public PropertyFilter(string key, Operator opr, string value)
        {
            Key = key;
            Operator = opr;
            Value = value;
        }

        [DataMember]
        public string Key { get; set; }

        [DataMember]
        public Operator Operator { get; set; }

        [DataMember]
        public string Value { get; set; }
    }

    [DataContract]
    public enum EnableFilter
    {
        [EnumMember]
        All = 0,
        [EnumMember]
        Enabled = 1,
        [EnumMember]
        Disabled = 2,

        /// <summary>
        /// No filter on the enabled state: the server's name for All, not sent on the wire.
        /// </summary>
        None = All,
    }
}
