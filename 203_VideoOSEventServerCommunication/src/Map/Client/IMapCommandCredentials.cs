namespace VideoOS.EventServer.Communication.Map.Client
{
    using VideoOS.Management.Client;
    using VideoOS.Management.Common;
    using System;
    using System.Runtime.InteropServices;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using VideoOS.Platform.AccessControl.Internal;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [ServiceContractAttribute(Namespace="http://videoos.net/2/CentralServerMapCommand", ConfigurationName="VideoOS.EventServer.Communication.Map.Client.IMapCommandCredentials", SessionMode=SessionMode.NotAllowed)]
    public interface IMapCommandCredentials
    {
        
        [OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/CreateObject", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/CreateObjectResp" +
            "onse")]
        [FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/CreateObjectMapS" +
            "erviceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VisualElement CreateObject(VisualElement visualElement);
        
        [OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/CreateObjects", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/CreateObjectsRespo" +
            "nse")]
        [FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/CreateObjectsMap" +
            "ServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VisualElement[] CreateObjects(VisualElement[] visualElements);
        
        [OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/UpdateObject", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/UpdateObjectRespo" +
            "nse")]
        [FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/UpdateObjectMapSer" +
            "viceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        System.DateTime UpdateObject(VisualElement visualElement, bool force);
        
        [OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/UpdateObjects", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/UpdateObjectsResponse")]
        [FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/UpdateObjectsMapSe" +
            "rviceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        System.DateTime[] UpdateObjects(VisualElement[] visualElements, bool force);
        
        [OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/UpdateName", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/UpdateNameResponse")]
        [FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/UpdateNameMapSer" +
            "viceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        System.DateTime UpdateName(string ID, string visualOwnerID, string name, System.DateTime timestamp, bool force);
        
        [OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/UpdateBounds", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/UpdateBoundsRespo" +
            "nse")]
        [FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/UpdateBoundsMapSe" +
            "rviceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        System.DateTime UpdateBounds(string ID, string visualOwnerID, Bounds bounds, System.DateTime timestamp, bool force);
        
        [OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/UpdateDisplayXML", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/UpdateDisplayXMLResp" +
            "onse")]
        [FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/UpdateDisplayXMLM" +
            "apServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        System.DateTime UpdateDisplayXML(string ID, string visualOwnerID, string displayXML, System.DateTime timestamp, bool force);
        
        [OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetObject", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetObjectRespon" +
            "se")]
        [FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetObjectMapServ" +
            "iceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VisualElement GetObject(string ID, string visualOwnerID);
        
        [OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetAllObjectsOfType", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetAllObjectsOfType" +
            "Response")]
        [FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetAllObjectsOfTyp" +
            "eMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        TypeForTree[] GetAllObjectsOfType(System.Guid type, System.Guid relationType, string ID, int maxLevels, bool includeRoot);
        
        [OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetAllObjectsOnVisualElement", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetAllObjectsOnVis" +
            "ualElementResponse")]
        [FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetAllObjectsOnVi" +
            "sualElementMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VisualElement[] GetAllObjectsOnVisualElement(string ID);
        
        [OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetAllObjectsContaining", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetAllObjectsConta" +
            "iningResponse")]
        [FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetAllObjectsContai" +
            "ningMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        SimpleVisualElement[] GetAllObjectsContaining(System.Guid type, string[] ids);
        
        [OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetObjectsWithinGPSArea", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetObjectsWithinGPSA" +
            "reaResponse")]
        [FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetObjectsWithinGPS" +
            "AreaMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VisualElement[] GetObjectsWithinGPSArea(Bounds area);
        
        [OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetAllObjectIDsOnVisualElement", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetAllObjectIDsOnVisualE" +
            "lementResponse")]
        [FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetAllObjectIDsOnVisual" +
            "ElementMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        TypeID[] GetAllObjectIDsOnVisualElement(string ID);
        
        [OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/DeleteObject", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/DeleteObjectResponse")]
        [FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/DeleteObjectMapSe" +
            "rviceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VisualElement[] DeleteObject(VisualElement visualElement);
        
        [OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/DeleteObjects", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/DeleteObjectsRespon" +
            "se")]
        [FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/DeleteObjectsMapS" +
            "erviceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VisualElement[] DeleteObjects(VisualElement[] elementsToDelete);
        
        [OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/DeleteObjectAndChildObjects", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/DeleteObjectAndChil" +
            "dObjectsResponse")]
        [FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/DeleteObjectAndChil" +
            "dObjectsMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        void DeleteObjectAndChildObjects(string ID, string visualOwnerID, bool recursive);
        
        [OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetPlugIns", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetPlugInsResponse")]
        [FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetPlugInsMapSer" +
            "viceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        MapPlugIn[] GetPlugIns();

        /// <summary>
        /// To support extended data
        /// Get Map Plug-in objects of certain kinds (may be zero).  Optionally do not cache these lists.
        /// </summary>
        /// <param name="kinds">Array of PlugIn Kind IDs.  If zero, then no filter </param>
        /// <param name="language">Language code (IANA Language Subtag) to give back limited console translations.  Null for none</param>
        /// <returns>A summary of all PlugIns on the Event Server and which Tasks it supports</returns>
        [OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetPlugInsExtended", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetPlugInsExtendedResponse")]
        [FaultContractAttribute(typeof(MapServiceFault2), Action = "http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetPlugInsExtendedMapServiceFault2Fault", Name = "MapServiceFault2", Namespace = "http://videoos.net/2/EventServerMapCommand")]
        MapPlugIn[] GetPlugInsExtended(Guid[] kinds, string language);
        
        /// <summary>
        /// MapToolkit <> Map Plug-in communication: Get all visual elements and zones (not use saved info from previous connection)
        /// </summary>
        /// <returns>Lists of all visual elements and all zones</returns>
        [OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetPlugInItems", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetPlugInItemsResponse")]
        [FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetPlugInItemsMap" +
            "ServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        MapPlugInItems GetPlugInItems();
        
        /// <summary>
        /// MapToolkit <> Map Plug-in communication: Get all visual elements and zones specifiying kind and language
        /// </summary>
        /// <param name="kinds">Array of PlugIn Kind IDs.  If zero, then no filter </param>
        /// <param name="language">Language code (IANA Language Subtag) to give back limited console translations.  Null for none</param>
        [OperationContractAttribute(Action = "http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetPlugInItemsExtended", ReplyAction = "http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetPlugInItemsExtendedResponse")]
        [FaultContractAttribute(typeof(MapServiceFault2), Action = "http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetPlugInItemsExtendedMapServiceFault2Fault", Name = "MapServiceFault2", Namespace = "http://videoos.net/2/EventServerMapCommand")]
        MapPlugInItems GetPlugInItemsExtended(Guid[] kinds, string language);

        /// <summary>
        /// MapToolkit <> Map Plug-in communication: Get changeable visual elements and zones since a certain timestamp
        /// </summary>
        /// <param name="timestamp">Date and time for last call</param>
        /// <param name="timeout">Milliseconds to wait for changes, zero for no wait</param>
        /// <returns>Changed visual elements and zones since date and time for last call and time on current Map Service</returns>
        [OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetPlugInItemChanges", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetPlugInItemChangesResponse")]
        [FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetPlugInItemChang" +
            "esMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        MapPlugInItems GetPlugInItemChanges(System.DateTime timestamp, int timeout);
        /// <summary>
        /// MapToolkit <> Map Plug-in communication: Get all changeable visual elements and zones specifiying kind and language
        /// </summary>
        /// <param name="timestamp">Date and time for last call</param>
        /// <param name="timeout">Milliseconds to wait for changes, zero for no wait</param>
        /// <param name="kinds">Array of PlugIn Kind IDs.  If zero, then no filter </param>
        /// <param name="language">Language code (IANA Language Subtag) to give back limited console translations.  Null for none</param>
        [OperationContractAttribute(Action = "http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetPlugInItemChangesExtended", ReplyAction = "http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetPlugInItemChangesExtendedResponse")]
        [FaultContractAttribute(typeof(MapServiceFault2), Action = "http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetPlugInItemChangesExtendedMapServiceFault2Fault", Name = "MapServiceFault2", Namespace = "http://videoos.net/2/EventServerMapCommand")]
        MapPlugInItems GetPlugInItemChangesExtended(DateTime timestamp, int timeout, Guid[] kinds, string language);

        /// <summary>
        /// MapToolkit <> Map Plug-in communication: Is a request of some action from a MapToolkit 
        /// </summary>
        [OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/ActivatePlugInAction", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/ActivatePlugInActionResponse")]
        [FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/ActivatePlugInActi" +
            "onMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        void ActivatePlugInAction(System.Guid typeID, string itemID, string actionID);

        /// <summary>
        /// MapToolkit <> Map Plug-in communication: Get icon data.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="iconID">The icon ID.</param>
        [OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetIconData", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetIconDataResponse")]
        [FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetIconDataMapSe" +
            "rviceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        byte[] GetIconData(System.Guid type, System.Guid iconID);
        
        /// <summary>
        /// MapToolkit <> Map Plug-in communication: Did some type change.  Timestamp is 0 for first time. 
        /// </summary>
        /// <param name="types">The types.</param>
        /// <param name="timestamp">The timestamp.</param>
        /// <param name="timeout">The timeout.</param>
        [OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetTypeChanged", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetTypeChangedRes" +
            "ponse")]
        [FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetTypeChangedMap" +
            "ServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        TypeChanged GetTypeChanged(System.Guid[] types, System.DateTime timestamp, int timeout);

        /// <summary>
        /// Gets the visual element changes.
        /// </summary>
        /// <param name="includeSubElementChanges">if set to <c>true</c> also consider changes to type icon, color number.</param>
        /// <param name="ignoreCleanup">if set to <c>true</c> ignore visual element changes that were cleaned up in database.</param>
        /// <param name="ID">The ID.</param>
        /// <param name="timestamp">The timestamp.</param>
        /// <param name="timeout">The timeout.</param>
        [OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetVisualElementChanges", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetVisualEleme" +
            "ntChangesResponse")]
        [FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetVisualElemen" +
            "tChangesMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VisualElementChange[] GetVisualElementChanges(bool includeSubElementChanges, bool ignoreCleanup, string ID, System.DateTime timestamp, int timeout);
    }
}
