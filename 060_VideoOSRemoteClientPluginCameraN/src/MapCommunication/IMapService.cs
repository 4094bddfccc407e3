/*
 * Declares three kinds of map service and a contract for a map service client. Init receives a
 * server address, controller manager, server ID and converter. Five query methods each take one
 * request object and return visual elements, tree entries or type IDs.
 */
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommunication.CommObjects;
using VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommunication.Converters;

namespace VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommunication
{
    internal enum ServiceType { MapService, MapServiceCredential, MapServiceToken }
}

namespace VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommunication.Services
{
    using VideoOS.EventServer.Communication.Map.Client;
    using System;

    interface IMapService
    {
        void Init(string serverAddress, IControllerManager controllerManager, Guid serverId, OldConverterBase oldConverter);
        void Close();
        void CommunicationReady();

        /// <summary>
        /// Each query takes its arguments as a single request type rather than separate parameters,
        /// so adding an argument changes that request class, not this signature.
        /// </summary>
        VisualElement GetObject(GetObject getObject);
        TypeForTree[] GetAllObjectsOfType(GetAllObjectsOfType getAllObjectsOfType);
        VisualElement[] GetAllObjectsOnVisualElement(OnVisualElementObject onVisualElementObject);
        TypeID[] GetAllObjectIdsOnVisualElement(GetAllObjectIDsOnVisualElement getAllObjectIDsOnVisualElement);
        VisualElement[] GetObjectsWithinGPSArea(GetObjectsWithinGPSArea getObjectsWithinGpsArea);
    }
}
