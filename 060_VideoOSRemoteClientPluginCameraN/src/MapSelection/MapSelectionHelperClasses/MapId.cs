/*
 * Pairs a map tree entry with the Guid of its server. Both values are set once in the constructor
 * and exposed as read-only properties.
 */
using System;
using VideoOS.EventServer.Communication.Map.Client;

namespace VideoOS.RemoteClient.Plugin.CameraNavigation.MapSelection.MapSelectionHelperClasses
{
    /// <summary>
    /// Class for storing type, id pairs.
    /// </summary>
    internal class MapId
    {
        public Guid ServerId { get; }
        public TypeForTree Map { get; }

        public MapId(TypeForTree map, Guid serverId)
        {
            Map = map;
            ServerId = serverId;
        }
    }
}
