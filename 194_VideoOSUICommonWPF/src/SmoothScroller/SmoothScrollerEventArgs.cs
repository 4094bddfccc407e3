using System;

namespace VideoOS.UI.Common.WPF.SmoothScroller
{
    /// <summary>
    /// Asks for the items from BeginIndex to EndIndex, both included; the handler returns them in that order.
    /// </summary>
    public delegate object[] GetItemsEventHandler(object sender, GetItemsEventArgs e);

    /// <summary>
    /// The indexes of the items that a smooth scroller is about to show.
    /// </summary>
    public class GetItemsEventArgs : EventArgs
    {
        public GetItemsEventArgs(int beginIndex, int endIndex)
        {
            BeginIndex = beginIndex;
            EndIndex = endIndex;
        }

        public int BeginIndex { get; }

        public int EndIndex { get; }
    }

    /// <summary>
    /// An item of a smooth scroller.
    /// </summary>
    public class ItemEventArgs : EventArgs
    {
        public ItemEventArgs(object item)
        {
            Item = item;
        }

        public object Item { get; }
    }
}
