/*
 * Publishes tracing events for two stages of the recorder's media pipeline through a single
 * EventSource instance. Callers use the public [NonEvent] overloads, which take domain objects
 * such as Device, GenericFrame, GenericGop, FrameGroup or ReadOnlySharedBuffer. Each overload
 * returns at once when no session has enabled the matching level and keyword, replaces a null
 * object with fixed fallback values, and passes plain fields to an [Event] method that calls
 * WriteEvent. Start and Stop events share a Task so tools can pair them into durations. The thread
 * Info events are rate-limited through a timestamp the caller holds and passes by ref.
 */
using System;
using System.Diagnostics.Tracing;

using VideoOS.Common.Integration.Media;
using VideoOS.Platform.Primitives;
using VideoOS.Recorder.ObjectModel;

namespace VideoOS.Recorder.Tracing
{
    /// <summary>
    /// Sessions enable this source by this name. The manifest is built from the [Event] methods'
    /// attributes and parameter lists, so each attribute's id must equal the id its method passes
    /// to WriteEvent.
    /// </summary>
    [EventSource(Name = "VideoOS-Recorder-Pipeline")]
    internal sealed class PipelineEventSource : EventSource
    {
        /// <summary>
        /// Sole instance: the constructor is private, so every caller writes through this one
        /// object.
        /// </summary>
        public static PipelineEventSource Instance { get; } = new PipelineEventSource();

        private PipelineEventSource() { }

        /// <summary>
        /// Event ids shared by the [Event] attributes and the WriteEvent calls below; 1 to 10
        /// belong to pipeline 1 and 11 to 26 to pipeline 2.
        /// </summary>
        private static class EventId
        {
            public const ushort Pipeline1ThreadStart = 1;
            public const ushort Pipeline1ThreadInfo = 2;
            public const ushort Pipeline1ThreadStop = 3;
            public const ushort Pipeline1ProcessingStart = 4;
            public const ushort Pipeline1ProcessingStop = 5;
            public const ushort Pipeline1RawFrameReceived = 6;
            public const ushort Pipeline1DispatchingDecodableFrameStart = 7;
            public const ushort Pipeline1DispatchingDecodableFrameStop = 8;
            public const ushort Pipeline1ClearingCompletedFrameGroupStart = 9;
            public const ushort Pipeline1ClearingCompletedFrameGroupStop = 10;
            public const ushort Pipeline2ThreadStart = 11;
            public const ushort Pipeline2ThreadInfo = 12;
            public const ushort Pipeline2ThreadStop = 13;
            public const ushort Pipeline2ProcessingStart = 14;
            public const ushort Pipeline2ProcessingStop = 15;
            public const ushort Pipeline2FrameDequeued = 16;
            public const ushort Pipeline2FramePluginStart = 17;
            public const ushort Pipeline2FramePluginStop = 18;
            public const ushort Pipeline2FrameConsumerStart = 19;
            public const ushort Pipeline2FrameConsumerStop = 20;
            public const ushort Pipeline2FrameGroupProcessingStart = 21;
            public const ushort Pipeline2FrameGroupProcessingStop = 22;
            public const ushort Pipeline2FrameGroupPluginStart = 23;
            public const ushort Pipeline2FrameGroupPluginStop = 24;
            public const ushort Pipeline2FrameGroupConsumerStart = 25;
            public const ushort Pipeline2FrameGroupConsumerStop = 26;
        }

        #region Method : Pipeline 1

        /// <summary>
        /// Writes the device's type, name and id plus the stream name; the message text shows only
        /// the device name ({1}) and the stream name ({3}).
        /// </summary>
        [Event(EventId.Pipeline1ThreadStart, Message = "Pipeline 1 started : {1} : {3}", Task = Tasks.Pipeline1Thread, Level = EventLevel.Informational, Version = 0, Opcode = EventOpcode.Start, Keywords = Keywords.Pipeline1Thread)]
        public void Pipeline1_Thread_Start(
            string deviceType,
            string deviceName,
            Guid deviceId,
            string streamName) => WriteEvent(EventId.Pipeline1ThreadStart, deviceType, deviceName, deviceId, streamName);
        /// <summary>
        /// Entry point for callers. The IsEnabled check comes first, so a disabled session costs no
        /// property reads. A null device is written as type UNDEFINED, name NONE and an empty Guid,
        /// so the event is still emitted.
        /// </summary>
        [NonEvent]
        public void Pipeline1_Thread_Start(Device device, string streamName) 
        {
            if (!IsEnabled(EventLevel.Informational, Keywords.Pipeline1Thread))
            {
                return;
            }
            var deviceType = "UNDEFINED";
            var deviceName = "NONE";
            var deviceId = Guid.Empty;

            if (device != null) 
            {
                deviceType = device.DeviceType;
                deviceName = device.Name;
                deviceId = device.Id;
            }
            Pipeline1_Thread_Start(deviceType, deviceName, deviceId, streamName);
        }

