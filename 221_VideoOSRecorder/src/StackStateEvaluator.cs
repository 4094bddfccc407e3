/*
 * Tracks competing state requests from several sources for one device and reports when the
 * effective state changes. Each request is a StateInfo entry in a list, and the last entry is the
 * active state. RequestNewState replaces or appends a source's entry, sorts the list by device
 * state in SortedList mode, then compares the new last entry with the one active before. The
 * RequestCancelState overloads remove entries and compare in the same way. A subclass receives
 * changes through OnStateChanged, which runs while the list lock is held.
 */
using System;
using System.Collections.Generic;
using VideoOS.Recorder.ObjectModel;

namespace VideoOS.Recorder
{
    #region StackStateEvaluator class

    internal abstract class StackStateEvaluator
    {
        /// <summary>
        /// One request: the source that made it, the transaction it belongs to and the requested
        /// state. TransactionId can be changed so SetTransactionId can retag existing entries.
        /// </summary>
        class StateInfo: IComparable
        {
            public SourceSpecifier SourceSpecifier;
            public Guid TransactionId;
            public IDeviceState DeviceState;

            public StateInfo(SourceSpecifier sourceSpecifier, Guid transactionId, IDeviceState deviceState)
            {
                this.SourceSpecifier = sourceSpecifier;
                this.TransactionId = transactionId;
                this.DeviceState = deviceState;
            }

            /// <summary>
            /// Compares this entry's state with the other's when both states implement IComparable;
            /// in any other case the result is 0.
            /// </summary>
            public int CompareTo(object obj)
            {
                if (obj is StateInfo)
                {
                    StateInfo other = (StateInfo)obj;
                    if (other.DeviceState is IComparable)
                    {
                        IComparable obj1 = (IComparable)other.DeviceState;
                        if (this.DeviceState is IComparable)
                        {
                            IComparable obj2 = (IComparable)this.DeviceState;
                            return obj2.CompareTo(obj1);
                        }
                    }
                }
                return 0;
            }
        }

        class SourceList : List<StateInfo> 
        {
            public SourceList()
            {
            }

            /// <summary>
            /// The last entry wins. After a sort that is the greatest state; otherwise it is the
            /// most recently requested one.
            /// </summary>
            public StateInfo ActiveStateInfo
            {
                get
                {
                    if (this.Count > 0)
                    {
                        return this[this.Count - 1];
                    }
                    return null;
                }
            }

            /// <summary>
            /// Matches with SourceSpecifier's == operator, which compares id, primary id and
            /// secondary ids, and returns the first match in list order.
            /// </summary>
            public bool TryGetValue(SourceSpecifier sourceSpecifier, out StateInfo stateInfo)
            {
                stateInfo = null;
                foreach (StateInfo info in this)
                {
                    if (info.SourceSpecifier == sourceSpecifier)
                    {
                        stateInfo = info;
                        return true;
                    }
                }
                return false;
            }
        }

        SourceList sourceList;
        StackMode stackMode;

        /// <summary>
        /// stackMode decides whether the list is sorted after each request or kept in arrival
        /// order.
        /// </summary>
        internal StackStateEvaluator(StackMode stackMode)
        {
            this.sourceList = new SourceList();
            this.stackMode = stackMode;
        }

        /// <summary>
        /// Set transaction id.
        /// </summary>
        /// <param name="sourceSpecifier">Source specifier.</param>
        /// <param name="transactionId">New transaction id.</param>
        public void SetTransactionId(SourceSpecifier sourceSpecifier, Guid transactionId)
        {
            // CancelStateSourceSpecifierComparer decides which entries count as the same source.
            SetTransactionId(sourceSpecifier, transactionId, new CancelStateSourceSpecifierComparer());
        }

        /// <summary>
        /// Set transaction id.
        /// </summary>
        /// <param name="sourceSpecifier">Source specifier.</param>
        /// <param name="transactionId">New transaction id.</param>
        /// <param name="comparer">Comparer helper.</param>
        protected void SetTransactionId(SourceSpecifier sourceSpecifier, Guid transactionId, IEqualityComparer<SourceSpecifier> comparer)
        {
            // Retags every entry whose source matches under the comparer; the active state does
            // not change and OnStateChanged is not called.
            lock (this.sourceList)
            {
                for (int i = this.sourceList.Count - 1; i >= 0; --i)
                {
                    var capturedState = this.sourceList[i];
                    if (comparer.Equals(capturedState.SourceSpecifier, sourceSpecifier))
                        capturedState.TransactionId = transactionId;
                }
            }
        }

