using System;
using VideoOS.Common.Proxy.Recorder;
using VideoOS.UI.Common.Data.SequenceRetriever;

namespace VideoOS.RemoteClient.Application.Data.SequencePreview
{
    /// <summary>
    /// SequenceEntry containing information about SmartSearchResult
    /// </summary>
    public class SmartSearchEntry : Entry
    {
        public SmartSearchResult SmartSearchResult { get; private set; }

        public SmartSearchEntry(SmartSearchResult result, Guid deviceId)
            : base(deviceId, result.ImageTime.ToUniversalTime(), result.ImageTime.ToUniversalTime(), result.ImageTime.ToUniversalTime())
        {
            SmartSearchResult = result;
        }
    }
}
