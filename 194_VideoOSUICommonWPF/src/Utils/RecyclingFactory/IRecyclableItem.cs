using System;

namespace VideoOS.UI.Common.WPF.Utils.RecyclingFactory
{
    /// <summary>
    /// An item that a recycling factory hands out again once the item raises ReadyToBeRecycled (after its Close).
    /// </summary>
    public interface IRecyclableItem
    {
        event EventHandler ReadyToBeRecycled;
    }
}
