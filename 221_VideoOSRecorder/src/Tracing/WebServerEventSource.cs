/*
 * Publishes EventSource events for the recorder's web server: connection lifecycle, request
 * threads, request resolving and handling, and image server request handlers. Callers go through
 * the static Instance. Each method maps to one event whose id, level, keywords and optional task
 * and opcode come from its Event attribute. Start and Stop events that share a task let trace
 * tools pair them into durations. Most methods check IsEnabled before writing, so no payload is
 * built when no listener is attached.
 */
using System;
using System.Diagnostics.Tracing;

using VideoOS.Recorder.WebServer;

namespace VideoOS.Recorder.Tracing
{
    /// <summary>
    /// Trace sessions select this provider by this Name or Guid, so changing either one changes how
    /// sessions must subscribe to it.
    /// </summary>
    [EventSource(Name = "VideoOS-Recorder-WebServer", Guid = "CF3AF969-143D-47BC-82B0-E6CAEDEACC65")]
    internal sealed class WebServerEventSource : EventSource
    {
        /// <summary>
        /// Created once, when the type is first used. The private constructor below keeps this the
        /// only instance the code creates.
        /// </summary>
        public static WebServerEventSource Instance { get; } = new WebServerEventSource();

        WebServerEventSource() { }

        /// <summary>
        /// Each id must match both the id in the method's Event attribute and the id passed to
        /// WriteEvent, because EventSource links an event's metadata to its payload through it. The
        /// 1xx ids cover connections and the 2xx ids cover image server handlers.
        /// </summary>
        private static class EventId
        {
            public const ushort WebConnection_Created = 100;
            public const ushort WebConnection_RequestThread_Start = 110;
            public const ushort WebConnection_RequestThread_Stop = 111;
            public const ushort WebConnection_KeepAlive = 112;
            public const ushort WebConnection_SignalClose = 113;
            public const ushort WebConnection_TraceMessage = 114;
            public const ushort WebConnection_CloseNetworkStream = 115;
            public const ushort WebConnection_CloseStart = 116;
            public const ushort WebConnection_CloseStop = 117;
            public const ushort WebConnection_ResolveRequestStart = 118;
            public const ushort WebConnection_ResolveRequestStop = 119;
            public const ushort WebConnection_HandleRequestStart = 120;
            public const ushort WebConnection_HandleRequestStop = 121;
            public const ushort ImageServerRequestHandler_Create = 200;
            public const ushort ImageServerRequestHandler_Close = 201;
            public const ushort ImageServerRequestHandler_HandleRequest_Start = 202;
            public const ushort ImageServerRequestHandler_HandleRequest_Stop = 203;
        }

        /// <summary>
        /// Each keyword is a separate bit, so a listener can enable any combination. For example,
        /// 0x01 | 0x04 enables connection lifecycle and request events but not the verbose trace
        /// messages.
        /// </summary>
        public static class Keywords
        {
            public const EventKeywords WebConnection = (EventKeywords)0x01;
            public const EventKeywords WebConnectionTrace = (EventKeywords)0x02;
            public const EventKeywords WebConnectionRequests = (EventKeywords)0x04;
            public const EventKeywords ImageServerRequestHandler = (EventKeywords)0x08;
            public const EventKeywords ImageServerRequestHandlerRequests = (EventKeywords)0x10;
        }

        /// <summary>
        /// Each task groups a Start event with its matching Stop event under one activity in
        /// traces.
        /// </summary>
        public static class Tasks
        {
            public const EventTask WebConnectionRequestProcessingThread = (EventTask)0x0001;
            public const EventTask WebConnectionClose = (EventTask)0x0002;
            public const EventTask WebConnectionResolveRequest = (EventTask)0x0003;
            public const EventTask WebConnectionHandleRequest = (EventTask)0x0004;
            public const EventTask ImageServerRequestHandlerHandleRequest = (EventTask)0x000A;
        }

        /// <summary>
        /// Message placeholders are indexes into the method parameters: {0} is connectionId, {1} is
        /// serverPort and {2} is remoteAddress.
        /// </summary>
        [Event(EventId.WebConnection_Created, Level = EventLevel.Informational, Message = "Connection created on {1} from {2} ({0})", Keywords = Keywords.WebConnection)]
        public void WebConnection_Created(long connectionId, int serverPort, string remoteAddress)
        {
            // The arguments to WriteEvent must follow the method's parameter order and types,
            // because EventSource builds the event schema from the method signature.
            if (IsEnabled()) WriteEvent(EventId.WebConnection_Created, connectionId, serverPort, remoteAddress);
        }

