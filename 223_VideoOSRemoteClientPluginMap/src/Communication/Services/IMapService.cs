using System;
using VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects;
using VideoOS.RemoteClient.Plugin.Map.Communication.Converters;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Plugin.Map.Communication.Services
{
    /// <summary>
    /// Contract for a map service client. Every operation takes a request object and returns
    /// token-typed results. Init receives the converter used for credential-based types.
    /// </summary>
    internal interface IMapService
    {
        /// <summary>
        /// Takes the server address, the controller manager, the server Guid and the converter used
        /// to map results to credential-based types.
        /// </summary>
        void Init(string serverAddress, IControllerManager controllerManager, Guid serverId,
            OldConverterBase oldConverter);

        void Close();

        void CommunicationReady();

        VideoOS.RemoteClient.Plugin.Map.MapCommandToken.VisualElement CreateObject(CreateObject createObject);

        VideoOS.RemoteClient.Plugin.Map.MapCommandToken.VisualElement[] CreateObjects(CreateObjects createObjects);

        /// <summary>
        /// Returns the timestamp produced by the update.
        /// </summary>
        DateTime UpdateObject(UpdateObject updateObject);

        /// <summary>
        /// Returns one timestamp per element in the request.
        /// </summary>
        DateTime[] UpdateObjects(UpdateObjects updateObjects);

        DateTime UpdateName(UpdateNameObject updateNameObject);

        VideoOS.RemoteClient.Plugin.Map.MapCommandToken.VisualElement GetObject(GetObject getObject);

        VideoOS.RemoteClient.Plugin.Map.MapCommandToken.TypeForTree[] GetAllObjectsOfType(GetAllObjectsOfType getAllObjectsOfType);

        VideoOS.RemoteClient.Plugin.Map.MapCommandToken.VisualElement[] GetAllObjectsOnVisualElement(OnVisualElementObject onVisualElementObject);

        VideoOS.RemoteClient.Plugin.Map.MapCommandToken.TypeID[] GetAllObjectIdsOnVisualElement(GetAllObjectIDsOnVisualElement getAllObjectIDsOnVisualElement);

        VideoOS.RemoteClient.Plugin.Map.MapCommandToken.VisualElement[] GetObjectsWithinGPSArea(GetObjectsWithinGPSArea getObjectsWithinGpsArea);

        void DeleteObject(DeleteObject deleteObject);

        void DeleteObjects(DeleteObjects deleteObjects);

        void DeleteObjectAndChildObjects(DeleteObjectAndChildObjects deleteObjectAndChildObjects);

        VideoOS.RemoteClient.Plugin.Map.MapCommandToken.TypeChanged GetTypeChanged(GetTypeChanged getTypeChanged);

        /// <summary>
        /// Returns changes for the element named in the request, from its timestamp onward.
        /// </summary>
        VideoOS.RemoteClient.Plugin.Map.MapCommandToken.VisualElementChange[] GetVisualElementChanges(GetVisualElementChanges getVisualElementChanges);

        VideoOS.RemoteClient.Plugin.Map.MapCommandToken.MapPlugIn[] GetPlugins(GetPlugIns getPlugIns);

        VideoOS.RemoteClient.Plugin.Map.MapCommandToken.MapPlugInItems GetPluginItems(GetPlugInItems getPlugInItems);

        /// <summary>
        /// Returns raw icon bytes for the requested type and icon ID.
        /// </summary>
        byte[] GetIconData(GetIconData getIconData);

        VideoOS.RemoteClient.Plugin.Map.MapCommandToken.MapPlugInItems GetPluginItemChanges(GetPlugInItemChanges getPlugInItemChanges);

        /// <summary>
        /// No result is returned, so the request can report failure only by throwing.
        /// </summary>
        void ActivatePlugInAction(ActivatePlugInAction activatePlugInAction);

        VideoOS.RemoteClient.Plugin.Map.MapCommandToken.MapPlugInItems GetPlugInItemChangesExtended(GetPlugInItemChangesExtended getPlugInItemChangesExtended);

        VideoOS.RemoteClient.Plugin.Map.MapCommandToken.MapPlugInItems GetPlugInItemsExtended(GetPlugInItemsExtended getPlugInItemsExtended);

        VideoOS.RemoteClient.Plugin.Map.MapCommandToken.MapPlugIn[] GetPlugInsExtended(GetPlugInsExtended getPlugInsExtended);

    }
}
