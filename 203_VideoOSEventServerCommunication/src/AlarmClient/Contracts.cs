namespace VideoOS.EventServer.Communication.AlarmClient
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using VideoOS.Platform.Proxy.Alarm;
    
    /// <summary>
    /// Parameters for BeginGetEventLines2 operation.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Name = "GetEventLines2Params", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class GetEventLines2Params : object, IExtensibleDataObject
    {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private int PageField;
        
        private int PageSizeField;
        
        private SearchGroup SearchGroupField;
        
        private System.Guid SearchIdField;
        
        private SearchOrders SearchOrdersField;
        
        private bool TruePagingField;

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }

        /// <summary>
        /// The indicated page of data with PageSize objects will be received.
        /// </summary>
        [DataMember()]
        public int Page
        {
            get
            {
                return this.PageField;
            }
            set
            {
                this.PageField = value;
            }
        }

        /// <summary>
        /// Maximum number of alarm for one response.
        /// </summary>
        [DataMember()]
        public int PageSize
        {
            get
            {
                return this.PageSizeField;
            }
            set
            {
                this.PageSizeField = value;
            }
        }

        /// <summary>
        /// Search parameters
        /// </summary>
        [DataMember()]
        public SearchGroup SearchGroup
        {
            get
            {
                return this.SearchGroupField;
            }
            set
            {
                this.SearchGroupField = value;
            }
        }

        [DataMember()]
        public System.Guid SearchId
        {
            get
            {
                return this.SearchIdField;
            }
            set
            {
                this.SearchIdField = value;
            }
        }

        /// <summary>
        /// Order(s) in which the alarm should be sorted.
        /// </summary>
        [DataMember()]
        public SearchOrders SearchOrders
        {
            get
            {
                return this.SearchOrdersField;
            }
            set
            {
                this.SearchOrdersField = value;
            }
        }

        /// <summary>
        /// True if paging is done server side
        /// </summary>
        [DataMember()]
        public bool TruePaging
        {
            get
            {
                return this.TruePagingField;
            }
            set
            {
                this.TruePagingField = value;
            }
        }
    }

    /// <summary>
    /// Parameters for BeginGetEventCount operation.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Name = "GetEventCountParams", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public class GetEventCountParams : object, IExtensibleDataObject
    {

        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private SearchGroup SearchGroupField;

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }

        /// <summary>
        /// Search parameters
        /// </summary>
        [DataMember()]
        public SearchGroup SearchGroup
        {
            get
            {
                return this.SearchGroupField;
            }
            set
            {
                this.SearchGroupField = value;
            }
        }
    }

    /// <summary>
    /// Parameters for BeginGetEvents operation.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Name = "GetEventsParams", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public class GetEventsParams : object, IExtensibleDataObject
    {

        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private System.Guid[] EventIdsField;

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }

        /// <summary>
        /// List of event ids to be retrieved.
        /// </summary>
        [DataMember()]
        public System.Guid[] EventIds
        {
            get
            {
                return this.EventIdsField;
            }
            set
            {
                this.EventIdsField = value;
            }
        }
    }

    [DataContract(Name = "GetAccessControlEventsParams", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class GetAccessControlEventsParams : object, IExtensibleDataObject
    {
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private int PageField;

        private int PageSizeField;

        private SearchGroup SearchGroupField;

        private System.Guid SearchIdField;

        private SearchOrders SearchOrdersField;

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }

        [DataMember()]
        public int Page
        {
            get
            {
                return this.PageField;
            }
            set
            {
                this.PageField = value;
            }
        }

        [DataMember()]
        public int PageSize
        {
            get
            {
                return this.PageSizeField;
            }
            set
            {
                this.PageSizeField = value;
            }
        }

        [DataMember()]
        public SearchGroup SearchGroup
        {
            get
            {
                return this.SearchGroupField;
            }
            set
            {
                this.SearchGroupField = value;
            }
        }

        [DataMember()]
        public System.Guid SearchId
        {
            get
            {
                return this.SearchIdField;
            }
            set
            {
                this.SearchIdField = value;
            }
        }

        [DataMember()]
        public SearchOrders SearchOrders
        {
            get
            {
                return this.SearchOrdersField;
            }
            set
            {
                this.SearchOrdersField = value;
            }
        }
    }

    /// <summary>
    /// A group of search elements and nested groups joined by one operator.
    /// </summary>
    [DataContract(Name = "SearchGroup", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class SearchGroup : object, IExtensibleDataObject
    {
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private LogicalOperator GroupOperatorField;

        private SearchElement[] SearchElementsField;

        private SearchGroup[] SearchGroupsField;

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }

        [DataMember()]
        public LogicalOperator GroupOperator
        {
            get
            {
                return this.GroupOperatorField;
            }
            set
            {
                this.GroupOperatorField = value;
            }
        }

        [DataMember()]
        public SearchElement[] SearchElements
        {
            get
            {
                return this.SearchElementsField;
            }
            set
            {
                this.SearchElementsField = value;
            }
        }

        [DataMember()]
        public SearchGroup[] SearchGroups
        {
            get
            {
                return this.SearchGroupsField;
            }
            set
            {
                this.SearchGroupsField = value;
            }
        }
    }

    /// <summary>
    /// Sort orders for a search.
    /// </summary>
    [DataContract(Name = "SearchOrders", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public class SearchOrders : object, IExtensibleDataObject
    {
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private SearchOrder[] OrdersField;

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }

        [DataMember()]
        public SearchOrder[] Orders
        {
            get
            {
                return this.OrdersField;
            }
            set
            {
                this.OrdersField = value;
            }
        }
    }
}