        /// <summary>
        /// Same payload as the Start event; sharing the Pipeline1Thread task with the Start and
        /// Stop opcodes lets a tool pair the two into the thread's lifetime.
        /// </summary>
        [Event(EventId.Pipeline1ThreadStop, Message = "Pipeline 1 stopped : {1} : {3}", Task = Tasks.Pipeline1Thread, Level = EventLevel.Informational, Version = 0, Opcode = EventOpcode.Stop, Keywords = Keywords.Pipeline1Thread)]
        void Pipeline1_Thread_Stop(
            string deviceType,
            string deviceName,
            Guid deviceId,
            string streamName) => WriteEvent(EventId.Pipeline1ThreadStop, deviceType, deviceName, deviceId, streamName);
        /// <summary>
        /// Mirrors the Start overload: the same level and keyword check and the same null-device
        /// fallbacks.
        /// </summary>
        [NonEvent]
        public void Pipeline1_Thread_Stop(Device device, string streamName)
        {
            if (!IsEnabled(EventLevel.Informational, Keywords.Pipeline1Thread))
            {
                return;
            }
            var deviceType = "UNDEFINED";
            var deviceName = "NONE";
            var deviceId = Guid.Empty;
            
            if (device != null)
            {
                deviceType = device.DeviceType;
                deviceName = device.Name;
                deviceId = device.Id;
            }
            Pipeline1_Thread_Stop(deviceType, deviceName, deviceId, streamName);
        }

        /// <summary>
        /// Periodic event for the pipeline 1 thread, with the same payload and message fields as
        /// Start and Stop.
        /// </summary>
        [Event(EventId.Pipeline1ThreadInfo, Message = "Pipeline 1 : {1} : {3}", Task = Tasks.Pipeline1Thread, Level = EventLevel.Informational, Version = 0, Opcode = EventOpcode.Info, Keywords = Keywords.Pipeline1Thread)]
        void Pipeline1_Thread_Info(
            string deviceType,
            string deviceName,
            Guid deviceId,
            string streamName) => WriteEvent(EventId.Pipeline1ThreadInfo, deviceType, deviceName, deviceId, streamName);
        /// <summary>
        /// nextInfoTime is state owned by the caller, one per thread being traced; this method only
        /// reads and advances it. A default DateTime (MinValue) lets the first call write at once.
        /// </summary>
        [NonEvent]
        public void Pipeline1_Thread_Info(Device device, string streamName, ref DateTime nextInfoTime)
        {
            if (!IsEnabled(EventLevel.Informational, Keywords.Pipeline1Thread))
            {
                return;
            }
            // Throttle example: after a write at t=0s, nextInfoTime is t=10s, so a call at t=4s
            // returns here and a call at t=10s or later writes. Because this check sits after
            // IsEnabled, nextInfoTime is not advanced while the source is disabled.
            var utcTime = DateTime.UtcNow;
            if (utcTime < nextInfoTime)
            {
                return;
            }
            var deviceType = "UNDEFINED";
            var deviceName = "NONE";
            var deviceId = Guid.Empty;

            if (device != null)
            {
                deviceType = device.DeviceType;
                deviceName = device.Name;
                deviceId = device.Id;
            }

            Pipeline1_Thread_Info(deviceType, deviceName, deviceId, streamName);

            //Ensure identical logging is throttled to max once per 10 seconds 
            nextInfoTime = utcTime.AddSeconds(10);
        }

        #endregion

        #region Method : Pipeline 1 Detailed Processing

        /// <summary>
        /// Start and Stop share the Pipeline1Processing task, so a tool can measure the time
        /// between them; ScopedTrace can issue such a pair around a block.
        /// </summary>
        [Event(EventId.Pipeline1ProcessingStart, Task = Tasks.Pipeline1Processing, Level = EventLevel.Verbose, Version = 0, Opcode = EventOpcode.Start, Keywords = Keywords.Pipeline1Processing)]
        public void Pipeline1_Processing_Start() => WriteEvent(EventId.Pipeline1ProcessingStart);

