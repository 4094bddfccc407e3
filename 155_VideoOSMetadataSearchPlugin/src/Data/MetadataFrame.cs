using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.MetadataSearch.Plugin.Data
{
    /// <summary>
    /// Immutable holder for a parsed frame; the one-argument constructor uses an empty Source.
    /// </summary>
    class MetadataFrame : IMetadataFrame
    {
        #region Constructor

        public MetadataFrame(IEnumerable<IMetadataFrameObject> objects) : this(string.Empty, objects)
        { }

        public MetadataFrame(string source, IEnumerable<IMetadataFrameObject> objects)
        {
            // Null is rejected, while an empty string is allowed and means the frame had no
            // source.
            Source = source ?? throw new ArgumentNullException(nameof(source));
            Objects = objects ?? throw new ArgumentNullException(nameof(objects));
        }

        #endregion

        #region Properties

        public IEnumerable<IMetadataFrameObject> Objects { get; private set; }

        public string Source { get; }

         #endregion

        /// <summary>
        /// Gets all the objects in the frame, that match the criteria of the filter predicate
        /// </summary>
        /// <param name="searchPredicate"></param>
        /// <returns>List of matching objects</returns>
        public IEnumerable<IMetadataFrameObject> GetMatchingObjects(Func<IMetadataFrameObject, bool> searchPredicate)
        {
            // Evaluated lazily, so the predicate runs only when the result is enumerated.
            return Objects.Where(searchPredicate);
        }
    }
}
