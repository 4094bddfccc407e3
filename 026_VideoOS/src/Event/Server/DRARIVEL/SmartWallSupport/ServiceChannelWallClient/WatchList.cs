using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using VsGeneric = VideoOS.SCH.Clients.Generic;
using VideoOS.SCH.Base;
using VideoOS.SCH.Clients.SmartClient;

namespace VideoOS.Event.Server.DRARIVEL.SmartWallSupport.ServiceChannelWallClient
{
    /// <summary>
    /// Class for managing lists of watchers.
    /// </summary>
    public class WatchList : IEnumerable<Watch>
    {
        /// <summary>
        /// All watch state lives in this generic client; this class keeps no copy of its own and
        /// builds Watch objects on demand.
        /// </summary>
        VsGeneric.GenericClient _genClient;
        internal WatchList(VsGeneric.GenericClient genClient)
        {
            _genClient = genClient;
        }

        /// <summary>
        /// Add a watcher to match a message with the specified name.
        /// </summary>
        /// <param name="messageTypeName">Watch all messages with
        /// the specified message type name.
        /// The message type name is often associated with a specific group of data items.
        /// </param>
        public void Add(string messageTypeName)
        {
            // The watch is built from the name alone, so it starts with no expressions.
            var msg = CreateWatch(new VsGeneric.MessageWatch(messageTypeName));
            Add(msg);
        }

        /// <summary>
        /// Add a watch.
        /// </summary>
        /// <param name="watch">Wath to add.</param>
        public void Add(Watch watch)
        {
            if (watch == null)
                throw new ServiceChannelException("Adding a null watch to WatchList is not allowed.");
            // Expressions present on the watch are copied to the generic watch before it is
            // registered; later changes arrive through ExpressionUpdated.
            var genWatch = new VsGeneric.MessageWatch(watch.MessageTypeName);
            foreach (var matchList in watch.Data.BaseExpressions)
            {
                foreach (var expr in matchList)
                {
                    genWatch.Expressions.Add(expr.DataItem.Key, expr.OperatorName, expr.DataItem.Value);
                }
            }
            _genClient.MessageWatchers.Add(genWatch);
            // This hook replaces any earlier subscriber, so one Watch data object mirrors to one
            // list at a time.
            watch.Data.ExpressionUpdated = HandleExpressionUpdated;
        }

        /// <summary>
        /// Remove the message watcher with the specified name (key).
        /// </summary>
        /// <param name="messageTypeName">Message watcher to remove,
        /// specified by messageTypeName.</param>
        /// <returns>True if the message watcher was removed, else false.</returns>
        public bool Remove(string messageTypeName)
        {
            return _genClient.MessageWatchers.Remove(messageTypeName);
        }

        /// <summary>
        /// Remove the specified message watcher.
        /// </summary>
        /// <param name="watch">Message watcher to remove.</param>
        /// <returns>True if the message watcher was removed, else false.</returns>
        public bool Remove(Watch watch)
        {
            // The hook is removed first, so later changes to this detached watch no longer reach
            // the generic client.
            watch.Data.ExpressionUpdated = null;
            return Remove(watch.MessageTypeName);
        }

        /// <summary>
        /// Get item with specified name.
        /// </summary>
        /// <param name="messageName">messageTypeName to get watch for.</param>
        /// <returns>Watch with the specified name.</returns>
        public Watch this[string messageName]
        {
            get
            {
                // Each get builds a fresh Watch, so two reads give distinct objects that both
                // mirror into the same generic watch.
                var genWatch = _genClient.MessageWatchers[messageName];
                var retWatch = CreateWatch(genWatch);
                retWatch.Data.ExpressionUpdated = HandleExpressionUpdated;
                return retWatch;
            }
        }

        /// <summary>
        /// Test if the specified message watcher (key) exist in the collector.
        /// </summary>
        /// <param name="messageTypeName">Message watcher to search for.</param>
        /// <returns>True if the message type name is found,
        /// else false.</returns>
        public bool ContainsKey(string messageTypeName)
        {
            return _genClient.MessageWatchers.ContainsKey(messageTypeName);
        }
        /// <summary>
        /// Get the number of contained message watchers.
        /// </summary>
        public int Count
        {
            get
            {
                return _genClient.MessageWatchers.Count;
            }
        }

