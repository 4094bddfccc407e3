/*
 * Adapts the controller manager's ServerCommandController to the patrolling editor. Each method
 * forwards a single call for profiles, presets or camera movement. Reads turn a null server result
 * into an empty collection and wrap raw presets as PatrollingPreset. Create and update return
 * whatever profile the server call returns.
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
    public class PatrollingProfileRepository : IPatrollingProfileRepository
    {
        [NotNull]
        private readonly IControllerManager _controllerManager;

        public PatrollingProfileRepository([NotNull] IControllerManager controllerManager)
        {
            controllerManager.NullCheck();

            _controllerManager = controllerManager;
        }

        /// <summary>
        /// Copies the server's profiles into a new list. A null result gives an empty list, never
        /// null.
        /// </summary>
        public List<IPatrollingProfile> GetPatrollingProfiles(Guid deviceId)
        {
            List<IPatrollingProfile> patrollingProfiles = new List<IPatrollingProfile>();
            var profiles = _controllerManager.ServerCommandController.GetPatrollingProfiles(deviceId);
            if (profiles != null)
            {
                foreach (var patrollingProfile in profiles)
                {
                    patrollingProfiles.Add(patrollingProfile);
                }
            }
            return patrollingProfiles;
        }

        /// <summary>
        /// Moving the camera to preset
        /// </summary>
        /// <param name="cameraId">camera ID</param>
        /// <param name="presetName">preset name</param>
        public void SelectPreset(Guid cameraId, string presetName)
        {
            // The preset is addressed by its name, not its id, and nothing about the outcome is
            // returned to the caller.
            _controllerManager.ServerCommandController.AsyncPtzPresetMoveTo(cameraId, presetName, null, true);
        }

        public IPatrollingProfile CreatePatrollingProfile(IPatrollingProfile patrollingProfile)
        {
            // The returned profile, not the argument, carries the values the server assigned, such
            // as the new Id.
            return _controllerManager.ServerCommandController.CreatePatrollingProfile(patrollingProfile);
        }

        public void DeletePatrollingProfile(Guid deviceId, Guid patrollingProfileId)
        {
            _controllerManager.ServerCommandController.DeletePatrollingProfile(deviceId, patrollingProfileId);
        }

        public IPatrollingProfile UpdatePatrollingProfile(IPatrollingProfile patrollingProfile)
        {
            return _controllerManager.ServerCommandController.UpdatePatrollingProfile(patrollingProfile);
        }

        /// <summary>
        /// Each raw preset becomes a PatrollingPreset with its Id turned into a string. A null
        /// server result yields an empty read-only collection.
        /// </summary>
        public ReadOnlyCollection<IPatrollingPreset> GetPresets(Guid cameraId)
        {
            var presets = _controllerManager.ServerCommandController.PresetsGet(cameraId, true);
            List<IPatrollingPreset> presetList = new List<IPatrollingPreset>();
            if (presets != null)
            {
                foreach (var preset in presets)
                {
                    presetList.Add(new PatrollingPreset(preset));
                }
            }
           
            return new ReadOnlyCollection<IPatrollingPreset>(presetList);
        }
    }
}
