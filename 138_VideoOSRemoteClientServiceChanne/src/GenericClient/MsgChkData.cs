/*
 * Holds the shared state of a message check cycle behind one mutex, so an application thread and a
 * timer thread can both use it. The timer thread claims a cycle with TrySetMsgChkActive. The
 * application thread asks for a stop with TrySetForceStopActive and then polls
 * WaitForInactiveMsgChk until the cycle ends. FillWithNewData replaces the full watcher list and
 * queues watch changes. GetAllServerMessagesForProcessing marks the queued entries as being
 * processed and hands out copies, and ClearAllProcessingWatchers later drops only those marked
 * entries. Entries queued while a batch is in flight stay unmarked and are kept for the next
 * batch.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace VideoOS.RemoteClient.ServiceChannel.GenericClient
{
    /// <summary>
    /// Object that holds all data related to server messages and responses.
    /// All access is protected by a mutex.
    /// </summary>
    public class MsgChkData
    {
        #region Private stuff

        private bool _msgChkActive = false;   // True when somewhere in message check state machine
        private bool _forceStopActive = false;   // True when someone wants the state machine to stop
        private bool _stopInNextTimerCallback = false;   // This signal is sent from the timer thread
        private MsgChkStateEnum _msgChkState;
        private bool _allWatchersSentToServer = false;   // True when all watchers sent to the server
        /// <summary>
        /// Each property takes and releases this mutex on its own, so a read followed by a separate
        /// write is not atomic; the Try methods test and set under one lock instead. A Mutex has to
        /// be released by the thread that acquired it.
        /// </summary>
        private Mutex _dataLock = new Mutex(false);   // Monitor when accessing the data

        private List<MessageWatch> _allWatchers = new List<MessageWatch>();   // All active watchers are sent to the server in every msg ctrl call
        private List<MessageWatch> _watchersToAdd = new List<MessageWatch>();   // Controlled by the app at any time
        private List<MessageWatch> _watchersToRemove = new List<MessageWatch>();   // Controlled by the app at any time

        /// <summary>
        /// Entries here are matched for duplicates by message type name only, not by their
        /// expressions.
        /// </summary>
        private List<MessageWatch> _exprsToRemove = new List<MessageWatch>();  // Controlled by the app at any time


        private const int MSG_CHK_LIMIT = 100;    // A fix value for the time-out retry count (100*20ms = 2s)


        /// <summary>
        /// Closes and empties the full list, the add queue and the expression-removal queue, then
        /// closes the mutex and sets it to null. After this, any property or method that locks
        /// would throw, so Close has to be the last call on the instance.
        /// </summary>
        internal void Close()
        {
            _dataLock.WaitOne();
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
                // The finally block releases and closes the mutex even if a watch's Close throws
                // partway through the loops.
                _dataLock.ReleaseMutex();
                _dataLock.Close();
                _dataLock = null;
            }
        }

        #endregion

        #region Properties

        internal bool MsgChkActive
        {
            get
            {
                _dataLock.WaitOne();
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
                _dataLock.WaitOne();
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
                _dataLock.WaitOne();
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
                _dataLock.WaitOne();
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
                _dataLock.WaitOne();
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
                _dataLock.WaitOne();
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
                _dataLock.WaitOne();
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
                _dataLock.WaitOne();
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
                _dataLock.WaitOne();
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
                _dataLock.WaitOne();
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
        /// Adds the sizes of all four lists under one lock, so the total is one consistent
        /// snapshot; zero means there are no watchers and nothing is queued.
        /// </summary>
        internal int SumOfAllCounts
        {
            get
            {
                _dataLock.WaitOne();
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

        #endregion

        #region Fn's called by the timer thread

        /// <summary>
        /// Atomic test-and-set: it claims the cycle only when none is running and no stop has been
        /// requested. Two callers using this method therefore cannot both claim the cycle, and no
        /// new cycle starts once a stop is pending.
        /// </summary>
        internal bool TrySetMsgChkActive()
        {
            _dataLock.WaitOne();
            try
            {
                if (!(_forceStopActive || _msgChkActive))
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

        #endregion

        #region Fn's called by the application thread

        /// <summary>
        /// Only the first caller that raises the stop flag gets true; later callers get false for
        /// as long as the flag stays set.
        /// </summary>
        internal bool TrySetForceStopActive()
        {
            _dataLock.WaitOne();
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
        /// Polls MsgChkActive every 20 ms and holds the lock only for each read, so the timer
        /// thread can clear the flag in between. It returns null once the cycle is inactive, or an
        /// error text otherwise. The count reaches 100 on the hundredth check, after 99 sleeps, so
        /// the error comes after roughly 1.98 s.
        /// </summary>
        internal string WaitForInactiveMsgChk()
        {
            int waitLoopCount = 0;
            while (true)
            {
                if (!MsgChkActive)
                {
                    return null;   // No error
                }
                waitLoopCount++;
                if (waitLoopCount >= MSG_CHK_LIMIT)
                {
                    return "WaitForInactiveMsgChk retry count limit reached. Exiting...";
                }
                Thread.Sleep(20);   // A short delay before next retry
            }
        }

        /// <summary>
        /// Both conditions are read under one lock, so they describe the same moment: the state
        /// differs from the given one and no stop is requested.
        /// </summary>
        internal bool DiffStateAndNotStopping(MsgChkStateEnum stateToDifferFrom)
        {
            _dataLock.WaitOne();
            try
            {
                return (_msgChkState != stateToDifferFrom && !_forceStopActive);
            }
            finally
            {
                _dataLock.ReleaseMutex();
            }
        }

        #endregion

        #region Fn's used by both app and timer threads

        /// <summary>
        /// Drops every pending add and remove request, including entries marked as being processed.
        /// It returns a new list of the same watch objects, so the caller can iterate it while
        /// other threads change the original list.
        /// </summary>
        internal List<MessageWatch> GetAllWatchersAndClearQueues()
        {
            _dataLock.WaitOne();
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
        /// Here it is called only from FillWithNewData, with the lock held. It looks for a queued
        /// watch of the same message type that is not yet being processed and merges the incoming
        /// expressions into it, skipping any whose key, operator and value are equal. Example:
        /// queued type T holds (A,=,1); an incoming T with (A,=,1) and (B,=,2) only adds (B,=,2).
        /// If the queued T is already being processed, the incoming watch object is queued as a
        /// second entry instead.
        /// </summary>
        private void AddIfNewToWatchersToAdd(MessageWatch watchToAdd)
        {
            if (watchToAdd == null) return;
            MessageWatch existingWatch = _watchersToAdd.Find(w => (w.MessageTypeName == watchToAdd.MessageTypeName && !w.BeingProcessed));
            if (existingWatch != null)
            {
                // Watch already exist, just add the expressions...
                foreach (MatchExpression watchExpr in watchToAdd.Expressions)
                {
                    bool alreadyAdded = false;
                    foreach (MatchExpression existingExpr in existingWatch.Expressions)
                    {
                        if (EqualExpressions(watchExpr, existingExpr))
                        {
                            alreadyAdded = true;
                            break;
                        }
                    }
                    if (!alreadyAdded)
                    {
                        existingWatch.Expressions.Add(watchExpr.Data.Key, watchExpr.OperatorName, watchExpr.Data.Value);
                    }
                }
            }
            else
            {
                // Add the new watch...
                _watchersToAdd.Add(watchToAdd);
            }
        }

        /// <summary>
        /// Replaces the full watcher list with allData and queues up to four incremental changes,
        /// all under one lock. Watch adds and expression adds both go through the merge in
        /// AddIfNewToWatchersToAdd. Removal requests are deduplicated by message type name alone,
        /// so a second request for a type whose earlier request is still queued and not being
        /// processed is dropped, even if it names different expressions.
        /// </summary>
        public void FillWithNewData
        (
            IEnumerable<MessageWatch> allData, 
            MessageWatch incrementWatchToAdd, 
            MessageWatch incrementExprToAdd, 
            MessageWatch incrementWatchToRemove, 
            MessageWatch incrementExprToRemove
        )
        {
            _dataLock.WaitOne();
            try
            {
                // The full list is rebuilt from allData on each call rather than patched. AddRange
                // throws if allData is null, and the finally block still releases the lock.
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
                    MessageWatch existingWatch = _watchersToRemove.Find(w => (w.MessageTypeName == incrementWatchToRemove.MessageTypeName && !w.BeingProcessed));
                    if (existingWatch == null)
                    {
                        // Add to list of watches to remove...
                        _watchersToRemove.Add(incrementWatchToRemove);
                    }
                }

                if (incrementExprToRemove != null)
                {
                    MessageWatch existingWatch= _exprsToRemove.Find(w => (w.MessageTypeName == incrementExprToRemove.MessageTypeName && !w.BeingProcessed));
                    if (existingWatch == null)
                    {
                        // Add to list of expressions to remove...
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
        /// Marks every queued entry BeingProcessed and returns new lists holding the same objects.
        /// Because the mark lives on the watch objects, ClearAllProcessingWatchers can remove
        /// exactly this batch, and FillWithNewData stops merging later requests into entries
        /// already handed out.
        /// </summary>
        internal void GetAllServerMessagesForProcessing
        (
            out List<MessageWatch> watchersToAdd, 
            out List<MessageWatch> watchersToRemove, 
            out List<MessageWatch> expressionsToRemove
        )
        {
            _dataLock.WaitOne();
            try
            {
                _watchersToAdd.ForEach(w => w.BeingProcessed = true);
                watchersToAdd = _watchersToAdd.ToList();

                _watchersToRemove.ForEach(w => w.BeingProcessed = true);
                watchersToRemove = _watchersToRemove.ToList();

                _exprsToRemove.ForEach(w => w.BeingProcessed = true);
                expressionsToRemove = _exprsToRemove.ToList();   // Note - the expressions are only removed from the lists, never deleted!
            }
            finally
            {
                _dataLock.ReleaseMutex();
            }
        }

        /// <summary>
        /// Removes only entries marked by GetAllServerMessagesForProcessing; requests queued after
        /// that call are unmarked and stay for the next batch.
        /// </summary>
        internal void ClearAllProcessingWatchers()
        {
            _dataLock.WaitOne();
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
        /// Two expressions count as equal when key, operator name and value all compare equal with
        /// ==; AddIfNewToWatchersToAdd uses this to skip duplicates.
        /// </summary>
        private bool EqualExpressions(MatchExpression expr1, MatchExpression expr2)
        {
            if (((expr1.Data.Key == expr2.Data.Key) && (expr1.OperatorName == expr2.OperatorName) && (expr1.Data.Value == expr2.Data.Value)))
            {
                return true;   // Equal
            }
            return false;   // Not equal
        }

        #endregion
    }
}
