/*
 * Sessions are keyed by a Guid. A session is started for a device using a token, ICE servers,
 * optional stream and playback settings, and an audio flag. It is then updated with the client's
 * answer SDP and finally closed with a reason. Between these steps, ICE candidates are exchanged
 * by session ID; the two add methods return a bool.
 */
using System;
using System.Collections.Generic;
using VideoOS.WebRTC.DataModel;
using VideoOS.WebRTC.DataModels;

namespace VideoOS.WebRTC;

public interface ISessionHandler
{
    WebRTCSession InitiateSession(Guid deviceId, string token, IEnumerable<IceServer> iceCandidateServers, Guid? streamId, DateTime? playbackTime, bool? skipGaps, double? speed, bool includeAudio);
    void CloseSession(Guid sessionId, string reason);
    WebRTCSession UpdateSession(Guid sessionId, string answerSDP, string token);
    WebRTCSession GetSession(Guid sessionId);
    IEnumerable<string> GetServerIceCandidates(Guid sessionId);
    bool AddClientIceCandidates(Guid sessionId, IEnumerable<string> iceCandidates);
    bool AddMdnsBasedIceClient(Guid sessionId, string ipAddress, string mDNSIceCandidate);
    IEnumerable<string> GetSessionIceCandidates(Guid sessionId);
    IEnumerable<IceServer> GetDefaultIceServers();
}
