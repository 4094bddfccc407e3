/*
 * Keeps values of type T in one dictionary keyed by token strings, with key equality chosen by the
 * constructor's StringComparison. Every access goes through a ReaderWriterLock, so lookups can run
 * together while writes, removals and clearing run alone. The indexer setter trims trailing
 * slashes from the key before storing; the getter, TryGetValue and Remove use the token exactly as
 * passed.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace VideoOS.Management.Server
{
    internal class FlatStore<T> : ITokenStore<T>
    {
        /// <summary>
        /// Keyed with the comparer picked in the constructor, so under OrdinalIgnoreCase "Cam/A"
        /// and "cam/a" reach the same entry.
        /// </summary>
        private Dictionary<string, T> _aclStore;
        private ReaderWriterLock _accessLock;

        public T this[string token]
        {
            get
            {
                try
                {
                    // A timeout of -1 waits without limit; when the token is absent, the getter
                    // throws KeyNotFoundException from the dictionary.
                    _accessLock.AcquireReaderLock(-1);
                    return _aclStore[token];
                }
                finally
                {
                    // Releases only if the lock is held, so a failed acquire never leads to
                    // releasing a lock this thread did not take.
                    if (_accessLock.IsReaderLockHeld)
                        _accessLock.ReleaseReaderLock();
                }
            }
            set
            {
                try
                {
                    _accessLock.AcquireWriterLock(-1);
                    // Adds or overwrites; a key "a/b//" is stored as "a/b", so a later read must
                    // use the trimmed form.
                    _aclStore[FormatToken(token)] = value;
                }
                finally
                {
                    if (_accessLock.IsWriterLockHeld)
                        _accessLock.ReleaseWriterLock();
                }
            }
        }

        private static string FormatToken(string token)
        {
            return token.TrimEnd('/');
        }


        public FlatStore(StringComparison tokenComparison)
        {
            IEqualityComparer<string> comparer;
            // Maps each StringComparison value to the matching StringComparer; any value outside
            // these six members throws ArgumentOutOfRangeException.
            switch (tokenComparison)
            {
                case StringComparison.CurrentCulture:
                    comparer = StringComparer.CurrentCulture;
                    break;
                case StringComparison.CurrentCultureIgnoreCase:
                    comparer = StringComparer.CurrentCultureIgnoreCase;
                    break;
                case StringComparison.InvariantCulture:
                    comparer = StringComparer.InvariantCulture;
                    break;
                case StringComparison.InvariantCultureIgnoreCase:
                    comparer = StringComparer.InvariantCultureIgnoreCase;
                    break;
                case StringComparison.Ordinal:
                    comparer = StringComparer.Ordinal;
                    break;
                case StringComparison.OrdinalIgnoreCase:
                    comparer = StringComparer.OrdinalIgnoreCase;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("tokenComparison");
            }

            _aclStore = new Dictionary<string, T>(comparer);
            _accessLock = new ReaderWriterLock();
        }

        public bool TryGetValue(string token, out T referencedObject)
        {
            try
            {
                _accessLock.AcquireReaderLock(-1);
                // Returns false and default(T) when the token is absent instead of throwing.
                return _aclStore.TryGetValue(token, out referencedObject);
            }
            finally
            {
                if (_accessLock.IsReaderLockHeld)
                    _accessLock.ReleaseReaderLock();
            }
        }

        public bool Remove(string token, bool recurse)
        {
            try
            {
                _accessLock.AcquireWriterLock(-1);
                return _aclStore.Remove(token);
            }
            finally
            {
                if (_accessLock.IsWriterLockHeld)
                    _accessLock.ReleaseWriterLock();
            }
        }

        public void Clear()
        {
            try
            {
                _accessLock.AcquireWriterLock(-1);
                _aclStore.Clear();
            }
            finally
            {
                if (_accessLock.IsWriterLockHeld)
                    _accessLock.ReleaseWriterLock();
            }
        }
    }
}
