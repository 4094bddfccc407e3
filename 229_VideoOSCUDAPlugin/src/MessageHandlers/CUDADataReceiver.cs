/*
 * Subscribes to state, event and action streams and feeds the results into the shared ICudaData
 * store. Each state is handled on the task pool: it is resolved to a source item, wrapped and
 * passed to UpdateState. Events whose message id is in EventToCudaMap, and all actions that have a
 * header, are converted into message wrappers. Wrappers with no source, or already present in
 * EventMessages, are dropped. The rest are batched and handed to UpdateEvents. Stop, Close and
 * Dispose all release the two subscriptions.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using VideoOS.CUDAPlugin.Models.Wrappers;
using VideoOS.CUDAPlugin.Services;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Utilities.Diagnostics.Logging;
using VideoOS.CUDAPlugin.MessageHandlers.SourceMessageHandlers;

namespace VideoOS.CUDAPlugin.MessageHandlers
{
    public class CUDADataReceiver : ICUDADataReceiver
    {
        private IDisposable _stateSubscription;
        private IDisposable _eventSubscription;
        private IItemProvider _itemProvider;
        private ILogger _logger;
        private ICudaData _cudaData;
        private bool _disposed;
        /// <summary>
        /// A batch is emitted after 10 seconds or as soon as 1000 messages are collected, whichever
        /// comes first.
        /// </summary>
        private TimeSpan _bufferTime = TimeSpan.FromSeconds(10);
        private int _maxBuffer = 1000;
        private ICUDASourceMessageFactory _sourceMessageFactory;

        public CUDADataReceiver(IItemProvider itemProvider, ILogger logger, ICudaData cudaData, ICUDASourceMessageFactory sourceMessageFactory)
        {
            _logger = logger;
            _itemProvider = itemProvider;
            _cudaData = cudaData;
            _sourceMessageFactory = sourceMessageFactory;
        }

        public void Start(IObservable<VideoOS.Common.State.IState> stateObservable, IObservable<BaseEvent> eventObservable, IObservable<BaseEvent> actionObservable)
        {
            _stateSubscription = stateObservable
                .ObserveOn(TaskPoolScheduler.Default)
                .Subscribe(HandleState, e => _logger.Log(true, e.Message + Environment.NewLine + e.StackTrace + e.InnerException ?? string.Empty));

            _eventSubscription = Observable
                .Merge(
                eventObservable
                .Where(e => e != null && e.EventHeader != null && CUDAMessageMap.EventToCudaMap.ContainsKey(e.EventHeader.MessageId))
                .Select(e => ConvertEvent(e)),
                actionObservable
                .Where(e => e != null && e.EventHeader != null)
                .Select(e => ConvertAction(e))
                ).Where(m => m != null && !_cudaData.EventMessages.ContainsKey(m))
                .Buffer(_bufferTime, _maxBuffer)
                .Where(x => x.Any()) //Will update event messages when there are messages in buffer
                .ObserveOn(TaskPoolScheduler.Default)
                .Subscribe(_cudaData.UpdateEvents, e => _logger.Log(true, e.Message + Environment.NewLine + e.StackTrace + e.InnerException ?? string.Empty));
        }

        /// <summary>
        /// Only the subscriptions are released, so a later Start can subscribe again.
        /// </summary>
        public void Stop()
        {
            DisposeSubscriptions();
        }

        public void Close()
        {
            DisposeSubscriptions();
        }

        private void HandleState(VideoOS.Common.State.IState state)
        {
            _logger.Log(false, string.Format(CultureInfo.InvariantCulture, "Handle state. StateType={0}, State={1}, Value = {2}, Id={3}, UpdateTime={4}", state.StateType, state.State, state.TriggerValue, state.Id, state.UpdateDateTime.ToString()));

            // A null source means the lookup failed, and the state is logged and dropped.
            var source = _itemProvider.GetSource(state);

            if (source != null)
            {
                var stateMessageWrapper = new StateMessageWrapper(state, source, _sourceMessageFactory);
                _cudaData.UpdateState(stateMessageWrapper);
            }
            else
            {
                _logger.Log(false, string.Format(CultureInfo.InvariantCulture, "Handle state. Failed to lookup source id={0}", state.Id));
            }
        }

        private IMessageWrapper ConvertAction(BaseEvent bEvent)
        {
            LogEvent(bEvent);

            // Each action gets a fresh CUDAInfo with code 1599, type System and Error set to true.
            // Its text comes from EventSourceMessageReceiver rather than the source message
            // factory.
            var cudaInfo = new CUDAInfo(1599, CUDAType.System, true);
            
            var source = _itemProvider.GetSource(bEvent);

            if (source != null)
            {
                cudaInfo.Message = new EventSourceMessageReceiver(new EventSourceMessageInfo(bEvent, source)).GetMessage();
                // Unlike events, the action wrapper also keeps the message id.
                return new ActionMessageWrapper(cudaInfo, source, bEvent.EventHeader.MessageId);
            }

            _logger.Log(false, string.Format(CultureInfo.InvariantCulture, "Handle action. Failed to lookup source id={0}", bEvent.EventHeader.Source.Name));

            return null;
        }

        private IMessageWrapper ConvertEvent(BaseEvent bEvent)
        {
            LogEvent(bEvent);

            // Cloning keeps the shared template in the map unchanged when Message is set below.
            // The clone copies Code, Type and Error but not Message.
            var cudaInfo = CUDAMessageMap.EventToCudaMap[bEvent.EventHeader.MessageId].Clone() as CUDAInfo;

            var source = _itemProvider.GetSource(bEvent);

            if (source != null)
            {
                // The factory picks the receiver that builds the text from the event's message id
                // and its source.
                cudaInfo.Message = _sourceMessageFactory
                    .GetReceiver(bEvent.EventHeader.MessageId, source)
                    .GetMessage();

                return new MessageWrapper(cudaInfo, source);

            }
            _logger.Log(false, string.Format(CultureInfo.InvariantCulture, "Handle event. Failed to lookup source id={0}", bEvent.EventHeader.Source.Name));

            return null;
        }

        private void LogEvent(BaseEvent bEvent)
        {
            _logger.Log(false, string.Format(CultureInfo.InvariantCulture, "Handle event. Event Id={0} and Name = {1}", bEvent.EventHeader.MessageId.ToString(), bEvent.EventHeader.Name));
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                // _disposed is set only on this path, after the subscriptions are released.
                if (disposing)
                {
                    DisposeSubscriptions();
                    _disposed = true;
                }
            }
        }

        private void DisposeSubscriptions()
        {
            // Each field is nulled after disposal, so repeated calls from Stop, Close and Dispose
            // do nothing the second time.
            if (_stateSubscription != null)
            {
                _stateSubscription.Dispose();
                _stateSubscription = null;
            }

            if(_eventSubscription != null)
            {
                _eventSubscription.Dispose();
                _eventSubscription = null;
            }
        }
    }
}