        /// <summary>
        /// numberOfThreads is recorded in the payload but not shown in the message, which includes
        /// only the connection id.
        /// </summary>
        [Event(EventId.WebConnection_RequestThread_Start, Level = EventLevel.Informational, Message = "Connection thread started ({0}).", Task = Tasks.WebConnectionRequestProcessingThread, Opcode = EventOpcode.Start, Keywords = Keywords.WebConnection)]
        public void WebConnection_RequestThread_Start(long connectionId, int numberOfThreads)
        {
            if (IsEnabled()) WriteEvent(EventId.WebConnection_RequestThread_Start, connectionId, numberOfThreads);
        }

        [Event(EventId.WebConnection_RequestThread_Stop, Level = EventLevel.Informational, Message = "Connection thread stopped ({0}).", Task = Tasks.WebConnectionRequestProcessingThread, Opcode = EventOpcode.Stop, Keywords = Keywords.WebConnection)]
        public void WebConnection_RequestThread_Stop(long connectionId, int numberOfThreads)
        {
            if (IsEnabled()) WriteEvent(EventId.WebConnection_RequestThread_Stop, connectionId, numberOfThreads);
        }

        /// <summary>
        /// The message shows only maxNumberOfThreads ({3}) and the connection id, while all five
        /// values are still recorded in the payload.
        /// </summary>
        [Event(EventId.WebConnection_KeepAlive, Level = EventLevel.Informational, Message = "Connection keep alive ({3}) ({0}).", Keywords = Keywords.WebConnection)]
        public void WebConnection_KeepAlive(long connectionId, string remoteAddress, int numberOfThreads, int maxNumberOfThreads, bool force)
        {
            if (IsEnabled()) WriteEvent(EventId.WebConnection_KeepAlive, connectionId, remoteAddress, numberOfThreads, maxNumberOfThreads, force);
        }

        [Event(EventId.WebConnection_SignalClose, Level = EventLevel.Informational, Message = "Connection signal close ({0})", Keywords = Keywords.WebConnection)]
        public void WebConnection_SignalClose(long connectionId, int delay)
        {
            if (IsEnabled()) WriteEvent(EventId.WebConnection_SignalClose, connectionId, delay);
        }

        /// <summary>
        /// Verbose level and a keyword of their own keep these free-text messages out of sessions
        /// that enable only Informational events or only the WebConnection keyword.
        /// </summary>
        [Event(EventId.WebConnection_TraceMessage, Level = EventLevel.Verbose, Message = "[{0}] : [{1}] : {2}", Keywords = Keywords.WebConnectionTrace)]
        public void WebConnection_TraceMessage(long connectionId, string traceCategory, string message)
        {
            if (IsEnabled()) WriteEvent(EventId.WebConnection_TraceMessage, connectionId, traceCategory, message);
        }

        [Event(EventId.WebConnection_CloseNetworkStream, Level = EventLevel.Informational, Message = "Connection close network stream ({0})", Keywords = Keywords.WebConnection)]
        public void WebConnection_CloseNetworkStream(long connectionId, string remoteAddress)
        {
            if (IsEnabled()) base.WriteEvent(EventId.WebConnection_CloseNetworkStream, connectionId, remoteAddress);
        }

        [Event(EventId.WebConnection_CloseStart, Level = EventLevel.Informational, Message = "Connection close started ({0})", Task = Tasks.WebConnectionClose, Opcode = EventOpcode.Start, Keywords = Keywords.WebConnection)]
        public void WebConnection_CloseStart(long connectionId, string remoteAddress)
        {
            if (IsEnabled()) base.WriteEvent(EventId.WebConnection_CloseStart, connectionId, remoteAddress);
        }

        [Event(EventId.WebConnection_CloseStop, Level = EventLevel.Informational, Message = "Connection close stopped", Task = Tasks.WebConnectionClose, Opcode = EventOpcode.Stop, Keywords = Keywords.WebConnection)]
        public void WebConnection_CloseStop()
        {
            // This Stop event and the other parameterless Stop events write without an IsEnabled
            // check. They carry no payload and are paired with their Start events by task and
            // opcode.
            base.WriteEvent(EventId.WebConnection_CloseStop);
        }

