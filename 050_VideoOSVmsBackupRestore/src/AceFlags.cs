/*
 * Defines combinable bit flags for the inheritance settings of a Windows access control entry;
 * NonInheritAce is zero, meaning no flag is set.
 */
using System;
using VideoOS.Diagnostics.Logging;
using VideoOS.Management.Common;

namespace VideoOS.Vms.BackupRestore
{
    /// <summary>
    /// Flags for ACE
    /// </summary>
    [Flags]
    enum AceFlags : uint
    {
        NonInheritAce = 0x00,
        ObjectInheritAce = 0x01,
        ContainerInheritAce = 0x02,
        NoPropagateInheritAce = 0x04,
        InheritOnlyAce = 0x08,
        InheritedAce = 0x10
    }
}
