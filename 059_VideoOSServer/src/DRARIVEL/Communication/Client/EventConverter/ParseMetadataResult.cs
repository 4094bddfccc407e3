/*
 * Carries parsed event metadata in two parts: reference ids and the remaining string key/value
 * pairs. Both are set only by the constructor and later become analytics references and objects.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.Server.DRARIVEL.Communication.Client.EventConverter
{
    internal sealed class ParseMetadataResult
    {
        public ParseMetadataResult(IEnumerable<Guid> referenceIds, IReadOnlyDictionary<string, string> otherMetadata)
        {
            ReferenceIds = referenceIds;
            OtherMetadata = otherMetadata;
        }
        public IEnumerable<Guid> ReferenceIds { get; private set; }
        public IReadOnlyDictionary<string, string> OtherMetadata { get; private set; }
    }

}
