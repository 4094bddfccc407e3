/*
 * Describes one playback request: the stored message to play, the speaker device ids and the
 * reservation priority. The constructor's fileId becomes MessageId. DeviceIds is kept as passed
 * in, not copied.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.Recorder
{
    internal sealed class PlayAudioMessageParameters
    {
        public Guid MessageId { get; private set; }
        public int Priority { get; private set; }
        public IEnumerable<Guid> DeviceIds { get; private set; }

        public PlayAudioMessageParameters(Guid fileId, IEnumerable<Guid> deviceIds, int priority) 
        {
            MessageId = fileId;
            DeviceIds = deviceIds;
            Priority = priority;
        }
    }
}
