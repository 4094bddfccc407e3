using System;
using System.Collections.Generic;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Names an identity (a user, group or role) by its identifier, the SID or role id, to which
    /// access control entries apply.
    /// </summary>
    public sealed class IdentityDescriptor
    {
        public IdentityDescriptor(string identifier)
        {
            Identifier = identifier;
        }

        public string Identifier { get; }
    }

    /// <summary>
    /// Descriptors of one identity: identifiers equal without regard to case, as SIDs and ids are
    /// compared elsewhere.
    /// </summary>
    internal sealed class IdentityDescriptorComparer : IEqualityComparer<IdentityDescriptor>
    {
        public static readonly IdentityDescriptorComparer Instance = new IdentityDescriptorComparer();

        public bool Equals(IdentityDescriptor x, IdentityDescriptor y)
        {
            return string.Equals(x?.Identifier, y?.Identifier, StringComparison.OrdinalIgnoreCase);
        }

        public int GetHashCode(IdentityDescriptor descriptor)
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(descriptor.Identifier ?? string.Empty);
        }
    }
}
