/*
 * Names the two map service variants the communication layer distinguishes: MapServiceCredential
 * and MapServiceToken.
 */
using VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects;
using VideoOS.RemoteClient.Plugin.Map.Communication.Converters;
using VideoOS.RemoteClient.Plugin.Map.Communication.Services;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Plugin.Map.Communication
{
    internal enum ServiceType
    {
        MapServiceCredential,
        MapServiceToken
    }
}
