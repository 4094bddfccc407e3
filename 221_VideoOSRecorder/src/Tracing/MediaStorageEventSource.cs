/*
 * Defines a tracing provider that a media storage reader uses to log its creation and to wrap each
 * navigation, read and query call in a start event and a stop event. Each public method writes one
 * event, and only when a listener has enabled the source, so a call costs little while tracing is
 * off. The start and stop events of one operation share a task value, so trace tools can pair them
 * into a timed activity. All events are Informational, carry one keyword and are reached through
 * the shared Instance.
 */
using System;
using System.Diagnostics.Tracing;
using System.Threading.Tasks;

namespace VideoOS.Recorder.Tracing {
    /// <summary>
    /// Listeners subscribe by this name or Guid. Changing either one detaches existing trace
    /// sessions and collection settings from these events.
    /// </summary>
    [EventSource(Name = "VideoOS-Recorder-MediaStorageReader", Guid = "D22DD8D4-0DA9-41A4-BF49-E942EE43D410")]
    internal sealed class MediaStorageEventSource : EventSource
    {
        /// <summary>
        /// Created once, when the class is first used. Callers reach every event method through
        /// this property.
        /// </summary>
        public static MediaStorageEventSource Instance { get; } = new MediaStorageEventSource();

        /// <summary>
        /// The constructor is private so that Instance stays the only object registered under this
        /// provider name, since EventSource expects one object per provider.
        /// </summary>
        private MediaStorageEventSource()
        {
        }

        /// <summary>
        /// Keyword values are bit flags that a listener combines into a mask. Every event here
        /// carries StorageReader, so enabling bit 1 turns all of them on.
        /// </summary>
        public static class Keywords
        {
            /// <summary>
            /// A new keyword needs an unused power of two, such as 2 or 4, so that a mask can
            /// select it on its own.
            /// </summary>
            public const EventKeywords StorageReader = (EventKeywords)1;
        }

        /// <summary>
        /// Each task groups a start event with its stop event. The value goes into the manifest, so
        /// both events of one operation must name the same task here.
        /// </summary>
        public static class Tasks
        {
            public const EventTask MoveTo = (EventTask)1;
            public const EventTask MoveFirst = (EventTask)2;
            public const EventTask MoveLast = (EventTask)3;
            public const EventTask MoveNext = (EventTask)4;
            public const EventTask MovePrevious = (EventTask)5;
            public const EventTask MoveNextSequence = (EventTask)6;
            public const EventTask MovePreviousSequence = (EventTask)7;
            public const EventTask ReadMediaData = (EventTask)8;
            public const EventTask GetGop = (EventTask)9;
            /// <summary>
            /// Task values only need to be distinct from each other. The value 10 is not assigned
            /// to any task.
            /// </summary>
            public const EventTask FindEarliestMediaTime = (EventTask)11;
            public const EventTask GetSequences = (EventTask)12;
        }

        /// <summary>
        /// Each id must equal both the Event attribute's id and the number passed to WriteEvent in
        /// the same method, because listeners decode a payload by the id it was written with.
        /// </summary>
        private static class EventId
        {
            /// <summary>
            /// Creation has a single event with no task, so it shows as a point in time rather than
            /// as an activity.
            /// </summary>
            public const ushort StorageReader_Created = 100;
            /// <summary>
            /// Start ids are odd and each stop id is the next even number. For example, MoveTo uses
            /// 101 and 102, and GetGop uses 117 and 118.
            /// </summary>
            public const ushort StorageReader_MoveTo_Start = 101;
            public const ushort StorageReader_MoveTo_Stop = 102;
            public const ushort StorageReader_MoveFirst_Start = 103;
            public const ushort StorageReader_MoveFirst_Stop = 104;
            public const ushort StorageReader_MoveLast_Start = 105;
            public const ushort StorageReader_MoveLast_Stop = 106;
            public const ushort StorageReader_MoveNext_Start = 107;
            public const ushort StorageReader_MoveNext_Stop = 108;
            public const ushort StorageReader_MovePrevious_Start = 109;
            public const ushort StorageReader_MovePrevious_Stop = 110;
            public const ushort StorageReader_MoveNextSequence_Start = 111;
            public const ushort StorageReader_MoveNextSequence_Stop = 112;
            public const ushort StorageReader_MovePreviousSequence_Start = 113;
            public const ushort StorageReader_MovePreviousSequence_Stop = 114;
            public const ushort StorageReader_ReadMediaData_Start = 115;
            public const ushort StorageReader_ReadMediaData_Stop = 116;
            public const ushort StorageReader_GetGop_Start = 117;
            public const ushort StorageReader_GetGop_Stop = 118;
            /// <summary>
            /// The ids jump from 118 to 121 here, and the odd start, even stop pattern continues.
            /// </summary>
            public const ushort StorageReader_FindEarliestMediaTime_Start = 121;
            public const ushort StorageReader_FindEarliestMediaTime_Stop = 122;
            public const ushort StorageReader_GetSequences_Start = 123;
            public const ushort StorageReader_GetSequences_Stop = 124;
        }

