namespace VideoOS.UI.Common.WPF.CustomControls
{
    /// <summary>
    /// One row of a search result: the item's id, its name and where it sits.
    /// </summary>
    public class SearchItem
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string Path { get; set; }
    }
}
