/*
 * Ties one ICE candidate string, empty by default, to a session Guid.
 */
using System;

namespace VideoOS.WebRTC.DataModel.Internal;
public class TrickleIceCandidate
{
    public string IceCandidate { get; set; } = string.Empty;
    public Guid SessionId { get; set; }
}
