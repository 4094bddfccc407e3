/*
 * Builds Camera, CameraGroup and Server view models from a flat list of IState records. Each
 * property is filled by scanning that list for the first record with the entity's id and a given
 * PerformanceStateRuleConfigType code. A null list, or no matching record, leaves the property at
 * a fallback: State.Unknown for states, DateTime.MinValue for times and CameraState.NoConnection
 * for the detailed camera state. Each lookup rescans the whole list, so building one entity walks
 * it once per property.
 */
using System;
using System.Collections.Generic;
using VideoOS.Common.Definition;
using VideoOS.Common.State;

namespace VideoOS.UI.Common.WPF.Dashboard
{
    public class DashboardDataProviderBase
    {
        /// <summary>
        /// ServerOnline and UpdateTime are looked up under the camera's own id with the HostOnline
        /// code, so a host-online record must carry the camera id to be found. The detailed state
        /// comes from the CameraState record's TriggerValue, while CameraState itself comes from
        /// that record's State.
        /// </summary>
        public Camera NewCamera(Guid id, string name, IEnumerable<IState> currentStates)
        {
            return new Camera
            {
                Id = id,
                Name = name,
                LiveFps = currentStates != null ? GetCurrentState(id, currentStates, PerformanceStateRuleConfigType.CameraLiveFps) : VideoOS.Common.Definition.State.Unknown,
                RecordingFps = currentStates != null ? GetCurrentState(id, currentStates, PerformanceStateRuleConfigType.CameraRecordingFps) : VideoOS.Common.Definition.State.Unknown,
                UsedSpace = currentStates != null ? GetCurrentState(id, currentStates, PerformanceStateRuleConfigType.CameraUsedSpace) : VideoOS.Common.Definition.State.Unknown,
                ServerOnline = GetCurrentState(id, currentStates, PerformanceStateRuleConfigType.HostOnline),
                UpdateTime = GetUpdateTime(id, currentStates, PerformanceStateRuleConfigType.HostOnline),
                CameraState = GetCurrentState(id, currentStates, PerformanceStateRuleConfigType.CameraState),
                CameraDetailedState = GetTriggeredValue(id, currentStates, PerformanceStateRuleConfigType.CameraState)
            };
        }

        public CameraGroup NewCameraGroup(Guid id, string name)
        {
            return new CameraGroup
            {
                Id = id,
                Name = name
            };
        }

        /// <summary>
        /// ServerType is stored as passed; UpdateTime comes from the HostOnline record, or
        /// DateTime.MinValue when there is none.
        /// </summary>
        public Server NewServer(Guid id, string name, ServerType serverType, IEnumerable<IState> currentStates)
        {
            return new Server
            {
                ServiceAvailable = currentStates != null ? GetCurrentState(id, currentStates, PerformanceStateRuleConfigType.ServiceAvailable) : VideoOS.Common.Definition.State.Unknown,
                ServerOnline = currentStates != null ? GetCurrentState(id, currentStates, PerformanceStateRuleConfigType.HostOnline) : VideoOS.Common.Definition.State.Unknown,
                CpuUsage = currentStates != null ? GetCurrentState(id, currentStates, PerformanceStateRuleConfigType.ServerCpuUsage) : VideoOS.Common.Definition.State.Unknown,
                GPUDecoding = currentStates != null ? GetCurrentState(id, currentStates, PerformanceStateRuleConfigType.GPUDecoding) : VideoOS.Common.Definition.State.Unknown,
                GPUMemory = currentStates != null ? GetCurrentState(id, currentStates, PerformanceStateRuleConfigType.GPUMemory) : VideoOS.Common.Definition.State.Unknown,
                GPURendering = currentStates != null ? GetCurrentState(id, currentStates, PerformanceStateRuleConfigType.GPURendering) : VideoOS.Common.Definition.State.Unknown,
                FreeSpace = currentStates != null ? GetCurrentState(id, currentStates, PerformanceStateRuleConfigType.DiskFreeSpace) : VideoOS.Common.Definition.State.Unknown,
                Id = id,
                MemoryAvailable = currentStates != null ? GetCurrentState(id, currentStates, PerformanceStateRuleConfigType.ServerMemoryUsage) : VideoOS.Common.Definition.State.Unknown,
                Name = name,
                RetentionTime = currentStates != null ? GetCurrentState(id, currentStates, PerformanceStateRuleConfigType.StorageRetentionTime) : VideoOS.Common.Definition.State.Unknown,
                UpdateTime = GetUpdateTime(id, currentStates, PerformanceStateRuleConfigType.HostOnline),
                ServerType = serverType
            };
        }

        /// <summary>
        /// Converts the trigger value to int before the enum cast, so a fractional part is dropped:
        /// 2.0 or 2.7 both become CameraState value 2.
        /// </summary>
        private CameraState GetTriggeredValue(Guid id, IEnumerable<IState> currentStates, int configType)
        {
            if (currentStates == null)
                return CameraState.NoConnection;
            foreach (var state in currentStates)
            {
                if (state.Id == id && state.StateType == configType)
                {
                    return (CameraState)(int)state.TriggerValue;
                }
            }

            return CameraState.NoConnection;
        }

        /// <summary>
        /// DateTime.MinValue is the "no time known" marker; the tooltips in Server test for it
        /// before showing a time.
        /// </summary>
        private static DateTime GetUpdateTime(Guid guid, IEnumerable<IState> currentStates, int configType)
        {
            if (currentStates == null)
                return DateTime.MinValue;
            foreach (var state in currentStates)
            {
                if (state.Id == guid && state.StateType == configType)
                {
                    return state.UpdateDateTime;
                }
            }
            return DateTime.MinValue;
        }

        /// <summary>
        /// Only the first record matching both id and type counts; later duplicates are ignored.
        /// </summary>
        private static VideoOS.Common.Definition.State GetCurrentState(Guid id, IEnumerable<IState> currentStates, int type)
        {
            if (currentStates == null)
                return VideoOS.Common.Definition.State.Unknown;
            foreach (var state in currentStates)
            {
                if (state.Id == id && state.StateType == type)
                {
                    // The raw state number is cast straight to State, so a value with no named
                    // member passes through unchanged.
                    return (VideoOS.Common.Definition.State)state.State;
                }
            }
            return VideoOS.Common.Definition.State.Unknown;
        }
    }
}
