namespace VideoOS.EventServer.Communication.AccessControl.Client {
    using System.Xml.Serialization;
    using System.Runtime.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [DataContractAttribute(Name="SearchElement", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(string[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(System.Guid[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(byte[][]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(System.Version))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.AccessControlDowntimeData[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.AccessControlDowntimeData))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SearchGroup))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(LogicalOperator))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SearchElement[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SearchOperator))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SearchGroup[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SearchOrders))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SearchOrder[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SearchOrder))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Direction))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(AccessControlServiceFault))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(GetAccessControlEventsParams))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(GetAccessControlEventsResp))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(AccessControlEventLine[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(AccessControlEventLine))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(GetAccessControlEventsWithDowntimesParams))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.ExecuteCommandParams))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(GetAccessControlEventPageParams))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(GetAccessControlEventPageResp))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(GetAccessControlEventPageWithDowntimesParams))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(GetAccessControlEventPageWithDowntimesResp))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(GetAccessControlEventCountParams))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(GetAccessControlEventCountResp))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.GetAccessControlPluginsParams))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.GetAccessControlPluginsResp))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.AccessControlPlugin[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.AccessControlPlugin))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.AccessControlPropertyDefinition[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.AccessControlPropertyDefinition))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.Data.Property[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.Data.Property))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.GetAccessControlPluginIconsParams))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.GetAccessControlPluginIconsResp))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.AccessControlIcon[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.AccessControlIcon))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.GetAccessControlPluginCategoriesParams))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.GetAccessControlPluginCategoriesResp))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.AccessControlPluginCategory[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.AccessControlPluginCategory))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.GetAccessControlSystemsParams))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.GetAccessControlSystemsResp))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.AccessControlSystem[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.AccessControlSystem))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.AccessControlExternalCommand[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.AccessControlExternalCommand))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.ValidateAccessControlSystemPropertiesParams))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.ValidateAccessControlSystemPropertiesResp))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.AccessControlPropertyValidationResult))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.CreateAccessControlSystemParams))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.CreateAccessControlSystemResp))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.DeleteAccessControlSystemParams))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.DeleteAccessControlSystemResp))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.GetAccessControlSystemConfigurationParams))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.GetAccessControlSystemConfigurationResp))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.SetAccessControlSystemConfigurationParams))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.SetAccessControlSystemConfigurationResp))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.StartFetchAccessControlSystemConfigurationParams))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.StartFetchAccessControlSystemConfigurationResp))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.CancelFetchAccessControlSystemConfigurationParams))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.CancelFetchAccessControlSystemConfigurationResp))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.GetCredentialHoldersParams))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.GetCredentialHoldersResp))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.AccessControlCredentialHolder[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.Data.AccessControlEvent))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(GetAccessControlEventsWithDowntimesResp))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.SetCredentialHolderImageResp))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.SearchCredentialHoldersParams))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.SearchCredentialHoldersResp))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.AccessControlCredentialHolderSearchResult[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.AccessControlCredentialHolderSearchResult))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.GetStatesParams))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.GetStatesResp))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.AccessControlState[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.AccessControlState))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.ExecuteCommandResp))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.AccessControlCommandResult))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.GetGlobalSettingsParams))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.GetGlobalSettingsResp))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.AccessControlGlobalSettings))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.SetGlobalSettingsParams))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.SetGlobalSettingsResp))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.GetUserDefinedCategoriesParams))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.GetUserDefinedCategoriesResp))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.AccessControlUserDefinedCategory[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.AccessControlUserDefinedCategory))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.SetUserDefinedCategoriesParams))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.SetUserDefinedCategoriesResp))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.ValidateUserCredentialsParams))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.AccessControlUserCredential[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.AccessControlUserCredential))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.ValidateUserCredentialsResp))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.AccessControlUserCredentialValidationResult[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.AccessControlUserCredentialValidationResult))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.SetCredentialHolderImageParams))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.Data.BaseEvent))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.Data.EventHeader))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.Data.EventSource))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.AccessControlCredentialHolder))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.ServerId))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.FolderType))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.Data.EventData))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.Data.EventSequence))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.Data.AnalyticsEvent))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.Data.RuleList))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.Data.Rule))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.Data.PolygonList))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.Data.TPolygon))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.Data.TPoint))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.Data.TColor))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.Data.PointList))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.Data.AnalyticsObjectList))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.Data.AnalyticsObject))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.Data.BoundingBox))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.Data.ObjectMotion))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.Data.ReferenceList))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.Data.Reference))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.Data.SnapshotList))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.Data.Snapshot))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.Data.Vendor))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.FQID))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.FQID[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.GetDowntimesParams))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Platform.AccessControl.Internal.Data.GetDowntimesResp))]
    public class SearchElement : object, System.Runtime.Serialization.IExtensibleDataObject {
        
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
        
        [DataMemberAttribute()]
        public SearchOperator SearchOperator {
            get {
                return this.SearchOperatorField;
            }
            set {
                this.SearchOperatorField = value;
            }
        }
        
        [DataMemberAttribute()]
        public string SearchTarget {
            get {
                return this.SearchTargetField;
            }
            set {
                this.SearchTargetField = value;
            }
        }
        
        [DataMemberAttribute()]
        public object SearchValue {
            get {
                return this.SearchValueField;
            }
            set {
                this.SearchValueField = value;
            }
        }
    }
}
