/*
 * Holds one patrolling profile in settable properties, built empty or copied field by field from
 * any IPatrollingProfile.
 */
using System;

namespace VideoOS.RemoteClient.Data.PTZ
{
    public class PatrollingProfile : IPatrollingProfile
    {
        #region Ctor

        public PatrollingProfile() { }

        public PatrollingProfile(IPatrollingProfile src)
        {
            Id = src.Id;
            Name = src.Name;
            DeviceId = src.DeviceId;
            // Copies only the array reference, so source and copy share one steps array and a step
            // replaced in one shows in the other.
            PatrollingSteps = src.PatrollingSteps;
            EndPositionPresetId = src.EndPositionPresetId;
        }

        #endregion

        #region IPatrollingProfile properties

        public Guid Id { get; set; }

        public string Name { get; set; }

        public Guid DeviceId { get; set; }

        public IPatrollingStep[] PatrollingSteps { get; set; }

        public string EndPositionPresetId { get; set; }
        #endregion

        /// <summary>
        /// Returns Name alone, which is null until a name is set.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
