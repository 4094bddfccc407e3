using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Central.Util;
using VideoOS.Common.Integration.StateServiceRef;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.EventServer.Events.Domain.Entity;
using VideoOS.EventServer.Events.EventStatusSubscriptionWsApi;
using VideoOS.IdentityServer.Common.Handlers;

namespace VideoOS.Event.Server.Communication.Corporate
{
    using Log = VideoOS.EventServer.Common.Infrastructure.Logging.Log;
    using Event = VideoOS.EventServer.Events.Domain.Entity.Event;

    /// <summary>
    /// Class that pushes the current state of systemmonitor onto the corporate event bus.
    /// </summary>
    internal sealed class SystemMonitorStatePusher : IEventPusher, IDisposable
    {
        /// <summary>
        /// Items that arrive within 100 ms are combined into one batch.
        /// </summary>
        private static readonly TimeSpan _batchCollectionTimeout = TimeSpan.FromMilliseconds(100);
        /// <summary>
        /// After this many failed attempts in a row, the batch is dropped so a failing server
        /// cannot stall the queue forever.
        /// </summary>
        private const int MaxBatchRetries = 5;
        private IStateRetriever _stateRetriever;
        private readonly SubscribersHandler<IEventReceiver> _subscribersHandler = new SubscribersHandler<IEventReceiver>();
        private readonly HashSet<ItemType> _supportedItemTypes = new HashSet<ItemType> { ItemType.Server, ItemType.Camera };
        private readonly BatchProcessor<BaseItemAddedEventArgs> _batchProcessor;
        /// <summary>
        /// Limits how often failures are logged. Logging goes through its callbacks rather than on
        /// every failure.
        /// </summary>
        private readonly NthFailDetector _nthFailDetector = new NthFailDetector(100);
        /// <summary>
        /// Numeric state types requested from the state service for servers. Camera items use the
        /// separate list on the next line.
        /// </summary>
        private readonly int[] serverEventTypes = new[] { 1, 2, 6, 7, 15, 16, 17, 8 };
        private readonly int[] cameraEventTypes = new[] { 3, 4, 5 };
        private readonly ICurrentStateToEventMapper _currentStateToEventMapper;
        private readonly Action<object, string> _errorLogger;
        private readonly Func<IStateRetriever> _stateRetrieverFactory;
        private int _consecutiveBatchFailures;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="managementServerUri">The management server uri.</param>
        /// <param name="currentStateToEventMapper">The current state to event mapper.</param>
        /// <param name="tokenCache">
        ///   The token cache shall contain a valid token belonging to a token provider
        ///   that issues audience URLs ending in '/ManagementServer/StateServiceOAuth.svc'.
        /// </param>
        public SystemMonitorStatePusher(Uri managementServerUri, ICurrentStateToEventMapper currentStateToEventMapper,
            ITokenCache tokenCache)
            : this(
                  () => new OAuthStateRetriever(managementServerUri, tokenCache),
                  currentStateToEventMapper,
                  Log.Error)
        {
            // These checks run after the chained constructor has already created the first
            // retriever. The lambda captures the arguments, so a null URI fails inside
            // OAuthStateRetriever's own null check before these lines are reached.
            if (managementServerUri == null)
            {
                throw new ArgumentNullException(nameof(managementServerUri));
            }
            if (tokenCache == null)
            {
                throw new ArgumentNullException(nameof(tokenCache));
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        internal SystemMonitorStatePusher(Func<IStateRetriever> stateRetrieverFactory, ICurrentStateToEventMapper currentStateToEventMapper, Action<object, string> errorLogger)
        {
            _stateRetrieverFactory = stateRetrieverFactory ?? throw new ArgumentNullException(nameof(stateRetrieverFactory));
            _currentStateToEventMapper = currentStateToEventMapper;
            _errorLogger = errorLogger;

            // A retriever must exist before the batch processor starts calling OnBatch.
            RecreateStateRetriever();
            _batchProcessor = new BatchProcessor<BaseItemAddedEventArgs>(OnBatch, _batchCollectionTimeout, 15);
        }

        /// <summary>
        /// The old client is disposed before the new one is made, so only one channel is ever open.
        /// </summary>
        private void RecreateStateRetriever()
        {
            CloseStateRetriever();
            _stateRetriever = _stateRetrieverFactory();
        }

        private void CloseStateRetriever()
        {
            try
            {
                _stateRetriever?.Dispose();
            }
            catch
            {
                // ignore
            }
            _stateRetriever = null;
        }

        public void Start()
        {
            _batchProcessor.Start();
        }

        public void Close()
        {
            // Sets the retriever to null. If a batch were still running, its call would fail on
            // the null retriever.
            CloseStateRetriever();
            _batchProcessor.Stop();
        }

        /// <summary>
        /// The return value tells the batch processor whether the batch is done. false asks it to
        /// run the same batch again, and true covers both success and a dropped batch.
        /// </summary>
        private bool OnBatch(IEnumerable<BaseItemAddedEventArgs> baseItems)
        {
            try
            {
                // Servers are processed before cameras. If the camera query fails after the server
                // events were pushed, a retry pushes those server events again.
                ProcessItems(baseItems, ItemType.Server, serverEventTypes,
                    (types, ids) => _stateRetriever.GetCurrentServerStates(types, ids));
                ProcessItems(baseItems, ItemType.Camera, cameraEventTypes,
                    (types, ids) => _stateRetriever.GetCurrentCameraStates(types, ids));
                _consecutiveBatchFailures = 0;
                _nthFailDetector.OnSuccess(cnt =>
                {
                    _errorLogger(this, $"Success after ({cnt}) fail(s)");
                });
                return true;
            }
            catch (Exception e)
            {
                _nthFailDetector.OnFail(cnt =>
                {
                    _errorLogger(this, $"For ({cnt}) time(s) - " + e.Message);
                });
                // After a failure the client is rebuilt, since a WCF channel can stay faulted.
                RecreateStateRetriever();
                // For example, on the fifth failure in a row the count reaches 5, the batch is
                // dropped and the count is reset to 0.
                _consecutiveBatchFailures++;
                if (_consecutiveBatchFailures >= MaxBatchRetries)
                {
                    _errorLogger(this, $"Dropping batch after ({_consecutiveBatchFailures}) consecutive failures.");
                    _consecutiveBatchFailures = 0;
                    return true;
                }
                return false;
            }
        }

        /// <summary>Queries the Current State Service and notifies subscribers.</summary>
        /// <param name="items">The items.</param>
        /// <param name="itemType">The item Type.</param>
        /// <param name="stateTypes">All state types to retrieve.</param>
        /// <param name="getCurrentStates">Func that gets current states.</param>
        private void ProcessItems(
            IEnumerable<BaseItemAddedEventArgs> items,
            ItemType itemType,
            int[] stateTypes,
            Func<int[], Guid[], CurrentState[]> getCurrentStates)
        {
            // Guid.Parse throws on an id that is not a valid GUID. The exception fails the whole
            // batch, so the batch is retried and in the end dropped.
            Guid[] itemGuids = items.Where(item => item.ItemType == itemType).Select(item => Guid.Parse(item.ItemId)).ToArray();

            if (itemGuids.Length == 0)
            {
                return;
            }

            // States that the mapper turns into null are filtered out here, so the pushed array
            // never contains nulls.
            Event[] events = getCurrentStates(stateTypes, itemGuids)
                .Select(state => _currentStateToEventMapper.CurrentStateToEvent(state))
                .Where(ev => ev != null)
                .ToArray();

            Notify(events);
        }

        private void Notify(IEnumerable<Event> events)
        {
            // Skips empty results, so a subscriber never gets an empty push.
            if (!events.Any())
            {
                return;
            }

            _subscribersHandler.Notify(subscriber => { subscriber.Push(events); });
        }

        /// <summary> Subscribes an event receiver.</summary>
        /// <param name="eventReceiver">The event receiver.</param>
        /// <returns>
        /// Returns true if subscription was successful. Returns false if the <paramref name="eventReceiver"/> was already subscribed.
        /// </returns>
        public bool SubscribeEventReceiver(IEventReceiver eventReceiver)
            => _subscribersHandler.Subscribe(eventReceiver);

        /// <summary> Unsubscribes an event receiver.</summary>
        /// <param name="eventReceiver">The event receiver.</param>
        /// <returns>
        /// Returns true if unsubscription was successful. Returns false if the <paramref name="eventReceiver"/> was not subscribed.
        /// </returns>
        public bool UnsubscribeEventReceiver(IEventReceiver eventReceiver)
            => _subscribersHandler.Unsubscribe(eventReceiver);

        /// <summary>
        /// Handle all events of type <see cref="BaseItemAddedEventArgs"/>.
        /// </summary>
        /// <param name="sender">The object that sends the event.</param>
        /// <param name="eventArgs">The event.</param>
        public void OnBaseItemAddedEvent(object sender, BaseItemAddedEventArgs eventArgs)
        {
            // only interested in supported items
            if (!_supportedItemTypes.Contains(eventArgs.ItemType))
            {
                return;
            }

            _batchProcessor.Enqueue(eventArgs);
        }

        public void Dispose()
        {
            Close();
            _batchProcessor.Dispose();
            _subscribersHandler.Dispose();
        }
    }
}
