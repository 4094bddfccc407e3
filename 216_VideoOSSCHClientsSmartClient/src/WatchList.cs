using System.Collections;
using System.Collections.Generic;
using VideoOS.SCH.Base;
using VideoOS.SCH.Clients.Generic;
using VideoOS.SCH.Clients.Generic.Old;

namespace VideoOS.SCH.Clients.SmartClient
{
    /// <summary>
    /// This class helps manage and communicate a list of watches used when a server connection is established with communication 
    /// methods in the <c>GenericClient</c> class.
    /// </summary>
    /// <remarks>
    /// <para>
    /// It is used with the <c>Watch</c> class.  In order to receive messages, at least one <c>Watch</c> object 
    /// must be established.
    /// </para>
    /// <para>
    /// Example code:
    /// <code language="C#"><![CDATA[
    /// WatchList watchList = _scClient.Watches;
    /// Watch watchConfigChangeDevice = new WatchDeviceChanged();
    /// watchConfigChangeDevice.Data.ConfigChange.Value == ConfigChangeEnum.Updated;
    /// watchConfigChangeDevice.Data.DeviceType.Value == DeviceTypeEnum.Camera;
    /// watchList.Add(watchConfigChangeDevice);
    /// ]]></code>
    /// </para>
    /// </remarks>
    /// <seealso cref="Watch"/>
    public class WatchList : IEnumerable<Watch>
    {
        /// <summary>
        /// This list keeps no watches of its own; every operation reads or changes the generic
        /// client's MessageWatchers.
        /// </summary>
        GenericClientOld _genClient;

        internal WatchList(GenericClientOld genClient)
        {
            _genClient = genClient;
        }

        /// <summary>
        /// Used to add a message type name for messages that the client is interested in receiving.
        /// </summary>
        /// <remarks>
        /// This form of the add method is used for messages that don't have a definition in the <c>SmartClient</c> API.
        /// Another form, <c>Add(Watch watcher)</c>
        /// should be used if the message type is defined in the <c>SmartClient</c> API, since data filter expressions
        /// can be defined for those messages.
        /// </remarks>
        /// <param name="messageTypeName">A string defining a specific message to watch for.  Instances of all these types of messages
        /// will be received in the <c>MessageReceived</c> event after <c>HandleMessage()</c> has been called.</param>
        public void Add(string messageTypeName)
        {
            // The name is turned into a typed Watch first, so a known name gets its specific watch
            // class and callback wiring.
            Watch watch = CreateWatch(new MessageWatch(messageTypeName));
            Add(watch);
        }

        /// <summary>
        /// Used to add a <c>Watch</c> object for messages that the caller is interested in receiving.
        /// </summary>
        /// <remarks>
        /// This method is called for messages that have a definition in the <c>SmartClient</c> API.
        /// Another form of the add method is used for messages that don't have a definition in that API.
        /// </remarks>
        /// <param name="watch">A <c>Watch</c> object defining a message and optionally expressions used to filter the instances if the 
        /// message received on the server (whether or not an event is fired for a message is determined by these expressions.)</param>
        public void Add(Watch watch)
        {
            // A null watch is turned away here, before any of its members are read.
            if (watch == null)
            {
                throw new ServiceChannelException("Adding a null watch to WatchList is not allowed.");
            }

            // The Watch is copied into a new generic MessageWatch; what is stored in the client is
            // this copy, not the watch object.
            MessageWatch genWatch = new MessageWatch(watch.MessageTypeName);
            // Every data item's expressions are flattened into key, operator and value triples.
            foreach (ExpressionList expressionList in watch.Data.BaseExpressions)
            {
                foreach (Expression expr in expressionList)
                {
                    genWatch.Expressions.Add(expr.DataItem.Key, expr.OperatorName, expr.DataItem.Value);
                }
            }

            // Expressions added to the watch after this point reach the stored copy only through
            // the callback set on the next line.
            _genClient.MessageWatchers.Add(genWatch);
            // This callback keeps the caller's watch and the stored generic watch in step after
            // Add returns.
            watch.Data.ExpressionUpdated = new WatchData.ExpressionUpdatedDelegate(HandleExpressionUpdated);
        }