        /// <summary>
        /// Request new state.
        /// </summary>
        /// <param name="sourceSpecifier">Source specifier.</param>
        /// <param name="transactionId">Transaction id.</param>
        /// <param name="newState">New state.</param>
        public void RequestNewState(SourceSpecifier sourceSpecifier, Guid transactionId, IDeviceState newState)
        {
            lock (this.sourceList)
            {
                // Captured before the change so the result can be compared with what was active.
                StateInfo originalStateInfo = this.sourceList.ActiveStateInfo;
                StateInfo newStateInfo;
                if (false == this.sourceList.TryGetValue(sourceSpecifier, out newStateInfo))
                {
                    newStateInfo = new StateInfo(sourceSpecifier, transactionId, newState);
                    this.sourceList.Add(newStateInfo);
                }
                else
                {
                    // The old entry is removed and a fresh one appended, so a source that asks
                    // again moves to the end and becomes active in unsorted mode.
                    this.sourceList.Remove(newStateInfo);
                    newStateInfo = new StateInfo(newStateInfo.SourceSpecifier, transactionId, newState);
                    this.sourceList.Add(newStateInfo);
                }

                if (this.stackMode == StackMode.SortedList)
                {
                    // Sorting on every request puts the highest-ranked state last, making it
                    // active whichever source asked most recently.
                    sourceList.Sort();
                }
                StateInfo resultState = this.sourceList.ActiveStateInfo;
                // Compares entries by reference; a re-requested source gets a new entry, so its
                // new state is compared with the old one too.
                if (resultState != originalStateInfo)
                {
                    // With no previous entry the first state is always reported; otherwise
                    // IsChangeRequired on the old state decides whether the switch is reported.
                    if (originalStateInfo == null)
                        this.OnStateChanged(null, resultState.DeviceState);
                    else
                    {
                        if (originalStateInfo.DeviceState.IsChangeRequired(resultState.DeviceState))
                            this.OnStateChanged(originalStateInfo.DeviceState, resultState.DeviceState);
                    }
                }
            }
        }

        /// <summary>
        /// Cancel request state.
        /// </summary>
        /// <param name="sourceSpecifier">Source specifier.</param>
        /// <param name="transactionId">Transaction id.</param>
        public void RequestCancelState(SourceSpecifier sourceSpecifier, Guid transactionId)
        {
            this.RequestCancelState(sourceSpecifier, transactionId, new CancelStateSourceSpecifierComparer());
        }

        /// <summary>
        /// Cancel request state.
        /// </summary>
        /// <param name="sourceSpecifier">Source specifier.</param>
        /// <param name="transactionId">Transaction id.</param>
        /// <param name="comparer">Comparer helper.</param>
        protected void RequestCancelState(SourceSpecifier sourceSpecifier, Guid transactionId, IEqualityComparer<SourceSpecifier> comparer)
        {
            lock (this.sourceList)
            {
                // With an empty list there is nothing to cancel and no event is raised.
                StateInfo originalStateInfo = this.sourceList.ActiveStateInfo;
                if (originalStateInfo == null)
                    return;

                // Walks backwards so RemoveAt does not shift entries still to be visited; only
                // entries matching both source and transaction id go.
                for (int i = this.sourceList.Count - 1; i >= 0; --i)
                {
                    var capturedState = this.sourceList[i];
                    if (comparer.Equals(capturedState.SourceSpecifier, sourceSpecifier)
                        && capturedState.TransactionId == transactionId)
                    {
                        this.sourceList.RemoveAt(i);
                    }
                }
                StateInfo resultState = this.sourceList.ActiveStateInfo;
                // If the active entry survived, nothing is reported. If the list became empty, the
                // old state is reported with a null new state.
                if (resultState != originalStateInfo)
                {
                    IDeviceState targetState = resultState == null ? null : resultState.DeviceState;
                    if (targetState == null)
                        this.OnStateChanged(originalStateInfo.DeviceState, null);
                    else
                    {
                        if (originalStateInfo.DeviceState.IsChangeRequired(targetState))
                            this.OnStateChanged(originalStateInfo.DeviceState, targetState);
                    }
                }
            }
        }

        /// <summary>
        /// Cancel request state.
        /// </summary>
        /// <param name="sourceSpecifier">Source specifier.</param>
        /// <param name="comparer">Comparer helper.</param>
        public void RequestCancelState(SourceSpecifier sourceSpecifier, IEqualityComparer<SourceSpecifier> comparer)
        {
            // Like the transaction-scoped cancel, except that every entry matching the comparer is
            // removed, whatever its transaction id.
            lock (this.sourceList)
            {
                StateInfo originalStateInfo = this.sourceList.ActiveStateInfo;
                if (originalStateInfo == null)
                    return;

                for (int i = this.sourceList.Count - 1; i >= 0; --i)
                {
                    var capturedState = this.sourceList[i];
                    if (comparer.Equals(capturedState.SourceSpecifier, sourceSpecifier))
                    {
                        this.sourceList.RemoveAt(i);
                    }
                }
                StateInfo resultState = this.sourceList.ActiveStateInfo;
                if (resultState != originalStateInfo)
                {
                    IDeviceState targetState = resultState == null ? null : resultState.DeviceState;
                    if (targetState == null)
                        this.OnStateChanged(originalStateInfo.DeviceState, null);
                    else
                    {
                        if (originalStateInfo.DeviceState.IsChangeRequired(targetState))
                            this.OnStateChanged(originalStateInfo.DeviceState, targetState);
                    }
                }
            }
        }

        /// <summary>
        /// Called inside the lock on the list, with originalState null for the first request and
        /// newState null when the last entry is cancelled.
        /// </summary>
        protected abstract void OnStateChanged(IDeviceState originalState, IDeviceState newState);
    }

    #endregion StackStateEvaluator class

}
