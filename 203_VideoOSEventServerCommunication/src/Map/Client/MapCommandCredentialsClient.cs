using System;
using System.Security;
using System.ServiceModel;
using VideoOS.EventServer.Communication;

namespace VideoOS.EventServer.Communication.Map.Client {
    /// <summary>
    /// Provides a strongly typed wrapper client to do MapCommand
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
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
        
        public VideoOS.EventServer.Communication.Map.Client.VisualElement CreateObject(VideoOS.EventServer.Communication.Map.Client.VisualElement visualElement) {
            return base.Channel.CreateObject(visualElement);
        }
        
        public VideoOS.EventServer.Communication.Map.Client.VisualElement[] CreateObjects(VideoOS.EventServer.Communication.Map.Client.VisualElement[] visualElements) {
            return base.Channel.CreateObjects(visualElements);
        }
        
        public System.DateTime UpdateObject(VideoOS.EventServer.Communication.Map.Client.VisualElement visualElement, bool force) {
            return base.Channel.UpdateObject(visualElement, force);
        }
        
        public System.DateTime[] UpdateObjects(VideoOS.EventServer.Communication.Map.Client.VisualElement[] visualElements, bool force) {
            return base.Channel.UpdateObjects(visualElements, force);
        }
        
        public System.DateTime UpdateName(string ID, string visualOwnerID, string name, System.DateTime timestamp, bool force) {
            return base.Channel.UpdateName(ID, visualOwnerID, name, timestamp, force);
        }
        
        public System.DateTime UpdateBounds(string ID, string visualOwnerID, VideoOS.EventServer.Communication.Map.Client.Bounds bounds, System.DateTime timestamp, bool force) {
            return base.Channel.UpdateBounds(ID, visualOwnerID, bounds, timestamp, force);
        }
        
        public System.DateTime UpdateDisplayXML(string ID, string visualOwnerID, string displayXML, System.DateTime timestamp, bool force) {
            return base.Channel.UpdateDisplayXML(ID, visualOwnerID, displayXML, timestamp, force);
        }
        
        public VideoOS.EventServer.Communication.Map.Client.VisualElement GetObject(string ID, string visualOwnerID) {
            return base.Channel.GetObject(ID, visualOwnerID);
        }
        
        public VideoOS.EventServer.Communication.Map.Client.TypeForTree[] GetAllObjectsOfType(System.Guid type, System.Guid relationType, string ID, int maxLevels, bool includeRoot) {
            return base.Channel.GetAllObjectsOfType(type, relationType, ID, maxLevels, includeRoot);
        }
        
        public VideoOS.EventServer.Communication.Map.Client.VisualElement[] GetAllObjectsOnVisualElement(string ID) {
            return base.Channel.GetAllObjectsOnVisualElement(ID);
        }
        
        public VideoOS.EventServer.Communication.Map.Client.SimpleVisualElement[] GetAllObjectsContaining(System.Guid type, string[] ids) {
            return base.Channel.GetAllObjectsContaining(type, ids);
        }
        
        public VideoOS.EventServer.Communication.Map.Client.VisualElement[] GetObjectsWithinGPSArea(VideoOS.EventServer.Communication.Map.Client.Bounds area) {
            return base.Channel.GetObjectsWithinGPSArea(area);
        }
        
        public VideoOS.EventServer.Communication.Map.Client.TypeID[] GetAllObjectIDsOnVisualElement(string ID) {
            return base.Channel.GetAllObjectIDsOnVisualElement(ID);
        }
        
        public VideoOS.EventServer.Communication.Map.Client.VisualElement[] DeleteObject(VideoOS.EventServer.Communication.Map.Client.VisualElement visualElement) {
            return base.Channel.DeleteObject(visualElement);
        }
        
        public VideoOS.EventServer.Communication.Map.Client.VisualElement[] DeleteObjects(VideoOS.EventServer.Communication.Map.Client.VisualElement[] elementsToDelete) {
            return base.Channel.DeleteObjects(elementsToDelete);
        }
        
        public void DeleteObjectAndChildObjects(string ID, string visualOwnerID, bool recursive) {
            base.Channel.DeleteObjectAndChildObjects(ID, visualOwnerID, recursive);
        }
        
        public VideoOS.EventServer.Communication.Map.Client.MapPlugIn[] GetPlugIns() {
            return base.Channel.GetPlugIns();
        }
        
        public VideoOS.EventServer.Communication.Map.Client.MapPlugIn[] GetPlugInsExtended(System.Guid[] kinds, string language) {
            return base.Channel.GetPlugInsExtended(kinds, language);
        }
        
        public VideoOS.EventServer.Communication.Map.Client.MapPlugInItems GetPlugInItems() {
            return base.Channel.GetPlugInItems();
        }
        
        public VideoOS.EventServer.Communication.Map.Client.MapPlugInItems GetPlugInItemsExtended(System.Guid[] kinds, string language) {
            return base.Channel.GetPlugInItemsExtended(kinds, language);
        }
        
        public VideoOS.EventServer.Communication.Map.Client.MapPlugInItems GetPlugInItemChanges(System.DateTime timestamp, int timeout) {
            return base.Channel.GetPlugInItemChanges(timestamp, timeout);
        }
        
        public VideoOS.EventServer.Communication.Map.Client.MapPlugInItems GetPlugInItemChangesExtended(System.DateTime timestamp, int timeout, System.Guid[] kinds, string language) {
            return base.Channel.GetPlugInItemChangesExtended(timestamp, timeout, kinds, language);
        }
        
        public void ActivatePlugInAction(System.Guid typeID, string itemID, string actionID) {
            base.Channel.ActivatePlugInAction(typeID, itemID, actionID);
        }
        
        public byte[] GetIconData(System.Guid type, System.Guid iconID) {
            return base.Channel.GetIconData(type, iconID);
        }
        
        public VideoOS.EventServer.Communication.Map.Client.TypeChanged GetTypeChanged(System.Guid[] types, System.DateTime timestamp, int timeout) {
            return base.Channel.GetTypeChanged(types, timestamp, timeout);
        }
        
        public VideoOS.EventServer.Communication.Map.Client.VisualElementChange[] GetVisualElementChanges(bool includeSubElementChanges, bool ignoreCleanup, string ID, System.DateTime timestamp, int timeout) {
            return base.Channel.GetVisualElementChanges(includeSubElementChanges, ignoreCleanup, ID, timestamp, timeout);
        }
    }
}