        [Event(EventId.Pipeline1ProcessingStop, Task = Tasks.Pipeline1Processing, Level = EventLevel.Verbose, Version = 0, Opcode = EventOpcode.Stop, Keywords = Keywords.Pipeline1Processing)]
        public void Pipeline1_Processing_Stop() => WriteEvent(EventId.Pipeline1ProcessingStop);

        /// <summary>
        /// Declares the version 1 payload shape for the manifest only. The real write goes through
        /// the [NonEvent] overload with WriteEventCore, and calling this one throws. Its parameter
        /// order (address, size, bytes) must match the order of the four EventData items built
        /// below.
        /// </summary>
        [Event(EventId.Pipeline1RawFrameReceived, Task = Tasks.Pipeline1Processing, Level = EventLevel.Verbose, Version = 1, Opcode = EventOpcode.Info, Keywords = Keywords.Pipeline1Processing)]
        void Pipeline1_RawFrameReceived(IntPtr rawBufferAddress, UInt64 rawBufferSize, byte[] data)
            => throw new InvalidOperationException("Invalid overload call.");

        /// <summary>
        /// Writes the version 1 payload: the frame's address, its size and its bytes (a byte[] is
        /// its length followed by the bytes). A null frame is written as zero and empty.
        /// </summary>
        [NonEvent]
        public unsafe void Pipeline1_RawFrameReceived(ReadOnlySharedBuffer frame)
        {
            // Checked before touching the frame, so no payload is built unless a session listens
            // at Verbose with the Pipeline1Processing keyword.
            if (!IsEnabled(EventLevel.Verbose, Keywords.Pipeline1Processing))
            {
                return;
            }
            IntPtr address = frame == null ? IntPtr.Zero : (IntPtr)frame.Data;
            ulong size = frame == null ? 0 : frame.Length;
            // dataLength holds the same size as a 32-bit int because the byte[] field begins with
            // an int count, while size itself is written as a 64-bit value.
            int dataLength = (int)size;
            // Four descriptors on the stack. Each points at memory that must stay valid until
            // WriteEventCore returns; the first three point at the locals above, which live in
            // this frame.
            EventData* payload = stackalloc EventData[4];
            // The address field takes the process's pointer width, IntPtr.Size, which is 4 or 8
            // bytes.
            payload[0] = new EventData { DataPointer = (IntPtr)(&address), Size = IntPtr.Size };
            payload[1] = new EventData { DataPointer = (IntPtr)(&size), Size = sizeof(ulong) };
            payload[2] = new EventData { DataPointer = (IntPtr)(&dataLength), Size = sizeof(int) };
            // Points straight at the frame's own data rather than at a managed array, so the
            // buffer must not be released before the write returns; for a null frame this is a
            // zero pointer with size zero.
            payload[3] = new EventData { DataPointer = address, Size = dataLength };
            WriteEventCore(EventId.Pipeline1RawFrameReceived, 4, payload);
        }

        /// <summary>
        /// Records a frame's timestamp, sequence number, index and null-keyframe flag at the start
        /// of dispatching; the matching Stop event has no payload and is paired through the shared
        /// task.
        /// </summary>
        [Event(EventId.Pipeline1DispatchingDecodableFrameStart, Task = Tasks.Pipeline1DispatchingDecodableFrame, Level = EventLevel.Verbose, Version = 0, Opcode = EventOpcode.Start, Keywords = Keywords.Pipeline1Dispatching)]
        void Pipeline1_DispatchingDecodableFrameStart(
            DateTime time,
            UInt16 sequenceNumber,
            int frameIndex,
            bool isNullKeyFrame) => WriteEvent(EventId.Pipeline1DispatchingDecodableFrameStart, time, sequenceNumber, frameIndex, isNullKeyFrame);
        [NonEvent]
        public void Pipeline1_DispatchingDecodableFrameStart(GenericFrame frame)
        {
            if (!IsEnabled(EventLevel.Verbose, Keywords.Pipeline1Dispatching)) 
            {
                return;
            }
            // Fallbacks for a null frame: MinValue time, sequence 0, index -1 and false, so the
            // event is still written with these fixed values.
            var time = DateTime.MinValue;
            UInt16 sequenceNumber = 0;
            int frameIndex = -1;
            bool isNullKeyFrame = false;

            if (frame != null)
            {
                time = frame.Timestamp;
                sequenceNumber = frame.SequenceNumber;
                frameIndex = frame.FrameIndex;
                isNullKeyFrame = frame.IsNullKeyframe;
            }
            Pipeline1_DispatchingDecodableFrameStart(
                time,
                sequenceNumber,
                frameIndex,
                isNullKeyFrame);
        }

