/*
 * Turns a performance-state reading (a state type plus a counter state) into a server event.
 * CurrentStateToEvent looks up the event type id in the static table and stops with null when
 * there is none. Otherwise it fills in the event source from the state's object id, a kind from
 * TypeToSourceKind and the server id from the type converter, and asks the state group provider
 * for the group of that event type. The lookup and kind helpers are static and hold no state, so
 * other code can call them without an instance.
 */
extern alias Integration;
using System;
using System.Collections.Generic;
using System.Linq;
using Integration::VideoOS.Common.Integration.Definition.Event;
using VideoOS.Common.Integration.StateServiceRef;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Events.Domain.Configuration.EventTypes;
using VideoOS.EventServer.Events.Domain.Entity;
using VideoOS.Management.Common;
using VideoOS.Platform;
using ServerEvent = VideoOS.EventServer.Events.Domain.Entity.Event;
using CounterState = VideoOS.Common.Integration.StateServiceRef.CounterState;

namespace VideoOS.Event.Server.Communication.Corporate
{
    internal class CurrentStateToEventMapper : ICurrentStateToEventMapper
    {
        private readonly IStateGroupIdProvider _stateGroupIdProvider;
        private readonly ITypeConverter _typeConverter;

        public CurrentStateToEventMapper(IStateGroupIdProvider stateGroupIdProvider, ITypeConverter typeConverter)
        {
            _stateGroupIdProvider = stateGroupIdProvider;
            _typeConverter = typeConverter;
        }

        /// <summary>
        /// Sentinel that TypeAndCounterStateToEventTypeId returns when a state type or counter
        /// state has no entry; CurrentStateToEvent compares against it to decide to return null.
        /// </summary>
        public static readonly Guid InvalidEventId = Guid.Empty;

        /// <summary>
        /// Map the Performance State to Builtin Event
        /// </summary>
        public static readonly Dictionary<int, Guid[]> TypeAndCounterStateToEventIdMap = new Dictionary<int, Guid[]>
        {
            { 3, new Guid[]
                {
                    BuiltInEventTypes.EventIDs.LiveFpsUndefined,
                    BuiltInEventTypes.EventIDs.LiveFPSNormal,
                    BuiltInEventTypes.EventIDs.LiveFPSWarning,
                    BuiltInEventTypes.EventIDs.LiveFPSCritical
                }
            },
            { 4, new Guid[]
                {
                    BuiltInEventTypes.EventIDs.RecordingFPSUndefined,
                    BuiltInEventTypes.EventIDs.RecordingFPSNormal,
                    BuiltInEventTypes.EventIDs.RecordingFPSWarning,
                    BuiltInEventTypes.EventIDs.RecordingFPSCritical
                }
            },
            { 5, new Guid[]
                {
                    BuiltInEventTypes.EventIDs.UsedSpaceUndefined,
                    BuiltInEventTypes.EventIDs.UsedSpaceNormal,
                    BuiltInEventTypes.EventIDs.UsedSpaceWarning,
                    BuiltInEventTypes.EventIDs.UsedSpaceCritical
                }
            },
            { 1, new Guid[]
                {
                    BuiltInEventTypes.EventIDs.CPUUsageUndefined,
                    BuiltInEventTypes.EventIDs.CPUUsageNormal,
                    BuiltInEventTypes.EventIDs.CPUUsageWarning,
                    BuiltInEventTypes.EventIDs.CPUUsageCritical
                }
            },
            { 2, new Guid[]
                {
                    BuiltInEventTypes.EventIDs.MemoryUsageUndefined,
                    BuiltInEventTypes.EventIDs.MemoryUsageNormal,
                    BuiltInEventTypes.EventIDs.MemoryUsageWarning,
                    BuiltInEventTypes.EventIDs.MemoryUsageCritical
                }
            },
            { 6, new Guid[]
                {
                    BuiltInEventTypes.EventIDs.FreeSpaceUndefined,
                    BuiltInEventTypes.EventIDs.FreeSpaceNormal,
                    BuiltInEventTypes.EventIDs.FreeSpaceWarning,
                    BuiltInEventTypes.EventIDs.FreeSpaceCritical
                }
            },
            { 7, new Guid[]
                {
                    BuiltInEventTypes.EventIDs.RetentionTimeUndefined,
                    BuiltInEventTypes.EventIDs.RetentionTimeNormal,
                    BuiltInEventTypes.EventIDs.RetentionTimeWarning,
                    BuiltInEventTypes.EventIDs.RetentionTimeCritical
                }
            },
            { 8, new Guid[]
                {
                    BuiltInEventTypes.EventIDs.ServiceAvailableUndefined,
                    BuiltInEventTypes.EventIDs.ServiceAvailableNormal,
                    BuiltInEventTypes.EventIDs.ServiceAvailableUndefined,
                    BuiltInEventTypes.EventIDs.ServiceAvailableCritical
                }
            },
            { 15, new Guid[]
                {
                    BuiltInEventTypes.EventIDs.GPUDecodingUndefined,
                    BuiltInEventTypes.EventIDs.GPUDecodingNormal,
                    BuiltInEventTypes.EventIDs.GPUDecodingWarning,
                    BuiltInEventTypes.EventIDs.GPUDecodingCritical
                }
            },
            { 16, new Guid[]
                {
                    BuiltInEventTypes.EventIDs.GPUMemoryUndefined,
                    BuiltInEventTypes.EventIDs.GPUMemoryNormal,
                    BuiltInEventTypes.EventIDs.GPUMemoryWarning,
                    BuiltInEventTypes.EventIDs.GPUMemoryCritical
                }
            },
            { 17, new Guid[]
                {
                    BuiltInEventTypes.EventIDs.GPURenderingUndefined,
                    BuiltInEventTypes.EventIDs.GPURenderingNormal,
                    BuiltInEventTypes.EventIDs.GPURenderingWarning,
                    BuiltInEventTypes.EventIDs.GPURenderingCritical
                }
            }
        };

