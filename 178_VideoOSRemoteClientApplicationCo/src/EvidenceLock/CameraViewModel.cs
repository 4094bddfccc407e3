/*
 * Builds a read-only camera entry for the evidence lock views from a server-side camera. On top of
 * the base device identity and rights, it adds an edge-storage flag, the retention options the
 * camera's server offers, and view models for the camera's related devices. FromCamera is the
 * public entry point: it reads the retention setting from the camera's server configuration and
 * converts related devices through ToViewModels, which calls FromCamera again for any related
 * device that is itself a camera. The constructor copies every incoming sequence into an array, so
 * lazy queries are evaluated once, at construction.
 */
namespace VideoOS.RemoteClient.Application.Components.EvidenceLock
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using VideoOS.Shared.ServerAPI;

    /// <summary>
    /// Model describing a camera.
    /// </summary>
    public class CameraViewModel : DeviceViewModel
    {
        #region Private Members
        /// <summary>
        /// Fixed at construction; the properties hand out these arrays typed as IEnumerable,
        /// without copying them.
        /// </summary>
        private readonly DeviceViewModel[] _relatedDevices;
        private readonly RetentionOptionViewModel[] _availableRetentionOptions;
        private readonly bool _isEdgeStorage;
        #endregion

        #region Initialization

        /// <summary>
        /// ToArray here forces the lazy ToViewModels iterator and the Distinct query to run now, so
        /// later reads see a stable snapshot instead of rebuilding view models; a null sequence
        /// throws here.
        /// </summary>
        internal CameraViewModel(Guid id, Guid serverId, bool isEdgeStorage, string name, bool createRights, bool updateRights, bool viewRights, IEnumerable<RetentionOptionViewModel> retentionOptions, IEnumerable<DeviceViewModel> relatedDevices)
            : base(id, serverId, name, createRights, updateRights, viewRights)
        {
            this._relatedDevices = relatedDevices.ToArray();
            this._availableRetentionOptions = retentionOptions.ToArray();
            this._isEdgeStorage = isEdgeStorage;
        }

        /// <summary>
        /// Leaves edge storage off; the params array lets callers list related devices inline.
        /// </summary>
        internal CameraViewModel(Guid id, Guid serverId, string name, bool createRights, bool updateRights, bool viewRights, IEnumerable<RetentionOptionViewModel> retentionOptions, params DeviceViewModel[] relatedDevices)
            : this(id, serverId, false, name, createRights, updateRights, viewRights, retentionOptions, relatedDevices)
        {
        }

        internal CameraViewModel(Guid id, Guid serverId, string name, bool createRights, bool updateRights, bool viewRights, IEnumerable<RetentionOptionViewModel> retentionOptions)
            : this(id, serverId, false, name, createRights, updateRights, viewRights, retentionOptions, new DeviceViewModel[] { })
        {
        }

        /// <summary>
        /// Here isEdgeStorage comes after name, while the main constructor takes it before name, so
        /// arguments must be placed by position with care.
        /// </summary>
        internal CameraViewModel(Guid id, Guid serverId, string name, bool isEdgeStorage, bool createRights, bool updateRights, bool viewRights, IEnumerable<RetentionOptionViewModel> retentionOptions)
            : this(id, serverId, isEdgeStorage, name, createRights, updateRights, viewRights, retentionOptions, new DeviceViewModel[] { })
        {
        }

        public static CameraViewModel FromCamera(Camera camera)
        {
            // Starts as an empty sequence, so a server without a retention setting yields a camera
            // with no options rather than a null collection.
            IEnumerable<RetentionOptionViewModel> retentionOptions = Enumerable.Repeat((RetentionOptionViewModel)null, 0);
            RetentionSetting retentionSetting = camera.ServerConfig.GetRetentionSetting(camera.ServerId);
            if (retentionSetting != null)
            {
                // Distinct drops duplicate options using RetentionOptionViewModel's own equality;
                // the query stays lazy until the constructor copies it.
                retentionOptions = retentionSetting.RetentionOptions
                    .Select(ro => new RetentionOptionViewModel(ro))
                    .Distinct();
            }
            // For related cameras, ToViewModels calls back into FromCamera, so their retention
            // options and related devices are looked up too.
            return new CameraViewModel(camera.DeviceId, camera.ServerId, camera.EdgeStoragePlayback, camera.Name, camera.CameraAccess.RetentionCreate, camera.CameraAccess.RetentionUpdate, camera.CameraAccess.RetentionView, retentionOptions, camera.RelatedDevices.ToViewModels());
        }

        #endregion

        #region Public Properties

        public IEnumerable<DeviceViewModel> RelatedDevices { get { return this._relatedDevices; } }

        public IEnumerable<RetentionOptionViewModel> AvailableRetentionOptions { get { return this._availableRetentionOptions; } }

        public bool EdgeStorage { get { return this._isEdgeStorage; } }

        #endregion
    }
}