        [Event(EventId.Pipeline1DispatchingDecodableFrameStop, Task = Tasks.Pipeline1DispatchingDecodableFrame, Level = EventLevel.Verbose, Version = 0, Opcode = EventOpcode.Stop, Keywords = Keywords.Pipeline1Dispatching)]
        public void Pipeline1_DispatchingDecodableFrameStop() => WriteEvent(EventId.Pipeline1DispatchingDecodableFrameStop);

        /// <summary>
        /// Records the time span and frame count of a GOP at the start of clearing it; the Stop
        /// event has no payload.
        /// </summary>
        [Event(EventId.Pipeline1ClearingCompletedFrameGroupStart, Task = Tasks.Pipeline1ClearingCompletedFrameGroup, Level = EventLevel.Verbose, Version = 0, Opcode = EventOpcode.Start, Keywords = Keywords.Pipeline1Cleanup)]
        void Pipeline1_ClearingCompletedFrameGroupStart(
            DateTime beginTime,
            DateTime endTime,
            int framesCount) => WriteEvent(EventId.Pipeline1ClearingCompletedFrameGroupStart, beginTime, endTime, framesCount);
        [NonEvent]
        public void Pipeline1_ClearingCompletedFrameGroupStart(GenericGop gop) 
        {
            if (!IsEnabled(EventLevel.Verbose, Keywords.Pipeline1Cleanup))
            {
                return;
            }
            // A null gop is written as the widest span, MinValue to MaxValue, with a count of -1.
            DateTime beginTime = DateTime.MinValue;
            DateTime endTime = DateTime.MaxValue;
            int framesCount = -1;

            if (gop != null)
            {
                beginTime = gop.BeginTimestamp;
                endTime = gop.EndTimestamp;
                framesCount = gop.FrameCount;
            }
            Pipeline1_ClearingCompletedFrameGroupStart(beginTime, endTime, framesCount);
        }

        [Event(EventId.Pipeline1ClearingCompletedFrameGroupStop, Task = Tasks.Pipeline1ClearingCompletedFrameGroup, Level = EventLevel.Verbose, Version = 0, Opcode = EventOpcode.Stop, Keywords = Keywords.Pipeline1Cleanup)]
        public void Pipeline1_ClearingCompletedFrameGroupStop() => WriteEvent(EventId.Pipeline1ClearingCompletedFrameGroupStop);

        #endregion

        #region Method : Pipeline 2

        /// <summary>
        /// Pipeline 2 thread events carry the same four fields as pipeline 1's, but the message
        /// text shows the device type ({0}) and device name ({1}) rather than the name and stream.
        /// </summary>
        [Event(EventId.Pipeline2ThreadStart, Message = "Pipeline 2 started : {0} : {1}", Task = Tasks.Pipeline2Thread, Level = EventLevel.Informational, Version = 0, Opcode = EventOpcode.Start, Keywords = Keywords.Pipeline2Thread)]
        void Pipeline2_Thread_Start(
            string deviceType,
            string deviceName,
            Guid deviceId,
            string streamName) => WriteEvent(EventId.Pipeline2ThreadStart, deviceType, deviceName, deviceId, streamName);
        /// <summary>
        /// Same enabled check and null-device fallbacks as the pipeline 1 overloads, under the
        /// Pipeline2Thread keyword.
        /// </summary>
        [NonEvent]
        public void Pipeline2_Thread_Start(Device device, string streamName)
        {
            if (!IsEnabled(EventLevel.Informational, Keywords.Pipeline2Thread))
            {
                return;
            }
            var deviceType = "UNDEFINED";
            var deviceName = "NONE";
            var deviceId = Guid.Empty;

            if (device != null)
            {
                deviceType = device.DeviceType;
                deviceName = device.Name;
                deviceId = device.Id;
            }
            Pipeline2_Thread_Start(deviceType, deviceName, deviceId, streamName);
        }

