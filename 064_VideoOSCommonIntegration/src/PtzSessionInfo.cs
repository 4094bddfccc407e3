using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using VideoOS.Management.Common;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Contains information about a Ptz session and the device owner.
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class PtzSessionInfo
    {
        /// <summary>
        /// Construct Ptz Session Info object.
        /// </summary>
        /// <param name="deviceId">The device id of the device.</param>
        /// <param name="patrollingProfileId">The id of the patrolling profile selected for the device.</param>
        /// <param name="manualPatrollingProfileId">The id of the selected manual patrolling profile or Guid.Empty if disabled.</param>
        /// <param name="ownerIdentity">The identity owning the Ptz lock, null if no owner.</param>
        /// <param name="isLocked">True if owner has locked the Ptz session.</param>
        /// <param name="isAnonymous">True if we own the Ptz session.</param>
        /// <param name="isPaused">True if the patrolling session has been paused.</param>
        /// <param name="isActive">True if the current patrolling session is active on the device.</param>
        /// <param name="priority">The priority of the current Ptz session.</param>
        /// <param name="isLicensed">
        /// True if Ptz actions are licensed for this device.
        /// Fisheye devices are always considered licensed.</param>
        public PtzSessionInfo(Guid deviceId, Guid patrollingProfileId, Guid manualPatrollingProfileId, VideoOS.Management.Common.Identity ownerIdentity,
            bool isLocked, bool isAnonymous, bool isPaused, bool isActive, int priority, bool isLicensed)
        {
            // Values are stored as given; nothing is checked, for example a null owner while
            // IsLocked is true.
            this.DeviceId = deviceId;
            this.PatrollingProfileId = patrollingProfileId;
            this.ManualPatrollingProfileId = manualPatrollingProfileId;
            this.OwnerIdentity = ownerIdentity;
            this.IsLocked = isLocked;
            this.IsAnonymous = isAnonymous;
            this.IsPaused = isPaused;
            this.IsActive = isActive;
            this.Priority = priority;
            this.IsLicensed = isLicensed;
        }

        /// <summary>
        /// The device id for the Ptz session.
        /// </summary>
        [DataMember]
        public Guid DeviceId { get; set; }

        /// <summary>
        /// The id of the patrolling profile selected.
        /// </summary>
        [DataMember]
        public Guid PatrollingProfileId { get; set; }

        /// <summary>
        /// The id of the manual patrolling profile selected.
        /// Will have Guid.Empty if no manual patrolling profile is selected (ie. pan/tilt mode).
        /// </summary>
        [DataMember]
        public Guid ManualPatrollingProfileId { get; set; }

        /// <summary>
        /// Current owner lock identity.
        /// Will be null if no lock is owned.
        /// </summary>
        [DataMember]
        public VideoOS.Management.Common.Identity OwnerIdentity { get; set; }

        /// <summary>
        /// True if current owner has locked the session.
        /// </summary>
        [DataMember]
        public bool IsLocked { get; set; }

        /// <summary>
        /// True if someone else or we own the PTZ session.
        /// </summary>
        [DataMember]
        public bool IsAnonymous { get; set; }

        /// <summary>
        /// True if the patrolling is paused.
        /// </summary>
        [DataMember]
        public bool IsPaused { get; set; }

        /// <summary>
        /// True if the current patrolling session is active.
        /// </summary>
        [DataMember]
        public bool IsActive { get; set; }

        /// <summary>
        /// The current priority of the owner of the Ptz Session.
        /// Only valid if IsAnonymous is false.
        /// </summary>
        [DataMember]
        public Int32 Priority { get; set; }

        /// <summary>
        /// True if Ptz actions are licensed for this device.
        /// When a Fisheye device does not have Ptz enabled, it can still use some Ptz features.
        /// In this case, we must know to not allow any actual Ptz operations.
        /// </summary>
        [DataMember]
        public bool IsLicensed { get; set; }
    }
}