        /// <summary>
        /// Used to remove watches from the list.
        /// </summary>
        /// <param name="messageTypeName">The message type name is the key to delete either a specific type
        /// name key that was added, or watches that were created with <c>Watch</c> instances.</param>
        /// <returns>True if the watch was removed, false otherwise</returns>
        public bool Remove(string messageTypeName)
        {
            // Removal goes by type name only, so all watching of that message type is removed,
            // whichever Watch object added it.
            return _genClient.MessageWatchers.Remove(messageTypeName);
        }

        /// <summary>
        /// Used to remove watches from the list.
        /// </summary>
        /// <param name="watch">The Watch instance to remove</param>
        /// <returns>True if the watch was removed, false otherwise</returns>
        public bool Remove(Watch watch)
        {
            // The callback is cleared before removal so later edits to this watch no longer reach
            // the client; a null watch throws here.
            watch.Data.ExpressionUpdated = null; // removed, unregister callback

            return Remove(watch.MessageTypeName);
        }

        /// <summary>
        /// Used to get a watch that is part of the list.
        /// </summary>
        /// <param name="messageName">Indicates which watch to find</param>
        /// <returns>A <c>Watch</c> instance if found, otherwised throws a <c>ServiceChannelExecption</c> if
        /// there is no such <c>Watch</c> instance.
        /// </returns>
        public Watch this[string messageName]
        {
            get
            {
                // Each read builds a new Watch from the stored generic watch, so two reads never
                // return the same instance.
                Watch watch = CreateWatch(_genClient.MessageWatchers[messageName]);
                // Changes made through the returned copy still reach the stored watch through this
                // callback.
                watch.Data.ExpressionUpdated = new WatchData.ExpressionUpdatedDelegate(HandleExpressionUpdated);

                return watch;
            }
        }

        /// <summary>
        /// Test to see if the list contains a messageTypeName that has been added.
        /// NOTE: Adding a specific <c>Watch</c> object will also "add" a message type name.
        /// </summary>
        /// <param name="messageTypeName">The type name of interest.</param>
        /// <returns>True if the message type name is in the list of messages to "watch", otherwise false.</returns>
        public bool ContainsKey(string messageTypeName)
        {
            return _genClient.MessageWatchers.ContainsKey(messageTypeName);
        }

        /// <summary>
        /// Used to obtain the number of watches in the watch list.
        /// </summary>
        /// <remarks>
        /// For testing and debugging purposes.
        /// </remarks>
        public int Count
        {
            get
            {
                // This counts generic watches, one for each message type name, not expressions.
                return _genClient.MessageWatchers.Count;
            }
        }

        /// <summary>
        /// Used to empty the watch list.
        /// </summary>
        public void Clear()
        {
            // Clearing does not detach callbacks from Watch objects already handed out; their
            // later edits find no entry and are dropped.
            _genClient.MessageWatchers.Clear();
        }

