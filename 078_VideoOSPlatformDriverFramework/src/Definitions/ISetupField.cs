/*
 * Describes one setup field: its key, display name, reference ids, and whether it is read-only or
 * visible.
 */
using System;

namespace VideoOS.Platform.DriverFramework.Definitions
{
    public interface ISetupField
    {
        string Key { get; set; }

        string DisplayName { get; set; }

        Guid DisplayNameReferenceId { get; set; }

        Guid ReferenceId { get; set; }

        bool IsReadOnly { get; set; }

        bool IsVisible { get; set; }
    }
}