        /// <summary>
        /// Returns null instead of an event when the state type and counter state pair has no
        /// mapping, so callers must handle null.
        /// </summary>
        public ServerEvent CurrentStateToEvent(CurrentState currentState)
        {
            Guid eventId = TypeAndCounterStateToEventTypeId(currentState.StateType, currentState.State);
            if (eventId == InvalidEventId) { return null; }

            // Only the ServerId of this FQID is used; if the converter finds nothing, ServerId
            // stays null while ObjectId is still set from the state.
            FQID fqid = _typeConverter.GetFQID(currentState.Id);

            // The source kind comes from TypeToSourceKind and falls through to Guid.Empty for
            // types in neither list. The timestamp is the reading's UpdateTime, not the time the
            // event is built.
            return new ServerEvent
            {
                Id = Guid.Empty,
                EventSource = new FQID { ObjectId = currentState.Id, Kind = TypeToSourceKind(currentState.StateType), ServerId = fqid?.ServerId },
                EventType = new EventType { Id = eventId, StateGroupId = _stateGroupIdProvider.GetStateGroupIdFromEventId(eventId) },
                Timestamp = currentState.UpdateTime
            };
        }

        /// <summary>
        /// The table is keyed by state type, and each array holds four ids in the order Undefined,
        /// Normal, Warning, Critical. The array is indexed by the integer value of the counter
        /// state. For example, type 4 with a counter state whose value is 3 gives
        /// RecordingFPSCritical, while type 9, or any value below 0 or above 3, gives
        /// InvalidEventId.
        /// </summary>
        public static Guid TypeAndCounterStateToEventTypeId(int stateType, CounterState counterState)
        {
            // Checking the key first makes unknown state types return the sentinel instead of
            // throwing KeyNotFoundException.
            if (!TypeAndCounterStateToEventIdMap.ContainsKey(stateType)) { return InvalidEventId; }
            var values = TypeAndCounterStateToEventIdMap[stateType];
            // The range check keeps counter state values outside the four slots from indexing past
            // the array.
            if ((int)counterState < 0 || (int)counterState >= values.Length) { return InvalidEventId; }
            return values[(int)counterState];
        }

        /// <summary>
        /// Picks the kind of device an event source belongs to. The camera list is checked first,
        /// so a type in both lists counts as a camera. Type 8, whose table entries are the
        /// ServiceAvailable events, is treated as a server even when it is not in ServerTypes, and
        /// anything else yields Guid.Empty.
        /// </summary>
        public static Guid TypeToSourceKind(int stateType)
        {
            if (PerformanceStateRuleConfigType.CameraTypes.Contains(stateType))
            {
                return Kind.Camera;
            }
            if (PerformanceStateRuleConfigType.ServerTypes.Contains(stateType))
            {
                return Kind.Server;
            }
            if (stateType == 8)
            {
                return Kind.Server;
            }
            return Guid.Empty;
        }
    }
}
