/*
 * Base event data holding one view item, set once by the constructor;
 * SelectedViewItemChangedEventArgs derives from it to add its selection flags.
 */
using System;

using VideoOS.RemoteClient.Application.Data.Configuration;

namespace VideoOS.RemoteClient.Application.Controllers.ViewSelection
{
    /// <summary>
    /// View item event args.
    /// </summary>
    public class ViewItemEventArgs : EventArgs
    {
        public ViewItemEventArgs(ViewItemBase viewItem)
        {
            ViewItem = viewItem;
        }

        public ViewItemBase ViewItem { get; }
    }
}