        [Event(EventId.WebConnection_ResolveRequestStart, Level = EventLevel.Informational, Message = "Resolving request from {1} ({0})", Task = Tasks.WebConnectionResolveRequest, Opcode = EventOpcode.Start, Keywords = Keywords.WebConnectionRequests)]
        public void WebConnection_ResolveRequestStart(long connectionId, string remoteAddress)
        {
            if (IsEnabled()) base.WriteEvent(EventId.WebConnection_ResolveRequestStart, connectionId, remoteAddress);
        }

        [Event(EventId.WebConnection_ResolveRequestStop, Level = EventLevel.Informational, Message = "Resolving request stopped", Task = Tasks.WebConnectionResolveRequest, Opcode = EventOpcode.Stop, Keywords = Keywords.WebConnectionRequests)]
        public void WebConnection_ResolveRequestStop()
        {
            base.WriteEvent(EventId.WebConnection_ResolveRequestStop);
        }

        [Event(EventId.WebConnection_HandleRequestStart, Level = EventLevel.Informational, Message = "Handling request {1} ({0})", Task = Tasks.WebConnectionHandleRequest, Opcode = EventOpcode.Start, Keywords = Keywords.WebConnectionRequests)]
        public void WebConnection_HandleRequestStart(long connectionId, WebRequestType requestType)
        {
            // The request type is passed to WriteEvent as a uint, so the payload carries its
            // numeric value.
            if (IsEnabled()) WriteEvent(EventId.WebConnection_HandleRequestStart, connectionId, (uint)requestType);
        }

        [Event(EventId.WebConnection_HandleRequestStop, Level = EventLevel.Informational, Message = "Handling request stopped", Task = Tasks.WebConnectionHandleRequest, Opcode = EventOpcode.Stop, Keywords = Keywords.WebConnectionRequests)]
        public void WebConnection_HandleRequestStop()
        {
            base.WriteEvent(EventId.WebConnection_HandleRequestStop);
        }

        /// <summary>
        /// The message shows handlerId as {0} and connectionId as {1}. remoteAddress is recorded
        /// but not shown.
        /// </summary>
        [Event(EventId.ImageServerRequestHandler_Create, Level = EventLevel.Informational, Message = "Created ImageServerRequestHandler ({0}) on connection ({1})", Keywords = Keywords.ImageServerRequestHandler)]
        public void ImageServerRequestHandler_Create(long handlerId, long connectionId, string remoteAddress)
        {
            if (IsEnabled()) WriteEvent(EventId.ImageServerRequestHandler_Create, handlerId, connectionId, remoteAddress);
        }

        /// <summary>
        /// Only the handler id appears in the message. The connection id and remote address stay in
        /// the payload.
        /// </summary>
        [Event(EventId.ImageServerRequestHandler_Close, Level = EventLevel.Informational, Message = "Closing ImageServerRequestHandler ({0})", Keywords = Keywords.ImageServerRequestHandler)]
        public void ImageServerRequestHandler_Close(long handlerId, long connectionId, string remoteAddress)
        {
            if (IsEnabled()) WriteEvent(EventId.ImageServerRequestHandler_Close, handlerId, connectionId, remoteAddress);
        }

        [Event(EventId.ImageServerRequestHandler_HandleRequest_Start, Level = EventLevel.Informational, Message = "Handling request {1} on {2} ({0})", Task = Tasks.ImageServerRequestHandlerHandleRequest, Opcode = EventOpcode.Start, Keywords = Keywords.ImageServerRequestHandlerRequests)]
        public void ImageServerRequestHandler_HandleRequest_Start(long handlerId, string methodName, Guid deviceId)
        {
            // The message places handlerId at {0}, methodName at {1} and deviceId at {2}. The Guid
            // is written as a Guid payload field.
            if (IsEnabled()) WriteEvent(EventId.ImageServerRequestHandler_HandleRequest_Start, handlerId, methodName, deviceId);
        }

        [Event(EventId.ImageServerRequestHandler_HandleRequest_Stop, Level = EventLevel.Informational, Message = "Handling request stopped.", Task = Tasks.ImageServerRequestHandlerHandleRequest, Opcode = EventOpcode.Stop, Keywords = Keywords.ImageServerRequestHandlerRequests)]
        public void ImageServerRequestHandler_HandleRequest_Stop()
        {
            base.WriteEvent(EventId.ImageServerRequestHandler_HandleRequest_Stop);
        }
    }
}
