using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Util;
using VideoOS.Platform.Util.Performance;

namespace VideoOS.EventServer.Messages.Domain
{
    /// <summary>
    /// In charge of the internal DRARIVEL message handling
    /// </summary>
    public class DrarivelMessageHandler : IDrarivelMessageHandler, IDisposable
    {
        private readonly IMessageBroker _messageBroker;

        /// <summary>
        /// Return all MessageIds defined for the Environment
        /// </summary>
        public List<string> MessageIdList
        {
            get
            {
                List<string> messageIdList = new List<string>();

                // From all plugins
                var pluginDefinitions = PluginManager.GetPluginDefinitions();
                foreach (PluginDefinition pluginDefinition in pluginDefinitions)
                {
                    var messageIds = pluginDefinition.PluginDefinedMessageIds;
                    // Plugins may leave PluginDefinedMessageIds null; those are skipped instead of
                    // failing AddRange.
                    if (messageIds != null)
                    {
                        messageIdList.AddRange(messageIds);
                    }
                }

                // From internal MessageIds (all nested classes. Automatically pull in everyting that fits MemberId naming).
                MessageId t = new MessageId();
                // GetNestedTypes returns only public nested types, so only public nested classes
                // of MessageId contribute ids, each prefixed by its class path.
                var types = t.GetType().GetNestedTypes();
                messageIdList.AddRange(FindMessageIds(types, ""));

                return messageIdList;
            }
        }

        #region Private fields and properities

        /// <summary>
        /// Plain receivers and ordered receivers share one reader/writer lock; registration takes
        /// the write lock, lookup the read lock.
        /// </summary>
        private readonly List<RegistreredReceiver> _registeredReceivers = new List<RegistreredReceiver>();
        /// <summary>
        /// Keyed by message id (a trailing '*' acts as a prefix wildcard), then by order ascending;
        /// each order bucket keeps registration order.
        /// </summary>
        private readonly Dictionary<string, SortedDictionary<int, List<RegistreredReceiver>>> _orderedMessageFilters = new Dictionary<string, SortedDictionary<int, List<RegistreredReceiver>>>();
        private readonly ReaderWriterLockSlim _registeredReceiversRWLock = new ReaderWriterLockSlim();

        private readonly ElapseTimeTracker _messageTimetracker = new ElapseTimeTracker("Send/Post Message Handling");

        /// <summary>
        /// Orders below DRARIVEL_FIRST_POST_ITEM run before the plain receivers, orders from it upward
        /// run after them.
        /// </summary>
        internal const int DRARIVEL_PRE_ITEM_FETCHER = 0;
        internal const int DRARIVEL_FIRST_POST_ITEM = 1000;
        internal const int DRARIVEL_POST_ITEM_FETCHER = 1000;
        internal const int DRARIVEL_AUTHORIZATION_FETCHER = 2000;

        #endregion

        /// <summary>
        /// Constructor where a MessageBroker must be supplied as a transmitter of packages to the rest of the system.
        /// </summary>
        /// <param name="messageBroker"></param>
        public DrarivelMessageHandler(IMessageBroker messageBroker)
        {
            _messageBroker = messageBroker;
            // The tracker is added to a shared list and nothing shown removes it, so each handler
            // instance adds another entry.
            PerformanceInformation.ElapseTimeTrackers.Add(_messageTimetracker);
        }

        /// <summary>
        /// Post a Message to the rest of the system
        /// 
        /// Call each matching receiver in thier own synchronious mode
        /// </summary>
        /// <param name="message">The posted Message.</param>
        /// <param name="destination">Destination can be null, meaning no specific destination.</param>
        /// <param name="sender">Sender can be null, meaning Management Client is sender.</param>
        public void PostMessage(Message message, FQID destination, FQID sender)
        {
            if (message == null)
            {
                EnvironmentManager.Instance.Log(true, "PostMessage", "Called with null parameter");
                return;
            }

            try
            {
                // The broker receives the message before any local receiver runs, so local
                // receivers cannot stop or change what the broker receives.
                _messageBroker.PostMessage(message, destination, sender);

                // The receiver list is a snapshot taken under the read lock; receivers registered
                // or removed during delivery do not affect this message.
                var findAllToBeCalled = FindAllToBeCalled(message, destination, sender);
                foreach (RegistreredReceiver receiver in findAllToBeCalled)
                {
                    if (EnvironmentManager.Instance.TraceSendDetails)
                    {
                        var destName = receiver.MessageReceiver.Method.DeclaringType.Name + "." + receiver.MessageReceiver.Method.Name;
                        EnvironmentManager.Instance.Log(false, "PostMessage", message.MessageId + " to " + destName);
                    }

                    //always use async to avoid long wait time for postMessage and dead lock risk
                    if (receiver.MessageReceiverHint == EnvironmentManager.MessageReceiverHint.Synchronous)
                        PostMessageReceiverSync(receiver, message, destination, sender);
                    else
                        PostMessageReceiverAsync(receiver, message, destination, sender);
                }
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.ExceptionHandler("PostMessage", ex);
            }
        }

