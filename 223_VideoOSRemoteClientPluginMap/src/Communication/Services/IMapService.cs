/*
 * Declares the operations a map service implementation offers. Init receives a server address, an
 * IControllerManager, a server Guid and an OldConverterBase, while Close and CommunicationReady
 * take no arguments. Every other member takes exactly one request object from the CommObjects
 * namespace. It returns a Map client type, a DateTime, a byte array or nothing.
 */
using System;
using VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects;
using VideoOS.RemoteClient.Plugin.Map.Communication.Converters;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Plugin.Map.Communication.Services
{
    internal interface IMapService
    {
        /// <summary>
        /// The converter parameter is the abstract OldConverterBase, so any subclass of it, such as
        /// OldMapServiceCredentialsConverter, can be supplied.
        /// </summary>
        void Init(string serverAddress, IControllerManager controllerManager, Guid serverId,
            OldConverterBase oldConverter);

        void Close();

        void CommunicationReady();

        VideoOS.EventServer.Communication.Map.Client.VisualElement CreateObject(CreateObject createObject);

        VideoOS.EventServer.Communication.Map.Client.VisualElement[] CreateObjects(CreateObjects createObjects);

        /// <summary>
        /// A single update returns one DateTime and a batch update returns a DateTime array.
        /// UpdateName takes its own request carrying ID, owner ID, name and timestamp.
        /// </summary>
        DateTime UpdateObject(UpdateObject updateObject);

        DateTime[] UpdateObjects(UpdateObjects updateObjects);

        DateTime UpdateName(UpdateNameObject updateNameObject);

        VideoOS.EventServer.Communication.Map.Client.VisualElement GetObject(GetObject getObject);

        VideoOS.EventServer.Communication.Map.Client.TypeForTree[] GetAllObjectsOfType(GetAllObjectsOfType getAllObjectsOfType);

        VideoOS.EventServer.Communication.Map.Client.VisualElement[] GetAllObjectsOnVisualElement(OnVisualElementObject onVisualElementObject);

        VideoOS.EventServer.Communication.Map.Client.TypeID[] GetAllObjectIdsOnVisualElement(GetAllObjectIDsOnVisualElement getAllObjectIDsOnVisualElement);

        VideoOS.EventServer.Communication.Map.Client.VisualElement[] GetObjectsWithinGPSArea(GetObjectsWithinGPSArea getObjectsWithinGpsArea);

        /// <summary>
        /// The three delete operations return void. DeleteObjectAndChildObjects identifies its
        /// target by string IDs, and the other two by VisualElement.
        /// </summary>
        void DeleteObject(DeleteObject deleteObject);

        void DeleteObjects(DeleteObjects deleteObjects);

        void DeleteObjectAndChildObjects(DeleteObjectAndChildObjects deleteObjectAndChildObjects);

        VideoOS.EventServer.Communication.Map.Client.TypeChanged GetTypeChanged(GetTypeChanged getTypeChanged);

        VideoOS.EventServer.Communication.Map.Client.VisualElementChange[] GetVisualElementChanges(GetVisualElementChanges getVisualElementChanges);

        VideoOS.EventServer.Communication.Map.Client.MapPlugIn[] GetPlugins(GetPlugIns getPlugIns);

        VideoOS.EventServer.Communication.Map.Client.MapPlugInItems GetPluginItems(GetPlugInItems getPlugInItems);

        byte[] GetIconData(GetIconData getIconData);

        VideoOS.EventServer.Communication.Map.Client.MapPlugInItems GetPluginItemChanges(GetPlugInItemChanges getPlugInItemChanges);

        void ActivatePlugInAction(ActivatePlugInAction activatePlugInAction);

        /// <summary>
        /// The extended plug-in calls add kind and language filters to their base counterparts
        /// GetPluginItemChanges, GetPluginItems and GetPlugins, and keep the same return types.
        /// </summary>
        VideoOS.EventServer.Communication.Map.Client.MapPlugInItems GetPlugInItemChangesExtended(GetPlugInItemChangesExtended getPlugInItemChangesExtended);

        VideoOS.EventServer.Communication.Map.Client.MapPlugInItems GetPlugInItemsExtended(GetPlugInItemsExtended getPlugInItemsExtended);

        VideoOS.EventServer.Communication.Map.Client.MapPlugIn[] GetPlugInsExtended(GetPlugInsExtended getPlugInsExtended);

    }
}
