/*
 * Filters the frames from an IMetadataFrameSource into ObjectSequence results, stopping on
 * cancellation.
 */
using System.Collections.Generic;
using System.Threading;
using VideoOS.MetadataSearch.Plugin.Data;

using VideoOS.Platform.Search;

namespace VideoOS.MetadataSearch.Plugin.Search
{
    interface IMetadataSearchEngine
    {
        IEnumerable<ObjectSequence> FilterObjects(
            IMetadataFrameSource objectSource,
            CancellationToken cancellationToken);
    }
}
