namespace VideoOS.UI.Common.WPF.SplitButton
{
    /// <summary>
    /// A choice of a split button: its text, the key of its image resource, and what the caller keeps with it.
    /// </summary>
    public class SplitButtonItem
    {
        public SplitButtonItem(string text, string imageResourceKey)
        {
            Text = text;
            ImageResourceKey = imageResourceKey;
        }

        public string Text { get; }

        public string ImageResourceKey { get; }

        public object Tag { get; set; }

        public override string ToString()
        {
            return Text;
        }
    }
}
