namespace VideoOS.Platform.Util.Queue
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    /// <summary>
    /// One node of a <see cref="MultiLevelResourceQueue{TOutput}"/>. The root has a child per key of
    /// the first configured level, those have a child per key of the next level, and so on; the
    /// nodes of the last level hold the waiting requests and their resource processors.
    /// A request runs when the total number of running requests is below the configured maximum,
    /// its leaf runs fewer than MaxResourceProcessorsPerLevel requests, and, on every level, its node
    /// is already running or fewer than MaxConcurrentNodes of its siblings are. Siblings take turns,
    /// so one busy site or server does not hold up the others. The whole tree shares the root's lock.
    /// </summary>
    internal class LevelQueue<TOutput> : IDisposable
    {
        private readonly MultiLevelResourceQueue<TOutput> _owner;
        private readonly LimitManager _limitManager;
        private readonly MultiLevelResourceQueue<TOutput>.IResourceProcessorFactory _factory;
        private readonly QueueConfiguration _configuration;
        private readonly LevelConfiguration _levelConfiguration;
        private readonly LevelQueue<TOutput> _parent;
        private readonly int _depth;
        private readonly object _lock;
        private readonly List<LevelQueue<TOutput>> _children = new List<LevelQueue<TOutput>>();
        private readonly Dictionary<object, LevelQueue<TOutput>> _childrenByKey = new Dictionary<object, LevelQueue<TOutput>>();
        private readonly Queue<MultiLevelResourceQueueInput<TOutput>> _requests = new Queue<MultiLevelResourceQueueInput<TOutput>>();
        private readonly List<ResourceProcessor<TOutput>> _processors = new List<ResourceProcessor<TOutput>>();
        private int _nextChild;
        private int _running;
        private bool _disposed;
        private object _key;

        public LevelQueue(MultiLevelResourceQueue<TOutput> owner, LimitManager limitManager,
            MultiLevelResourceQueue<TOutput>.IResourceProcessorFactory factory, QueueConfiguration configuration,
            LevelConfiguration levelConfiguration, LevelQueue<TOutput> parent, bool isRoot)
        {
            _owner = owner;
            _limitManager = limitManager;
            _factory = factory;
            _configuration = configuration;
            _levelConfiguration = levelConfiguration;
            _parent = isRoot ? null : parent;
            _depth = _parent == null ? 0 : _parent._depth + 1;
            _lock = _parent == null ? new object() : _parent._lock;
        }

        private bool IsLeaf => _depth == _configuration.LevelConfigurations.Count;

        /// <summary>
        /// Number of requests waiting in this node and below.
        /// </summary>
        public int Count
        {
            get { lock (_lock) return IsLeaf ? _requests.Count : _children.Sum(c => c.Count); }
        }

        public bool HasChildren
        {
            get { lock (_lock) return _children.Count > 0 || _requests.Count > 0 || _running > 0; }
        }

        /// <summary>
        /// The resource processors of this node and below.
        /// </summary>
        public List<ResourceProcessor<TOutput>> ResourceProcessors
        {
            get
            {
                lock (_lock)
                {
                    var result = new List<ResourceProcessor<TOutput>>(_processors);
                    foreach (var child in _children)
                        result.AddRange(child.ResourceProcessors);
                    return result;
                }
            }
        }

        public void Enqueue(MultiLevelResourceQueueInput<TOutput> input)
        {
            if (input == null)
                throw new ArgumentNullException(nameof(input));
            lock (_lock)
            {
                if (_disposed)
                    throw new ObjectDisposedException(GetType().Name);
                LevelQueue<TOutput> node = this;
                while (!node.IsLeaf)
                {
                    LevelConfiguration childLevel = _configuration.LevelConfigurations[node._depth];
                    object key = _configuration.LevelIdentifierFunc(childLevel, input.Payload) ?? string.Empty;
                    LevelQueue<TOutput> child;
                    if (!node._childrenByKey.TryGetValue(key, out child))
                    {
                        child = new LevelQueue<TOutput>(_owner, _limitManager, _factory, _configuration, childLevel, node, false) { _key = key };
                        node._childrenByKey[key] = child;
                        node._children.Add(child);
                    }
                    node = child;
                }
                node._requests.Enqueue(input);
            }
            Dispatch();
        }

        public void Clear()
        {
            lock (_lock)
            {
                _requests.Clear();
                foreach (var child in _children.ToList())
                    child.Clear();
                RemoveIfEmpty();
            }
        }

        public void Dispose()
        {
            List<ResourceProcessor<TOutput>> processors;
            lock (_lock)
            {
                if (_disposed)
                    return;
                _disposed = true;
                processors = ResourceProcessors;
                _requests.Clear();
                _processors.Clear();
                foreach (var child in _children)
                    child.Dispose();
                _children.Clear();
                _childrenByKey.Clear();
            }
            foreach (var processor in processors.Where(p => p.Idle))
                processor.Dispose();
        }

        /// <summary>
        /// Starts requests until the limits are reached or nothing is waiting.
        /// </summary>
        private void Dispatch()
        {
            while (true)
            {
                MultiLevelResourceQueueInput<TOutput> input;
                LevelQueue<TOutput> leaf;
                ResourceProcessor<TOutput> processor;
                lock (_lock)
                {
                    if (_disposed || !_limitManager.AllowRequestToBeProcessed())
                        return;
                    leaf = FindLeafToRun();
                    if (leaf == null)
                    {
                        _limitManager.RequestProcessingDone();
                        return;
                    }
                    input = leaf._requests.Dequeue();
                    processor = leaf.TakeProcessor(input);
                    for (var node = leaf; node != null; node = node._parent)
                        node._running++;
                }
                Task.Factory.StartNew(() => Run(leaf, processor, input));
            }
        }

        private void Run(LevelQueue<TOutput> leaf, ResourceProcessor<TOutput> processor, MultiLevelResourceQueueInput<TOutput> input)
        {
            try
            {
                // A request canceled while it waited is dropped without being processed.
                if (!input.Canceled && processor != null)
                    processor.Process(input);
            }
            catch (Exception ex)
            {
                _owner.NotifyError(input, ex.Message, ex);
            }
            finally
            {
                lock (_lock)
                {
                    for (var node = leaf; node != null; node = node._parent)
                        node._running--;
                    leaf.RemoveIfEmpty();
                }
                _limitManager.RequestProcessingDone();
                Dispatch();
            }
        }

        /// <summary>
        /// Must be called under the lock. Gives the leaf whose request runs next, or null.
        /// </summary>
        private LevelQueue<TOutput> FindLeafToRun()
        {
            if (IsLeaf)
            {
                while (_requests.Count > 0 && _requests.Peek().Canceled)
                    _requests.Dequeue();
                return _requests.Count > 0 && _running < _configuration.MaxResourceProcessorsPerLevel ? this : null;
            }
            int activeChildren = _children.Count(c => c._running > 0);
            for (int i = 0; i < _children.Count; i++)
            {
                var child = _children[(_nextChild + i) % _children.Count];
                if (child._running == 0 && activeChildren >= child._levelConfiguration.MaxConcurrentNodes)
                    continue;
                var leaf = child.FindLeafToRun();
                if (leaf != null)
                {
                    _nextChild = (_nextChild + i + 1) % _children.Count;
                    return leaf;
                }
            }
            return null;
        }

        /// <summary>
        /// Must be called under the lock. Reuses an idle processor of this leaf, after dropping
        /// those idle for longer than configured, or creates one.
        /// </summary>
        private ResourceProcessor<TOutput> TakeProcessor(MultiLevelResourceQueueInput<TOutput> input)
        {
            DateTime expired = DateTime.UtcNow.AddMilliseconds(-Math.Min(_configuration.MaxIdleTimeMillisBeforeResourceProcessorCleanup, int.MaxValue / 2));
            foreach (var old in _processors.Where(p => p.Idle && p.IdleSinceUtc < expired).ToList())
            {
                _processors.Remove(old);
                old.Dispose();
            }
            var processor = _processors.FirstOrDefault(p => p.Idle);
            if (processor == null)
            {
                processor = _factory(input);
                if (processor == null)
                    return null;
                _processors.Add(processor);
            }
            processor.MarkBusy();
            return processor;
        }

        /// <summary>
        /// Must be called under the lock. Removes nodes that have nothing waiting or running.
        /// </summary>
        private void RemoveIfEmpty()
        {
            var node = this;
            while (node._parent != null && node._requests.Count == 0 && node._running == 0 && node._children.Count == 0)
            {
                foreach (var processor in node._processors)
                    processor.Dispose();
                node._processors.Clear();
                node._parent._children.Remove(node);
                node._parent._childrenByKey.Remove(node._key);
                node = node._parent;
            }
        }
    }
}
