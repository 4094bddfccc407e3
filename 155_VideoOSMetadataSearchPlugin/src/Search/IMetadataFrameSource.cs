/*
 * Disposable, cancellable source of metadata frames that exposes an ID and whether it holds any
 * frames.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using VideoOS.MetadataSearch.Plugin.Data;

namespace VideoOS.MetadataSearch.Plugin.Search
{
    interface IMetadataFrameSource : IDisposable
    {
        string GetSourceId();

        bool IsEmpty();

        IEnumerable<IMetadataFrame> GetFrames(CancellationToken cancellationToken);
    }
}
