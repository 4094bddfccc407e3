using System;

namespace VideoOS.UI.Common.WPF.HyperlinkListView
{
    /// <summary>
    /// Tells which link of a <see cref="HyperLinkListView"/> was clicked.
    /// </summary>
    public class HyperlinkClickedArgs : EventArgs
    {
        public HyperlinkClickedArgs(HyperlinkListViewData clickedHyperLink)
        {
            ClickedHyperLink = clickedHyperLink;
        }

        public HyperlinkListViewData ClickedHyperLink { get; }
    }
}