        [Event(EventId.Pipeline2ThreadStop, Message = "Pipeline 2 stopped : {0} : {1}", Task = Tasks.Pipeline2Thread, Level = EventLevel.Informational, Version = 0, Opcode = EventOpcode.Stop, Keywords = Keywords.Pipeline2Thread)]
        void Pipeline2_Thread_Stop(
            string deviceType,
            string deviceName,
            Guid deviceId,
            string streamName) => WriteEvent(EventId.Pipeline2ThreadStop, deviceType, deviceName, deviceId, streamName);
        [NonEvent]
        public void Pipeline2_Thread_Stop(Device device, string streamName)
        {
            if (!IsEnabled(EventLevel.Informational, Keywords.Pipeline2Thread))
            {
                return;
            }
            var deviceType = "UNDEFINED";
            var deviceName = "NONE";
            var deviceId = Guid.Empty;

            if (device != null)
            {
                deviceType = device.DeviceType;
                deviceName = device.Name;
                deviceId = device.Id;
            }
            Pipeline2_Thread_Stop(deviceType, deviceName, deviceId, streamName);
        }

        [Event(EventId.Pipeline2ThreadInfo, Message = "Pipeline 2 : {0} : {1}", Task = Tasks.Pipeline2Thread, Level = EventLevel.Informational, Version = 0, Opcode = EventOpcode.Info, Keywords = Keywords.Pipeline2Thread)]
        void Pipeline2_Thread_Info(
            string deviceType,
            string deviceName,
            Guid deviceId,
            string streamName) => WriteEvent(EventId.Pipeline2ThreadInfo, deviceType, deviceName, deviceId, streamName);
        /// <summary>
        /// Same ref-based throttle as Pipeline1_Thread_Info: the caller's nextInfoTime moves 10
        /// seconds past each write, and earlier calls return without writing.
        /// </summary>
        [NonEvent]
        public void Pipeline2_Thread_Info(Device device, string streamName, ref DateTime nextInfoTime)
        {
            if (!IsEnabled(EventLevel.Informational, Keywords.Pipeline2Thread))
            {
                return;
            }
            var utcTime = DateTime.UtcNow;
            if (utcTime < nextInfoTime)
            {
                return;
            }
            var deviceType = "UNDEFINED";
            var deviceName = "NONE";
            var deviceId = Guid.Empty;

            if (device != null)
            {
                deviceType = device.DeviceType;
                deviceName = device.Name;
                deviceId = device.Id;
            }

            Pipeline2_Thread_Info(deviceType, deviceName, deviceId, streamName);

            //Ensure identical logging is throttled to max once per 10 seconds 
            nextInfoTime = utcTime.AddSeconds(10);
        }

        #endregion

        #region Method : Pipeline 2 Detailed Processing

        [Event(EventId.Pipeline2ProcessingStart, Task = Tasks.Pipeline2Processing, Level = EventLevel.Verbose, Version = 0, Opcode = EventOpcode.Start, Keywords = Keywords.Pipeline2Processing)]
        public void Pipeline2_Processing_Start() => WriteEvent(EventId.Pipeline2ProcessingStart);

        [Event(EventId.Pipeline2ProcessingStop, Task = Tasks.Pipeline2Processing, Level = EventLevel.Verbose, Version = 0, Opcode = EventOpcode.Stop, Keywords = Keywords.Pipeline2Processing)]
        public void Pipeline2_Processing_Stop() => WriteEvent(EventId.Pipeline2ProcessingStop);

        /// <summary>
        /// Single-point Info event for one frame, written within the Pipeline2Processing task and
        /// keyword alongside that task's Start/Stop pair.
        /// </summary>
        [Event(EventId.Pipeline2FrameDequeued, Task = Tasks.Pipeline2Processing, Level = EventLevel.Verbose, Version = 0, Opcode = EventOpcode.Info, Keywords = Keywords.Pipeline2Processing)]
        void Pipeline2_FrameDequeued(DateTime time,
            UInt16 sequenceNumber,
            int frameIndex,
            bool isNullKeyFrame) => WriteEvent(EventId.Pipeline2FrameDequeued, time, sequenceNumber, frameIndex, isNullKeyFrame);
        [NonEvent]
        public void Pipeline2_FrameDequeued(GenericFrame frame) 
        {
            if (!IsEnabled(EventLevel.Verbose, Keywords.Pipeline2Processing)) 
            {
                return;
            }
            // Same null-frame fallbacks as Pipeline1_DispatchingDecodableFrameStart.
            var time = DateTime.MinValue;
            UInt16 sequenceNumber = 0;
            int frameIndex = -1;
            bool isNullKeyFrame = false;

            if (frame != null)
            {
                time = frame.Timestamp;
                sequenceNumber = frame.SequenceNumber;
                frameIndex = frame.FrameIndex;
                isNullKeyFrame = frame.IsNullKeyframe;
            }
            Pipeline2_FrameDequeued(
                time,
                sequenceNumber,
                frameIndex,
                isNullKeyFrame);
        }