        /// <summary>
        /// The message shows the reader type and the instance id. The deviceId and tracks values
        /// travel only in the payload, where they still appear as named fields.
        /// </summary>
        [Event(EventId.StorageReader_Created, Version = 0, Level = EventLevel.Informational, Keywords = Keywords.StorageReader,
            Message = "Created media storage reader for device {1} ({0})")]
        public void StorageReader_Created(long instanceId, string storageReaderType, Guid deviceId, string tracks)
        {
            // With four mixed-type arguments, this call goes through the WriteEvent overload that
            // takes an object array and boxes each value. The IsEnabled check skips that work when
            // nobody listens. The argument order must match the parameter order, because the
            // manifest uses it as the field order.
            if (IsEnabled()) WriteEvent(EventId.StorageReader_Created, instanceId, storageReaderType, deviceId, tracks);
        }

        /// <summary>
        /// Opcode Start with task MoveTo opens an activity, and the stop event with the same task
        /// closes it. Trace tools report the time between the two as the duration.
        /// </summary>
        [Event(EventId.StorageReader_MoveTo_Start, Version = 0, Level = EventLevel.Informational, Keywords = Keywords.StorageReader,
            Task = Tasks.MoveTo, Opcode = EventOpcode.Start,
            Message = "MoveTo start ({0})")]
        public void StorageReader_MoveTo_Start(long instanceId)
        {
            // WriteEvent has an overload for an id plus one long, so this call needs no argument
            // array.
            if (IsEnabled()) WriteEvent(EventId.StorageReader_MoveTo_Start, instanceId);
        }

        /// <summary>
        /// The {0} placeholder inserts the instanceId, which tells apart the events of several
        /// readers logging at the same time.
        /// </summary>
        [Event(EventId.StorageReader_MoveTo_Stop, Version = 0, Level = EventLevel.Informational, Keywords = Keywords.StorageReader,
            Task = Tasks.MoveTo, Opcode = EventOpcode.Stop,
            Message = "MoveTo stop ({0})")]
        public void StorageReader_MoveTo_Stop(long instanceId)
        {
            if (IsEnabled()) WriteEvent(EventId.StorageReader_MoveTo_Stop, instanceId);
        }

        /// <summary>
        /// MoveFirst follows the same pattern as MoveTo. Adding an operation means one new task
        /// value, two new ids and two methods that keep them in step.
        /// </summary>
        [Event(EventId.StorageReader_MoveFirst_Start, Version = 0, Level = EventLevel.Informational, Keywords = Keywords.StorageReader,
            Task = Tasks.MoveFirst, Opcode = EventOpcode.Start,
            Message = "MoveFirst start ({0})")]
        public void StorageReader_MoveFirst_Start(long instanceId)
        {
            if (IsEnabled()) WriteEvent(EventId.StorageReader_MoveFirst_Start, instanceId);
        }

        [Event(EventId.StorageReader_MoveFirst_Stop, Version = 0, Level = EventLevel.Informational, Keywords = Keywords.StorageReader,
            Task = Tasks.MoveFirst, Opcode = EventOpcode.Stop,
            Message = "MoveFirst stop ({0})")]
        public void StorageReader_MoveFirst_Stop(long instanceId)
        {
            if (IsEnabled()) WriteEvent(EventId.StorageReader_MoveFirst_Stop, instanceId);
        }

        [Event(EventId.StorageReader_MoveLast_Start, Version = 0, Level = EventLevel.Informational, Keywords = Keywords.StorageReader,
            Task = Tasks.MoveLast, Opcode = EventOpcode.Start,
            Message = "MoveLast start ({0})")]
        public void StorageReader_MoveLast_Start(long instanceId)
        {
            if (IsEnabled()) WriteEvent(EventId.StorageReader_MoveLast_Start, instanceId);
        }

        [Event(EventId.StorageReader_MoveLast_Stop, Version = 0, Level = EventLevel.Informational, Keywords = Keywords.StorageReader,
            Task = Tasks.MoveLast, Opcode = EventOpcode.Stop,
            Message = "MoveLast stop ({0})")]
        public void StorageReader_MoveLast_Stop(long instanceId)
        {
            if (IsEnabled()) WriteEvent(EventId.StorageReader_MoveLast_Stop, instanceId);
        }

