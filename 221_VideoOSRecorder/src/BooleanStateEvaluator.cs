/*
 * Tracks which sources currently ask for a true state and derives one boolean from them: the state
 * is true while at least one request remains. ChangeStateRequest adds or refreshes a source on
 * true and removes it on false only when the transaction id also matches. SetTransactionId stamps
 * an id onto entries that already exist. RequestFalseState drops entries using a comparer the
 * caller supplies, without checking ids. Every path locks the shared list, and OnStateChanged is
 * raised only when the derived state actually flips.
 */
using System;
using System.Collections.Generic;

using VideoOS.Recorder;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Set boolean state requests. State will change to true if at least one request has a true set and change to false if all requests are set to false.
    /// </summary>
    abstract class BooleanStateEvaluator
    {
        #region Private Fields

        /// <summary>
        /// Holds one entry per requesting source. It is also the lock object, so every read and
        /// change of the derived state goes through this one monitor.
        /// </summary>
        private SourceList sourceList = new SourceList();

        #endregion

        internal BooleanStateEvaluator()
        {
        }

        /// <summary>
        /// Gets a value indicating whether a consumer has requested true state.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if any consumer has requested true state, otherwise <c>false</c>.
        /// </value>
        public bool CurrentState
        {
            get
            {
                lock (sourceList)
                {
                    // The state is derived, not stored, and an empty list means false. Calling
                    // this from ChangeStateRequest locks the list a second time, which works
                    // because Monitor locks are reentrant.
                    return sourceList.Count > 0;
                }
            }
        }

        public void SetTransactionId(SourceSpecifier sourceSpecifier, Guid transactionId)
        {
            lock (sourceList)
            {
                // The default comparer also compares SecondarySourceIdentifiers.
                CancelStateSourceSpecifierComparer comparer = new CancelStateSourceSpecifierComparer();

                // The loop visits every entry, so all entries that match the source get the new
                // id, not only the first.
                for (int index = sourceList.Count - 1; index >= 0; index--)
                {
                    StateInfo stateInfo = sourceList[index];
                    if (comparer.Equals(stateInfo.SourceSpecifier, sourceSpecifier))
                    {
                        stateInfo.TransactionId = transactionId;
                    }
                }
            }
        }

        public void ChangeStateRequest(SourceSpecifier sourceSpecifier, Guid transactionId, bool newState, EventArgs e)
        {
            lock (sourceList)
            {
                // Captured before the list changes, so the check at the end can compare the state
                // before and after.
                bool originalState = CurrentState;

                if (newState)
                {
                    // Looks up the entry with the == operator rather than the removal comparer, so
                    // a repeated true request from the same source updates its entry instead of
                    // adding a second one.
                    sourceList.TryGetValue(sourceSpecifier, out StateInfo stateInfo);
                    if (stateInfo == null)
                    {
                        sourceList.Add(new StateInfo(sourceSpecifier, transactionId));
                    }
                    else
                    {
                        stateInfo.TransactionId = transactionId;
                    }

                    OnTrueRequest(e);
                }
                else
                {
                    CancelStateSourceSpecifierComparer comparer = new CancelStateSourceSpecifierComparer();

                    // Walking backwards keeps RemoveAt from shifting entries that have not been
                    // visited yet.
                    for (int index = sourceList.Count - 1; index >= 0; index--)
                    {
                        StateInfo stateInfo = sourceList[index];
                        // Both the source and the transaction id must match. An entry stamped with
                        // another id stays in the list and keeps the state true.
                        if (comparer.Equals(stateInfo.SourceSpecifier, sourceSpecifier) && stateInfo.TransactionId == transactionId)
                        {
                            sourceList.RemoveAt(index);
                        }
                    }

                    OnFalseRequest(e);
                }

                // Example: A and B request true, so the count goes 0 to 1 (hook raised) and then 1
                // to 2 (no hook). A cancels, giving 2 to 1 with no hook. B cancels, giving 1 to 0
                // and the hook is raised.
                if (originalState != CurrentState)
                {
                    OnStateChanged(e);
                }
            }
        }

        /// <summary>
        /// Removes every entry that matches under the supplied comparer, whatever its transaction
        /// id. The event args are passed through unchanged and may be null.
        /// </summary>
        public void RequestFalseState(SourceSpecifier sourceSpecifier, EventArgs e, IEqualityComparer<SourceSpecifier> comparer)
        {
            lock (sourceList)
            {
                bool originalState = CurrentState;

                for (int index = sourceList.Count - 1; index >= 0; index--)
                {
                    StateInfo stateInfo = sourceList[index];
                    if (comparer.Equals(stateInfo.SourceSpecifier, sourceSpecifier))
                    {
                        sourceList.RemoveAt(index);
                    }
                }

                OnFalseRequest(e);

                if (originalState != CurrentState)
                {
                    OnStateChanged(e);
                }
            }
        }

        /// <summary>
        /// These hooks run while the list lock is held.
        /// </summary>
        protected virtual void OnTrueRequest(EventArgs e)
        {
        }

        protected virtual void OnFalseRequest(EventArgs e)
        {
        }

        protected virtual void OnStateChanged(EventArgs e)
        {
        }

        #region Private Classes

        private class StateInfo
        {
            public SourceSpecifier SourceSpecifier;
            public Guid TransactionId;

            public StateInfo(SourceSpecifier sourceSpecifier, Guid transactionId)
            {
                SourceSpecifier = sourceSpecifier;
                TransactionId = transactionId;
            }
        }

        private class SourceList : List<StateInfo>
        {
            public SourceList()
            {
            }

            /// <summary>
            /// A linear search that returns the first entry == to the given specifier. stateInfo is
            /// null when nothing matches.
            /// </summary>
            public bool TryGetValue(SourceSpecifier sourceSpecifier, out StateInfo stateInfo)
            {
                stateInfo = null;

                foreach (StateInfo item in this)
                {
                    if (item.SourceSpecifier == sourceSpecifier)
                    {
                        stateInfo = item;
                        return true;
                    }
                }

                return false;
            }
        }

        #endregion
    }
}
