/*
 * Copies a recorder-service PTZ session record into a public model whose properties serialize
 * under camel-case JSON names through Newtonsoft.Json attributes. The constructor is internal, so
 * instances are built from the proxy type inside this assembly, and each scalar is copied as it
 * is.
 */
using Newtonsoft.Json;
using System;
using VideoOS.Platform.SDK.Proxy.RecorderServices.Net;

namespace VideoOS.Platform.SDK.Config
{
    public class PtzSessionInfo
    {
        internal PtzSessionInfo(VideoOS.Platform.SDK.Proxy.RecorderServices.Net.PtzSessionInfo sessionInfo)
        {
            DeviceId = sessionInfo.DeviceId;
            PatrollingProfileId = sessionInfo.PatrollingProfileId;
            ManualPatrollingProfileId = sessionInfo.ManualPatrollingProfileId;
            // The nested user is wrapped, not shared; a null User still gives a non-null UserInfo
            // whose Sid and DisplayName are empty strings.
            UserInfo = new UserInfo(sessionInfo.User);
            Priority = sessionInfo.Priority;
            Reserved = sessionInfo.Reserved;
            IsPatrolling = sessionInfo.IsPatrolling;
            IsAnonymous = sessionInfo.IsAnonymous;
            IsPaused = sessionInfo.IsPaused;
            TimeoutSec = sessionInfo.TimeoutSec;
            TimeoutLeftSec = sessionInfo.TimeoutLeftSec;
            IsLicensed = sessionInfo.IsLicensed;
        }

        /// <summary>
        /// These JSON names are what serialized output carries, so renaming a property leaves the
        /// output unchanged but editing a name string changes it.
        /// </summary>
        [JsonProperty("deviceId")]
        public Guid DeviceId { get; set; }

        [JsonProperty("patrollingProfileId")]
        public Guid PatrollingProfileId { get; set; }

        [JsonProperty("manualPatrollingProfileId")]
        public Guid ManualPatrollingProfileId { get; set; }

        [JsonProperty("userInfo")]
        public UserInfo UserInfo { get; set; }

        [JsonProperty("priority")]
        public int Priority { get; set; }

        [JsonProperty("reserved")]
        public bool Reserved { get; set; }

        [JsonProperty("isPatrolling")]
        public bool IsPatrolling { get; set; }

        [JsonProperty("isAnonymous")]
        public bool IsAnonymous { get; set; }

        [JsonProperty("isPaused")]
        public bool IsPaused { get; set; }

        [JsonProperty("timeoutSec")]
        public int TimeoutSec { get; set; }

        [JsonProperty("timeoutLeftSec")]
        public int TimeoutLeftSec { get; set; }

        [JsonProperty("isLicensed")]
        public bool IsLicensed { get; set; }
    }
}