        [Event(EventId.StorageReader_MoveNext_Start, Version = 0, Level = EventLevel.Informational, Keywords = Keywords.StorageReader,
            Task = Tasks.MoveNext, Opcode = EventOpcode.Start,
            Message = "MoveNext start ({0})")]
        public void StorageReader_MoveNext_Start(long instanceId)
        {
            if (IsEnabled()) WriteEvent(EventId.StorageReader_MoveNext_Start, instanceId);
        }

        [Event(EventId.StorageReader_MoveNext_Stop, Version = 0, Level = EventLevel.Informational, Keywords = Keywords.StorageReader,
            Task = Tasks.MoveNext, Opcode = EventOpcode.Stop,
            Message = "MoveNext stop ({0})")]
        public void StorageReader_MoveNext_Stop(long instanceId)
        {
            if (IsEnabled()) WriteEvent(EventId.StorageReader_MoveNext_Stop, instanceId);
        }

        /// <summary>
        /// MovePrevious uses task 5 with ids 109 and 110, following the same layout.
        /// </summary>
        [Event(EventId.StorageReader_MovePrevious_Start, Version = 0, Level = EventLevel.Informational, Keywords = Keywords.StorageReader,
            Task = Tasks.MovePrevious, Opcode = EventOpcode.Start,
            Message = "MovePrevious start ({0})")]
        public void StorageReader_MovePrevious_Start(long instanceId)
        {
            if (IsEnabled()) WriteEvent(EventId.StorageReader_MovePrevious_Start, instanceId);
        }

        [Event(EventId.StorageReader_MovePrevious_Stop, Version = 0, Level = EventLevel.Informational, Keywords = Keywords.StorageReader,
            Task = Tasks.MovePrevious, Opcode = EventOpcode.Stop,
            Message = "MovePrevious stop ({0})")]
        public void StorageReader_MovePrevious_Stop(long instanceId)
        {
            if (IsEnabled()) WriteEvent(EventId.StorageReader_MovePrevious_Stop, instanceId);
        }

        /// <summary>
        /// The sequence moves have their own tasks, 6 and 7, so they show as activities separate
        /// from MoveNext and MovePrevious.
        /// </summary>
        [Event(EventId.StorageReader_MoveNextSequence_Start, Version = 0, Level = EventLevel.Informational, Keywords = Keywords.StorageReader,
            Task = Tasks.MoveNextSequence, Opcode = EventOpcode.Start,
            Message = "MoveNextSequence start ({0})")]
        public void StorageReader_MoveNextSequence_Start(long instanceId)
        {
            if (IsEnabled()) WriteEvent(EventId.StorageReader_MoveNextSequence_Start, instanceId);
        }

        [Event(EventId.StorageReader_MoveNextSequence_Stop, Version = 0, Level = EventLevel.Informational, Keywords = Keywords.StorageReader,
            Task = Tasks.MoveNextSequence, Opcode = EventOpcode.Stop,
            Message = "MoveNextSequence stop ({0})")]
        public void StorageReader_MoveNextSequence_Stop(long instanceId)
        {
            if (IsEnabled()) WriteEvent(EventId.StorageReader_MoveNextSequence_Stop, instanceId);
        }

        [Event(EventId.StorageReader_MovePreviousSequence_Start, Version = 0, Level = EventLevel.Informational, Keywords = Keywords.StorageReader,
            Task = Tasks.MovePreviousSequence, Opcode = EventOpcode.Start,
            Message = "MovePreviousSequence start ({0})")]
        public void StorageReader_MovePreviousSequence_Start(long instanceId)
        {
            if (IsEnabled()) WriteEvent(EventId.StorageReader_MovePreviousSequence_Start, instanceId);
        }

        [Event(EventId.StorageReader_MovePreviousSequence_Stop, Version = 0, Level = EventLevel.Informational, Keywords = Keywords.StorageReader,
            Task = Tasks.MovePreviousSequence, Opcode = EventOpcode.Stop,
            Message = "MovePreviousSequence stop ({0})")]
        public void StorageReader_MovePreviousSequence_Stop(long instanceId)
        {
            if (IsEnabled()) WriteEvent(EventId.StorageReader_MovePreviousSequence_Stop, instanceId);
        }

        /// <summary>
        /// The ReadMediaData payload holds only the instanceId. Nothing about the data that was
        /// read is recorded.
        /// </summary>
        [Event(EventId.StorageReader_ReadMediaData_Start, Version = 0, Level = EventLevel.Informational, Keywords = Keywords.StorageReader,
            Task = Tasks.ReadMediaData, Opcode = EventOpcode.Start,
            Message = "ReadMediaData start ({0})")]
        public void StorageReader_ReadMediaData_Start(long instanceId)
        {
            if (IsEnabled()) WriteEvent(EventId.StorageReader_ReadMediaData_Start, instanceId);
        }

