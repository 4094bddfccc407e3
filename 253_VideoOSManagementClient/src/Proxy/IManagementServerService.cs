namespace VideoOS.Management.Client.Proxy {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01", ConfigurationName="VideoOS.Management.Client.Proxy.IManagementServerService")]
    public interface IManagementServerService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/Que" +
            "ryObject", ReplyAction="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerServic" +
            "e/QueryObjectResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerS" +
            "ervice/QueryObjectVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.GenericObjectInfo QueryObject(string objectName, VideoOS.Management.Client.Proxy.GenericObjectKey objectKey, string[] propertiesToLoad);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/Que" +
            "ryObjectCollection", ReplyAction="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerServic" +
            "e/QueryObjectCollectionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerS" +
            "ervice/QueryObjectCollectionVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.GenericObjectInfo[] QueryObjectCollection(string objectName, VideoOS.Management.Client.Proxy.GenericObjectKey objectKey, string[] propertiesToLoad);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/Cre" +
            "ateObject", ReplyAction="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerServic" +
            "e/CreateObjectResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerS" +
            "ervice/CreateObjectVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.GenericObjectInfo CreateObject(string objectName, VideoOS.Management.Client.Proxy.ObjectPropertyInfo[] properties);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/Upd" +
            "ateObject", ReplyAction="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerServic" +
            "e/UpdateObjectResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerS" +
            "ervice/UpdateObjectVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.GenericObjectInfo UpdateObject(string objectName, VideoOS.Management.Client.Proxy.GenericObjectInfo genericObject);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/Del" +
            "eteObject", ReplyAction="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerServic" +
            "e/DeleteObjectResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerS" +
            "ervice/DeleteObjectVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void DeleteObject(string objectName, VideoOS.Management.Client.Proxy.GenericObjectKey key);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/Que" +
            "ryServerGroups", ReplyAction="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerServic" +
            "e/QueryServerGroupsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerS" +
            "ervice/QueryServerGroupsVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.ServerGroupInfo[] QueryServerGroups(string groupStructureType, string parentGroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/Que" +
            "ryServerGroupById", ReplyAction="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerServic" +
            "e/QueryServerGroupByIdResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerS" +
            "ervice/QueryServerGroupByIdVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.ServerGroupInfo QueryServerGroupById(string parentGroupId, string serverGroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/Que" +
            "ryServerGroupByName", ReplyAction="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerServic" +
            "e/QueryServerGroupByNameResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerS" +
            "ervice/QueryServerGroupByNameVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.ServerGroupInfo QueryServerGroupByName(string parentGroupId, string name);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/Cre" +
            "ateServerGroup", ReplyAction="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerServic" +
            "e/CreateServerGroupResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerS" +
            "ervice/CreateServerGroupVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.ServerGroupInfo CreateServerGroup(string name, string description, string groupStructureType, string parentGroupId, VideoOS.Management.Client.Proxy.ServerGroupOptions serverGroupOptions);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/Upd" +
            "ateServerGroup", ReplyAction="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerServic" +
            "e/UpdateServerGroupResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerS" +
            "ervice/UpdateServerGroupVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.ServerGroupInfo UpdateServerGroup(string serverGroupId, string name, string description, VideoOS.Management.Client.Proxy.ServerGroupOptions serverGroupOptions);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/Del" +
            "eteServerGroup", ReplyAction="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerServic" +
            "e/DeleteServerGroupResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerS" +
            "ervice/DeleteServerGroupVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void DeleteServerGroup(string serverGroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/Mov" +
            "eServerGroup", ReplyAction="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerServic" +
            "e/MoveServerGroupResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerS" +
            "ervice/MoveServerGroupVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void MoveServerGroup(string serverGroupId, string newParentGroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/Get" +
            "CustomProperties", ReplyAction="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerServic" +
            "e/GetCustomPropertiesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerS" +
            "ervice/GetCustomPropertiesVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.CustomPropertyInfo[] GetCustomProperties(string objectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/Get" +
            "CustomProperty", ReplyAction="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerServic" +
            "e/GetCustomPropertyResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerS" +
            "ervice/GetCustomPropertyVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.CustomPropertyInfo GetCustomProperty(string objectId, string name);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/Upd" +
            "ateCustomProperties", ReplyAction="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerServic" +
            "e/UpdateCustomPropertiesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerS" +
            "ervice/UpdateCustomPropertiesVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void UpdateCustomProperties(string objectId, VideoOS.Management.Client.Proxy.CustomPropertyInfo[] customPropertyArray);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/Del" +
            "eteCustomProperty", ReplyAction="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerServic" +
            "e/DeleteCustomPropertyResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerS" +
            "ervice/DeleteCustomPropertyVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void DeleteCustomProperty(string objectId, string name);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/Que" +
            "ryUserDefinedEvents", ReplyAction="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerServic" +
            "e/QueryUserDefinedEventsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerS" +
            "ervice/QueryUserDefinedEventsVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.UserDefinedEventInfo[] QueryUserDefinedEvents(string parentId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/Que" +
            "ryUserDefinedEvent", ReplyAction="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerServic" +
            "e/QueryUserDefinedEventResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerS" +
            "ervice/QueryUserDefinedEventVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.UserDefinedEventInfo QueryUserDefinedEvent(string parentId, string name);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/Cre" +
            "ateUserDefinedEvent", ReplyAction="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerServic" +
            "e/CreateUserDefinedEventResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerS" +
            "ervice/CreateUserDefinedEventVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.UserDefinedEventInfo CreateUserDefinedEvent(string parentId, string name, string subtype);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/Upd" +
            "ateUserDefinedEvent", ReplyAction="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerServic" +
            "e/UpdateUserDefinedEventResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerS" +
            "ervice/UpdateUserDefinedEventVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.UserDefinedEventInfo UpdateUserDefinedEvent(string userDefinedEventId, string name);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/Del" +
            "eteUserDefinedEvent", ReplyAction="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerServic" +
            "e/DeleteUserDefinedEventResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerS" +
            "ervice/DeleteUserDefinedEventVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void DeleteUserDefinedEvent(string userDefinedEventId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/Tri" +
            "ggerUserDefinedEvent", ReplyAction="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerServic" +
            "e/TriggerUserDefinedEventResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerS" +
            "ervice/TriggerUserDefinedEventVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void TriggerUserDefinedEvent(string userDefinedEventId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/Que" +
            "ryAllSlaveSites", ReplyAction="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerServic" +
            "e/QueryAllSlaveSitesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerS" +
            "ervice/QueryAllSlaveSitesVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.SiteInfo[] QueryAllSlaveSites();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/Que" +
            "rySlaveSites", ReplyAction="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerServic" +
            "e/QuerySlaveSitesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerS" +
            "ervice/QuerySlaveSitesVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.SiteInfo[] QuerySlaveSites(string siteId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/Que" +
            "rySlaveSite", ReplyAction="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerServic" +
            "e/QuerySlaveSiteResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerS" +
            "ervice/QuerySlaveSiteVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.SiteInfo QuerySlaveSite(string siteId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/Que" +
            "ryHomeSite", ReplyAction="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerServic" +
            "e/QueryHomeSiteResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerS" +
            "ervice/QueryHomeSiteVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.SiteInfo QueryHomeSite();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/Que" +
            "ryMasterSite", ReplyAction="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerServic" +
            "e/QueryMasterSiteResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerS" +
            "ervice/QueryMasterSiteVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.SiteInfo QueryMasterSite();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/Cre" +
            "ateSlaveSite", ReplyAction="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerServic" +
            "e/CreateSlaveSiteResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerS" +
            "ervice/CreateSlaveSiteVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.SiteInfo CreateSlaveSite(string slaveSiteId, VideoOS.Management.Common.ServerAddress[] slaveSiteAddresses);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/Cre" +
            "ateMasterSite", ReplyAction="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerServic" +
            "e/CreateMasterSiteResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerS" +
            "ervice/CreateMasterSiteVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.SiteInfo CreateMasterSite(string masterSiteId, VideoOS.Management.Common.ServerAddress[] masterSiteAddresses);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/Upd" +
            "ateSite", ReplyAction="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerServic" +
            "e/UpdateSiteResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerS" +
            "ervice/UpdateSiteVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.SiteInfo UpdateSite(string name, string description, VideoOS.Management.Common.ServerAddress[] addresses);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/Del" +
            "eteSite", ReplyAction="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerServic" +
            "e/DeleteSiteResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerS" +
            "ervice/DeleteSiteVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void DeleteSite(string siteId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/Aut" +
            "horizeMaster", ReplyAction="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerServic" +
            "e/AuthorizeMasterResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerS" +
            "ervice/AuthorizeMasterVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.SiteInfo AuthorizeMaster();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/Syn" +
            "cronizeSite", ReplyAction="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerServic" +
            "e/SyncronizeSiteResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerS" +
            "ervice/SyncronizeSiteVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void SyncronizeSite(string siteId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/Mar" +
            "kInconsistent", ReplyAction="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerServic" +
            "e/MarkInconsistentResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerS" +
            "ervice/MarkInconsistentVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void MarkInconsistent(string siteId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/Tri" +
            "ggerFullSiteSynchronization", ReplyAction="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerServic" +
            "e/TriggerFullSiteSynchronizationResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerS" +
            "ervice/TriggerFullSiteSynchronizationVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void TriggerFullSiteSynchronization();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/Que" +
            "ryTasks", ReplyAction="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerServic" +
            "e/QueryTasksResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerS" +
            "ervice/QueryTasksVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.TaskInfo[] QueryTasks();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/Que" +
            "ryTasksByRecordingServer", ReplyAction="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerServic" +
            "e/QueryTasksByRecordingServerResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerS" +
            "ervice/QueryTasksByRecordingServerVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.TaskInfo[] QueryTasksByRecordingServer(string recordingServerId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/Que" +
            "ryTask", ReplyAction="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerServic" +
            "e/QueryTaskResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerS" +
            "ervice/QueryTaskVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.TaskInfo QueryTask(string taskId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/Mov" +
            "eRecordingStorage", ReplyAction="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerServic" +
            "e/MoveRecordingStorageResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerS" +
            "ervice/MoveRecordingStorageVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.TaskInfo MoveRecordingStorage(string recordingStorageId, string newPath);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/Del" +
            "eteRecordingStorage", ReplyAction="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerServic" +
            "e/DeleteRecordingStorageResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerS" +
            "ervice/DeleteRecordingStorageVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.TaskInfo DeleteRecordingStorage(string recordingStorageId, bool deleteIfOffline);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/Mov" +
            "eArchiveStorage", ReplyAction="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerServic" +
            "e/MoveArchiveStorageResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerS" +
            "ervice/MoveArchiveStorageVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.TaskInfo MoveArchiveStorage(string archiveStorageId, string newPath);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/Del" +
            "eteArchiveStorage", ReplyAction="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerServic" +
            "e/DeleteArchiveStorageResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerS" +
            "ervice/DeleteArchiveStorageVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.TaskInfo DeleteArchiveStorage(string archiveStorageId, bool deleteIfOffline);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/Tru" +
            "ncateDeviceStorage", ReplyAction="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerServic" +
            "e/TruncateDeviceStorageResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerS" +
            "ervice/TruncateDeviceStorageVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.TaskInfo TruncateDeviceStorage(string deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/Cha" +
            "ngeDeviceRecordingStorage", ReplyAction="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerServic" +
            "e/ChangeDeviceRecordingStorageResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerS" +
            "ervice/ChangeDeviceRecordingStorageVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.TaskInfo ChangeDeviceRecordingStorage(string deviceId, string newStorageId, bool moveData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/Ena" +
            "bleRecordingStorageEncryption", ReplyAction="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerServic" +
            "e/EnableRecordingStorageEncryptionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerS" +
            "ervice/EnableRecordingStorageEncryptionVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.TaskInfo[] EnableRecordingStorageEncryption(string recordingStorageId, VideoOS.Management.Client.Proxy.EncryptionMethod encryptionMethod, string password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/Dis" +
            "ableRecordingStorageEncryption", ReplyAction="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerServic" +
            "e/DisableRecordingStorageEncryptionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerS" +
            "ervice/DisableRecordingStorageEncryptionVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.TaskInfo[] DisableRecordingStorageEncryption(string recordingStorageId, string password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/Cha" +
            "ngeRecordingStorageEncryptionMethod", ReplyAction="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerServic" +
            "e/ChangeRecordingStorageEncryptionMethodResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerS" +
            "ervice/ChangeRecordingStorageEncryptionMethodVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.TaskInfo ChangeRecordingStorageEncryptionMethod(string recordingStorageId, VideoOS.Management.Client.Proxy.EncryptionMethod encryptionMethod, string password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/Cha" +
            "ngeRecordingStorageEncryptionPassword", ReplyAction="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerServic" +
            "e/ChangeRecordingStorageEncryptionPasswordResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerS" +
            "ervice/ChangeRecordingStorageEncryptionPasswordVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.TaskInfo ChangeRecordingStorageEncryptionPassword(string recordingStorageId, string oldPassword, string newPassword);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/Req" +
            "uestEdgeStorageRetrieval", ReplyAction="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerServic" +
            "e/RequestEdgeStorageRetrievalResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerS" +
            "ervice/RequestEdgeStorageRetrievalVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.TaskInfo RequestEdgeStorageRetrieval(string deviceId, System.DateTime startTime, System.DateTime endTime, string metadata);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/Sto" +
            "pEdgeStorageRetrieval", ReplyAction="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerServic" +
            "e/StopEdgeStorageRetrievalResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerS" +
            "ervice/StopEdgeStorageRetrievalVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void StopEdgeStorageRetrieval(string taskId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/Que" +
            "ryBasicUsers", ReplyAction="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerServic" +
            "e/QueryBasicUsersResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerS" +
            "ervice/QueryBasicUsersVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.BasicUserInfo[] QueryBasicUsers();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/Que" +
            "ryBasicUserById", ReplyAction="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerServic" +
            "e/QueryBasicUserByIdResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerS" +
            "ervice/QueryBasicUserByIdVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.BasicUserInfo QueryBasicUserById(string id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/Que" +
            "ryBasicUserBySid", ReplyAction="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerServic" +
            "e/QueryBasicUserBySidResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerS" +
            "ervice/QueryBasicUserBySidVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.BasicUserInfo QueryBasicUserBySid(string sid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/Que" +
            "ryBasicUsersByIds", ReplyAction="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerServic" +
            "e/QueryBasicUsersByIdsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerS" +
            "ervice/QueryBasicUsersByIdsVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.BasicUserInfo[] QueryBasicUsersByIds(string[] ids);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/Cre" +
            "ateBasicUser", ReplyAction="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerServic" +
            "e/CreateBasicUserResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerS" +
            "ervice/CreateBasicUserVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.BasicUserInfo CreateBasicUser(string id, string userName, string password, string description, bool canChangePassword);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/Upd" +
            "ateBasicUser", ReplyAction="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerServic" +
            "e/UpdateBasicUserResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerS" +
            "ervice/UpdateBasicUserVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.BasicUserInfo UpdateBasicUser(string id, string userName, string description, bool canChangePassword);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/Del" +
            "eteBasicUser", ReplyAction="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerServic" +
            "e/DeleteBasicUserResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerS" +
            "ervice/DeleteBasicUserVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void DeleteBasicUser(string id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/Cha" +
            "ngePasswordBasicUser", ReplyAction="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerServic" +
            "e/ChangePasswordBasicUserResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerS" +
            "ervice/ChangePasswordBasicUserVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void ChangePasswordBasicUser(string id, string newPassword);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/IsF" +
            "eatureLicensed", ReplyAction="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerServic" +
            "e/IsFeatureLicensedResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerS" +
            "ervice/IsFeatureLicensedVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        bool IsFeatureLicensed(string featureName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/Get" +
            "FeatureParameter", ReplyAction="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerServic" +
            "e/GetFeatureParameterResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerS" +
            "ervice/GetFeatureParameterVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        string GetFeatureParameterValue(string featureName, string parameterName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/Upd" +
            "ateLicense", ReplyAction="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerServic" +
            "e/UpdateLicenseResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerS" +
            "ervice/UpdateLicenseVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void UpdateLicense(byte[] license);
    }
}
