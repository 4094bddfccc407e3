using System.Runtime.Serialization;

namespace VideoOS.EventServer.Communication.AccessControl.Client
{
    /// <summary>
    /// Sort direction of a search order (the alarm proxy's search contract, as the access-control
    /// service takes it).
    /// </summary>
    [DataContract(Name = "Direction", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public enum Direction
    {
        [EnumMember]
        Ascending,

        [EnumMember]
        Descending,
    }

    /// <summary>
    /// One sort key of a search: the name of the event line property and its direction.
    /// </summary>
    [DataContract(Name = "SearchOrder", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public class SearchOrder : IExtensibleDataObject
    {
        public const Direction SearchOrderAscending = Direction.Ascending;

        [DataMember]
        public Direction Direction { get; set; }

        [DataMember]
        public string Target { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// Sort orders for a search, the first key first.
    /// </summary>
    [DataContract(Name = "SearchOrders", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public class SearchOrders : IExtensibleDataObject
    {
        [DataMember]
        public SearchOrder[] Orders { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
