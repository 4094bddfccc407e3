namespace VideoOS.EventServer.Communication.Map.Client {
    /// <summary>
    /// Provides a strongly typed wrapper client to do MapCommand
    /// with token requests
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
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
        
        public VideoOS.EventServer.Communication.Map.Client.VisualElement CreateObject(string token, VideoOS.EventServer.Communication.Map.Client.VisualElement visualElement) {
            return base.Channel.CreateObject(token, visualElement);
        }
        
        public VideoOS.EventServer.Communication.Map.Client.VisualElement[] CreateObjects(string token, VideoOS.EventServer.Communication.Map.Client.VisualElement[] visualElements) {
            return base.Channel.CreateObjects(token, visualElements);
        }
        
        public System.DateTime UpdateObject(string token, VideoOS.EventServer.Communication.Map.Client.VisualElement visualElement, bool force) {
            return base.Channel.UpdateObject(token, visualElement, force);
        }
        
        public System.DateTime[] UpdateObjects(string token, VideoOS.EventServer.Communication.Map.Client.VisualElement[] visualElements, bool force) {
            return base.Channel.UpdateObjects(token, visualElements, force);
        }
        
        public System.DateTime UpdateName(string token, string ID, string visualOwnerID, string name, System.DateTime timestamp, bool force) {
            return base.Channel.UpdateName(token, ID, visualOwnerID, name, timestamp, force);
        }
        
        public System.DateTime UpdateBounds(string token, string ID, string visualOwnerID, VideoOS.EventServer.Communication.Map.Client.Bounds bounds, System.DateTime timestamp, bool force) {
            return base.Channel.UpdateBounds(token, ID, visualOwnerID, bounds, timestamp, force);
        }
        
        public System.DateTime UpdateDisplayXML(string token, string ID, string visualOwnerID, string displayXML, System.DateTime timestamp, bool force) {
            return base.Channel.UpdateDisplayXML(token, ID, visualOwnerID, displayXML, timestamp, force);
        }
        
        public VideoOS.EventServer.Communication.Map.Client.VisualElement GetObject(string token, string ID, string visualOwnerID) {
            return base.Channel.GetObject(token, ID, visualOwnerID);
        }
        
        public VideoOS.EventServer.Communication.Map.Client.TypeForTree[] GetAllObjectsOfType(string token, System.Guid type, System.Guid relationType, string ID, int maxLevels, bool includeRoot) {
            return base.Channel.GetAllObjectsOfType(token, type, relationType, ID, maxLevels, includeRoot);
        }
        
        public VideoOS.EventServer.Communication.Map.Client.VisualElement[] GetAllObjectsOnVisualElement(string token, string ID) {
            return base.Channel.GetAllObjectsOnVisualElement(token, ID);
        }
        
        public VideoOS.EventServer.Communication.Map.Client.SimpleVisualElement[] GetAllObjectsContaining(string token, System.Guid type, string[] ids) {
            return base.Channel.GetAllObjectsContaining(token, type, ids);
        }
        
        public VideoOS.EventServer.Communication.Map.Client.VisualElement[] GetObjectsWithinGPSArea(string token, VideoOS.EventServer.Communication.Map.Client.Bounds area) {
            return base.Channel.GetObjectsWithinGPSArea(token, area);
        }
        
        public VideoOS.EventServer.Communication.Map.Client.TypeID[] GetAllObjectIDsOnVisualElement(string token, string ID) {
            return base.Channel.GetAllObjectIDsOnVisualElement(token, ID);
        }
        
        public VideoOS.EventServer.Communication.Map.Client.VisualElement[] DeleteObject(string token, VideoOS.EventServer.Communication.Map.Client.VisualElement visualElement) {
            return base.Channel.DeleteObject(token, visualElement);
        }
        
        public VideoOS.EventServer.Communication.Map.Client.VisualElement[] DeleteObjects(string token, VideoOS.EventServer.Communication.Map.Client.VisualElement[] elementsToDelete) {
            return base.Channel.DeleteObjects(token, elementsToDelete);
        }
        
        public void DeleteObjectAndChildObjects(string token, string ID, string visualOwnerID, bool recursive) {
            base.Channel.DeleteObjectAndChildObjects(token, ID, visualOwnerID, recursive);
        }
        
        public VideoOS.EventServer.Communication.Map.Client.MapPlugIn[] GetPlugIns(string token) {
            return base.Channel.GetPlugIns(token);
        }
        
        public VideoOS.EventServer.Communication.Map.Client.MapPlugIn[] GetPlugInsExtended(string token, System.Guid[] kinds, string language) {
            return base.Channel.GetPlugInsExtended(token, kinds, language);
        }
        
        public VideoOS.EventServer.Communication.Map.Client.MapPlugInItems GetPlugInItems(string token) {
            return base.Channel.GetPlugInItems(token);
        }
        
        public VideoOS.EventServer.Communication.Map.Client.MapPlugInItems GetPlugInItemsExtended(string token, System.Guid[] kinds, string language) {
            return base.Channel.GetPlugInItemsExtended(token, kinds, language);
        }
        
        public VideoOS.EventServer.Communication.Map.Client.MapPlugInItems GetPlugInItemChanges(string token, System.DateTime timestamp, int timeout) {
            return base.Channel.GetPlugInItemChanges(token, timestamp, timeout);
        }
        
        public VideoOS.EventServer.Communication.Map.Client.MapPlugInItems GetPlugInItemChangesExtended(string token, System.DateTime timestamp, int timeout, System.Guid[] kinds, string language) {
            return base.Channel.GetPlugInItemChangesExtended(token, timestamp, timeout, kinds, language);
        }
        
        public void ActivatePlugInAction(string token, System.Guid typeID, string itemID, string actionID) {
            base.Channel.ActivatePlugInAction(token, typeID, itemID, actionID);
        }
        
        public byte[] GetIconData(string token, System.Guid type, System.Guid iconID) {
            return base.Channel.GetIconData(token, type, iconID);
        }
        
        public VideoOS.EventServer.Communication.Map.Client.TypeChanged GetTypeChanged(string token, System.Guid[] types, System.DateTime timestamp, int timeout) {
            return base.Channel.GetTypeChanged(token, types, timestamp, timeout);
        }
        
        public VideoOS.EventServer.Communication.Map.Client.VisualElementChange[] GetVisualElementChanges(string token, bool includeSubElementChanges, bool ignoreCleanup, string ID, System.DateTime timestamp, int timeout) {
            return base.Channel.GetVisualElementChanges(token, includeSubElementChanges, ignoreCleanup, ID, timestamp, timeout);
        }
    }
}
