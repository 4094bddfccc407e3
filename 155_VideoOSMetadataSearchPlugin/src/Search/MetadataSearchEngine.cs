/*
 * Turns a stream of metadata frames into object sequences and yields only those that match the
 * predicate. Each frame's Source string gets its own SequenceBuilder, created on first sight. The
 * builder returns the sequences that end with that frame, and once frames run out every builder
 * flushes what remains. As an iterator, none of this runs until the caller enumerates.
 */
using System.Collections.Generic;
using System.Threading;
using VideoOS.MetadataSearch.Plugin.Data;
using VideoOS.MetadataSearch.Plugin.Search.Predicates;

namespace VideoOS.MetadataSearch.Plugin.Search
{
    internal class MetadataSearchEngine : IMetadataSearchEngine
    {
        private ISearchPredicate _searchPredicate;

        public MetadataSearchEngine(ISearchPredicate searchPredicate)
        {
            _searchPredicate = searchPredicate ?? throw new System.ArgumentNullException(nameof(searchPredicate));
        }

        public IEnumerable<ObjectSequence> FilterObjects(IMetadataFrameSource frameSource, CancellationToken cancellationToken)
        {
            // Builders live per call, so separate enumerations never share sequence state.
            var sequenceBuilders = new Dictionary<string, SequenceBuilder>();

            foreach (IMetadataFrame frame in frameSource.GetFrames(cancellationToken))
            {
                // Keying by Source keeps the same object id from two sources as two separate
                // sequences.
                var objectSequences = GetOrCreateSequenceBuilder(frame.Source, sequenceBuilders).ProcessNewFrame(frame.Objects);
                foreach (var sequence in objectSequences)
                {
                    if (sequence.IsMatch(_searchPredicate))
                    {
                        yield return sequence;
                    }
                }
            }
            // Without this flush, objects still present in the last frame would never be reported.
            // These come after all in-stream matches.
            foreach (SequenceBuilder sequenceBuilder in sequenceBuilders.Values)
            {
                var remainingSequences = sequenceBuilder.FinalizeRemainingSequences();
                foreach (var sequence in remainingSequences)
                {
                    if (sequence.IsMatch(_searchPredicate))
                    {
                        yield return sequence;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the builder already stored for this source, or stores and returns a new one.
        /// </summary>
        private SequenceBuilder GetOrCreateSequenceBuilder(string source, Dictionary<string, SequenceBuilder> sequenceBuilders)
        {
            if (sequenceBuilders.ContainsKey(source))
            {
                return sequenceBuilders[source];
            }

            var sequenceBuilder = new SequenceBuilder();
            sequenceBuilders.Add(source, sequenceBuilder);
            return sequenceBuilder;
        }
    }
}
