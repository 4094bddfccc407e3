using System;
using System.Collections.Generic;

namespace VideoOS.RemoteClient.Application.Data.Metadata.BoundingBoxes
{
    /// <seealso cref="EventArgs" />
    internal class BoundingBoxEventArgs : EventArgs
    {
        /// <summary>
        /// This list garanties that the "unmatched" and "matched" lists are filled with objects.
        /// </summary>
        public IList<BoundingBox> BoundingBoxes { get; set; }

        /// <summary>
        /// List of ObjectId that matched objects that must be removed, because they are outside the range. or it should be removed.
        /// </summary>
        public IList<int> RemovedObjectIds { get; set; }
    }
}