        /// <summary>
        /// Payload mirrors the pipeline 1 GOP event, but its fields come from a FrameGroup, whose
        /// Count supplies the frame count.
        /// </summary>
        [Event(EventId.Pipeline2FrameGroupProcessingStart, Task = Tasks.Pipeline2FrameGroupProcessing, Level = EventLevel.Verbose, Version = 0, Opcode = EventOpcode.Start, Keywords = Keywords.Pipeline2FrameGroupProcessing)]
        void Pipeline2_ProcessFrameGroup_Start(
            DateTime beginTime,
            DateTime endTime,
            int framesCount) => WriteEvent(EventId.Pipeline2FrameGroupProcessingStart, beginTime, endTime, framesCount);
        [NonEvent]
        public void Pipeline2_ProcessFrameGroup_Start(FrameGroup frameGroup)
        {
            if (!IsEnabled(EventLevel.Verbose, Keywords.Pipeline2FrameGroupProcessing))
            {
                return;
            }
            // A null frameGroup gives a MinValue to MaxValue span and a count of -1.
            DateTime beginTime = DateTime.MinValue;
            DateTime endTime = DateTime.MaxValue;
            int framesCount = -1;

            if (frameGroup != null)
            {
                beginTime = frameGroup.BeginTimestamp;
                endTime = frameGroup.EndTimestamp;
                framesCount = frameGroup.Count;
            }
            Pipeline2_ProcessFrameGroup_Start(beginTime, endTime, framesCount);
        }

        [Event(EventId.Pipeline2FrameGroupProcessingStop, Task = Tasks.Pipeline2FrameGroupProcessing, Level = EventLevel.Verbose, Version = 0, Opcode = EventOpcode.Stop, Keywords = Keywords.Pipeline2FrameGroupProcessing)]
        public void Pipeline2_ProcessFrameGroup_Stop() => WriteEvent(EventId.Pipeline2FrameGroupProcessingStop);

        /// <summary>
        /// Each of these payload-less Start/Stop pairs has its own task and keyword, so a session
        /// can enable frame-group plugin timing and consumer timing independently.
        /// </summary>
        [Event(EventId.Pipeline2FrameGroupPluginStart, Task = Tasks.Pipeline2FrameGroupPluginProcessing, Level = EventLevel.Verbose, Version = 0, Opcode = EventOpcode.Start, Keywords = Keywords.Pipeline2FrameGroupPlugins)]
        public void Pipeline2_ProcessFrameGroup_Plugin_Start() => WriteEvent(EventId.Pipeline2FrameGroupPluginStart);

        [Event(EventId.Pipeline2FrameGroupPluginStop, Task = Tasks.Pipeline2FrameGroupPluginProcessing, Level = EventLevel.Verbose, Version = 0, Opcode = EventOpcode.Stop, Keywords = Keywords.Pipeline2FrameGroupPlugins)]
        public void Pipeline2_ProcessFrameGroup_Plugin_Stop() => WriteEvent(EventId.Pipeline2FrameGroupPluginStop);

        [Event(EventId.Pipeline2FrameGroupConsumerStart, Task = Tasks.Pipeline2FrameGroupConsumerProcessing, Level = EventLevel.Verbose, Version = 0, Opcode = EventOpcode.Start, Keywords = Keywords.Pipeline2FrameGroupConsumers)]
        public void Pipeline2_ProcessFrameGroup_Consumer_Start() => WriteEvent(EventId.Pipeline2FrameGroupConsumerStart);

        [Event(EventId.Pipeline2FrameGroupConsumerStop, Task = Tasks.Pipeline2FrameGroupConsumerProcessing, Level = EventLevel.Verbose, Version = 0, Opcode = EventOpcode.Stop, Keywords = Keywords.Pipeline2FrameGroupConsumers)]
        public void Pipeline2_ProcessFrameGroup_Consumer_Stop() => WriteEvent(EventId.Pipeline2FrameGroupConsumerStop);

