/*
 * A parsed frame: its source text and the objects found in it.
 */
using System.Collections.Generic;

namespace VideoOS.MetadataSearch.Plugin.Data
{
    interface IMetadataFrame
    {
        string Source { get; }
        IEnumerable<IMetadataFrameObject> Objects { get; }
    }
}
