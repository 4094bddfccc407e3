using System;
using System.Collections.Generic;

namespace VideoOS.UI.Common.Data.SequenceRetriever
{
    /// <summary>
    /// Keeps up to a number of thumbnails by camera and request time; when full, the one used
    /// least recently goes. Safe for the fetcher's camera threads.
    /// </summary>
    public class ThumbCache : IThumbCache
    {
        private readonly int _maxItems;
        private readonly object _lock = new object();
        private readonly Dictionary<Tuple<Guid, DateTime>, LinkedListNode<ThumbData>> _items = new Dictionary<Tuple<Guid, DateTime>, LinkedListNode<ThumbData>>();
        private readonly LinkedList<ThumbData> _usage = new LinkedList<ThumbData>();

        public ThumbCache(int maxItems)
        {
            _maxItems = maxItems;
        }

        public void Reset()
        {
            lock (_lock)
            {
                _items.Clear();
                _usage.Clear();
            }
        }

        public void SetThumb(ThumbData thumbData)
        {
            var key = Tuple.Create(thumbData.CameraId, thumbData.RequestTime);
            lock (_lock)
            {
                LinkedListNode<ThumbData> node;
                if (_items.TryGetValue(key, out node))
                {
                    _usage.Remove(node);
                }
                node = _usage.AddFirst(thumbData);
                _items[key] = node;
                while (_items.Count > _maxItems && _usage.Last != null)
                {
                    ThumbData oldest = _usage.Last.Value;
                    _usage.RemoveLast();
                    _items.Remove(Tuple.Create(oldest.CameraId, oldest.RequestTime));
                }
            }
        }

        /// <summary>
        /// The thumbnail stored for exactly this camera and request time, or null.
        /// </summary>
        public ThumbData GetThumb(Guid cameraId, DateTime requestTime)
        {
            lock (_lock)
            {
                LinkedListNode<ThumbData> node;
                if (!_items.TryGetValue(Tuple.Create(cameraId, requestTime), out node))
                {
                    return null;
                }
                _usage.Remove(node);
                _usage.AddFirst(node);
                return node.Value;
            }
        }

        public void Close()
        {
            Reset();
        }
    }
}
