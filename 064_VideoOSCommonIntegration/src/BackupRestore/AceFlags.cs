using System;

namespace VideoOS.Common.Integration.BackupRestore
{
    /// <summary>
    /// Inheritance flags of an access control entry.
    /// </summary>
    [Flags]
    internal enum AceFlags : uint
    {
        /// The entry is not inherited.
        NonInheritAce = 0,

        /// Child objects inherit the entry.
        ObjectInheritAce = 1,

        /// Child containers inherit the entry.
        ContainerInheritAce = 2,

        /// The inherited entry is not propagated further.
        NoPropagateInheritAce = 4,

        /// The entry applies only to children.
        InheritOnlyAce = 8,

        /// The entry was inherited.
        InheritedAce = 16,
    }
}
