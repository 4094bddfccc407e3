/*
 * Keeps a list of state-change receivers for each unit id and calls them when Notify gets a change
 * for that id. One lock guards the dictionary in Subscribe, Unsubscribe and Notify, and receivers
 * are called while the lock is held, so no other thread can change subscriptions during a
 * notification. An id's entry is created by its first subscription and removed when its last
 * receiver unsubscribes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.Data;
using VideoOS.Platform.AccessControl.Internal.Data.State;

namespace VideoOS.RemoteClient.GisMapData.Utilities
{
    internal class AccessControlStateChangeManager : IAccessControlStateChangeManager
    {
        // The subscription dictionary.
        private Dictionary<Guid, List<IStateChangeReceiver>> _stateChangedSubscription = new Dictionary<Guid, List<IStateChangeReceiver>>();
        private object _stateChangedSubscriptionLock = new object();

        public void Notify(Guid operationableInstanceId, AccessControlStateChange stateChange)
        {
            lock (_stateChangedSubscriptionLock)
            {
                // An id with no subscribers is ignored, so changes for units nobody watches do
                // nothing.
                if (_stateChangedSubscription.ContainsKey(operationableInstanceId))
                {
                    foreach (var receiver in _stateChangedSubscription[operationableInstanceId])
                    {
                        receiver.StateChanged(stateChange);
                    }
                }
            }
        }

        public void Subscribe(Guid operationableInstanceId, IStateChangeReceiver receiver)
        {
            lock (_stateChangedSubscriptionLock)
            {
                if (_stateChangedSubscription.ContainsKey(operationableInstanceId))
                {
                    // No duplicate check: a receiver subscribed twice for the same id is called
                    // twice per change.
                    _stateChangedSubscription[operationableInstanceId].Add(receiver);
                }
                else
                {
                    _stateChangedSubscription[operationableInstanceId] = new List<IStateChangeReceiver>() { receiver };
                }
            }
        }

        public void Unsubscribe(Guid operationableInstanceId, IStateChangeReceiver receiver)
        {
            lock (_stateChangedSubscriptionLock)
            {
                if (_stateChangedSubscription.ContainsKey(operationableInstanceId))
                {
                    // List.Remove takes out only the first matching entry, so a receiver added
                    // twice needs two unsubscribes.
                    _stateChangedSubscription[operationableInstanceId].Remove(receiver);

                    // Dropping the empty list keeps ids with no remaining receivers out of the
                    // dictionary.
                    if (!_stateChangedSubscription[operationableInstanceId].Any())
                    {
                        _stateChangedSubscription.Remove(operationableInstanceId);
                    }
                }
            }
        }
    }
}
