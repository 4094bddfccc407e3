using System.Collections.Generic;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The access control entries of one security token, one entry per identity.
    /// </summary>
    internal sealed class AccessControlList
    {
        private readonly List<AccessControlEntry2> _entries = new List<AccessControlEntry2>();

        public AccessControlList(string token, bool isRootNamespace)
        {
            Token = token;
            IsRootNamespace = isRootNamespace;
        }

        public string Token { get; }

        /// <summary>
        /// As the namespace loader sets it: false for a token of a hierarchical namespace's no-inheritance set (its
        /// list does not inherit from the parent tokens), true for the other tokens of a hierarchical namespace.
        /// </summary>
        public bool IsRootNamespace { get; }

        public IEnumerable<AccessControlEntry2> AccessControlEntries
        {
            get { return _entries; }
        }

        /// <summary>
        /// Sets the entry of its identity: with merge the allowed and denied bits are added to an
        /// entry the identity already has, else that entry is replaced.
        /// </summary>
        public void SetAccessControlEntry(AccessControlEntry2 entry, bool merge)
        {
            int index = _entries.FindIndex(e => IdentityDescriptorComparer.Instance.Equals(e.Descriptor, entry.Descriptor));
            if (index < 0)
            {
                _entries.Add(entry);
            }
            else if (merge)
            {
                _entries[index].Allow |= entry.Allow;
                _entries[index].Deny |= entry.Deny;
            }
            else
            {
                _entries[index] = entry;
            }
        }
    }
}
