/*
 * Wraps a smart search result as a sequence entry for a device, using the result's image time in
 * UTC as begin, trigger and end alike, and keeps the result object.
 */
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
        public VideoOS.Shared.ServerAPI.Interface.ISmartSearchResult SmartSearchResult { get; private set; }

        public SmartSearchEntry(VideoOS.Shared.ServerAPI.Interface.ISmartSearchResult result, Guid deviceId)
            : base(deviceId, result.ImageTime.ToUniversalTime(), result.ImageTime.ToUniversalTime(), result.ImageTime.ToUniversalTime())
        {
            SmartSearchResult = result;
        }
    }
}
