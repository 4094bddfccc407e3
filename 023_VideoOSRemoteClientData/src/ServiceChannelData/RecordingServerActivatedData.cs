/*
 * Reports a recording server activation change by id and action, with ParentId left as Guid.Empty.
 */
using System;

namespace VideoOS.RemoteClient.Data.ServiceChannelData
{
    public class RecordingServerActivatedData : BaseChangedData
    {
        public RecordingServerActivatedData(Guid id, Action action)
            : base(id, action)
        {
        }
    }
}
