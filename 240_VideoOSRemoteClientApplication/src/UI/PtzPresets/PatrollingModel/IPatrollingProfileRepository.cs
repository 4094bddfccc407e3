/*
 * Declares storage for PTZ patrolling: reading a camera's presets and a device's profiles,
 * selecting a preset by name, and creating, updating and deleting profiles.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Data.PTZ;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.UI.PtzPresets.PatrollingModel
{
    /// <summary>
    /// Implemented by <see cref="PatrollingProfileRepository"/>.
    /// </summary>
    public interface IPatrollingProfileRepository
    {
        ReadOnlyCollection<IPatrollingPreset> GetPresets(Guid cameraId);

        List<IPatrollingProfile> GetPatrollingProfiles(Guid deviceId);

        void SelectPreset(Guid cameraId, string presetName);

        /// <summary>
        /// Create and update return a profile rather than nothing, so callers can go on with the
        /// returned instance.
        /// </summary>
        IPatrollingProfile CreatePatrollingProfile(IPatrollingProfile patrollingProfile);

        IPatrollingProfile UpdatePatrollingProfile(IPatrollingProfile patrollingProfile);

        /// <summary>
        /// Deletion is keyed by the device id and the profile id, not by a profile object.
        /// </summary>
        void DeletePatrollingProfile(Guid deviceId, Guid patrollingProfileId);
    }
}
