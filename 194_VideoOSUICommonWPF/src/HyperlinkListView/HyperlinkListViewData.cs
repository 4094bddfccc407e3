namespace VideoOS.UI.Common.WPF.HyperlinkListView
{
    /// <summary>
    /// One link of a <see cref="HyperLinkListView"/>: the text it shows and the object its owner tags it with.
    /// </summary>
    public class HyperlinkListViewData
    {
        public HyperlinkListViewData(string text)
        {
            Text = text;
        }

        public string Text { get; }

        public object Tag { get; set; }
    }
}
