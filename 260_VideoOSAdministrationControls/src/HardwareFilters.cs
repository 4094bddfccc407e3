using System;

namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// Filter to determine which hardware are allowed or not allowed in selection
    /// </summary>
    [Flags]
    public enum HardwareFilters
    {
        /// <summary>
        /// HasFlag(None) is always true, so test for None by equality.
        /// </summary>
        None = 0,

        PasswordChange = 1
    }
}
