/*
 * Derives GUIDs by MD5-hashing the text of the namespace GUID followed by all the names. Icon keys
 * get an underscore prefix, so they hash differently from the bare names. One MD5 object is shared
 * by all instances, and instances compare equal by type.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace VideoOS.Platform.AccessControl.Internal.Providers.Strategies
{
    public class Md5ProviderStrategy : IGuidProviderStrategy
    {
        private static readonly object LockObject = new object();
        private static MD5 _md5;
        private const string _iconSeparator = "_";

        public Guid Create(Guid namespaceId, params string[] names)
        {
            if (names == null)
                throw new ArgumentNullException(nameof(names));
            // The shared MD5 instance is created lazily under the lock, and the hash is also computed
            // under the lock.
            lock (LockObject)
            {
                // ReSharper disable once ConvertIfStatementToNullCoalescingAssignment
                _md5 = _md5 ?? MD5.Create();
            }

            // An empty namespace contributes nothing to the hashed text. Names are joined with no
            // separator, so ("ab") and ("a", "b") give the same GUID.
            string readyToGet = (namespaceId != Guid.Empty
                    ? namespaceId.ToString()
                    : string.Empty) + string.Join(string.Empty, names);
            lock (LockObject)
            {
                // The 16-byte MD5 digest is exactly the length that the Guid byte-array
                // constructor requires.
                return new Guid(_md5.ComputeHash((Encoding.Default.GetBytes(readyToGet))));
            }
        }

        public string GetIconKey(string externalIconKey)
        {
            if (externalIconKey == null)
                throw new ArgumentNullException(nameof(externalIconKey));
            // Example: "Door" becomes "_Door", which is then hashed in place of the bare key.
            return _iconSeparator + externalIconKey;
        }

        public override int GetHashCode()
        {
            return typeof(Md5ProviderStrategy).GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return obj is Md5ProviderStrategy md5ProviderStrategy && md5ProviderStrategy.GetType() == GetType();
        }
    }
}