        internal void HandleExpressionUpdated(string messageTypeName, Expression expression, ExpressionUpdateType updType)
        {
            switch (updType)
            {
                case ExpressionUpdateType.Added:
                    // If the type has already been removed, the expression is dropped without any
                    // message.
                    if (_genClient.MessageWatchers.ContainsKey(messageTypeName))
                    {
                        _genClient.MessageWatchers[messageTypeName].Expressions.Add(
                            expression.DataItem.Key, expression.OperatorName, expression.DataItem.Value);
                    }

                    break;

                case ExpressionUpdateType.Removed:
                    // Removing from a type that is no longer watched is ignored without any
                    // message.
                    if (_genClient.MessageWatchers.ContainsKey(messageTypeName))
                    {
                        // A failed removal is logged, not thrown, so the caller's watch and the
                        // stored copy may then differ.
                        if (!_genClient.MessageWatchers[messageTypeName].Expressions.Remove(
                            expression.DataItem.Key, expression.OperatorName, expression.DataItem.Value))
                        {
                            _genClient.WriteToTextLog(0,
                                "Failed to remove expression from generic client" +
                                        " MessageTypeName = '" + messageTypeName +
                                        "', key = '" + expression.DataItem.Key +
                                        "', operatorName = '" + expression.OperatorName +
                                        "', value = '" + expression.DataItem.Value +
                                        "'.",
                                        LogType.Error);
                        }
                    }
                    break;

                default:
                    // Only an update type that is not handled reaches this branch; it is logged
                    // first and then thrown.
                    ServiceChannelException scException = new ServiceChannelException(
                        "Unknown ExpressionUpdateType in WatchList.HandleExpressionUpdated(): " +
                        updType.ToString() + ".");
                    _genClient.WriteToTextLog(scException, null, LogType.Error);

                    throw scException;
            }
        }
        
        private Watch CreateWatch(MessageWatch genWatch)
        {
            Watch watch;

            // Type names are matched exactly against each message's TypeName constant; any other
            // name becomes a WatchGeneric.
            switch (genWatch.MessageTypeName)
            {
                case MessageDeviceChanged.TypeName:
                    watch = new WatchDeviceChanged();
                    break;

                case MessageVideoWallChanged.TypeName:
                    watch = new WatchVideoWallChanged();
                    break;

                case MessageVideoWallPresetChanged.TypeName:
                    watch = new WatchVideoWallPresetChanged();
                    break;

                case MessageMonitorChanged.TypeName:
                    watch = new WatchMonitorChanged();
                    break;

                case MessageMonitorPresetChanged.TypeName:
                    watch = new WatchMonitorPresetChanged();
                    break;

                case MessageMonitorViewChanged.TypeName:
                    watch = new WatchMonitorViewChanged();
                    break;            
                case MessageViewLayoutChanged.TypeName:
                    watch = new WatchViewLayoutChanged();
                    break;

                case MessageViewLayoutGroupChanged.TypeName:
                    watch = new WatchViewLayoutGroupChanged();
                    break;

                case MessageViewChanged.TypeName:
                    watch = new WatchViewChanged();
                    break;

                case MessageViewGroupChanged.TypeName:
                    watch = new WatchViewGroupChanged();
                    break;

                case MessageViewItemChanged.TypeName:
                    watch = new WatchViewItemChanged();
                    break;

                default:
                    watch = new WatchGeneric(genWatch.MessageTypeName);
                    break;
            }

            // The stored expressions are copied into the typed watch; one that does not fit is
            // logged and skipped, not thrown.
            foreach (MatchExpression matchExpression in genWatch.Expressions)
            {
                // TryAddExpression rejects a value the typed item cannot parse, for example a
                // device type name that is not defined.
                if (!watch.Data.TryAddExpression(matchExpression.Data.Key, matchExpression.OperatorName, matchExpression.Data.Value))
                {
                    _genClient.WriteToTextLog(
                        new ServiceChannelException(
                        "Invalid data in contained generic client when populating specific watch." +
                        " MessageTypeName = '" + genWatch.MessageTypeName +
                        "', key = '" + matchExpression.Data.Key +
                        "', operatorName = '" + matchExpression.OperatorName +
                        "', value = '" + matchExpression.Data.Value +
                        "'."),
                        null, LogType.Error);
                }
            }

            return watch;
        }

        #region Implementation of IEnumerable<Watch>

        public IEnumerator<Watch> GetEnumerator()
        {
            // Each step builds a new Watch from the client's collection; these copies have no
            // callback, so editing them does not change the stored watch.
            foreach (MessageWatch genWatch in _genClient.MessageWatchers)
            {
                yield return CreateWatch(genWatch);
            }
        }

        #endregion

        #region Implementation of IEnumerable

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
