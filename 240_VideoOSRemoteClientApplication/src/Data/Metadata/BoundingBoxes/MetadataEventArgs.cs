/*
 * Carries one metadata packet from a stream handler to the provider, which compares BeginTime with
 * the live or browse time and drops repeats.
 */
using System;
using VideoOS.Platform.Metadata;

namespace VideoOS.RemoteClient.Application.Data.Metadata.BoundingBoxes
{
    internal class MetadataEventArgs : EventArgs
    {
        public MetadataContent? Data { get; private set; }
        public DateTime BeginTime { get; private set; }
        public DateTime EndTime { get; private set; }

        public MetadataEventArgs(MetadataContent data, DateTime beginTime, DateTime endTime)
        {
            Data = data;
            BeginTime = beginTime;
            EndTime = endTime;
        }
    }
}
