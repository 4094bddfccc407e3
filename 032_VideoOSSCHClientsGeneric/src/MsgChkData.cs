/*
 * Holds the state shared between the message-check loop and code that changes the watch list, and
 * every read and write takes one mutex. Besides a copy of all watches, it keeps three queues of
 * pending changes: watches or expressions to add, watches to remove, and expressions to remove. A
 * processing pass calls GetAllServerMessagesForProcessing, which marks the queued items
 * BeingProcessed and returns copies. It later calls ClearAllProcessingWatchers, which drops only
 * the marked items, so changes queued in between survive. The active, forced-stop and
 * stop-on-next-callback flags are changed through atomic try-methods or single guarded properties.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using VideoOS.SCH.Base;

namespace VideoOS.SCH.Clients.Generic
{
    public class MsgChkData
    {
        /// <summary>
        /// Poll limit for WaitForInactiveMsgChk; with 20 ms sleeps it bounds the wait to about two
        /// seconds.
        /// </summary>
        private const int MSG_CHK_LIMIT = 100;

        /// <summary>
        /// A Mutex is owned by the thread that waited on it, so ReleaseMutex must run on that same
        /// thread; each member pairs the two in try/finally.
        /// </summary>
        private Mutex _dataLock = new Mutex();
        private List<MessageWatch> _allWatchers = new List<MessageWatch>();
        private List<MessageWatch> _watchersToAdd = new List<MessageWatch>();
        private List<MessageWatch> _watchersToRemove = new List<MessageWatch>();
        private List<MessageWatch> _exprsToRemove = new List<MessageWatch>();
        private bool _msgChkActive = false;
        private bool _forceStopActive = false;
        private bool _stopInNextTimerCallback = false;
        private MsgChkStateEnum _msgChkState;
        private bool _allWatchersSentToServer = false;


        /// <summary>
        /// Must be the final call. The mutex is disposed and set to null in the finally block, so
        /// any later use of a guarded member throws NullReferenceException. Watches in
        /// _allWatchers, _watchersToAdd and _exprsToRemove are closed, which empties their
        /// expression lists.
        /// </summary>
        internal void Close()
        {
            _dataLock.WaitOne(Timeout.Infinite);
            try
            {
                foreach (MessageWatch msgWatch in _allWatchers)
                {
                    msgWatch.Close();
                }
                _allWatchers.Clear();
                foreach (MessageWatch msgWatch in _watchersToAdd)
                {
                    msgWatch.Close();
                }
                _watchersToAdd.Clear();
                foreach (MessageWatch msgWatch in _exprsToRemove)
                {
                    msgWatch.Close();
                }
                _exprsToRemove.Clear();
            }
            finally
            {
                _dataLock.ReleaseMutex();
                _dataLock.Close();
                _dataLock = null;
            }
        }

        /// <summary>
        /// Each guarded property holds the lock for a single read or write only. A separate check
        /// followed by a set is not atomic, which is why TrySetMsgChkActive exists.
        /// </summary>
        internal bool MsgChkActive
        {
            get
            {
                _dataLock.WaitOne(Timeout.Infinite);
                try
                {
                    return _msgChkActive;
                }
                finally
                {
                    _dataLock.ReleaseMutex();
                }
            }
            set
            {
                _dataLock.WaitOne(Timeout.Infinite);
                try
                {
                    _msgChkActive = value;
                }
                finally
                {
                    _dataLock.ReleaseMutex();
                }
            }
        }

        internal bool ForceStopActive
        {
            get
            {
                _dataLock.WaitOne(Timeout.Infinite);
                try
                {
                    return _forceStopActive;
                }
                finally
                {
                    _dataLock.ReleaseMutex();
                }
            }
            set
            {
                _dataLock.WaitOne(Timeout.Infinite);
                try
                {
                    _forceStopActive = value;
                }
                finally
                {
                    _dataLock.ReleaseMutex();
                }
            }
        }

        internal bool StopInNextTimerCallback
        {
            get
            {
                _dataLock.WaitOne(Timeout.Infinite);
                try
                {
                    return _stopInNextTimerCallback;
                }
                finally
                {
                    _dataLock.ReleaseMutex();
                }
            }
            set
            {
                _dataLock.WaitOne(Timeout.Infinite);
                try
                {
                    _stopInNextTimerCallback = value;
                }
                finally
                {
                    _dataLock.ReleaseMutex();
                }
            }
        }

        internal MsgChkStateEnum MsgChkState
        {
            get
            {
                _dataLock.WaitOne(Timeout.Infinite);
                try
                {
                    return _msgChkState;
                }
                finally
                {
                    _dataLock.ReleaseMutex();
                }
            }
            set
            {
                _dataLock.WaitOne(Timeout.Infinite);
                try
                {
                    _msgChkState = value;
                }
                finally
                {
                    _dataLock.ReleaseMutex();
                }
            }
        }

        internal bool AllWatchersSentToServer
        {
            get
            {
                _dataLock.WaitOne(Timeout.Infinite);
                try
                {
                    return _allWatchersSentToServer;
                }
                finally
                {
                    _dataLock.ReleaseMutex();
                }
            }
            set
            {
                _dataLock.WaitOne(Timeout.Infinite);
                try
                {
                    _allWatchersSentToServer = value;
                }
                finally
                {
                    _dataLock.ReleaseMutex();
                }
            }
        }

        /// <summary>
        /// All four counts are read under one lock hold, so the sum reflects a single moment.
        /// </summary>
        internal int SumOfAllCounts
        {
            get
            {
                _dataLock.WaitOne(Timeout.Infinite);
                try
                {
                    return _allWatchers.Count + _watchersToAdd.Count + _watchersToRemove.Count + _exprsToRemove.Count;
                }
                finally
                {
                    _dataLock.ReleaseMutex();
                }
            }
        }

        /// <summary>
        /// Test-and-set under one lock hold. It succeeds only when checking is neither active nor
        /// force-stopped, so only one caller at a time can start a check.
        /// </summary>
        internal bool TrySetMsgChkActive()
        {
            _dataLock.WaitOne(Timeout.Infinite);
            try
            {
                if (!_forceStopActive && !_msgChkActive)
                {
                    _msgChkActive = true;
                    return true;
                }
                return false;
            }
            finally
            {
                _dataLock.ReleaseMutex();
            }
        }

        /// <summary>
        /// Only the first caller after the flag was cleared gets true.
        /// </summary>
        internal bool TrySetForceStopActive()
        {
            _dataLock.WaitOne(Timeout.Infinite);
            try
            {
                if (!_forceStopActive)
                {
                    _forceStopActive = true;
                    return true;
                }
                return false;
            }
            finally
            {
                _dataLock.ReleaseMutex();
            }
        }

        /// <summary>
        /// Returns null as soon as MsgChkActive reads false, or a message string once the limit is
        /// reached. The counter rises before the limit test, so the hundredth still-active read
        /// returns without sleeping. That gives 99 sleeps of 20 ms, about 1.98 seconds plus lock
        /// waits. The flag is not held between polls.
        /// </summary>
        internal string WaitForInactiveMsgChk()
        {
            int retryCount = 0;
            while (true)
            {
                if (!MsgChkActive)
                {
                    return null;
                }
                retryCount++;
                if (retryCount >= MSG_CHK_LIMIT)
                {
                    return "WaitForInactiveMsgChk retry count limit reached. Exiting...";
                }
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Both values are read under the same lock hold, so a forced stop cannot slip in between
        /// the two tests.
        /// </summary>
        internal bool DiffStateAndNotStopping(MsgChkStateEnum stateToDifferFrom)
        {
            _dataLock.WaitOne(Timeout.Infinite);
            try
            {
                return (_msgChkState != stateToDifferFrom) && (!_forceStopActive);
            }
            finally
            {
                _dataLock.ReleaseMutex();
            }
        }

        /// <summary>
        /// Pending increments are discarded, so nothing queued before this call is returned by a
        /// later GetAllServerMessagesForProcessing. The returned list is a copy that later
        /// FillWithNewData calls do not change.
        /// </summary>
        internal List<MessageWatch> GetAllWatchersAndClearQueues()
        {
            _dataLock.WaitOne(Timeout.Infinite);
            try
            {
                _watchersToAdd.Clear();
                _watchersToRemove.Clear();
                _exprsToRemove.Clear();
                return _allWatchers.ToList();
            }
            finally
            {
                _dataLock.ReleaseMutex();
            }
        }

        /// <summary>
        /// Called only with the lock held. A queued watch of the same type that is not
        /// BeingProcessed takes in the new expressions it lacks; otherwise the watch object itself
        /// is queued. Example: a queued T with (k,=,1), given a new T with (k,=,1) and (k,=,2),
        /// ends with both. If the queued T were being processed, the new T would be queued as a
        /// second entry.
        /// </summary>
        private void AddIfNewToWatchersToAdd(MessageWatch watchToAdd)
        {
            if (watchToAdd == null)
            {
                return;
            }
            MessageWatch msgWatchFound = _watchersToAdd.Find(w => ((w.MessageTypeName == watchToAdd.MessageTypeName) && (!w.BeingProcessed)));
            if (msgWatchFound != null)
            {
                foreach (MatchExpression expr in watchToAdd.Expressions)
                {
                    bool exprFound = false;
                    foreach (MatchExpression foundExpr in msgWatchFound.Expressions)
                    {
                        if (EqualExpressions(expr, foundExpr))
                        {
                            exprFound = true;
                            break;
                        }
                    }
                    if (!exprFound)
                    {
                        msgWatchFound.Expressions.Add(expr.Data.Key, expr.OperatorName, expr.Data.Value);
                    }
                }
            }
            else
            {
                _watchersToAdd.Add(watchToAdd);
            }
        }

        /// <summary>
        /// Replaces the full watch copy with allData, which is enumerated under the lock. A null
        /// allData throws after the copy has already been cleared. Any of the four increments may
        /// be null and is then skipped.
        /// </summary>
        public void FillWithNewData(IEnumerable<MessageWatch> allData, MessageWatch incrementWatchToAdd, MessageWatch incrementExprToAdd, MessageWatch incrementWatchToRemove, MessageWatch incrementExprToRemove)
        {
            _dataLock.WaitOne(Timeout.Infinite);
            try
            {
                _allWatchers.Clear();
                _allWatchers.AddRange(allData);
                if (incrementWatchToAdd != null)
                {
                    AddIfNewToWatchersToAdd(incrementWatchToAdd);
                }
                if (incrementExprToAdd != null)
                {
                    AddIfNewToWatchersToAdd(incrementExprToAdd);
                }
                if (incrementWatchToRemove != null)
                {
                    // Removal queues are deduplicated by message type name alone. While an
                    // unprocessed entry for a type is waiting, another entry for that type is not
                    // queued.
                    if (_watchersToRemove.Find(w => ((w.MessageTypeName == incrementWatchToRemove.MessageTypeName) && (!w.BeingProcessed))) == null)
                    {
                        _watchersToRemove.Add(incrementWatchToRemove);
                    }
                }
                if (incrementExprToRemove != null)
                {
                    if (_exprsToRemove.Find(w => ((w.MessageTypeName == incrementExprToRemove.MessageTypeName) && (!w.BeingProcessed))) == null)
                    {
                        _exprsToRemove.Add(incrementExprToRemove);
                    }
                }
            }
            finally
            {
                _dataLock.ReleaseMutex();
            }
        }

        /// <summary>
        /// Returns copies of the queues, but the MessageWatch objects are shared, so a
        /// BeingProcessed mark made here is seen by later FillWithNewData merges. Call
        /// ClearAllProcessingWatchers once the returned items are handled.
        /// </summary>
        internal void GetAllServerMessagesForProcessing(out List<MessageWatch> watchersToAdd, out List<MessageWatch> watchersToRemove, out List<MessageWatch> expressionsToRemove)
        {
            _dataLock.WaitOne(Timeout.Infinite);
            try
            {
                _watchersToAdd.ForEach(w => w.BeingProcessed = true);
                watchersToAdd = _watchersToAdd.ToList();
                _watchersToRemove.ForEach(w => w.BeingProcessed = true);
                watchersToRemove = _watchersToRemove.ToList();
                _exprsToRemove.ForEach(w => w.BeingProcessed = true);
                expressionsToRemove = _exprsToRemove.ToList();
            }
            finally
            {
                _dataLock.ReleaseMutex();
            }
        }

        /// <summary>
        /// Removes only items marked by the last GetAllServerMessagesForProcessing. Anything queued
        /// since then is kept for the next pass.
        /// </summary>
        internal void ClearAllProcessingWatchers()
        {
            _dataLock.WaitOne(Timeout.Infinite);
            try
            {
                _watchersToAdd.RemoveAll(w => w.BeingProcessed);
                _watchersToRemove.RemoveAll(w => w.BeingProcessed);
                _exprsToRemove.RemoveAll(w => w.BeingProcessed);
            }
            finally
            {
                _dataLock.ReleaseMutex();
            }
        }

        /// <summary>
        /// Ordinal, case-sensitive match on key, operator name and value, the same rule as
        /// MatchExpressionList.EqualExpressions.
        /// </summary>
        private bool EqualExpressions(MatchExpression expr1, MatchExpression expr2)
        {
            if ((expr1.Data.Key == expr2.Data.Key) && (expr1.OperatorName == expr2.OperatorName) && (expr1.Data.Value == expr2.Data.Value))
            {
                return true;
            }
            return false;
        }
    }
}
