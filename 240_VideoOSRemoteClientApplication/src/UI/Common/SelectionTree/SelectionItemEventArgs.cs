/*
 * Event data that carries a single SelectionItem, set once in the constructor and read-only to
 * handlers afterwards.
 */
using System;

namespace VideoOS.RemoteClient.Application.UI.Common.SelectionTree
{
    public class SelectionItemEventArgs : EventArgs
    {
        public SelectionItem SelectionItem { get; private set; }

        public SelectionItemEventArgs(SelectionItem selectionItem)
        {
            this.SelectionItem = selectionItem;
        }
    }
}