        /// <summary>
        /// Register a Receiver (with a specific callback).
        /// </summary>
        /// <param name="messageReceiver">The Receiver in charge of handling messages.</param>
        /// <param name="messageFilter">A Filter that describes which messages are of interest.</param>
        /// <returns>An object you must save and use later when unregistering.</returns>
        public object RegisterReceiver(MessageReceiver messageReceiver, MessageFilter messageFilter)
        {
            return RegisterReceiver(messageReceiver, messageFilter, EnvironmentManager.MessageReceiverHint.Asynchronous);
        }

        /// <summary>
        /// Register a Receiver (with a specific callback).
        /// </summary>
        /// <param name="messageReceiver">The Receiver in charge of handling messages.</param>
        /// <param name="messageFilter">A Filter that describes which messages are of interest.</param>
        /// <param name="hint">Let the DRARIVEL know of the receiver would like to be called Async or Sync (Async recommended)</param>
        /// <returns>An object you must save and use later when unregistering.</returns>
        public object RegisterReceiver(MessageReceiver messageReceiver, MessageFilter messageFilter, EnvironmentManager.MessageReceiverHint hint)
        {
            RegistreredReceiver newRegister = new RegistreredReceiver(messageReceiver, messageFilter, hint);
            _registeredReceiversRWLock.EnterWriteLock();
            try
            {
                _registeredReceivers.Add(newRegister);
            }
            finally
            {
                _registeredReceiversRWLock.ExitWriteLock();
            }

            // Special "hack" to make sure Smart Wall know that there might be receivers for Video Wall indications
            // on the system.
            if (messageFilter != null && messageFilter.Match(new Message("Control.VideoWallIndication"), null, null) && !messageFilter.Match(new Message("AnyMessage"), null, null))
            {
                // Sent outside the write lock; sending re-enters lookup, which takes the read
                // lock, so holding the write lock here would throw on recursion.
                EnvironmentManager.Instance.SendMessage(new Message("Internal.SmartWallStart"));
            }

            return newRegister;
        }

        /// <summary>
        /// Register a Receiver that must be called in ascending order, lower orders being called fist (with a specific callback).
        /// This will always only listen too specific Message Ids, no general filter can be used.
        /// </summary>
        /// <param name="messageReceiver">The Receiver in charge of handling messages.</param>
        /// <param name="messageId">The message id to listen too (no filter supported).</param>
        /// <param name="order">Value, the lower the order the earlier the filter gets to handle a message, lowes value is 0, 1 before first post fetcher, 1000 after first post fetcher</param>
        /// <returns>An object you must save and use later when unregistering.</returns>
        public object RegisterOrderedReceiver(MessageReceiver messageReceiver, string messageId, int order)
        {
            _registeredReceiversRWLock.EnterWriteLock();

