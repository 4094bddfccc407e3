namespace VideoOS.Event.PlatformPlugin.MapClient {
    using System.Runtime.Serialization;
    using System;
    using System.ServiceModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    public class MapServiceFault : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private string ErrorDescriptionField;
        
        private FaultType ErrorReasonField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ErrorDescription {
            get {
                return this.ErrorDescriptionField;
            }
            set {
                this.ErrorDescriptionField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public FaultType ErrorReason {
            get {
                return this.ErrorReasonField;
            }
            set {
                this.ErrorReasonField = value;
            }
        }
    }
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class MapCommandToken2Client : System.ServiceModel.ClientBase<IMapCommandToken2>, IMapCommandToken2 {
        
        public MapCommandToken2Client() {
        }
        
        public MapCommandToken2Client(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public MapCommandToken2Client(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public MapCommandToken2Client(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public MapCommandToken2Client(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public VideoOS.Event.PlatformPlugin.MapClient.VisualElement CreateObject(string token, VideoOS.Event.PlatformPlugin.MapClient.VisualElement visualElement) {
            return base.Channel.CreateObject(token, visualElement);
        }
        
        public VideoOS.Event.PlatformPlugin.MapClient.VisualElement[] CreateObjects(string token, VideoOS.Event.PlatformPlugin.MapClient.VisualElement[] visualElements) {
            return base.Channel.CreateObjects(token, visualElements);
        }
        
        public System.DateTime UpdateObject(string token, VideoOS.Event.PlatformPlugin.MapClient.VisualElement visualElement, bool force) {
            return base.Channel.UpdateObject(token, visualElement, force);
        }
        
        public System.DateTime[] UpdateObjects(string token, VideoOS.Event.PlatformPlugin.MapClient.VisualElement[] visualElements, bool force) {
            return base.Channel.UpdateObjects(token, visualElements, force);
        }
        
        public System.DateTime UpdateName(string token, string ID, string visualOwnerID, string name, System.DateTime timestamp, bool force) {
            return base.Channel.UpdateName(token, ID, visualOwnerID, name, timestamp, force);
        }
        
        public System.DateTime UpdateBounds(string token, string ID, string visualOwnerID, VideoOS.Event.PlatformPlugin.MapClient.Bounds bounds, System.DateTime timestamp, bool force) {
            return base.Channel.UpdateBounds(token, ID, visualOwnerID, bounds, timestamp, force);
        }
        
        public System.DateTime UpdateDisplayXML(string token, string ID, string visualOwnerID, string displayXML, System.DateTime timestamp, bool force) {
            return base.Channel.UpdateDisplayXML(token, ID, visualOwnerID, displayXML, timestamp, force);
        }
        
        public VideoOS.Event.PlatformPlugin.MapClient.VisualElement GetObject(string token, string ID, string visualOwnerID) {
            return base.Channel.GetObject(token, ID, visualOwnerID);
        }
        
        public VideoOS.Event.PlatformPlugin.MapClient.TypeForTree[] GetAllObjectsOfType(string token, System.Guid type, System.Guid relationType, string ID, int maxLevels, bool includeRoot) {
            return base.Channel.GetAllObjectsOfType(token, type, relationType, ID, maxLevels, includeRoot);
        }
        
        public VideoOS.Event.PlatformPlugin.MapClient.VisualElement[] GetAllObjectsOnVisualElement(string token, string ID) {
            return base.Channel.GetAllObjectsOnVisualElement(token, ID);
        }
        
        public VideoOS.Event.PlatformPlugin.MapClient.VisualElement[] GetObjectsWithinGPSArea(string token, VideoOS.Event.PlatformPlugin.MapClient.Bounds area) {
            return base.Channel.GetObjectsWithinGPSArea(token, area);
        }
        
        public VideoOS.Event.PlatformPlugin.MapClient.TypeID[] GetAllObjectIDsOnVisualElement(string token, string ID) {
            return base.Channel.GetAllObjectIDsOnVisualElement(token, ID);
        }
        
        public VideoOS.Event.PlatformPlugin.MapClient.VisualElement[] DeleteObject(string token, VideoOS.Event.PlatformPlugin.MapClient.VisualElement visualElement) {
            return base.Channel.DeleteObject(token, visualElement);
        }
        
        public VideoOS.Event.PlatformPlugin.MapClient.VisualElement[] DeleteObjects(string token, VideoOS.Event.PlatformPlugin.MapClient.VisualElement[] elementsToDelete) {
            return base.Channel.DeleteObjects(token, elementsToDelete);
        }
        
        public void DeleteObjectAndChildObjects(string token, string ID, string visualOwnerID, bool recursive) {
            base.Channel.DeleteObjectAndChildObjects(token, ID, visualOwnerID, recursive);
        }
        
        public VideoOS.Event.PlatformPlugin.MapClient.MapPlugIn[] GetPlugIns(string token) {
            return base.Channel.GetPlugIns(token);
        }
        
        public VideoOS.Event.PlatformPlugin.MapClient.MapPlugInItems GetPlugInItems(string token) {
            return base.Channel.GetPlugInItems(token);
        }
        
        public VideoOS.Event.PlatformPlugin.MapClient.MapPlugInItems GetPlugInItemChanges(string token, System.DateTime timestamp, int timeout) {
            return base.Channel.GetPlugInItemChanges(token, timestamp, timeout);
        }
        
        public void ActivatePlugInAction(string token, System.Guid typeID, string itemID, string actionID) {
            base.Channel.ActivatePlugInAction(token, typeID, itemID, actionID);
        }
        
        public byte[] GetIconData(string token, System.Guid type, System.Guid iconID) {
            return base.Channel.GetIconData(token, type, iconID);
        }
        
        public VideoOS.Event.PlatformPlugin.MapClient.TypeChanged GetTypeChanged(string token, System.Guid[] types, System.DateTime timestamp, int timeout) {
            return base.Channel.GetTypeChanged(token, types, timestamp, timeout);
        }
        
        public VideoOS.Event.PlatformPlugin.MapClient.VisualElementChange[] GetVisualElementChanges(string token, bool includeSubElementChanges, bool ignoreCleanup, string ID, System.DateTime timestamp, int timeout) {
            return base.Channel.GetVisualElementChanges(token, includeSubElementChanges, ignoreCleanup, ID, timestamp, timeout);
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class MapCommandCredentialsClient : System.ServiceModel.ClientBase<IMapCommandCredentials>, IMapCommandCredentials {
        
        public MapCommandCredentialsClient() {
        }
        
        public MapCommandCredentialsClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public MapCommandCredentialsClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public MapCommandCredentialsClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public MapCommandCredentialsClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public VideoOS.Event.PlatformPlugin.MapClient.VisualElement CreateObject(VideoOS.Event.PlatformPlugin.MapClient.VisualElement visualElement) {
            return base.Channel.CreateObject(visualElement);
        }
        
        public VideoOS.Event.PlatformPlugin.MapClient.VisualElement[] CreateObjects(VideoOS.Event.PlatformPlugin.MapClient.VisualElement[] visualElements) {
            return base.Channel.CreateObjects(visualElements);
        }
        
        public System.DateTime UpdateObject(VideoOS.Event.PlatformPlugin.MapClient.VisualElement visualElement, bool force) {
            return base.Channel.UpdateObject(visualElement, force);
        }
        
        public System.DateTime[] UpdateObjects(VideoOS.Event.PlatformPlugin.MapClient.VisualElement[] visualElements, bool force) {
            return base.Channel.UpdateObjects(visualElements, force);
        }
        
        public System.DateTime UpdateName(string ID, string visualOwnerID, string name, System.DateTime timestamp, bool force) {
            return base.Channel.UpdateName(ID, visualOwnerID, name, timestamp, force);
        }
        
        public System.DateTime UpdateBounds(string ID, string visualOwnerID, VideoOS.Event.PlatformPlugin.MapClient.Bounds bounds, System.DateTime timestamp, bool force) {
            return base.Channel.UpdateBounds(ID, visualOwnerID, bounds, timestamp, force);
        }
        
        public System.DateTime UpdateDisplayXML(string ID, string visualOwnerID, string displayXML, System.DateTime timestamp, bool force) {
            return base.Channel.UpdateDisplayXML(ID, visualOwnerID, displayXML, timestamp, force);
        }
        
        public VideoOS.Event.PlatformPlugin.MapClient.VisualElement GetObject(string ID, string visualOwnerID) {
            return base.Channel.GetObject(ID, visualOwnerID);
        }
        
        public VideoOS.Event.PlatformPlugin.MapClient.TypeForTree[] GetAllObjectsOfType(System.Guid type, System.Guid relationType, string ID, int maxLevels, bool includeRoot) {
            return base.Channel.GetAllObjectsOfType(type, relationType, ID, maxLevels, includeRoot);
        }
        
        public VideoOS.Event.PlatformPlugin.MapClient.VisualElement[] GetAllObjectsOnVisualElement(string ID) {
            return base.Channel.GetAllObjectsOnVisualElement(ID);
        }
        
        public VideoOS.Event.PlatformPlugin.MapClient.VisualElement[] GetObjectsWithinGPSArea(VideoOS.Event.PlatformPlugin.MapClient.Bounds area) {
            return base.Channel.GetObjectsWithinGPSArea(area);
        }
        
        public VideoOS.Event.PlatformPlugin.MapClient.TypeID[] GetAllObjectIDsOnVisualElement(string ID) {
            return base.Channel.GetAllObjectIDsOnVisualElement(ID);
        }
        
        public VideoOS.Event.PlatformPlugin.MapClient.VisualElement[] DeleteObject(VideoOS.Event.PlatformPlugin.MapClient.VisualElement visualElement) {
            return base.Channel.DeleteObject(visualElement);
        }
        
        public VideoOS.Event.PlatformPlugin.MapClient.VisualElement[] DeleteObjects(VideoOS.Event.PlatformPlugin.MapClient.VisualElement[] elementsToDelete) {
            return base.Channel.DeleteObjects(elementsToDelete);
        }
        
        public void DeleteObjectAndChildObjects(string ID, string visualOwnerID, bool recursive) {
            base.Channel.DeleteObjectAndChildObjects(ID, visualOwnerID, recursive);
        }
        
        public VideoOS.Event.PlatformPlugin.MapClient.MapPlugIn[] GetPlugIns() {
            return base.Channel.GetPlugIns();
        }
        
        public VideoOS.Event.PlatformPlugin.MapClient.MapPlugInItems GetPlugInItems() {
            return base.Channel.GetPlugInItems();
        }
        
        public VideoOS.Event.PlatformPlugin.MapClient.MapPlugInItems GetPlugInItemChanges(System.DateTime timestamp, int timeout) {
            return base.Channel.GetPlugInItemChanges(timestamp, timeout);
        }
        
        public void ActivatePlugInAction(System.Guid typeID, string itemID, string actionID) {
            base.Channel.ActivatePlugInAction(typeID, itemID, actionID);
        }
        
        public byte[] GetIconData(System.Guid type, System.Guid iconID) {
            return base.Channel.GetIconData(type, iconID);
        }
        
        public VideoOS.Event.PlatformPlugin.MapClient.TypeChanged GetTypeChanged(System.Guid[] types, System.DateTime timestamp, int timeout) {
            return base.Channel.GetTypeChanged(types, timestamp, timeout);
        }
        
        public VideoOS.Event.PlatformPlugin.MapClient.VisualElementChange[] GetVisualElementChanges(bool includeSubElementChanges, bool ignoreCleanup, string ID, System.DateTime timestamp, int timeout) {
            return base.Channel.GetVisualElementChanges(includeSubElementChanges, ignoreCleanup, ID, timestamp, timeout);
        }
    }
}
