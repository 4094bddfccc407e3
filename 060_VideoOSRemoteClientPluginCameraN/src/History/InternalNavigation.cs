/*
 * Holds one fixed record of a navigation step: the camera, the map id and name, and the server it
 * belongs to. The constructor sets all four values once, and they can only be read afterwards.
 */
using System;

namespace VideoOS.RemoteClient.Plugin.CameraNavigation.History
{
    /// <summary>
    /// Internal presentation of a user navigation between maps and cameras.
    /// </summary>
    internal class InternalNavigation : ICloneable
    {
        private Guid _cameraId;
        private string _mapId;
        private string _mapName;
        private Guid _serverId;

        internal InternalNavigation(Guid cameraId, string mapId, string mapName, Guid serverId)
        {
            _cameraId = cameraId;
            _mapId = mapId;
            _serverId = serverId;
            _mapName = mapName;
        }

        internal Guid CameraId
        {
            get { return _cameraId; }
        }

        internal string MapId
        {
            get { return _mapId; }
        }

        internal string MapName
        {
            get { return _mapName; }
        }

        internal Guid ServerId
        {
            get { return _serverId; }
        }

        public object Clone()
        {
            // The clone is built through the constructor with the same four values. The Guids are
            // value types, and the two strings are shared references with the original.
            InternalNavigation navigationClone = new InternalNavigation(_cameraId, _mapId, _mapName, _serverId);
            return navigationClone;
        }
    }
}