        /// <summary>
        /// Clear the contained watch list.
        /// </summary>
        public void Clear()
        {
            _genClient.MessageWatchers.Clear();
        }

        internal void HandleExpressionUpdated(string messageTypeName, Expression expression, ExpressionUpdateType updType)
        {
            switch (updType)
            {
                case ExpressionUpdateType.Added:
                    // A change to a watch that was already removed from the client is silently
                    // ignored.
                    if (_genClient.MessageWatchers.ContainsKey(messageTypeName))
                    {
                        _genClient.MessageWatchers[messageTypeName].Expressions.Add(
                            expression.DataItem.Key,
                            expression.OperatorName,
                            expression.DataItem.Value);
                    }
                    break;
                case ExpressionUpdateType.Removed:
                    {
                        if (_genClient.MessageWatchers.ContainsKey(messageTypeName))
                        {
                            if (!_genClient.MessageWatchers[messageTypeName].Expressions.Remove(
                                    expression.DataItem.Key,
                                    expression.OperatorName,
                                    expression.DataItem.Value))
                            {
                                // A failed remove is only logged as a warning; the local list has
                                // already changed, so the two lists can differ.
                                _genClient.WriteToTextLog(0, "Failed to remove expression from generic client " +
                                    "MessageTypeName = '" + messageTypeName + "', " +
                                    "key = '" + expression.DataItem.Key + "', " +
                                    "operatorName = '" + expression.OperatorName + "', " +
                                    "value = '" + expression.DataItem.Value + "'.",
                                    LogType.Warning);
                            }
                        }
                    }
                    break;
                default:
                    // The exception is logged before it is thrown, so it is recorded even if the
                    // caller swallows it.
                    var exc = new ServiceChannelException("Unknown ExpressionUpdateType in WatchList.HandleExpressionUpdated(): " + updType.ToString() + ".");
                    _genClient.WriteToTextLog(exc, null, LogType.Error);
                    throw exc;
            }
        }

        private Watch CreateWatch(VsGeneric.MessageWatch genWatch)
        {
            Watch watch;
            // Name matching here is exact; unknown names fall back to WatchGeneric, which keeps
            // string values.
            switch (genWatch.MessageTypeName)
            {
                case MessageVideoWallChanged.TypeName:
                    watch = new WatchVideoWallChanged();
                    break;
                case MessageMonitorViewChanged.TypeName:
                    watch = new WatchMonitorViewChanged();
                    break;
                case MessageMonitorChanged.TypeName:
                    watch = new WatchMonitorChanged();
                    break;
                case MessageRecordingServerActivated.TypeName:
                    watch = new WatchRecordingServerActivated();
                    break;
                default:
                    watch = new WatchGeneric(genWatch.MessageTypeName);
                    break;
            }
            foreach (var expr in genWatch.Expressions)
            {
                // An expression that the specific watch cannot parse is logged and skipped, so the
                // returned watch can hold fewer expressions than the generic one.
                if (!watch.Data.TryAddExpression(expr.Data.Key, expr.OperatorName, expr.Data.Value))
                {
                    _genClient.WriteToTextLog(new ServiceChannelException("Invalid data in contained generic client when populating specific watch. " +
                        "MessageTypeName = '" + genWatch.MessageTypeName + "', " +
                        "key = '" + expr.Data.Key + "', " +
                        "operatorName = '" + expr.OperatorName + "', " +
                        "value = '" + expr.Data.Value + "'."),
                        null, 
                        LogType.Error);
                }
            }
            return watch;
        }

        public IEnumerator<Watch> GetEnumerator()
        {
            // Watches made while enumerating get no ExpressionUpdated hook, so changes made to
            // them are not mirrored.
            foreach (VsGeneric.MessageWatch msgWatcher in _genClient.MessageWatchers)
            {
                yield return CreateWatch(msgWatcher);
            }
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
