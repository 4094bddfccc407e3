using System;

namespace VideoOS.Central.PlugIn
{
    /// <summary>
    /// This enumeration defines the different operational states of items
    /// </summary>
    [Serializable]
    public enum MapPlugInOperationalState
    {
        /// <summary>
        /// Value representing that the item is in its operational state.
        /// </summary>
        ok,

        /// <summary>
        /// Value representing that there is some failure that is not blocking the
        /// item.
        /// </summary>
        warning,

        /// <summary>
        /// Value representing that the item is in a state that blocks functionality. The
        /// item is not usable, but the error can be corrected.
        /// </summary>
        disabled,

        /// <summary>
        /// Value representing that the item typically has an error state that cannot be
        /// corrected. A new item must be created instead.
        /// </summary>
        error
    }
}
