namespace VideoOS.EventServer.Communication.AlarmClient
{
    using System.Runtime.Serialization;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="SearchElement", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(GetEventLines2Params))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(string[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SearchGroup))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(LogicalOperator))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(System.Guid[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.FQID[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.FolderType))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SearchElement[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SearchOperator))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SearchGroup[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Direction))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SearchOrders))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SearchOrder[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SearchOrder))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(GetEventLines2Resp))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.Proxy.Alarm.EventLine[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.Proxy.Alarm.EventLine))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.Proxy.Alarm.AlarmServiceFault))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.Proxy.Alarm.AlarmFaultType))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(System.Tuple<System.Guid, System.Guid>[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(System.Tuple<System.Guid, System.Guid>))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(System.Collections.Generic.KeyValuePair<string, string>[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(System.Collections.Generic.KeyValuePair<string, string>))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.FQID))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.ServerId))]
    public partial class SearchElement : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private SearchOperator SearchOperatorField;
        
        private string SearchTargetField;
        
        private object SearchValueField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        #region Public Properties
        [System.Runtime.Serialization.DataMemberAttribute()]
        public SearchOperator SearchOperator {
            get {
                return this.SearchOperatorField;
            }
            set {
                this.SearchOperatorField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SearchTarget {
            get {
                return this.SearchTargetField;
            }
            set {
                this.SearchTargetField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public object SearchValue {
            get {
                return this.SearchValueField;
            }
            set {
                this.SearchValueField = value;
            }
        }
        #endregion
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="SearchOrder", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public partial class SearchOrder : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private Direction DirectionField;
        
        private string TargetField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        #region Public Properties
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Direction Direction {
            get {
                return this.DirectionField;
            }
            set {
                this.DirectionField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Target {
            get {
                return this.TargetField;
            }
            set {
                this.TargetField = value;
            }
        }
        #endregion
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="SessionAlarmLineArgs", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public partial class SessionAlarmLineArgs : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private System.Guid SessionIdField;
        
        private int MaxCountField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        #region Public Properties
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid SessionId {
            get {
                return this.SessionIdField;
            }
            set {
                this.SessionIdField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int MaxCount {
            get {
                return this.MaxCountField;
            }
            set {
                this.MaxCountField = value;
            }
        }
        #endregion
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="GetAccessControlEventsResp", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public partial class GetAccessControlEventsResp : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private VideoOS.Platform.Data.AccessControlEvent[] ResultField;
        
        private System.Guid SearchIdField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        #region Public Properties
        [System.Runtime.Serialization.DataMemberAttribute()]
        public VideoOS.Platform.Data.AccessControlEvent[] Result {
            get {
                return this.ResultField;
            }
            set {
                this.ResultField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid SearchId {
            get {
                return this.SearchIdField;
            }
            set {
                this.SearchIdField = value;
            }
        }
        #endregion
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="GetEventLines2Resp", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public partial class GetEventLines2Resp : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private VideoOS.Platform.Proxy.Alarm.EventLine[] ResultField;
        
        private System.Guid SearchIdField;
        
        private bool TruePagingField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        #region Public Properties
        [System.Runtime.Serialization.DataMemberAttribute()]
        public VideoOS.Platform.Proxy.Alarm.EventLine[] Result {
            get {
                return this.ResultField;
            }
            set {
                this.ResultField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid SearchId {
            get {
                return this.SearchIdField;
            }
            set {
                this.SearchIdField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool TruePaging {
            get {
                return this.TruePagingField;
            }
            set {
                this.TruePagingField = value;
            }
        }
        #endregion
    }
}
