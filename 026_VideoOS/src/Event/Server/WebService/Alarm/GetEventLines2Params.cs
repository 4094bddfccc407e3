using System;
using System.Runtime.Serialization;

namespace VideoOS.Event.Server.WebService.Alarm
{
    /// <summary>
    /// GetEventLines2Params
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
    [DataContract(Name = "GetEventLines2Params", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public class GetEventLines2Params : IExtensibleDataObject
    {
        /// <summary>
        /// SearchId
        /// </summary>
        [DataMember]
        public Guid SearchId { get; set; }

        /// <summary>
        /// Search group definition
        /// </summary>
        [DataMember]
        public SearchGroup SearchGroup { get; set; }

        /// <summary>
        /// Search order definition
        /// </summary>
        [DataMember]
        public SearchOrders SearchOrders { get; set; }

        /// <summary>
        /// Page number
        /// </summary>
        [DataMember]
        public int Page { get; set; }

        /// <summary>
        /// Page size
        /// </summary>
        [DataMember]
        public int PageSize { get; set; }

        /// <summary>
        /// Truepaging
        /// </summary>
        [DataMember]
        public bool TruePaging { get; set; }


        #region IExtensibleDataObject Members

        /// <summary>
        /// Extra data
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
    }

    /// <summary>
    /// SearchElement
    /// </summary>
    [DataContract(Name = "SearchElement", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public class SearchElement : IExtensibleDataObject
    {
        /// <summary>
        /// Search target
        /// </summary>
        [DataMember]
        public string SearchTarget { get; set; }

        /// <summary>
        /// Search operator
        /// </summary>
        [DataMember]
        public SearchOperator SearchOperator { get; set; }

        /// <summary>
        /// Search value
        /// </summary>
        [DataMember]
        public object SearchValue { get; set; }


        #region IExtensibleDataObject Members

        /// <summary>
        /// Extra data
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
    }
    /// <summary>
    /// SearchGroup
    /// </summary>
    [DataContract(Name = "SearchGroup", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public class SearchGroup : IExtensibleDataObject
    {
        /// <summary>
        /// Search elemetns
        /// </summary>
        [DataMember]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        public SearchElement[] SearchElements { get; set; }

        /// <summary>
        /// Search groups
        /// </summary>
        [DataMember]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        public SearchGroup[] SearchGroups { get; set; }

        /// <summary>
        /// Group opertaor
        /// </summary>
        [DataMember]
        public LogicalOperator GroupOperator { get; set; }


        #region IExtensibleDataObject Members

        /// <summary>
        /// Extra data
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
    }

    /// <summary>
    /// SearchOrders
    /// </summary>
    [DataContract(Name = "SearchOrders", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public class SearchOrders : IExtensibleDataObject
    {
        /// <summary>
        /// Search orders
        /// </summary>
        [DataMember]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        public SearchOrder[] Orders { get; set; }



        #region IExtensibleDataObject Members

        /// <summary>
        /// Extra data
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
    }

    /// <summary>
    /// SearchOrder
    /// </summary>
    [DataContract(Name = "SearchOrder", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public class SearchOrder : IExtensibleDataObject
    {
        /// <summary>
        /// Target
        /// </summary>
        [DataMember]
        public string Target { get; set; }

        /// <summary>
        /// Direction
        /// </summary>
        [DataMember]
        public Direction Direction { get; set; }


        #region IExtensibleDataObject Members

        /// <summary>
        /// Extra data
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
    }
}
