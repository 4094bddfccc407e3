/*
 * Keeps subscriptions indexed two ways under one reader/writer lock: by id, and by topic as a set
 * of ids. Writers take the write lock and readers the read lock, so a reader sees both
 * dictionaries only between whole updates. A topic entry exists only while its set is non-empty,
 * and removing a topic's last id drops the entry, which RemoveSubscription reports to its caller.
 * Dispose releases the lock, after which the locking members throw ObjectDisposedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace VideoOS.Platform.Common.MessageClient
{
    internal class SubscriptionStore : IDisposable
    {
        private readonly ReaderWriterLockSlim _subscriptionsLock = new ReaderWriterLockSlim();
        private readonly Dictionary<Guid, Subscription> _subscriptions = new Dictionary<Guid, Subscription>();
        private readonly Dictionary<string, HashSet<Guid>> _subscriptionsPerTopic = new Dictionary<string, HashSet<Guid>>();

        public void StoreSubscription(Subscription subscription)
        {
            _subscriptionsLock.EnterWriteLock();
            try
            {
                // Assigning through the indexer replaces a subscription already stored under the
                // same id instead of throwing, and the HashSet ignores an id it already holds.
                _subscriptions[subscription.Id] = subscription;
                if (!_subscriptionsPerTopic.ContainsKey(subscription.Topic))
                {
                    _subscriptionsPerTopic[subscription.Topic] = new HashSet<Guid>();
                }
                _subscriptionsPerTopic[subscription.Topic].Add(subscription.Id);
            }
            finally
            {
                _subscriptionsLock.ExitWriteLock();
            }
        }

        public bool RemoveSubscription(Guid id)
        {
            _subscriptionsLock.EnterWriteLock();
            try
            {
                // The indexer throws KeyNotFoundException for an unknown id before either
                // dictionary is changed; the finally block still releases the lock.
                var disappearingSubscription = _subscriptions[id];
                _subscriptions.Remove(id);
                _subscriptionsPerTopic[disappearingSubscription.Topic].Remove(disappearingSubscription.Id);
                if (_subscriptionsPerTopic[disappearingSubscription.Topic].Count == 0)
                {
                    _subscriptionsPerTopic.Remove(disappearingSubscription.Topic);
                    // With two subscriptions on a topic, the first removal returns true and the
                    // second returns false, because the topic then has none left.
                    return false;
                }
                return true;
            }
            finally
            {
                _subscriptionsLock.ExitWriteLock();
            }
        }

        public Subscription GetSubscription(Guid id)
        {
            _subscriptionsLock.EnterReadLock();
            try
            {
                // A missing id leaves the out variable null, and null is returned.
                _subscriptions.TryGetValue(id, out var subscription);
                return subscription;
            }
            finally
            {
                _subscriptionsLock.ExitReadLock();
            }
        }

        public List<Subscription> GetSubscriptions(string topic)
        {
            _subscriptionsLock.EnterReadLock();
            try
            {
                if (!_subscriptionsPerTopic.TryGetValue(topic, out var subscriptionIds))
                {
                    return new List<Subscription>();
                }
                // The list is built while the read lock is held, so the caller can iterate it
                // after the lock is released; an unknown topic gives an empty list rather than
                // null.
                return subscriptionIds.Select(id => _subscriptions[id]).ToList();
            }
            finally
            {
                _subscriptionsLock.ExitReadLock();
            }
        }

        public List<Subscription> GetAllSubscriptions()
        {
            _subscriptionsLock.EnterReadLock();
            try
            {
                return _subscriptions.Values.ToList();
            }
            finally
            {
                _subscriptionsLock.ExitReadLock();
            }
        }

        public void Dispose()
        {
            _subscriptionsLock?.Dispose();
        }
    }
}