        /// <summary>
        /// Frame-level plugin pair; its task and keyword differ from those of the frame-group
        /// plugin pair above.
        /// </summary>
        [Event(EventId.Pipeline2FramePluginStart, Task = Tasks.Pipeline2FramePluginProcessing, Level = EventLevel.Verbose, Version = 0, Opcode = EventOpcode.Start, Keywords = Keywords.Pipeline2FramePlugins)]
        public void Pipeline2_ProcessFrame_Plugin_Start() => WriteEvent(EventId.Pipeline2FramePluginStart);
        [Event(EventId.Pipeline2FramePluginStop, Task = Tasks.Pipeline2FramePluginProcessing, Level = EventLevel.Verbose, Version = 0, Opcode = EventOpcode.Stop, Keywords = Keywords.Pipeline2FramePlugins)]
        public void Pipeline2_ProcessFrame_Plugin_Stop() => WriteEvent(EventId.Pipeline2FramePluginStop);

        #endregion

        //The Keywords class uses a bitmask to identify sets of events.
        public static class Keywords
        {
            /// <summary>
            /// Each keyword is a distinct bit, so a session enables any set by OR-ing them:
            /// Pipeline1Thread | Pipeline2Thread = 1 | 1024 = 1025 turns on both thread event
            /// groups.
            /// </summary>
            public const EventKeywords Pipeline1Thread = (EventKeywords)(1 << 0); // similar to #define TFILTER_DEVICE 1
            public const EventKeywords Pipeline1Processing = (EventKeywords)(1 << 1); // similar to #define TFILTER_STREAM_PIPELINE 2
            public const EventKeywords Pipeline1Dispatching = (EventKeywords)(1 << 2); // similar to #define TFILTER_STREAM_DISPATCHING 4
            public const EventKeywords Pipeline1Cleanup = (EventKeywords)(1 << 3); // similar to #define TFILTER_STREAM_CLEANUP 8
            public const EventKeywords Pipeline1Extra = (EventKeywords)(1 << 4); // similar to #define TFILTER_STREAM_EXTRA 16
            public const EventKeywords Pipeline2Thread = (EventKeywords)(1 << 10); // similar to #define TFILTER_PROCESSOR 1024
            public const EventKeywords Pipeline2Processing = (EventKeywords)(1 << 11); // similar to #define TFILTER_PROC_PL 2048
            public const EventKeywords Pipeline2FramePlugins = (EventKeywords)(1 << 12); // similar to #define TFILTER_PROC_FRM_PL 4096
            public const EventKeywords Pipeline2FrameConsumers = (EventKeywords)(1 << 13); // similar to #define TFILTER_PROC_FRM_CS 8192
            public const EventKeywords Pipeline2FrameGroupProcessing = (EventKeywords)(1 << 14); // similar to #define TFILTER_PROC_GOP 16384
            public const EventKeywords Pipeline2FrameGroupPlugins = (EventKeywords)(1 << 15); // similar to #define TFILTER_PROC_GOP_PL 32768
            public const EventKeywords Pipeline2FrameGroupConsumers = (EventKeywords)(1 << 16); // similar to #define TFILTER_PROC_GOP_CS 65536
        }

        //The Tasks class defines all the different Tasks (code areas) for which events can be logged.
        public static class Tasks
        {
            /// <summary>
            /// Task numbers group Start and Stop opcodes into named activities; one task can hold
            /// several events, as Pipeline1Processing holds its Start, Stop and raw-frame events.
            /// </summary>
            public const EventTask Pipeline1Thread = (EventTask)1;
            public const EventTask Pipeline1Processing = (EventTask)2;
            public const EventTask Pipeline1DispatchingDecodableFrame = (EventTask)3;
            public const EventTask Pipeline1ClearingCompletedFrameGroup = (EventTask)4;
            public const EventTask Pipeline2Thread = (EventTask)5;
            public const EventTask Pipeline2Processing = (EventTask)6;
            public const EventTask Pipeline2FramePluginProcessing = (EventTask)7;
            public const EventTask Pipeline2FrameConsumerProcessing = (EventTask)8;
            public const EventTask Pipeline2FrameGroupProcessing = (EventTask)9;
            public const EventTask Pipeline2FrameGroupPluginProcessing = (EventTask)10;
            public const EventTask Pipeline2FrameGroupConsumerProcessing = (EventTask)11;
        }
    }
}
