/*
 * Activation change for a recording server, keyed by Id with a caller-chosen Action.
 */
using System;

namespace VideoOS.RemoteClient.Data.ServiceChannelData
{
    public class RecordingServerActivatedData : BaseChangedData
    {
        public RecordingServerActivatedData(Guid id, Action action) : base(id, action)
        {
        }
    }
}
