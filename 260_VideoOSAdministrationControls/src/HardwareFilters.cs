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

        PasswordChange = 1,

        /// <summary>
        /// Values the admin client add-in (080) names (enabled hardware, hardware online); this
        /// build's own values, which no tree filters on.
        /// </summary>
        Enabled = 2,

        ONLINE = 4
    }
}
