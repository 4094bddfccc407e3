using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.RemoteClient.ServiceChannel.GenericClient;
using VideoOS.SCH.Base;
using Microsoft.Extensions.Logging;
using VideoOS.SCH.Clients.SmartClient;
using ExpressionUpdateType = VideoOS.SCH.Clients.SmartClient.ExpressionUpdateType;

namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// All current watches the Service Channel Client listen for.
    /// </summary>
    public class WatchList : IWatchList, IEnumerable<Watch>
    {
        /// <summary>
        /// Every operation forwards to the generic client's MessageWatchers, so this list holds no
        /// state of its own and always reflects what the client will register.
        /// </summary>
        private IGenericClient _genClient;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="genClient"></param>
        internal WatchList(IGenericClient genClient)
        {
            _genClient = genClient;
        }

        /// <summary>
        /// Add a new watch. Typing using string to MessageTypeName to determine which watch to add.
        /// </summary>
        /// <param name="messageTypeName">Type of message to listen for.
        /// Standard message type names can be found in VideoOS.RemoteClient.ServiceChannel.MessageTypeNames</param>
        public void Add(string messageTypeName)
        {
            // The watch is built from a bare MessageWatch and then re-added, so the string
            // overload goes through the same copy-and-wire path as the Watch overload.
            Watch eventWatch = CreateWatch(new MessageWatch(messageTypeName));
            Add(eventWatch);
        }

        /// <summary>
        /// Add a new watch.
        /// </summary>
        /// <param name="watch">watch to add</param>
        public void Add(Watch watch)
        {
            if (watch == null)
            {
                throw new ServiceChannelException("Adding a null watch to WatchList is not allowed.");
            }
            // Only the type name and the expressions are copied into a fresh MessageWatch; later
            // changes to the caller's watch reach the client only through the ExpressionUpdated
            // callback wired below.
            MessageWatch eventWatch = new MessageWatch(watch.MessageTypeName);
            // Expression groups are flattened, so grouping in BaseExpressions is not kept in the
            // generic client's watch.
            foreach (ExpressionList group in watch.Data.BaseExpressions)
            {
                foreach (Expression expression in group)
                {
                    eventWatch.Expressions.Add(expression.DataItem.Key, expression.OperatorName, expression.DataItem.Value);
                }
            }
            // The watcher is registered before the callback is wired, so an expression change
            // raised from here on finds the message type present and is forwarded.
            _genClient.MessageWatchers.Add(eventWatch);
            // wire up watch backwards
            watch.Data.ExpressionUpdated = HandleExpressionUpdated;
        }

        /// <summary>
        /// Remove an existing watch.
        /// </summary>
        /// <param name="messageTypeName">Type of message to stop listen for.
        /// Standard message type names can be found in VideoOS.RemoteClient.ServiceChannel.MessageTypeNames</param>
        /// <returns>True if watch was removed, false otherwise</returns>
        public bool Remove(string messageTypeName)
        {
            return _genClient.MessageWatchers.Remove(messageTypeName);
        }
        /// <summary>
        /// Remove an existing watch.
        /// </summary>
        /// <param name="watch">watch to remove</param>
        /// <returns>True if watch was removed, false otherwise</returns>
        public bool Remove(Watch watch)
        {
            // The callback is cleared first so later edits to this watch object no longer reach
            // the client, even if the remove below returns false.
            watch.Data.ExpressionUpdated = null;
            // Removal is by message type name, so whichever watch is registered under that name is
            // removed, not necessarily the instance passed in.
            return Remove(watch.MessageTypeName);
        }

        /// <summary>
        /// Get an enumerator of all current event watches
        /// </summary>
        /// <returns>Enumerable of all watches</returns>
        public IEnumerator<Watch> GetEnumerator()
        {
            foreach(MessageWatch messageWatch in _genClient.MessageWatchers)
            {
                // Each enumeration yields new Watch objects without the ExpressionUpdated
                // callback, so editing their expressions does not change the client; use the
                // indexer for a wired watch.
                yield return CreateWatch(messageWatch);
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Get the requested watch if it exist
        /// </summary>
        /// <param name="messageName">name of message to watch for</param>
        /// <returns>Null if watch doesn't exist, watch if it does exist</returns>
        public Watch this[string messageName] 
        {
            get
            {
                if (!_genClient.MessageWatchers.ContainsKey(messageName))
                {
                    return null;
                }
                // Each read creates a new Watch from the client's current state, so two reads give
                // two separate objects that both forward changes.
                Watch w = CreateWatch(_genClient.MessageWatchers[messageName]);
                w.Data.ExpressionUpdated = HandleExpressionUpdated;
                return w;
            }
        }

        /// <summary>
        /// Determine if an event watch is present for a specific message type name
        /// </summary>
        /// <param name="messageTypeName">Message type name for the watch in question</param>
        /// <returns>True if the watch is present, false otherwise</returns>
        public bool ContainsKey(string messageTypeName)
        {
            return _genClient.MessageWatchers.ContainsKey(messageTypeName);
        }

        /// <summary>
        /// Number of event watches in the client.
        /// </summary>
        public int Count
        {
            get { return _genClient.MessageWatchers.Count; }
        }

        /// <summary>
        /// Clear all watches from list.
        /// </summary>
        public void Clear()
        {
            _genClient.MessageWatchers.Clear();
        }

        /// <summary>
        /// Keeps the generic client's expressions in step with edits on a wired Watch; a message
        /// type no longer registered is ignored for both added and removed expressions.
        /// </summary>
        internal void HandleExpressionUpdated(string messageTypeName, Expression expression, ExpressionUpdateType updType)
        {
            switch (updType)
            {
                case ExpressionUpdateType.Added:
                    if (_genClient.MessageWatchers.ContainsKey(messageTypeName))
                    {
                        _genClient.MessageWatchers[messageTypeName].Expressions.Add(expression.DataItem.Key, expression.OperatorName, expression.DataItem.Value);
                    }
                    break;
                case ExpressionUpdateType.Removed:
                    // A removal the client cannot match is only logged as a warning, so the two
                    // sides may differ afterwards without an exception.
                    if (_genClient.MessageWatchers.ContainsKey(messageTypeName) &&
                        !_genClient.MessageWatchers[messageTypeName].Expressions.Remove(
                            expression.DataItem.Key, expression.OperatorName, expression.DataItem.Value))
                    {
                        _genClient.WriteToTextLog("Failed to remove expression from generic client MessageTypeName = '" + messageTypeName + "', key = '" + expression.DataItem.Key + "', operatorName = '" + expression.OperatorName + "', value = '" + expression.DataItem.Value + "'.", Microsoft.Extensions.Logging.LogLevel.Warning);
                    }
                    break;
                default:
                    // An unknown update kind is logged and then thrown, so the caller's edit fails
                    // loudly instead of being silently dropped.
                    VideoOS.SCH.Base.ServiceChannelException ex = new ServiceChannelException("Unknown ExpressionUpdateType in WatchList.HandleExpressionUpdated(): " + updType.ToString() + ".");
                    _genClient.WriteToTextLog(ex, null, Microsoft.Extensions.Logging.LogLevel.Error);
                    throw ex;
            }
        }

        /// <summary>
        /// Maps a message type name to its typed watch; any name not listed falls back to
        /// WatchGeneric, so custom types still work but without a specific class.
        /// </summary>
        private Watch CreateWatch(MessageWatch genWatch)
        {
            Watch newWatch;

            switch (genWatch.MessageTypeName)
            {
                case "DeviceChanged":
                    newWatch = new WatchDeviceChanged();
                    break;
                case "VideoWallChanged":
                    newWatch = new WatchVideoWallChanged();
                    break;
                case "VideoWallPresetChanged":
                    newWatch = new WatchVideoWallPresetChanged();
                    break;
                case "MonitorChanged":
                    newWatch = new WatchMonitorChanged();
                    break;
                case "MonitorPresetChanged":
                    newWatch = new WatchMonitorPresetChanged();
                    break;
                case "MonitorViewChanged":
                    newWatch = new WatchMonitorViewChanged();
                    break;
                case "ViewLayoutChanged":
                    newWatch = new WatchViewLayoutChanged();
                    break;
                case "ViewLayoutGroupChanged":
                    newWatch = new WatchViewLayoutGroupChanged();
                    break;
                case "ViewChanged":
                    newWatch = new WatchViewChanged();
                    break;
                case "ViewGroupChanged":
                    newWatch = new WatchViewGroupChanged();
                    break;
                case "ViewItemChanged":
                    newWatch = new WatchViewItemChanged();
                    break;
                case "RetrievalTaskChanged":
                    newWatch = new WatchRetrievalTaskChanged();
                    break;
                case "RecordingsChanged":
                    newWatch = new WatchRecordingsChanged();
                    break;
                case "RecordingServerActivated":
                    newWatch = new WatchRecordingServerActivated();
                    break;
                case "EdgeJobUpdated":
                    newWatch = new WatchEdgeJobUpdated();
                    break;
                case "ManualRecordingStateChanged":
                    newWatch = new WatchManualRecordingStateChanged();
                    break;
                case "HardwareMoved":
                    newWatch = new WatchHardwareMoved();
                    break;
                default:
                    newWatch = new WatchGeneric(genWatch.MessageTypeName);
                    break;
            }

            // Expressions the typed watch rejects are logged and skipped, so the returned watch
            // can hold fewer expressions than the client does.
            foreach (MatchExpression expression in genWatch.Expressions)
            {
                if (!newWatch.Data.TryAddExpression(expression.Data.Key, expression.OperatorName,
                    expression.Data.Value))
                {
                    _genClient.WriteToTextLog(new ServiceChannelException("Invalid data in contained generic client when populating specific watch. MessageTypeName = '" + genWatch.MessageTypeName + "', key = '" + expression.Data.Key + "', operatorName = '" + expression.OperatorName + "', value = '" + expression.Data.Value + "'."), null, Microsoft.Extensions.Logging.LogLevel.Error);
                }
            }
            return newWatch;
        }
    }
}
