using System;

namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// Serch criterion enum used when searching for AVHS servers
    /// </summary>
    [Flags]
    public enum AvhsSearchCriterions : int
    {
        /// <summary>
        /// The values are powers of two, so criteria combine; for example, First | Next is 5.
        /// </summary>
        Next = 1,
        Previous = 2,
        First = 4,
        Last = 8
    }

    /// <summary>
    /// Represents hardware status enum
    /// </summary>
    public enum AvhsHardwareStatus : int
    {
        Unknown = 0,
        NotConnected = 1,
        ConnectedNotAdded = 2,
        Added = 3
    }
}