            try
            {
                if (!_orderedMessageFilters.TryGetValue(messageId, out var receiversByOrder))
                {
                    receiversByOrder = new SortedDictionary<int, List<RegistreredReceiver>>();
                    _orderedMessageFilters.Add(messageId, receiversByOrder);
                }

                if (!receiversByOrder.TryGetValue(order, out var receivers))
                {
                    receivers = new List<RegistreredReceiver>();
                    receiversByOrder.Add(order, receivers);
                }

                // A fresh filter per call means the same delegate registered twice for one id and
                // order is called twice.
                var messageFilter = new MessageIdFilter(messageId);
                var newRegister = new RegistreredReceiver(messageReceiver, messageFilter);
                receivers.Add(newRegister);

                return newRegister;
            }
            finally
            {
                _registeredReceiversRWLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Send a message to the rest of the system, the return value from all filters are returned in a collection.
        /// 
        /// Call each matching receiver in sync mode
        /// </summary>
        /// <param name="message">The sent Message.</param>
        /// <param name="destination">Destination can be null, meaning no specific destination.</param>
        /// <param name="sender">Sender can be null, meaning Management Client is sender.</param>
        /// <returns></returns>
        public Collection<object> SendMessage(Message message, FQID destination, FQID sender)
        {
            Collection<object> returnList = new Collection<object>();
            if (message == null)
            {
                EnvironmentManager.Instance.Log(true, "SendMessage", "Called with null parameter");
                return returnList;
            }

            try
            {
                _messageBroker.PostMessage(message, destination, sender);

                var findAllToBeCalled = FindAllToBeCalled(message, destination, sender);
                foreach (var receiver in findAllToBeCalled)
                {
                    try
                    {
                        string destName = string.Empty;
                        if (EnvironmentManager.Instance.TraceSendDetails || EnvironmentManager.Instance.MeasureSendPostHandlers)
                        {
                            destName = receiver.MessageReceiver.Method.DeclaringType.Name + "." + receiver.MessageReceiver.Method.Name;
                        }

                        if (EnvironmentManager.Instance.TraceSendDetails)
                        {
                            EnvironmentManager.Instance.Log(false, "SendMessage", message.MessageId + " to " + destName);
                        }

                        DateTime start = DateTime.Now;
                        // Receivers run in lookup order: pre-fetch ordered receivers, then plain
                        // ones, then post-fetch ordered ones.
                        var returnValue = receiver.MessageReceiver.Invoke(message, destination, sender);
                        if (EnvironmentManager.Instance.MeasureSendPostHandlers)
                        {
                            _messageTimetracker.StoreElapseTime(destName, (DateTime.Now - start).Ticks);
                        }

                        // Null return values are dropped, so the collection size does not equal
                        // the number of receivers called.
                        if (returnValue != null)
                            returnList.Add(returnValue);
                    }
                    catch (Exception ex)
                    {
                        EnvironmentManager.Instance.ExceptionHandler(GetType().Name, "SendMessage", ex);
                    }
                }
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.ExceptionHandler("SendMessage", ex);
            }

            return returnList;
        }

        /// <summary>
        /// Unregister a previously registrated filter. Use the object returned in the RegisterReceiver function.
        /// </summary>
        /// <param name="registeredReceiver">From return type of the RegisterReceiver function.</param>
        public void UnRegisterReceiver(object registeredReceiver)
        {
            _registeredReceiversRWLock.EnterWriteLock();

            try
            {
                var receiver = registeredReceiver as RegistreredReceiver;
                if (receiver != null)
                {
                    if (_registeredReceivers.Contains(receiver))
                    {
                        _registeredReceivers.Remove(receiver);
                        return;
                    }
                }

                EnvironmentManager.Instance.Log(false, "UnRegisterReceiver", "Unable to find object to UnRegister");
            }
            finally
            {
                _registeredReceiversRWLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Unregister a previously registrated ordered filter. Use the object returned in the RegisterReceiver function.
        /// </summary>
        /// <param name="registeredReceiver">From return type of the RegisterOrderedReceiver function.</param>
        public void UnRegisterOrderedReceiver(object registeredReceiver)
        {
            _registeredReceiversRWLock.EnterWriteLock();

            try
            {
                bool isHit = false;
                // A non-RegistreredReceiver argument becomes null, matches no bucket, and ends in
                // the "unable to find" log.
                var registeredReceiverObj = registeredReceiver as RegistreredReceiver;

                List<string> messageIdList = new List<string>();
                var tmpOrderedMessageFilters =
                    new Dictionary<string, SortedDictionary<int, List<RegistreredReceiver>>>();
                foreach (var messageOrderedReceiver in _orderedMessageFilters)
                {
                    // After one removal the break leaves this message id, so one registration is
                    // removed at most once per id.
                    foreach (var orderList in messageOrderedReceiver.Value.Where(orderList =>
                                 orderList.Value.Contains(registeredReceiverObj)))
                    {
                        orderList.Value.Remove(registeredReceiverObj);
                        isHit = true;

                        // Empty order buckets are dropped by rebuilding the sorted dictionary
                        // rather than removing entries while enumerating it.
                        var nonEmptyValues = messageOrderedReceiver.Value.Where(x => x.Value.Count > 0)
                            .ToDictionary(o => o.Key, o => o.Value);
                        // When no order bucket is left, the message id is queued for removal from
                        // the outer dictionary.
                        if (nonEmptyValues.Count == 0)
                        {
                            messageIdList.Add(messageOrderedReceiver.Key);
                        }

                        tmpOrderedMessageFilters.Add(messageOrderedReceiver.Key,
                            new SortedDictionary<int, List<RegistreredReceiver>>(nonEmptyValues));
                        break;
                    }
                }

                // Replacements and removals are applied after enumeration because changing
                // _orderedMessageFilters inside the loop would invalidate its enumerator.
                foreach (var replace in tmpOrderedMessageFilters)
                {
                    _orderedMessageFilters[replace.Key] = replace.Value;
                }

                foreach (var key in messageIdList)
                {
                    _orderedMessageFilters.Remove(key);
                }

                if (!isHit)
                    EnvironmentManager.Instance.Log(false, "UnRegisterOrderedReceiver", "Unable to find object to UnRegister");
            }
            finally
            {
                _registeredReceiversRWLock.ExitWriteLock();
            }
        }

        #region Send and Poll helper functions

        private Task PostMessageReceiverAsync(RegistreredReceiver rcvr, Message msg, FQID dst, FQID src)
        {
            DateTime postTick = DateTime.Now;
            return Task.Factory.StartNew(() =>
            {
                // Measures queueing delay: time from scheduling to the task actually starting on
                // the pool.
                var postExecTimeoutExpMsec = (DateTime.Now - postTick);
                if (EnvironmentManager.Instance.MeasureSendPostHandlers)
                {
                    _messageTimetracker.StoreElapseTime("Post to Task execution delay", postExecTimeoutExpMsec.Ticks);
                }
                DateTime start = DateTime.Now;
                rcvr.MessageReceiver.Invoke(msg, dst, src);
                if (EnvironmentManager.Instance.MeasureSendPostHandlers)
                {
                    string destName = rcvr.MessageReceiver.Method.DeclaringType.Name + "." +
                                      rcvr.MessageReceiver.Method.Name;
                    _messageTimetracker.StoreElapseTime(destName, (DateTime.Now - start).Ticks);
                }
            }).ContinueWith(t =>
            {
                // Runs only when the receiver threw; a receiver exception is otherwise never
                // observed.
                EnvironmentManager.Instance.ExceptionHandler("PostMessage", t.Exception);
            }, TaskContinuationOptions.OnlyOnFaulted);
        }

        private void PostMessageReceiverSync(RegistreredReceiver rcvr, Message msg, FQID dst, FQID src)
        {
            try
            {
                DateTime start = DateTime.Now;
                var returnValue = rcvr.MessageReceiver.Invoke(msg, dst, src);
                if (EnvironmentManager.Instance.MeasureSendPostHandlers)
                {
                    string destName = rcvr.MessageReceiver.Method.DeclaringType.Name + "." +
                                      rcvr.MessageReceiver.Method.Name;
                    _messageTimetracker.StoreElapseTime(destName, (DateTime.Now - start).Ticks);
                }
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.ExceptionHandler("PostMessage", ex);
            }
        }

        /// <summary>
        /// MessageFilters can used as wildcards (message id stopping with * for example). This means that we
        /// need to check all registrations against all incomming messages.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="destination"></param>
        /// <param name="sender"></param>
        /// <returns></returns>
        private List<RegistreredReceiver> FindAllToBeCalled(Message message, FQID destination, FQID sender)
        {
            List<RegistreredReceiver> receivers = new List<RegistreredReceiver>();
            _registeredReceiversRWLock.EnterReadLock();

            try
            {
                // Lazy query; it is evaluated again for each Filter call, both times still inside
                // the read lock.
                var orderedMessageFilter = _orderedMessageFilters.Where(x =>
                {
                    if (x.Key == null)
                        return true;
                    // A key ending in '*' matches by ordinal prefix: "Control.*" matches
                    // "Control.Start". A lone "*" matches every id.
                    if (x.Key.Length > 0 && x.Key[x.Key.Length - 1] == '*')
                        return message.MessageId.StartsWith(x.Key.Remove(x.Key.Length - 1), StringComparison.Ordinal);
                    return message.MessageId == x.Key;
                });

                //pre item fetch
                Filter(receivers, orderedMessageFilter, message, destination, sender, false);

                foreach (var filter in _registeredReceivers)
                {
                    if (filter.MessageFilter == null || filter.MessageFilter.Match(message, destination, sender))
                    {
                        receivers.Add(filter);
                    }
                }

                //post item fetch
                Filter(receivers, orderedMessageFilter, message, destination, sender, true);
            }
            finally
            {
                _registeredReceiversRWLock.ExitReadLock();
            }

            return receivers;
        }

        private static void Filter(
            List<RegistreredReceiver> receivers,
            IEnumerable<KeyValuePair<string, SortedDictionary<int, List<RegistreredReceiver>>>> orderedMessageFilter,
            Message message, FQID destination, FQID sender, bool isPostFilter)
        {
            foreach (var orderedFilter in orderedMessageFilter)
            {
                foreach (var orderedReceiver in orderedFilter.Value)
                {
                    // Skips buckets on the wrong side of DRARIVEL_FIRST_POST_ITEM: the pre pass keeps
                    // orders below 1000, the post pass keeps 1000 and above.
                    if (isPostFilter == orderedReceiver.Key < DRARIVEL_FIRST_POST_ITEM)
                        continue;
                    foreach (var filter in orderedReceiver.Value)
                    {
                        if (filter.MessageFilter == null ||
                            filter.MessageFilter.Match(message, destination, sender))
                        {
                            receivers.Add(filter);
                        }
                    }
                }
            }
        }

        private static List<string> FindMessageIds(Type[] types, string preName)
        {
            List<string> messageIdList = new List<string>();

            // For each class
            foreach (Type type in types)
            {
                // ... get MessageId for all public defined constant fields, for FQID class (in support for String based FQID)
                string prefix = preName + type.Name + ".";

                // Automatically support all nested classes
                Type[] subTypes = type.GetNestedTypes();
                // Recurses depth-first, so ids from nested classes come before the fields of their
                // enclosing class.
                if (subTypes != null)
                {
                    messageIdList.AddRange(FindMessageIds(subTypes, prefix));
                }

                // Pull in all constant String fields type is containing. There must a public field
                FieldInfo[] fields = type.GetFields();
                foreach (var field in fields)
                {
                    messageIdList.Add(prefix + field.Name);
                }
            }

            return messageIdList;
        }

        #endregion

        /// <summary>
        /// Perform the IDisposable observable pattern.
        /// </summary>
        public void Dispose()
        {
            // The lock is disposed without waiting for callers; any later register or send call
            // throws.
            _registeredReceiversRWLock.Dispose();
            GC.SuppressFinalize(this);
        }

        #region Internal classes

        internal class RegistreredReceiver
        {
            private readonly MessageReceiver _messageReceiver;
            private readonly MessageFilter _messageFilter;
            private readonly EnvironmentManager.MessageReceiverHint _messageReceiverHint;

            internal RegistreredReceiver(MessageReceiver messageReceiver, MessageFilter messageFilter, EnvironmentManager.MessageReceiverHint messageReceiverHint = EnvironmentManager.MessageReceiverHint.Asynchronous)
            {
                _messageFilter = messageFilter;
                _messageReceiver = messageReceiver;
                _messageReceiverHint = messageReceiverHint;
            }

            internal MessageReceiver MessageReceiver
            {
                get { return _messageReceiver; }
            }

            internal MessageFilter MessageFilter
            {
                get { return _messageFilter; }
            }

            internal EnvironmentManager.MessageReceiverHint MessageReceiverHint
            {
                get { return _messageReceiverHint; }
            }
        }

        #endregion
    }

    /// <summary>
    /// Possible exception to trhow in sendmessage hander in external plugins.
    /// </summary>
    public class TransmitMessageException : Exception
    {
        /// <summary>
        /// Constructor for the exeption.
        /// </summary>
        /// <param name="message">User defined message sendt as paramter to the exception.</param>
        public TransmitMessageException(string message) : base(message)
        {
        }
    }
}
