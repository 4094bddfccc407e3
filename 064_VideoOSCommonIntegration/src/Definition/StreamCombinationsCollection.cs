using System;
using System.Collections.ObjectModel;

namespace VideoOS.Common.Integration.Definition
{
    /// <summary>
    /// Collection of <see cref="StreamCombinations"/>.
    /// </summary>
    public class StreamCombinationsCollection : KeyedCollection<Guid, StreamCombinations>
    {
        #region Constructor and destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="StreamCombinationsCollection"/> class.
        /// </summary>
        public StreamCombinationsCollection()
        {
        }
        #endregion

        #region Overriden public methods

        /// <summary>
        /// Uses the stream type ID as key.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>The stream type ID.</returns>
        protected override Guid GetKeyForItem(StreamCombinations item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            // Keyed by stream type id, so two combinations for the same stream type throw on Add.
            return item.StreamTypeId;
        }
        #endregion

        #region Public properties

        /// <summary>
        /// Gets a value indicating whether priority profile is supported.
        /// </summary>
        /// <value><c>true</c> if priority profile is supported; otherwise, <c>false</c>.</value>
        public bool Supported
        {
            // True as soon as any stream type combination has been added; an empty collection
            // means the priority profile is not supported.
            get { return Count > 0; }
        }
        #endregion
    }
}
