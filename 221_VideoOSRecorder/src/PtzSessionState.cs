/*
 * A snapshot of one device's PTZ session: the active patrolling profiles, the session owner, its
 * timeouts, flags, priority and licence state. PtzManager builds a default instance with empty ids
 * and zeros when a device has no controller, and PtzSessionStateChangedEventArgs carries a new and
 * an old instance. All properties have public setters, so a snapshot can be altered after
 * creation, and nothing keeps the flags consistent with each other.
 */
using System;
using VideoOS.Management.Common;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Ptz session state is used internaly to send session states.
    /// </summary>
    internal sealed class PtzSessionState
    {
        /// <summary>
        /// Gets or sets the device id.
        /// </summary>
        /// <value>The device id.</value>
        public Guid DeviceId { get; set; }

        /// <summary>
        /// Gets or sets the patrol schema id.
        /// </summary>
        /// <value>The patrol schema id.</value>
        public Guid PatrollingProfileId { get; set; }

        /// <summary>
        /// Gets or sets the patrol schema id for client initiated patrolling profile.
        /// </summary>
        /// <value>The patrol schema id.</value>
        public Guid ManualPatrollingProfileId { get; set; }

        /// <summary>
        /// Gets or sets the identity of the session owner.
        /// </summary>
        public Identity OwnerIdentity { get; set; }

        /// <summary>
        /// Gets or sets the timeout.
        /// </summary>
        /// <value>The timeout.</value>
        public int TimeoutInSec { get; set; }

        /// <summary>
        /// Gets or sets the timeout left.
        /// </summary>
        /// <value>The timeout left.</value>
        public int TimeoutLeftInSec { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the session is reserved.
        /// </summary>
        /// <value><c>true</c> if reserved; otherwise, <c>false</c>.</value>
        public bool IsReserved { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the session is anonymous.
        /// </summary>
        /// <value><c>true</c> if anonymous; otherwise, <c>false</c>.</value>
        public bool IsAnonymous { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the session is paused.
        /// </summary>
        /// <value><c>true</c> if paused; otherwise, <c>false</c>.</value>
        public bool IsPaused { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the session is patrolling.
        /// </summary>
        /// <value><c>true</c> if patrolling; otherwise, <c>false</c>.</value>
        public bool IsPatrolling { get; set; }

        /// <summary>
        /// Gets or sets the priority.
        /// </summary>
        /// <value>The priority.</value>
        public int Priority { get; set; }

        /// <summary>
        /// Gets or sets the activation time.
        /// </summary>
        /// <value>The time.</value>
        public DateTime Time { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the current user is licensed for the advanced PTZ functionality.
        /// </summary>
        /// <value><c>true</c> if licensed; otherwise, <c>false</c>.</value>
        public bool IsLicensed { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PtzSessionState"/> class.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="patrollingProfileId">The patrol schema id.</param>
        /// <param name="manualPatrollingProfileId">The client initiated patrol schema id.</param>
        /// <param name="ownerIdentity">The identity of the session owner.</param>
        /// <param name="timeoutInSec">The timeout.</param>
        /// <param name="timeoutLeftInSec">The timeout left.</param>
        /// <param name="isReserved">if set to <c>true</c> if reserved; otherwise, <c>false</c>.</param>
        /// <param name="isAnonymous">if set to <c>true</c> if anonymous; otherwise, <c>false</c>.</param>
        /// <param name="isPaused">if set to <c>true</c> if paused; otherwise, <c>false</c>.</param>
        /// <param name="isPatrolling">if set to <c>true</c> if patrolling; otherwise, <c>false</c>.</param>
        /// <param name="priority">The priority.</param>
        /// <param name="isLicensed">The license status.</param>
        public PtzSessionState(Guid deviceId, Guid patrollingProfileId, Guid manualPatrollingProfileId,
                               Identity ownerIdentity, int timeoutInSec, int timeoutLeftInSec,
                               bool isReserved, bool isAnonymous, bool isPaused, bool isPatrolling, int priority, bool isLicensed)
        {
            // Values are stored exactly as given, with no range or consistency checks; for
            // example, a timeoutLeftInSec larger than timeoutInSec is accepted.
            DeviceId = deviceId;
            // The default reply in PtzManager passes Guid.Empty here and for the manual id when a
            // device has no controller.
            PatrollingProfileId = patrollingProfileId;
            ManualPatrollingProfileId = manualPatrollingProfileId;
            // Time is not a parameter: it is stamped with DateTime.UtcNow when the object is
            // built, so it records the moment of creation in UTC unless a caller later overwrites
            // it through the public setter.
            Time = DateTime.UtcNow;
            // May be null; the default reply in PtzManager passes null as the owner.
            OwnerIdentity = ownerIdentity;
            // Both timeouts are whole seconds; the default reply sets them to 0.
            TimeoutInSec = timeoutInSec;
            TimeoutLeftInSec = timeoutLeftInSec;
            // The four flags are independent bools; nothing here stops, for example, IsPaused
            // being true while IsPatrolling is false.
            IsReserved = isReserved;
            IsAnonymous = isAnonymous;
            IsPaused = isPaused;
            IsPatrolling = isPatrolling;
            // Priority is an int with no bounds check; the default state uses 0.
            Priority = priority;
            // IsLicensed is supplied by the caller; PtzManager fills it from whether the
            // ExtendedPtz feature is licensed.
            IsLicensed = isLicensed;
        }
    }
}
