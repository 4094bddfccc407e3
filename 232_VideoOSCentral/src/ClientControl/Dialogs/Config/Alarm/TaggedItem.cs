namespace VideoOS.Central.ClientControl.Dialogs.Config.Alarm
{
    /// <summary>
    /// An option shown by its text, with the value that it stands for.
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
    }
}
