using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using VideoOS.Common.Integration.Internal;
using VideoOS.Management.Common;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Implements a simple, built-in determination of whether users belong to role groups.
    /// </summary>
    public class MembershipCache : IDisposable, IMembershipCache
    {
        /// <summary>
        /// Raw membership rows as returned by the data provider; null means the load failed, and
        /// then every query returns an empty answer.
        /// </summary>
        private Membership[] _memberships;
        private bool _membershipsLoaded;
        /// <summary>
        /// Group SID to all members, both direct and nested; it is built from the expanded
        /// member-of table.
        /// </summary>
        private Dictionary<string, HashSet<string>> _groupSidMembersDictionary;
        /// <summary>
        /// Member SID to every container it belongs to, directly or transitively, once loading has
        /// finished.
        /// </summary>
        private Dictionary<string, HashSet<string>> _userSidMemberOfDictionary;
        private Dictionary<string, HashSet<string>> _userSidMemberOfDictionaryWithDirectRelations;
        private Dictionary<string, HashSet<string>> _groupSidMembersDictionaryWithDirectRelations;
        /// <summary>
        /// Writers rebuild every table under the write lock, and queries read them under the read
        /// lock.
        /// </summary>
        private ReaderWriterLockSlim _accessLock = new ReaderWriterLockSlim();
        
        /// <summary>
        /// Constructor
        /// </summary>
        public MembershipCache()
        {
            _membershipsLoaded = false;
        }

        /// <summary>
        /// Inverts the expanded member-of table, so it must run after InitializeMemberOfTable.
        /// </summary>
        private void InitializeMembersTable()
        {
            _groupSidMembersDictionary = new Dictionary<string, HashSet<string>>(StringComparer.OrdinalIgnoreCase);
            // Example: a user row {U: G1, G2} adds U to the member sets of both G1 and G2.
            foreach (var item in _userSidMemberOfDictionary)
            {
                foreach (string key in item.Value)
                {
                    if (_groupSidMembersDictionary.ContainsKey(key))
                    {
                        _groupSidMembersDictionary[key].Add(item.Key);
                    }

                    else
                    {
                        var set = new HashSet<string>(StringComparer.OrdinalIgnoreCase) {item.Key};
                        _groupSidMembersDictionary.Add(key, set);
                    }
                }
            }
        }

        /// <summary>
        /// The direct tables have to exist before the secondary expansion, because the expansion
        /// grows the sets of the member-of table in place.
        /// </summary>
        private void InitializeMemberOfTable()
        {
            CreateMemberOfDictionaryWithDirectRelations();

            UpdateMemberOfDictionaryWithSecondaryRelations();
        }

        /// <summary>
        /// Breadth-wise closure: each pass expands the set entry at position index for every set
        /// that is long enough. Newly added SIDs land at later positions, so later passes reach
        /// them, and the loop ends once no set has that many entries.
        /// </summary>
        private void UpdateMemberOfDictionaryWithSecondaryRelations()
        {
            var hasChanges = true;
            var index = 0;
            while (hasChanges)
            {
                hasChanges = false;
                // Sets get entries added during this loop but the dictionary keys are not changed,
                // so the enumeration stays valid.
                foreach (var item in _userSidMemberOfDictionary.Where(item => item.Value.Count > index))
                {
                    hasChanges = true;
                    ExpandRelations(index, item);
                }

                index++;
            }
        }

        /// <summary>
        /// Appends the containers of the SID at parentIndex to the item's set. The item's own SID
        /// is skipped, so a membership cycle does not make a SID a member of itself.
        /// </summary>
        private void ExpandRelations(int parentIndex, KeyValuePair<string, HashSet<string>> item)
        {
            // ElementAtOrDefault walks the HashSet in its enumeration order. This depends on the
            // set only being added to, never removed from.
            string sidToConvert = item.Value.ElementAtOrDefault(parentIndex);
            if (!string.IsNullOrEmpty(sidToConvert) && _userSidMemberOfDictionary.TryGetValue(sidToConvert, out var parentSidMemberOf))
            {
                foreach (string newSid in parentSidMemberOf)
                {
                    if (newSid != item.Key && !item.Value.Contains(newSid))
                    {
                        item.Value.Add(newSid);
                    }
                }
            }
        }

        private void CreateMemberOfDictionaryWithDirectRelations()
        {
            _userSidMemberOfDictionary = new Dictionary<string, HashSet<string>>(StringComparer.OrdinalIgnoreCase);
            _groupSidMembersDictionaryWithDirectRelations = new Dictionary<string, HashSet<string>>(StringComparer.OrdinalIgnoreCase);
            foreach (Membership membership in _memberships)
            {
                if (_userSidMemberOfDictionary.TryGetValue(membership.MemberSid, out var set))
                {
                    set.Add(membership.Container);
                }
                else
                {
                    set = new HashSet<string>(StringComparer.OrdinalIgnoreCase) {membership.Container};
                    _userSidMemberOfDictionary.Add(membership.MemberSid, set);
                    // Every container also gets a key, even one with an empty set, so that
                    // ExpandRelations can look it up. This only happens the first time the member
                    // is seen.
                    if (!_userSidMemberOfDictionary.ContainsKey(membership.Container))
                    {
                        set = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                        _userSidMemberOfDictionary.Add(membership.Container, set);
                    }
                }

                if (_groupSidMembersDictionaryWithDirectRelations.TryGetValue(membership.Container, out set))
                {
                    set.Add(membership.MemberSid);
                }
                else
                {
                    var se = new HashSet<string>(StringComparer.OrdinalIgnoreCase) {membership.MemberSid};
                    _groupSidMembersDictionaryWithDirectRelations.Add(membership.Container, se);
                }
            }

            // Deep copy taken before the expansion, because the expansion mutates the sets of
            // _userSidMemberOfDictionary.
            _userSidMemberOfDictionaryWithDirectRelations = new Dictionary<string, HashSet<string>>(_userSidMemberOfDictionary.Count, _userSidMemberOfDictionary.Comparer);
            foreach (var item in _userSidMemberOfDictionary)
            {
                var newHashSet = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                foreach (string s in item.Value)
                {
                    newHashSet.Add(s);
                }

                _userSidMemberOfDictionaryWithDirectRelations.Add(item.Key, newHashSet);
            }
        }

        private void EnsureMembershipsLoaded(Func<IIdentityCacheDataProvider> getDataProvider)
        {
            // Unlocked fast path. At worst a stale read leads to one extra lock acquisition, and
            // the flag is checked again inside the lock.
            if (_membershipsLoaded) return;
            try
            {
                _accessLock.EnterWriteLock();
                if (!_membershipsLoaded)
                {
                    using (var identityCacheIIdentityCacheDataProvider = getDataProvider())
                    {
                        _memberships = identityCacheIIdentityCacheDataProvider.GetMemberships();
                    }

                    // If list of memberships fails (due to bug 9760), we will not attempt to initialize memberships sub-structures. For example usage, see function "IsMember()" below.
                    if (_memberships != null)
                    {
                        InitializeMemberOfTable();
                        InitializeMembersTable();
                    }
                    _membershipsLoaded = true;
                }
            }
            finally
            {
                _accessLock.ExitWriteLock();
            }
        }
        /// <summary>
        /// Only clears the flag. The old tables stay in use until the next query triggers a reload.
        /// </summary>
        internal void ForceMembshipReload()
        {
            try
            {
                _accessLock.EnterWriteLock();
                _membershipsLoaded = false;
            }
            finally
            {
                _accessLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Test a user sid against a group sid and check if the user sid belongs to one of the child groups of the group sid.
        /// </summary>
        /// <param name="getDataProvider"></param>
        /// <param name="userSid">The sid that is searched in the other sid's children.</param>
        /// <param name="groupSid">The group sid to test againt.</param>
        /// <returns>true if below else false.</returns>
        public bool IsMember(Func<IIdentityCacheDataProvider> getDataProvider, string userSid, string groupSid)
        {
            // Loading takes the write lock and releases it before the read lock is taken, so the
            // two locks are never nested.
            EnsureMembershipsLoaded(getDataProvider);
            bool result = false;
            try
            {
                _accessLock.EnterReadLock();

                // If list of memberships fails (due to bug 9760), we will not attempt to query membership in in-memory nested dictionary. 
                //  This means that users will not be members of anything, and no device will show. This is better than returning exceptions to server. 
                //  This way, user can login and browse to management tab to see list of devices currently in system.
                if (_memberships == null) return result;
                // Uses the expanded table, so nested membership counts. Comparison ignores case.
                if (_groupSidMembersDictionary.TryGetValue(groupSid, out var hashSet))
                {
                    result = hashSet.Contains(userSid);
                }
            }
            finally
            {
                _accessLock.ExitReadLock();
            }
            return result;
        }

        /// <summary>
        /// Get all the sids that a user sid belogs to, directly or indirectly.
        /// </summary>
        /// <param name="getDataProvider"></param>
        /// <param name="userSid">The sid to test.</param>
        /// <param name="queryMembership"></param>
        /// <returns></returns>
        public string[] MemberOf(Func<IIdentityCacheDataProvider> getDataProvider, string userSid, QueryMembership queryMembership)
        {
            EnsureMembershipsLoaded(getDataProvider);
            var empty = new string[0];
            // None and any unknown value both give an empty array, not null.
            switch (queryMembership)
            {
                case QueryMembership.None:
                    return empty;

                case QueryMembership.Direct:
                    return DirectMemberOf(userSid);

                case QueryMembership.Expanded:
                    return ExpandedMemberOf(userSid);

                default:
                    return empty;
            }
        }

        private string[] ExpandedMemberOf(string userSid)
        {
            string[] result = new string[0];
            try
            {
                _accessLock.EnterReadLock();

                // If list of memberships fails (due to bug 9760), we will not attempt to query membership in in-memory nested dictionary. 
                //  This means that users will not be members of anything, and no device will show. This is better than returning exceptions to server. 
                //  This way, user can login and browse to management tab to see list of devices currently in system.
                if (_memberships == null) return result;
                if (_userSidMemberOfDictionary.TryGetValue(userSid, out var hashSet))
                {
                    // Copied to an array so the caller never holds the live set outside the lock.
                    result = hashSet.ToArray();
                }
            }
            finally
            {
                _accessLock.ExitReadLock();
            }

            return result;
        }

        private string[] DirectMemberOf(string userSid)
        {
            string[] result = new string[0];
            try
            {
                _accessLock.EnterReadLock();

                // If list of memberships fails (due to bug 9760), we will not attempt to query membership in in-memory nested dictionary. 
                //  This means that users will not be members of anything, and no device will show. This is better than returning exceptions to server. 
                //  This way, user can login and browse to management tab to see list of devices currently in system.
                if (_memberships == null) return result;
                if (_userSidMemberOfDictionaryWithDirectRelations.TryGetValue(userSid, out var hashSet))
                {
                    result = hashSet.ToArray();
                }
            }
            finally
            {
                _accessLock.ExitReadLock();
            }
            return result;
        }

        /// <summary>
        /// Get all the sids that belogs to a group sid, directly or indirectly.
        /// </summary>
        /// <param name="getDataProvider"></param>
        /// <param name="groupSid">The group sid to check.</param>
        /// <param name="queryMembership"></param>
        /// <returns></returns>
        public string[] Members(Func<IIdentityCacheDataProvider> getDataProvider, string groupSid, QueryMembership queryMembership)
        {
            EnsureMembershipsLoaded(getDataProvider);
            string[] empty = new string[0];
            switch (queryMembership)
            {
                case QueryMembership.None:
                    return empty;

                case QueryMembership.Direct:
                    return DirectMembers(groupSid);

                case QueryMembership.Expanded:
                    return ExpandedMembers(groupSid);

                default:
                    return empty;
            }
        }

        private string[] ExpandedMembers(string groupSid)
        {
            string[] result = new string[0];
            try
            {
                _accessLock.EnterReadLock();

                // If list of memberships fails (due to bug 9760), we will not attempt to query membership in in-memory nested dictionary. 
                //  This means that users will not be members of anything, and no device will show. This is better than returning exceptions to server. 
                //  This way, user can login and browse to management tab to see list of devices currently in system.
                if (_memberships == null) return result;
                if (_groupSidMembersDictionary.TryGetValue(groupSid, out var hashSet))
                {
                    result = hashSet.ToArray();
                }
            }
            finally
            {
                _accessLock.ExitReadLock();
            }

            return result;
        }

        private string[] DirectMembers(string groupSid)
        {
            string[] empty = new string[0];
            try
            {
                _accessLock.EnterReadLock();

                // If list of memberships fails (due to bug 9760), we will not attempt to query membership in in-memory nested dictionary. 
                //  This means that users will not be members of anything, and no device will show. This is better than returning exceptions to server. 
                //  This way, user can login and browse to management tab to see list of devices currently in system.
                if (_memberships == null) return empty;
                if (_groupSidMembersDictionaryWithDirectRelations.TryGetValue(groupSid, out var hashSet))
                {
                    empty = hashSet.ToArray();
                }
            }
            finally
            {
                _accessLock.ExitReadLock();
            }

            return empty;
        }

        /// <summary>
        /// Releases the lock when disposing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_accessLock != null)
                {
                    _accessLock.Dispose();
                }
            }
        }

        /// <summary>
        /// IDisposable implementation
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