        [Event(EventId.StorageReader_ReadMediaData_Stop, Version = 0, Level = EventLevel.Informational, Keywords = Keywords.StorageReader,
            Task = Tasks.ReadMediaData, Opcode = EventOpcode.Stop,
            Message = "ReadMediaData stop ({0})")]
        public void StorageReader_ReadMediaData_Stop(long instanceId)
        {
            if (IsEnabled()) WriteEvent(EventId.StorageReader_ReadMediaData_Stop, instanceId);
        }

        /// <summary>
        /// GetGop uses task 9 and, like the navigation events, records only the instanceId.
        /// </summary>
        [Event(EventId.StorageReader_GetGop_Start, Version = 0, Level = EventLevel.Informational, Keywords = Keywords.StorageReader,
            Task = Tasks.GetGop, Opcode = EventOpcode.Start,
            Message = "GetGop start ({0})")]
        public void StorageReader_GetGop_Start(long instanceId)
        {
            if (IsEnabled()) WriteEvent(EventId.StorageReader_GetGop_Start, instanceId);
        }

        [Event(EventId.StorageReader_GetGop_Stop, Version = 0, Level = EventLevel.Informational, Keywords = Keywords.StorageReader,
            Task = Tasks.GetGop, Opcode = EventOpcode.Stop,
            Message = "GetGop stop ({0})")]
        public void StorageReader_GetGop_Stop(long instanceId)
        {
            if (IsEnabled()) WriteEvent(EventId.StorageReader_GetGop_Stop, instanceId);
        }

        /// <summary>
        /// FindEarliestMediaTime uses task 11 with ids 121 and 122. The time it finds is not part
        /// of either event.
        /// </summary>
        [Event(EventId.StorageReader_FindEarliestMediaTime_Start, Version = 0, Level = EventLevel.Informational, Keywords = Keywords.StorageReader,
            Task = Tasks.FindEarliestMediaTime, Opcode = EventOpcode.Start,
            Message = "FindEarliestMediaTime start ({0})")]
        public void StorageReader_FindEarliestMediaTime_Start(long instanceId)
        {
            if (IsEnabled()) WriteEvent(EventId.StorageReader_FindEarliestMediaTime_Start, instanceId);
        }

        [Event(EventId.StorageReader_FindEarliestMediaTime_Stop, Version = 0, Level = EventLevel.Informational, Keywords = Keywords.StorageReader,
            Task = Tasks.FindEarliestMediaTime, Opcode = EventOpcode.Stop,
            Message = "FindEarliestMediaTime stop ({0})")]
        public void StorageReader_FindEarliestMediaTime_Stop(long instanceId)
        {
            if (IsEnabled()) WriteEvent(EventId.StorageReader_FindEarliestMediaTime_Stop, instanceId);
        }

        /// <summary>
        /// Only the start event of GetSequences carries the query: data type, criteria, time range
        /// and maxCount. The stop event carries just the instanceId, so a search is read by pairing
        /// the two events.
        /// </summary>
        [Event(EventId.StorageReader_GetSequences_Start, Version = 0, Level = EventLevel.Informational, Keywords = Keywords.StorageReader,
            Task = Tasks.GetSequences, Opcode = EventOpcode.Start,
            Message = "GetSequences start ({0})")]
        public void StorageReader_GetSequences_Start(long instanceId, string mediaDataType, string mediaSearchCriteria, DateTime minTime, DateTime maxTime, int maxCount)
        {
            // DateTime is a supported payload type. With six arguments, this call uses the object
            // array overload, which boxes the long, both DateTimes and the int.
            if (IsEnabled()) WriteEvent(EventId.StorageReader_GetSequences_Start, instanceId, mediaDataType, mediaSearchCriteria, minTime, maxTime, maxCount);
        }

        /// <summary>
        /// The message shows only the instance id, and the search parameters appear in the matching
        /// start event.
        /// </summary>
        [Event(EventId.StorageReader_GetSequences_Stop, Version = 0, Level = EventLevel.Informational, Keywords = Keywords.StorageReader,
            Task = Tasks.GetSequences, Opcode = EventOpcode.Stop,
            Message = "GetSequences stop ({0})")]
        public void StorageReader_GetSequences_Stop(long instanceId)
        {
            // As in every method here, the write is skipped when IsEnabled is false, so while
            // tracing is off the caller pays for one check.
            if (IsEnabled()) WriteEvent(EventId.StorageReader_GetSequences_Stop, instanceId);
        }
    }
}
