/*
 * Wraps a recorder sequence entry as a sequence entry for a given device, with its begin, trigger
 * and end times converted to UTC; the original entry keeps its own times.
 */
using System;
using VideoOS.Common.Proxy.Recorder;
using VideoOS.UI.Common.Data.SequenceRetriever;

namespace VideoOS.RemoteClient.Application.Data.SequencePreview
{
    public class RecordingEntry : Entry
    {
        public VideoOS.Shared.ServerAPI.Interface.ISequenceEntry SequenceEntry { get; private set; }

        public RecordingEntry(VideoOS.Shared.ServerAPI.Interface.ISequenceEntry sequenceEntry, Guid deviceId)
            : base(deviceId, sequenceEntry.TimeBegin.ToUniversalTime(), sequenceEntry.TimeTrigged.ToUniversalTime(), sequenceEntry.TimeEnd.ToUniversalTime())
        {
            SequenceEntry = sequenceEntry;
        }
    }
}
