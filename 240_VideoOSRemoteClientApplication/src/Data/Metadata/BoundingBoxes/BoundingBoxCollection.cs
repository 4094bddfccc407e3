/*
 * Groups the bounding boxes that belong to one UTC time in a list the collection owns. The
 * constructor copies the given boxes into it, Add appends more, and enumeration walks them in
 * insertion order.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace VideoOS.RemoteClient.Application.Data.Metadata.BoundingBoxes
{
    /// <summary>
    /// Holds a collection of bounding boxes.
    /// </summary>
    internal class BoundingBoxCollection : IEnumerable<BoundingBox>
    {
        private readonly List<BoundingBox> _data;

        public BoundingBoxCollection(DateTime utcTime, IList<BoundingBox> boundingBoxes)
        {
            UtcTime = utcTime;
            _data = new List<BoundingBox>();
            // Because the boxes are copied, later changes to the caller's list do not affect this
            // collection; a null list throws.
            _data.AddRange(boundingBoxes);
        }

        /// <summary>
        /// Gets the UTC time of the boundingbox.
        /// </summary>
        public DateTime UtcTime { get; }

        public int Count
        {
            get { return _data.Count; }
        }

        public void Add(BoundingBox data)
        {
            _data.Add(data);
        }

        public IEnumerator<BoundingBox> GetEnumerator()
        {
            return _data.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _data.GetEnumerator();
        }
    }
}
