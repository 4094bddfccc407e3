/*
 * Keeps the set of message types a client wants to watch, each with a list of match expressions,
 * and reports every change as an event. Changes flow upward. MatchExpressionList raises its
 * callback on each add or remove, and MessageWatch turns that into a one-expression MessageWatch
 * describing the change. MessageWatchList then raises MessageWatchListUpdated with that watch in
 * the matching slot of the event arguments. The callbacks are wired only when a watch is added to
 * a MessageWatchList, so edits to a watch outside a list raise no list events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using VideoOS.SCH.Base;
using System.ServiceModel;
using VideoOS.SCH.Clients.Generic.Old;
using VideoOS.SCH.Clients.Generic.Contracts;

namespace VideoOS.SCH.Clients.Generic
{
    public class MessageWatch
    {
        public string MessageTypeName { get; private set; }
        public MatchExpressionList Expressions { get; internal set; }
        /// <summary>
        /// Set and read by MsgChkData, so that a watch being sent is not merged with or replaced by
        /// newer queued changes.
        /// </summary>
        public bool BeingProcessed { get; internal set; }

        private ExpressionsUpdatedDelegate _expressionsUpdated;
        /// <summary>
        /// Setting this also hooks or unhooks the expression list's callback, so Expressions must
        /// already exist, which both constructors ensure.
        /// </summary>
        internal ExpressionsUpdatedDelegate ExpressionsUpdated
        {
            get
            {
                return _expressionsUpdated;
            }
            set
            {
                _expressionsUpdated = value;
                if (value == null)
                {
                    Expressions.ExpressionsUpdated = null;
                }
                else
                {
                    Expressions.ExpressionsUpdated = HandleExpressionsUpdated;
                }
            }
        }

        internal delegate void ExpressionsUpdatedDelegate(MessageWatch msgWatch, ExpressionUpdateType updType);

        public MessageWatch(string messageTypeName)
        {
            if (string.IsNullOrEmpty(messageTypeName))
            {
                throw new ServiceChannelException("A null or empty parameter is not allowed in a MessageWatchItem constructor.");
            }
            MessageTypeName = messageTypeName;
            Expressions = new MatchExpressionList();
        }

        /// <summary>
        /// The expression goes through Expressions.Add before any callback is wired, so it raises
        /// no update.
        /// </summary>
        public MessageWatch(string messageTypeName, string firstExprKey, string firstExprOpName, string firstExprValue)
            : this(messageTypeName)
        {
            Expressions.Add(firstExprKey, firstExprOpName, firstExprValue);
        }

        public void Clear()
        {
            Expressions.Clear();
        }

        /// <summary>
        /// Clear runs while _expressionsUpdated is still set, so each removed expression is still
        /// forwarded before the link is cut.
        /// </summary>
        public void Close()
        {
            Clear();
            _expressionsUpdated = null;
        }

        /// <summary>
        /// The new watch carries only the changed expression and has no callback of its own, so
        /// building it raises nothing further. Example: adding (Camera, =, 5) to a watch for type T
        /// forwards a watch for T holding just that expression.
        /// </summary>
        private void HandleExpressionsUpdated(MatchExpression expression, ExpressionUpdateType updType)
        {
            if (_expressionsUpdated != null)
            {
                MessageWatch msgWatchForExpression = new MessageWatch(MessageTypeName, expression.Data.Key, expression.OperatorName, expression.Data.Value);
                _expressionsUpdated(msgWatchForExpression, updType);
            }
        }
    }

    public class MatchExpressionList : IEnumerable<MatchExpression>
    {
        private List<MatchExpression> _exprList;
        internal ExpressionsUpdatedDelegate ExpressionsUpdated { get; set; }

        internal delegate void ExpressionsUpdatedDelegate(MatchExpression expression, ExpressionUpdateType updType);

        internal MatchExpressionList()
        {
            _exprList = new List<MatchExpression>();
        }

        /// <summary>
        /// Duplicates are found with EqualExpressions, where key, operator name and value must all
        /// match under ordinal, case-sensitive string equality. A duplicate throws
        /// ArgumentException before anything changes.
        /// </summary>
        public void Add(string key, string operatorName, string value)
        {
            if (AlreadyAdded(key, operatorName, value))
            {
                throw new ArgumentException("Match expression already exist.");
            }
            MatchExpression expr = new MatchExpression(key, operatorName, value);
            _exprList.Add(expr);
            if (ExpressionsUpdated != null) ExpressionsUpdated(expr, ExpressionUpdateType.Added);
        }

        public bool Remove(MatchExpression expression)
        {
            bool success = _exprList.Remove(expression);
            // The Removed callback fires even when the expression was not in the list; the return
            // value tells the two cases apart.
            if (ExpressionsUpdated != null) ExpressionsUpdated(expression, ExpressionUpdateType.Removed);
            return success;
        }

        public bool Remove(string key, string operatorName, string value)
        {
            bool success = false;
            // Only the first match is removed. The break right after the removal stops the
            // enumeration from continuing over the changed list.
            foreach (MatchExpression expr in _exprList)
            {
                if (EqualExpressions(expr, key, operatorName, value))
                {
                    success = _exprList.Remove(expr);
                    if (ExpressionsUpdated != null) ExpressionsUpdated(expr, ExpressionUpdateType.Removed);
                    break;
                }
            }
            return success;
        }

        public void Clear()
        {
            // Iterates a copy because Remove changes _exprList. Each removal raises its own
            // Removed callback.
            foreach (MatchExpression expr in _exprList.ToList())
            {
                Remove(expr);
            }
        }

        public void Close()
        {
            Clear();
            ExpressionsUpdated = null;
        }

        public MatchExpression this[int index]
        {
            get
            {
                return _exprList[index];
            }
        }

        public bool Contains(MatchExpression expression)
        {
            return _exprList.Contains(expression);
        }

        public bool Contains(string key, string operatorName, string value)
        {
            return AlreadyAdded(key, operatorName, value);
        }

        public int Count
        {
            get
            {
                return _exprList.Count;
            }
        }

        public static bool EqualExpressions(MatchExpression expr1, string key2, string operatorName2, string value2)
        {
            if ((expr1.Data.Key == key2) && (expr1.OperatorName == operatorName2) && (expr1.Data.Value == value2))
            {
                return true;
            }
            return false;
        }

        private bool AlreadyAdded(string key, string operatorName, string value)
        {
            foreach (MatchExpression expr in _exprList)
            {
                if (EqualExpressions(expr, key, operatorName, value))
                {
                    return true;
                }
            }
            return false;
        }

        public IEnumerator<MatchExpression> GetEnumerator()
        {
            return _exprList.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _exprList.GetEnumerator();
        }
    }

    /// <summary>
    /// In every construction in this code exactly one of the four properties is set and the others
    /// are null, which tells what kind of change happened.
    /// </summary>
    internal class MessageWatchListUpdatedEventArgs : EventArgs
    {
        public MessageWatch WatchAdded { get; set; }
        public MessageWatch ExpressionsAdded { get; set; }
        public MessageWatch WatchRemoved { get; set; }
        public MessageWatch ExpressionsRemoved { get; set; }

        public MessageWatchListUpdatedEventArgs(MessageWatch watchAdded, MessageWatch expressionsAdded, MessageWatch watchRemoved, MessageWatch expressionsRemoved)
        {
            WatchAdded = watchAdded;
            ExpressionsAdded = expressionsAdded;
            WatchRemoved = watchRemoved;
            ExpressionsRemoved = expressionsRemoved;
        }
    }


    public class MessageWatchList : IEnumerable<MessageWatch>
    {
        /// <summary>
        /// Keyed by MessageTypeName, so there is at most one watch per message type.
        /// </summary>
        private Dictionary<string, MessageWatch> _messageWatchers = new Dictionary<string, MessageWatch>();
        internal event EventHandler<MessageWatchListUpdatedEventArgs> MessageWatchListUpdated;

        internal MessageWatchList()
        {
        }

        /// <summary>
        /// A duplicate type name throws from Dictionary.Add before the callback is hooked or the
        /// event raised. The event carries the watch itself, with whatever expressions it already
        /// holds.
        /// </summary>
        public void Add(MessageWatch messsageWatch)
        {
            _messageWatchers.Add(messsageWatch.MessageTypeName, messsageWatch);
            messsageWatch.ExpressionsUpdated = HandleExpressionsUpdated;
            MessageWatchListUpdatedEventArgs e = new MessageWatchListUpdatedEventArgs(messsageWatch, null, null, null);
            OnMessageWatchListUpdated(e);
        }

        public void Add(string messageTypeName)
        {
            MessageWatch msgWatch = new MessageWatch(messageTypeName);
            Add(msgWatch);
        }

        /// <summary>
        /// The first expression is added before the watch joins the list, so only a WatchAdded
        /// event is raised, not an ExpressionsAdded one.
        /// </summary>
        public void Add(string messageTypeName, string firstExprKey, string firstExprOpName, string firstExprValue)
        {
            MessageWatch msgWatch = new MessageWatch(messageTypeName);
            msgWatch.Expressions.Add(firstExprKey, firstExprOpName, firstExprValue);
            Add(msgWatch);
        }

        /// <summary>
        /// The entry leaves the dictionary before Close clears its expressions.
        /// HandleExpressionsUpdated therefore finds no matching key and raises no per-expression
        /// events. The single WatchRemoved event carries the closed watch, whose expression list is
        /// then empty.
        /// </summary>
        public bool Remove(string messageTypeName)
        {
            if (_messageWatchers.ContainsKey(messageTypeName))
            {
                MessageWatch msgWatch = _messageWatchers[messageTypeName];
                bool success = _messageWatchers.Remove(messageTypeName);
                if (success)
                {
                    msgWatch.Close();
                    MessageWatchListUpdatedEventArgs e = new MessageWatchListUpdatedEventArgs(null, null, msgWatch, null);
                    OnMessageWatchListUpdated(e);
                }
                return success;
            }
            else
            {
                return false;
            }
        }

        public MessageWatch this[string messageTypeName]
        {
            get
            {
                return _messageWatchers[messageTypeName];
            }
        }

        public bool ContainsKey(string messageTypeName)
        {
            return _messageWatchers.ContainsKey(messageTypeName);
        }

        public int Count
        {
            get
            {
                return _messageWatchers.Count;
            }
        }

        public void Clear()
        {
            // Iterates a copy since Remove changes the dictionary, and raises one WatchRemoved
            // event per watch.
            foreach (MessageWatch msgWatch in _messageWatchers.Values.ToList())
            {
                Remove(msgWatch.MessageTypeName);
            }
        }

        #region IEnumerable<MessageWatch> Members

        public IEnumerator<MessageWatch> GetEnumerator()
        {
            return _messageWatchers.Values.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _messageWatchers.Values.GetEnumerator();
        }
        #endregion

        /// <summary>
        /// The handler is copied to a local before the null check, so an unsubscribe between the
        /// check and the call cannot cause a null invoke.
        /// </summary>
        internal virtual void OnMessageWatchListUpdated(MessageWatchListUpdatedEventArgs e)
        {
            EventHandler<MessageWatchListUpdatedEventArgs> handler = MessageWatchListUpdated;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Events are raised only while the watch's type is still in the dictionary. Any update
        /// type other than Added or Removed throws.
        /// </summary>
        private void HandleExpressionsUpdated(MessageWatch msgWatch, ExpressionUpdateType updType)
        {
            switch (updType)
            {
                case ExpressionUpdateType.Added:
                    if (_messageWatchers.ContainsKey(msgWatch.MessageTypeName))
                    {
                        MessageWatchListUpdatedEventArgs e = new MessageWatchListUpdatedEventArgs(null, msgWatch, null, null);
                        OnMessageWatchListUpdated(e);
                    }
                    break;
                case ExpressionUpdateType.Removed:
                    if (_messageWatchers.ContainsKey(msgWatch.MessageTypeName))
                    {
                        MessageWatchListUpdatedEventArgs e = new MessageWatchListUpdatedEventArgs(null, null, null, msgWatch);
                        OnMessageWatchListUpdated(e);
                    }
                    break;
                default:
                    throw new ServiceChannelException("Unknown updade type in ExpressionsUpdated: " + updType.ToString());
            }
        }
    }
}
