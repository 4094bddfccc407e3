/*
 * Bundles two results: an enumerable of GUID reference ids and a dictionary of other string
 * entries. Both are stored exactly as passed and can be set only through the constructor.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.Event.Server.Utils
{
    public class ParseMetadataResult
    {
        public ParseMetadataResult(IEnumerable<Guid> referenceIds, Dictionary<string, string> otherMetadata)
        {
            ReferenceIds = referenceIds;
            OtherMetadata = otherMetadata;
        }

        public IEnumerable<Guid> ReferenceIds { get; private set; }
        public Dictionary<string, string> OtherMetadata { get; private set; }
    }
}
