/*
 * Wraps a non-empty sequence of frame objects treated as one object over time. ID and shape come
 * from the first element, StartTime from the first and EndTime from the last, so the caller must
 * supply the objects in time order. IsMatch returns true as soon as any element satisfies the
 * predicate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.MetadataSearch.Plugin.Search.Predicates;

namespace VideoOS.MetadataSearch.Plugin.Data
{
    class ObjectSequence
    {
        private readonly IEnumerable<IMetadataFrameObject> _objects;

        public ObjectSequence(IEnumerable<IMetadataFrameObject> objects)
        {
            _objects = objects ?? throw new ArgumentNullException(nameof(objects));

            if (!objects.Any())
                throw new ArgumentException("Constructor doesn't allow empty sequence", nameof(objects));
        }

        private IMetadataFrameObject FirstObject => _objects.First();

        public string ObjectId => FirstObject.ID;

        public IMetadataBoundingShape BoundingShape => FirstObject.BoundingShape;

        public DateTime StartTime => FirstObject.FrameTimeStamp;

        public DateTime EndTime => _objects.Last().FrameTimeStamp;

        /// <summary>
        /// Counts by enumerating the whole sequence on each call.
        /// </summary>
        public int ObjectCount => _objects.Count();

        public bool IsMatch(ISearchPredicate searchPredicate)
        {
            foreach (IMetadataFrameObject metadataFrameObject in _objects)
            {
                if (searchPredicate.IsMatch(metadataFrameObject))
                    return true;
            }

            return false;
        }
    }
}
