using System;
using VideoOS.Shared.ServerAPI.Interface.RecorderAPI;

namespace VideoOS.Shared.ServerAPI.Interface
{
    /// <summary> 
    /// Contains an interface which represents informations about 
    /// PTZ session and where it is associated with.
    /// </summary>
    public interface IPtzSessionInfo
    {
        /// <summary> 
        /// Device Id.
        /// </summary>
        Guid DeviceId { get; set; }

        /// <summary> 
        /// Guid of current patrolling profile
        /// </summary>
        Guid PatrollingProfileId { get; set; }

        /// <summary>
        /// Guid of current manual patrolling profile
        /// </summary>
        Guid ManualPatrollingProfileId { get; set; }

        /// <summary> 
        /// User that created the PTZ session
        /// </summary>
        RecorderAPI.IUserInfo User { get; set; }

        /// <summary>
        /// Priority level compared to other PTZ sessions
        /// </summary>
        int Priority { get; set; }

        /// <summary>
        /// PTZ session is reserved
        /// </summary>
        bool Reserved { get; set; }

        /// <summary>
        /// PTZ session is doing patrolling now
        /// </summary>
        bool IsPatrolling { get; set; }

        /// <summary>
        /// Represents if the session is anonymous
        /// </summary>
        bool IsAnonymous { get; set; }

        /// <summary>
        /// Represents if PTZ session is in paused state.
        /// </summary>
        bool IsPaused { get; set; }
        
        /// <summary>
        /// How many seconds the PTZsession will be active
        /// </summary>
        int TimeoutSec { get; set; }
        
        /// <summary>
        /// How many seconds until the PTZsession will be terminated if not 
        /// activity on the device. Every successful PTZ command will append
        /// this duration by TimeoutSec again.
        /// </summary>
        int TimeoutLeftSec { get; set; }

        /// <summary>
        /// The license flag for PTZ 
        /// </summary>
        bool IsLicensed { get; set; }
    }
}
