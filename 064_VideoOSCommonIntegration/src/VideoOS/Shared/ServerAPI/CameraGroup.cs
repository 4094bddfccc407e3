using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// CameraGroup - For more information see <see href="../../understanding_videoos_platform/drarivel_server_custom_device_properties.htm" />.
    /// </summary>
    public sealed class CameraGroup : Group
    {
        #region Private fields

        /// <summary>
        /// Same object the base holds as GroupInfo; kept typed here to reach nested subgroups and
        /// camera ids.
        /// </summary>
        private VideoOS.WebService.Common.ServerCommandService.CameraGroupInfo _cameraGroupInfo;

        #endregion

        #region Public properties

        /// <summary>
        /// Subgroups contained by this CameraGroup as defined by the GroupId of this group
        /// </summary>
        public ReadOnlyCollection<CameraGroup> CameraGroups
        {
            get
            {
                // Rebuilt on every read; the returned group objects are new each time but compare
                // equal by GroupId.
                List<CameraGroup> groups = new List<CameraGroup>();
                // Nested subgroups are wrapped directly, not looked up in the configuration.
                foreach (VideoOS.WebService.Common.ServerCommandService.CameraGroupInfo groupInfo in _cameraGroupInfo.CameraGroups)
                {
                    groups.Add(new CameraGroup(ServerConfig, groupInfo));
                }
                return new ReadOnlyCollection<CameraGroup>(groups);
            }
        }

        /// <summary>
        /// Cameras contained by this CameraGroup as defined by the GroupId of this group
        /// </summary>
        public ReadOnlyCollection<Camera> Cameras
        {
            get
            {
                List<Camera> cameras = new List<Camera>();
                foreach (Guid cameraId in _cameraGroupInfo.Cameras)
                {
                    // Cameras are stored as ids and resolved through the configuration; the result
                    // is added unchecked, null included.
                    Camera camera = ServerConfig.GetCamera(cameraId);
                    cameras.Add(camera);
                }
                return new ReadOnlyCollection<Camera>(cameras);
            }
        }
        #endregion

        #region Internal constructor

        internal CameraGroup(ServerConfiguration serverConfiguration, VideoOS.WebService.Common.ServerCommandService.CameraGroupInfo cameraGroupInfo)
            : base(serverConfiguration, cameraGroupInfo)
        {
            _cameraGroupInfo = cameraGroupInfo;
        }

        #endregion
    }
}
