/*
 * Groups frame objects by ID into sequences that end in the first frame where the ID is absent.
 * For example, ID "a" in frames 1 and 2 but not 3 is returned while frame 3 is processed, its
 * objects ordered by timestamp. ProcessNewFrame is an iterator, so objects are added only once it
 * is enumerated. The tracking list is cleared only after the last item, so each call must be
 * enumerated fully.
 */
using System.Collections.Generic;
using System.Linq;
using VideoOS.MetadataSearch.Plugin.Data;

namespace VideoOS.MetadataSearch.Plugin.Search
{
    internal class SequenceBuilder
    {
        private readonly Dictionary<string, List<IMetadataFrameObject>> activeObjects = new Dictionary<string, List<IMetadataFrameObject>>();
        private readonly List<string> objectsSinceLastFrame = new List<string>();

        public IEnumerable<ObjectSequence> ProcessNewFrame(IEnumerable<IMetadataFrameObject> metadataObjects)
        {
            foreach (var metadataObject in metadataObjects)
            {
                AddObject(metadataObject);
            }

            // ToArray snapshots the keys because entries are removed inside the loop.
            foreach (var objectId in activeObjects.Keys.ToArray())
            {
                if (!objectsSinceLastFrame.Contains(objectId))
                {
                    var completedSequence = CreateSequence(activeObjects[objectId]);
                    activeObjects.Remove(objectId);
                    yield return completedSequence;
                }
            }

            // Resets tracking so the next frame judges presence on its own objects only.
            objectsSinceLastFrame.Clear();
        }
        
        public IEnumerable<ObjectSequence> FinalizeRemainingSequences()
        {
            // An empty frame makes every active ID absent, so all open sequences complete.
            return ProcessNewFrame(Enumerable.Empty<IMetadataFrameObject>());
        }

        private void AddObject(IMetadataFrameObject metadataObject)
        {
            if (!activeObjects.ContainsKey(metadataObject.ID))
            {
                activeObjects[metadataObject.ID] = new List<IMetadataFrameObject>();
            }
            activeObjects[metadataObject.ID].Add(metadataObject);

            // An ID seen twice in one frame adds both objects to its list.
            objectsSinceLastFrame.Add(metadataObject.ID);
        }

        private ObjectSequence CreateSequence(IEnumerable<IMetadataFrameObject> objectSources)
        {
            return new ObjectSequence(objectSources.OrderBy(y => y.FrameTimeStamp));
        }
    }
}
