namespace VideoOS.RemoteClient.Application.UI.Common
{
    /// <summary>
    /// An entry of a list or combo box that shows its text and carries a tag (an option value, a device, a view); two
    /// entries are equal when their tags are, so an option is found again by its value whatever its text.
    /// </summary>
    public class TaggedItem
    {
        private readonly string _text;

        public TaggedItem(string text, object tag)
        {
            _text = text;
            Tag = tag;
        }

        public object Tag { get; }

        public override string ToString()
        {
            return _text;
        }

        public override bool Equals(object obj)
        {
            return obj is TaggedItem other && Equals(Tag, other.Tag);
        }

        public override int GetHashCode()
        {
            return Tag == null ? 0 : Tag.GetHashCode();
        }
    }
}
