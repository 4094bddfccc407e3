using System;
using System.ComponentModel;
using Newtonsoft.Json;

namespace VideoOS.Platform.Common.EventsAndState.Protocol
{
    /// <summary>
    /// Response to startSession with the session id and inactivity timeout.
    /// </summary>
    public class StartSessionResponse : ResponseBase
    {
        public StartSessionResponse(ulong commandId, int status, Guid sessionId, int inactiveTimeoutSeconds) : base(commandId, status)
        {
            SessionId = sessionId;
            InactiveTimeoutSeconds = inactiveTimeoutSeconds;
        }

        public Guid SessionId { get; }

        /// <summary>
        /// When the server omits this value, 30 seconds is filled in during deserialization.
        /// </summary>
        [DefaultValue(30)]
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Populate)]
        public int InactiveTimeoutSeconds { get; }
    }
}
