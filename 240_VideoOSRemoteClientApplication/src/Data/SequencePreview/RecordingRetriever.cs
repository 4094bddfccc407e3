/*
 * Configures a sequence retriever for recordings, pairing a RecordingSequenceLoader with a
 * thumbnail loader. Initialize gives the base retriever one filter per device, all with the same
 * time window.
 */
using System;
using System.Collections.Generic;
using VideoOS.RemoteClient.Application.Data.ImageServer;
using VideoOS.UI.Common.Data;
using VideoOS.UI.Common.Data.SequenceRetriever;

namespace VideoOS.RemoteClient.Application.Data.SequencePreview
{
    public class RecordingRetriever : VideoOS.UI.Common.Data.SequenceRetriever.SequenceRetriever
    {
        public RecordingRetriever(ISettings settings)
            : base(settings, new RecordingSequenceLoader(), new ThumbLoader(settings, new ImageExporterFactory()))
        {
        }

        public void Initialize(DateTime baseTimeUtc, Guid[] deviceIds, int startIndex, int endIndex, CursorParameters cursorParameters, DateTime minTime, DateTime maxTime)
        {
            // Keyed by device id; a duplicate id in deviceIds makes Dictionary.Add throw
            // ArgumentException.
            Dictionary<Guid, ISequenceLoaderFilter> filterContainer = new Dictionary<Guid, ISequenceLoaderFilter>(deviceIds.Length);
            foreach (Guid id in deviceIds)
            {
                filterContainer.Add(id, new RecordingLoaderFilter(minTime, maxTime));
            }

            base.Initialize(baseTimeUtc, filterContainer, startIndex, endIndex, cursorParameters);
        }
    }
}
