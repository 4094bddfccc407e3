using VideoOS.EventServer.Communication.Map.Client;
namespace VideoOS.RemoteClient.Plugin.Map.MapCommandServices {
    using System;
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.CodeDom.Compiler;
    using System.ServiceModel;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class MapCommandClient : System.ServiceModel.ClientBase<VideoOS.RemoteClient.Plugin.Map.MapCommandServices.IMapCommand>, VideoOS.RemoteClient.Plugin.Map.MapCommandServices.IMapCommand {

        public MapCommandClient() {
        }

        public MapCommandClient(string endpointConfigurationName) :
            base(endpointConfigurationName) {
        }

        public MapCommandClient(string endpointConfigurationName, string remoteAddress) :
            base(endpointConfigurationName, remoteAddress) {
        }

        public MapCommandClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) :
            base(endpointConfigurationName, remoteAddress) {
        }

        public MapCommandClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
            base(binding, remoteAddress) {
        }

        public VisualElement CreateObject(string token, VisualElement visualElement) {
            return base.Channel.CreateObject(token, visualElement);
        }

        public VisualElement[] CreateObjects(string token, VisualElement[] visualElements) {
            return base.Channel.CreateObjects(token, visualElements);
        }

        public System.DateTime UpdateObject(string token, VisualElement visualElement, bool force) {
            return base.Channel.UpdateObject(token, visualElement, force);
        }

        public System.DateTime[] UpdateObjects(string token, VisualElement[] visualElements, bool force) {
            return base.Channel.UpdateObjects(token, visualElements, force);
        }

        public System.DateTime UpdateName(string token, string ID, string visualOwnerID, string name, System.DateTime timestamp, bool force) {
            return base.Channel.UpdateName(token, ID, visualOwnerID, name, timestamp, force);
        }

        public System.DateTime UpdateBounds(string token, string ID, string visualOwnerID, Bounds bounds, System.DateTime timestamp, bool force) {
            return base.Channel.UpdateBounds(token, ID, visualOwnerID, bounds, timestamp, force);
        }

        public System.DateTime UpdateDisplayXML(string token, string ID, string visualOwnerID, string displayXML, System.DateTime timestamp, bool force) {
            return base.Channel.UpdateDisplayXML(token, ID, visualOwnerID, displayXML, timestamp, force);
        }

        public VisualElement GetObject(string token, string ID, string visualOwnerID) {
            return base.Channel.GetObject(token, ID, visualOwnerID);
        }

        public TypeForTree[] GetAllObjectsOfType(string token, System.Guid type, System.Guid relationType, string ID, int maxLevels) {
            return base.Channel.GetAllObjectsOfType(token, type, relationType, ID, maxLevels);
        }

        public VisualElement[] GetAllObjectsOnVisualElement(string token, string ID) {
            return base.Channel.GetAllObjectsOnVisualElement(token, ID);
        }

        public VisualElement[] GetObjectsWithinGPSArea(string token, Bounds area) {
            return base.Channel.GetObjectsWithinGPSArea(token, area);
        }

        public TypeID[] GetAllObjectIDsOnVisualElement(string token, string ID) {
            return base.Channel.GetAllObjectIDsOnVisualElement(token, ID);
        }

        public VisualElement[] DeleteObject(string token, VisualElement visualElement) {
            return base.Channel.DeleteObject(token, visualElement);
        }

        public VisualElement[] DeleteObjects(string token, VisualElement[] elementsToDelete) {
            return base.Channel.DeleteObjects(token, elementsToDelete);
        }

        public void DeleteObjectAndChildObjects(string token, string ID, string visualOwnerID, bool recursive) {
            base.Channel.DeleteObjectAndChildObjects(token, ID, visualOwnerID, recursive);
        }

        public MapPlugIn[] GetPlugIns(string token) {
            return base.Channel.GetPlugIns(token);
        }

        public MapPlugInItems GetPlugInItems(string token) {
            return base.Channel.GetPlugInItems(token);
        }

        public MapPlugInItems GetPlugInItemChanges(string token, System.DateTime timestamp, int timeout) {
            return base.Channel.GetPlugInItemChanges(token, timestamp, timeout);
        }

        public void ActivatePlugInAction(string token, System.Guid typeID, string itemID, string actionID) {
            base.Channel.ActivatePlugInAction(token, typeID, itemID, actionID);
        }

        public void UpdateToken(string oldToken, string newToken) {
            base.Channel.UpdateToken(oldToken, newToken);
        }

        public void Logout(string token) {
            base.Channel.Logout(token);
        }

        public byte[] GetIconData(string token, System.Guid type, System.Guid iconID) {
            return base.Channel.GetIconData(token, type, iconID);
        }

        public TypeChanged GetTypeChanged(string token, System.Guid[] types, System.DateTime timestamp, int timeout) {
            return base.Channel.GetTypeChanged(token, types, timestamp, timeout);
        }

        public VisualElementChange[] GetVisualElementChanges(string token, bool includeSubElementChanges, bool ignoreCleanup, string ID, System.DateTime timestamp, int timeout) {
            return base.Channel.GetVisualElementChanges(token, includeSubElementChanges, ignoreCleanup, ID, timestamp, timeout);
        }
    }
}
