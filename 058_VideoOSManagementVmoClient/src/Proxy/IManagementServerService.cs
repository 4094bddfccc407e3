namespace VideoOS.Management.VmoClient.Proxy
{
    using System;
    using VideoOS.Management.Client.Proxy;
    using VideoOS.Management.Common;

    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContract(Namespace = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01", ConfigurationName = "VideoOS.Management.VmoClient.Proxy.IManagementServerService")]
    public interface IManagementServerService
    {
        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/Execute", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/ExecuteResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/ExecuteVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        GenericObjectInfo2[] Execute(string functionName, GenericObjectInfo2[] parameters);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryObject2", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryObject2Response")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryObject2VMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        GenericObjectInfo2 QueryObject2(string entityName, string id, string[] propertiesToLoad);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryObjects", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryObjectsResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryObjectsVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        GenericObjectInfo2[] QueryObjects(string entityName, string[] ids, string[] propertiesToLoad);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryObjectCollectionIds", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryObjectCollectionIdsResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryObjectCollectionIdsVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        string[] QueryObjectCollectionIds(string entityName, string parentEntityName, string parentId, string[] propertiesToLoad);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/CreateObject2", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/CreateObject2Response")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/CreateObject2VMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        GenericObjectInfo2 CreateObject2(string entityName, ObjectPropertyInfo2[] properties, VideoOS.Management.Client.Proxy.CustomPropertyInfo[] customProperties);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/UpdateObject2", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/UpdateObject2Response")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/UpdateObject2VMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        GenericObjectInfo2 UpdateObject2(GenericObjectInfo2 genericObject, VideoOS.Management.Client.Proxy.CustomPropertyInfo[] customProperties);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/DeleteObject2", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/DeleteObject2Response")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/DeleteObject2VMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void DeleteObject2(string entityName, string id);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryObject", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryObjectResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryObjectVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        GenericObjectInfo QueryObject(string objectName, VideoOS.Management.Client.Proxy.GenericObjectKey objectKey, string[] propertiesToLoad);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryObjectCollection", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryObjectCollectionResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryObjectCollectionVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        GenericObjectInfo[] QueryObjectCollection(string objectName, VideoOS.Management.Client.Proxy.GenericObjectKey objectKey, string[] propertiesToLoad);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/CreateObject", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/CreateObjectResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/CreateObjectVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        GenericObjectInfo CreateObject(string objectName, ObjectPropertyInfo[] properties);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/UpdateObject", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/UpdateObjectResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/UpdateObjectVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        GenericObjectInfo UpdateObject(string objectName, GenericObjectInfo genericObject);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/DeleteObject", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/DeleteObjectResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/DeleteObjectVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void DeleteObject(string objectName, VideoOS.Management.Client.Proxy.GenericObjectKey key);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryServerGroups", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryServerGroupsResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryServerGroupsVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        ServerGroupInfo[] QueryServerGroups(string groupStructureType, string parentGroupId);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryServerGroupById", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryServerGroupByIdResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryServerGroupByIdVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        ServerGroupInfo QueryServerGroupById(string parentGroupId, string serverGroupId);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryServerGroupByName", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryServerGroupByNameResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryServerGroupByNameVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        ServerGroupInfo QueryServerGroupByName(string parentGroupId, string name);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/CreateServerGroup", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/CreateServerGroupResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/CreateServerGroupVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        ServerGroupInfo CreateServerGroup(string name, string description, string groupStructureType, string parentGroupId, ServerGroupOptions serverGroupOptions);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/UpdateServerGroup", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/UpdateServerGroupResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/UpdateServerGroupVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        ServerGroupInfo UpdateServerGroup(string serverGroupId, string name, string description, ServerGroupOptions serverGroupOptions);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/DeleteServerGroup", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/DeleteServerGroupResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/DeleteServerGroupVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void DeleteServerGroup(string serverGroupId);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/MoveServerGroup", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/MoveServerGroupResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/MoveServerGroupVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void MoveServerGroup(string serverGroupId, string newParentGroupId);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/GetCustomProperties", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/GetCustomPropertiesResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/GetCustomPropertiesVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.CustomPropertyInfo[] GetCustomProperties(string objectId);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/GetCustomProperty", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/GetCustomPropertyResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/GetCustomPropertyVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.CustomPropertyInfo GetCustomProperty(string objectId, string name);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/UpdateCustomProperties", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/UpdateCustomPropertiesResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/UpdateCustomPropertiesVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void UpdateCustomProperties(string objectId, VideoOS.Management.Client.Proxy.CustomPropertyInfo[] customPropertyArray);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/DeleteCustomProperty", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/DeleteCustomPropertyResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/DeleteCustomPropertyVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void DeleteCustomProperty(string objectId, string name);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryUserDefinedEvents", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryUserDefinedEventsResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryUserDefinedEventsVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        UserDefinedEventInfo[] QueryUserDefinedEvents(string parentId);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryUserDefinedEvent", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryUserDefinedEventResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryUserDefinedEventVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        UserDefinedEventInfo QueryUserDefinedEvent(string parentId, string name);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/CreateUserDefinedEvent", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/CreateUserDefinedEventResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/CreateUserDefinedEventVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        UserDefinedEventInfo CreateUserDefinedEvent(string parentId, string name, string subtype);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/UpdateUserDefinedEvent", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/UpdateUserDefinedEventResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/UpdateUserDefinedEventVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        UserDefinedEventInfo UpdateUserDefinedEvent(string userDefinedEventId, string name);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/DeleteUserDefinedEvent", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/DeleteUserDefinedEventResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/DeleteUserDefinedEventVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void DeleteUserDefinedEvent(string userDefinedEventId);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/TriggerUserDefinedEvent", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/TriggerUserDefinedEventResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/TriggerUserDefinedEventVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void TriggerUserDefinedEvent(string userDefinedEventId);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/TriggerUserDefinedEvent2", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/TriggerUserDefinedEvent2Response")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/TriggerUserDefinedEvent2VMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void TriggerUserDefinedEvent2(string userDefinedEventId);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/TriggerPluginEvent", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/TriggerPluginEventResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/TriggerPluginEventVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void TriggerPluginEvent(System.Guid pluginEventId, System.Guid sourceId, System.Guid[] metadataDeviceIds, System.Guid[] metadataDeviceGroupIds, string customData);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/TriggerPluginEventBulk", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/TriggerPluginEventBulkResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/TriggerPluginEventBulkVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void TriggerPluginEventBulk(VideoOS.Management.Common.PluginEventInfo[] pluginEvents);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryAllSlaveSites", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryAllSlaveSitesResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryAllSlaveSitesVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        SiteInfo[] QueryAllSlaveSites();

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QuerySlaveSites", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QuerySlaveSitesResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QuerySlaveSitesVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        SiteInfo[] QuerySlaveSites(string siteId);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QuerySlaveSite", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QuerySlaveSiteResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QuerySlaveSiteVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        SiteInfo QuerySlaveSite(string siteId);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryHomeSite", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryHomeSiteResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryHomeSiteVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        SiteInfo QueryHomeSite();

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryMasterSite", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryMasterSiteResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryMasterSiteVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        SiteInfo QueryMasterSite();

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/CreateSlaveSite", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/CreateSlaveSiteResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/CreateSlaveSiteVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        SiteInfo CreateSlaveSite(string slaveSiteId, VideoOS.Management.Common.ServerAddress[] slaveSiteAddresses, string slaveSiteVersion);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/CreateMasterSite", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/CreateMasterSiteResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/CreateMasterSiteVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        SiteInfo CreateMasterSite(string masterSiteId, VideoOS.Management.Common.ServerAddress[] masterSiteAddresses, string masterSiteVersion);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/UpdateSite", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/UpdateSiteResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/UpdateSiteVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        SiteInfo UpdateSite(string name, string description, VideoOS.Management.Common.ServerAddress[] addresses);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/DeleteSite", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/DeleteSiteResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/DeleteSiteVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void DeleteSite(string siteId);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/AuthorizeMaster", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/AuthorizeMasterResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/AuthorizeMasterVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        SiteInfo AuthorizeMaster();

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/SyncronizeSite", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/SyncronizeSiteResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/SyncronizeSiteVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void SyncronizeSite(string siteId);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/MarkInconsistent", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/MarkInconsistentResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/MarkInconsistentVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void MarkInconsistent(string siteId);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/TriggerFullSiteSynchronization", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/TriggerFullSiteSynchronizationResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/TriggerFullSiteSynchronizationVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void TriggerFullSiteSynchronization();

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryTasks", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryTasksResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryTasksVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        TaskInfo[] QueryTasks();

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryTasksByRecordingServer", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryTasksByRecordingServerResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryTasksByRecordingServerVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        TaskInfo[] QueryTasksByRecordingServer(string recordingServerId);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryTask", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryTaskResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryTaskVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        TaskInfo QueryTask(string taskId);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/MoveRecordingStorage", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/MoveRecordingStorageResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/MoveRecordingStorageVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        TaskInfo MoveRecordingStorage(string recordingStorageId, string newPath);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/DeleteRecordingStorage", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/DeleteRecordingStorageResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/DeleteRecordingStorageVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        TaskInfo DeleteRecordingStorage(string recordingStorageId, bool deleteIfOffline);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/MoveArchiveStorage", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/MoveArchiveStorageResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/MoveArchiveStorageVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        TaskInfo MoveArchiveStorage(string archiveStorageId, string newPath);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/DeleteArchiveStorage", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/DeleteArchiveStorageResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/DeleteArchiveStorageVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        TaskInfo DeleteArchiveStorage(string archiveStorageId, bool deleteIfOffline);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/TruncateDeviceStorage", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/TruncateDeviceStorageResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/TruncateDeviceStorageVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        TaskInfo TruncateDeviceStorage(string deviceId);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/ChangeDeviceRecordingStorage", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/ChangeDeviceRecordingStorageResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/ChangeDeviceRecordingStorageVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        TaskInfo ChangeDeviceRecordingStorage(string deviceId, string newStorageId, bool moveData);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/EnableRecordingStorageEncryption", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/EnableRecordingStorageEncryptionResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/EnableRecordingStorageEncryptionVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        TaskInfo[] EnableRecordingStorageEncryption(string recordingStorageId, VideoOS.Management.Client.Proxy.EncryptionMethod encryptionMethod, string password);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/DisableRecordingStorageEncryption", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/DisableRecordingStorageEncryptionResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/DisableRecordingStorageEncryptionVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        TaskInfo[] DisableRecordingStorageEncryption(string recordingStorageId, string password);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/ChangeRecordingStorageEncryptionMethod", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/ChangeRecordingStorageEncryptionMethodResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/ChangeRecordingStorageEncryptionMethodVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        TaskInfo ChangeRecordingStorageEncryptionMethod(string recordingStorageId, VideoOS.Management.Client.Proxy.EncryptionMethod encryptionMethod, string password);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/ChangeRecordingStorageEncryptionPassword", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/ChangeRecordingStorageEncryptionPasswordResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/ChangeRecordingStorageEncryptionPasswordVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        TaskInfo ChangeRecordingStorageEncryptionPassword(string recordingStorageId, string oldPassword, string newPassword);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/RequestEdgeStorageRetrieval", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/RequestEdgeStorageRetrievalResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/RequestEdgeStorageRetrievalVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        TaskInfo RequestEdgeStorageRetrieval(string deviceId, System.DateTime startTime, System.DateTime endTime, string metadata);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/StopEdgeStorageRetrieval", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/StopEdgeStorageRetrievalResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/StopEdgeStorageRetrievalVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void StopEdgeStorageRetrieval(string taskId);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/CleanupTask", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/CleanupTaskResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/CleanupTaskVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void CleanupTask(string taskId);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryBasicUsers", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryBasicUsersResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryBasicUsersVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        BasicUserInfo[] QueryBasicUsers();

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryBasicUserById", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryBasicUserByIdResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryBasicUserByIdVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        BasicUserInfo QueryBasicUserById(string id);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryBasicUserBySid", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryBasicUserBySidResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryBasicUserBySidVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        BasicUserInfo QueryBasicUserBySid(string sid);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryBasicUsersByIds", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryBasicUsersByIdsResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryBasicUsersByIdsVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        BasicUserInfo[] QueryBasicUsersByIds(string[] ids);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/CreateBasicUser", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/CreateBasicUserResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/CreateBasicUserVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        BasicUserInfo CreateBasicUser(string id, string userName, string password, string description, bool canChangePassword);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/UpdateBasicUser", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/UpdateBasicUserResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/UpdateBasicUserVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        BasicUserInfo UpdateBasicUser(string id, string userName, string description, bool canChangePassword);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/DeleteBasicUser", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/DeleteBasicUserResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/DeleteBasicUserVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void DeleteBasicUser(string id);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/ChangePasswordBasicUser", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/ChangePasswordBasicUserResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/ChangePasswordBasicUserVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void ChangePasswordBasicUser(string id, string newPassword);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/ApplyLayoutGeneric", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/ApplyLayoutGenericResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/ApplyLayoutGenericVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        GenericObjectInfo2 ApplyLayoutGeneric(string monitorId, string layoutId);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/ApplyCamerasToMonitorViewGeneric", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/ApplyCamerasToMonitorViewGenericResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/ApplyCamerasToMonitorViewGenericVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        GenericObjectInfo2 ApplyCamerasToMonitorViewGeneric(string monitorId, string[] cameras, string[] cameraGroups, int fromPosition);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/ApplyCamerasAndLayoutToMonitorViewGeneric", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/ApplyCamerasAndLayoutToMonitorViewGenericResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/ApplyCamerasAndLayoutToMonitorViewGenericVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        GenericObjectInfo2 ApplyCamerasAndLayoutToMonitorViewGeneric(string monitorId, string[] cameras, string[] cameraGroups, int fromPosition, string layoutId);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/ApplyViewItemXmlsToMonitorViewGeneric", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/ApplyViewItemXmlsToMonitorViewGenericResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/ApplyViewItemXmlsToMonitorViewGenericVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        GenericObjectInfo2 ApplyViewItemXmlsToMonitorViewGeneric(string monitorId, string[] viewItemXmls, int fromPosition);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/ApplyMonitorStateToMonitorGeneric", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/ApplyMonitorStateToMonitorGenericResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/ApplyMonitorStateToMonitorGenericVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void ApplyMonitorStateToMonitorGeneric(string monitorId, string xmlState);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/ApplyTextAndLayoutToMonitorViewGeneric", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/ApplyTextAndLayoutToMonitorViewGenericResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/ApplyTextAndLayoutToMonitorViewGenericVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        GenericObjectInfo2 ApplyTextAndLayoutToMonitorViewGeneric(string monitorId, string messageToDisplay, int fromPosition, string layoutId);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/RemoveCamerasFromMonitorViewGeneric", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/RemoveCamerasFromMonitorViewGenericResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/RemoveCamerasFromMonitorViewGenericVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void RemoveCamerasFromMonitorViewGeneric(string monitorId, string[] cameras, string[] cameraGroups);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/ActivateVideoWallPreset", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/ActivateVideoWallPresetResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/ActivateVideoWallPresetVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void ActivateVideoWallPreset(string videoWallPresetId);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/AttachSlaveSite2", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/AttachSlaveSite2Response")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/AttachSlaveSite2VMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        GenericObjectInfo2 AttachSlaveSite2(string slaveSiteId, string slaveSiteAddressesXml, string slaveSiteVersion);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/AttachMasterSite2", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/AttachMasterSite2Response")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/AttachMasterSite2VMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        GenericObjectInfo2 AttachMasterSite2(string masterSiteId, string masterSiteAddressesXml, string masterSiteVersion);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/AuthorizeMaster2", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/AuthorizeMaster2Response")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/AuthorizeMaster2VMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        GenericObjectInfo2 AuthorizeMaster2();

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/GetServerStatus", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/GetServerStatusResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/GetServerStatusVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        int GetServerStatus();

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/CreateViewGeneric", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/CreateViewGenericResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/CreateViewGenericVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        GenericObjectInfo2 CreateViewGeneric(string viewGroupId, ObjectPropertyInfo2[] viewProperties, VideoOS.Management.Client.Proxy.CustomPropertyInfo[] viewCustomProperties, ObjectPropertyInfo2[][] viewItemsProperties, VideoOS.Management.Client.Proxy.CustomPropertyInfo[][] viewItemsCustomProperties);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/ClearViewGeneric", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/ClearViewGenericResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/ClearViewGenericVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        GenericObjectInfo2 ClearViewGeneric(string viewId);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/ApplyViewToViewGeneric", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/ApplyViewToViewGenericResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/ApplyViewToViewGenericVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        GenericObjectInfo2 ApplyViewToViewGeneric(string sourceViewId, string destinationViewId);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/ClearViewItemGeneric", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/ClearViewItemGenericResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/ClearViewItemGenericVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        GenericObjectInfo2 ClearViewItemGeneric(string viewItemId);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/ChangeViewItemId", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/ChangeViewItemIdResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/ChangeViewItemIdVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void ChangeViewItemId(string existingId, string newId);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/GetRecordingServerInformation", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/GetRecordingServerInformationResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/GetRecordingServerInformationVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        GenericObjectInfo2 GetRecordingServerInformation(string recordingServerId);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/GetRecordingStorageInformation", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/GetRecordingStorageInformationResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/GetRecordingStorageInformationVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        GenericObjectInfo2 GetRecordingStorageInformation(string recordingStorageId);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/GetArchiveStorageInformation", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/GetArchiveStorageInformationResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/GetArchiveStorageInformationVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        GenericObjectInfo2 GetArchiveStorageInformation(string archiveStorageId);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/SetRecordingStorageAsDefault", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/SetRecordingStorageAsDefaultResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/SetRecordingStorageAsDefaultVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void SetRecordingStorageAsDefault(string recordingStorageId);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/EnableFramerateReduction", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/EnableFramerateReductionResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/EnableFramerateReductionVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void EnableFramerateReduction(string archiveStorageId, bool enable);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/ValidateEncryptionPassword", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/ValidateEncryptionPasswordResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/ValidateEncryptionPasswordVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        bool ValidateEncryptionPassword(string recordingStorageId, string password);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QuerySystemMonitorStateSourcesByIds", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QuerySystemMonitorStateSourcesByIdsResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QuerySystemMonitorStateSourcesByIdsVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        GenericObjectInfo2[] QuerySystemMonitorStateSourcesByIds(string[] ids);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QuerySystemMonitorStateSourcesByTypes", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QuerySystemMonitorStateSourcesByTypesResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QuerySystemMonitorStateSourcesByTypesVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        GenericObjectInfo2[] QuerySystemMonitorStateSourcesByTypes(string[] types);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryAllRuleSources", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryAllRuleSourcesResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryAllRuleSourcesVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        GenericObjectInfo2[] QueryAllRuleSources();

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryMarkedDataReference", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryMarkedDataReferenceResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryMarkedDataReferenceVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        MarkedDataReferenceInfo2 QueryMarkedDataReference(string[] deviceIds, bool realTime, VideoOS.Management.Common.MarkedDataDefinitions.MarkedDataTypes markedDataTypes);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryMarkedData", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryMarkedDataResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryMarkedDataVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        GenericObjectInfo2 QueryMarkedData(string markedDataId);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryBookmarksSearch", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryBookmarksSearchResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryBookmarksSearchVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        GenericObjectInfo2[] QueryBookmarksSearch(System.DateTime centerTime, System.DateTime timeLimit, int countLimit, string[] deviceTypes, string[] optDeviceIds, string[] optUsers, string optSearchStr, string optFromBookmarkId);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryBookmarksSearch2", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryBookmarksSearch2Response")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryBookmarksSearch2VMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        GenericObjectInfo2[] QueryBookmarksSearch2(System.DateTime centerTime, System.DateTime timeLimit, int countLimit, string[] deviceTypes, string[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter, string optFromBookmarkId);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryMarkedDataSearch", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryMarkedDataSearchResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryMarkedDataSearchVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        GenericObjectInfo2[] QueryMarkedDataSearch(string[] deviceIds, string searchText, string[] users, System.DateTime createdFromTime, System.DateTime createdToTime, System.DateTime markedDataFromTime, System.DateTime markedDataToTime, System.DateTime tagTimeFromTime, System.DateTime tagTimeToTime, System.DateTime retentionExpireFromTime, System.DateTime retentionExpireToTime, int pageIndex, int pageSize, string sortOrder, bool sortAscending);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryMarkedDataSearch2", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryMarkedDataSearch2Response")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryMarkedDataSearch2VMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        GenericObjectInfo2[] QueryMarkedDataSearch2(string[] deviceIds, string searchText, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter, string[] users, System.DateTime createdFromTime, System.DateTime createdToTime, System.DateTime markedDataFromTime, System.DateTime markedDataToTime, System.DateTime tagTimeFromTime, System.DateTime tagTimeToTime, System.DateTime retentionExpireFromTime, System.DateTime retentionExpireToTime, int pageIndex, int pageSize, string sortOrder, bool sortAscending);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/CreateMarkedData", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/CreateMarkedDataResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/CreateMarkedDataVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        GenericObjectInfo2 CreateMarkedData(ObjectPropertyInfo2[] properties);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/UpdateMarkedData", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/UpdateMarkedDataResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/UpdateMarkedDataVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        GenericObjectInfo2 UpdateMarkedData(ObjectPropertyInfo2[] properties);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/DeleteMarkedData", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/DeleteMarkedDataResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/DeleteMarkedDataVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void DeleteMarkedData(string markedDataId, VideoOS.Management.Common.MarkedDataDefinitions.MarkedDataTypes markedDataType);

        /// <summary>
        /// Delete bookmarks from a device, before a specified datetime.
        /// </summary>
        /// <param name="mediaStatus">Bookmark deletion criteria</param>
        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/DeleteBookmarksByDeviceIdBeforeTime", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/DeleteBookmarksByDeviceIdBeforeTimeResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/DeleteBookmarksByDeviceIdBeforeTimeVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace= "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common" )]
        void DeleteBookmarksByDeviceIdBeforeTime(VideoOS.Management.Common.MediaStatusEntry mediaStatus);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/EnableFailoverServer", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/EnableFailoverServerResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/EnableFailoverServerVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void EnableFailoverServer(string failoverServerId);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/DisableFailoverServer", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/DisableFailoverServerResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/DisableFailoverServerVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void DisableFailoverServer(string failoverServerId);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/StopFailoverService", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/StopFailoverServiceResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/StopFailoverServiceVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void StopFailoverService(string failoverServerId);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/MoveFailoverServer", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/MoveFailoverServerResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/MoveFailoverServerVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void MoveFailoverServer(string failoverServerId, string newParentId, int insertAtPosition);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryRecordingServerHardwareDrivers", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryRecordingServerHardwareDriversResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryRecordingServerHardwareDriversVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        GenericObjectInfo2[] QueryRecordingServerHardwareDrivers(string recordingServerId, bool used);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryFailoverServerHardwareDrivers", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryFailoverServerHardwareDriversResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryFailoverServerHardwareDriversVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        GenericObjectInfo2[] QueryFailoverServerHardwareDrivers(string failoverServerId);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryActiveRecordingServerHardwareDrivers", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryActiveRecordingServerHardwareDriversResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryActiveRecordingServerHardwareDriversVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        GenericObjectInfo2[] QueryActiveRecordingServerHardwareDrivers(string recordingServerId);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryActiveHardwareDriver", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryActiveHardwareDriverResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryActiveHardwareDriverVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        GenericObjectInfo2 QueryActiveHardwareDriver(string recordingServerId, string driverId);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/DeleteServerTasksByDeviceIdBeforeTime", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/DeleteServerTasksByDeviceIdBeforeTimeResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/DeleteServerTasksByDeviceIdBeforeTimeVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void DeleteServerTasksByDeviceIdBeforeTime(string deviceId, System.DateTime time);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/ClientProfileMovePriorityUp", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/ClientProfileMovePriorityUpResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/ClientProfileMovePriorityUpVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void ClientProfileMovePriorityUp(string id);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/ClientProfileMovePriorityDown", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/ClientProfileMovePriorityDownResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/ClientProfileMovePriorityDownVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void ClientProfileMovePriorityDown(string id);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryActiveManagementClientProfileId", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryActiveManagementClientProfileIdResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryActiveManagementClientProfileIdVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        string QueryActiveManagementClientProfileId();

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryActiveSmartClientProfileId", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryActiveSmartClientProfileIdResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryActiveSmartClientProfileIdVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        string QueryActiveSmartClientProfileId();

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryActiveSmartClientProfileIdBySid", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryActiveSmartClientProfileIdBySidResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueryActiveSmartClientProfileIdBySidVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        string QueryActiveSmartClientProfileIdBySid(string sid);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/AttachClientProfileToRole", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/AttachClientProfileToRoleResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/AttachClientProfileToRoleVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void AttachClientProfileToRole(string id, string roleId);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/SetSystemSetting", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/SetSystemSettingResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/SetSystemSettingVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void SetSystemSetting(string name, string value);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/GetSystemSetting", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/GetSystemSettingResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/GetSystemSettingVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        string GetSystemSetting(string name);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/IsFeatureLicensed", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/IsFeatureLicensedResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/IsFeatureLicensedVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        bool IsFeatureLicensed(string featureName);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/GetFeatureParameterValue", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/GetFeatureParameterValueResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/GetFeatureParameterValueVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        string GetFeatureParameterValue(string featureName, string parameterName);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/UpdateLicense", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/UpdateLicenseResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/UpdateLicenseVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void UpdateLicense(byte[] license, string ownerXml, string sitesInformation);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/GetLastAutomaticActivationError", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/GetLastAutomaticActivationErrorResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/GetLastAutomaticActivationErrorVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Common.VMOExceptionDetail GetLastAutomaticActivationError();

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/UpdateQuadaRoLicenseRequestPart", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/UpdateQuadaRoLicenseRequestPartResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/UpdateQuadaRoLicenseRequestPartVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void UpdateQuadaRoLicenseRequestPart(string license);

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueueAutomaticActivation", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueueAutomaticActivationResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/QueueAutomaticActivationVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void QueueAutomaticActivation();

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/RefreshLicenseCache", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/RefreshLicenseCacheResponse")]
        [System.ServiceModel.FaultContract(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/RefreshLicenseCacheVMOExceptionDetailFault", Name = "VMOExceptionDetail", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void RefreshLicenseCache();

        [System.ServiceModel.OperationContract(Action = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/ResolveDataCollectorIdOnRegisteredServices", ReplyAction = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01/IManagementServerService/ResolveDataCollectorIdOnRegisteredServicesResponse")]
        void ResolveDataCollectorIdOnRegisteredServices(string[] serviceIds);
    }
}
