/*
 * Pairs a session id with its ICE candidate strings; this id is a Guid, while WebRTCSession stores
 * its SessionId as a string.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.GatewayService.DataModels
{
    public class IceCandidates
    {
        public Guid SessionId { get; set; }

        public IEnumerable<string> Candidates { get; set; }
    }
}
