/*
 * Holds a sequence of reference Guids and a dictionary of other string metadata. The constructor
 * stores both as given, with no copy or null check.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.EventServer.Events.Domain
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
