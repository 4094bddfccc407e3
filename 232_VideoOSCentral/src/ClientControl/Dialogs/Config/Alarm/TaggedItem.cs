namespace VideoOS.Central.ClientControl.Dialogs.Config.Alarm
{
    /// <summary>
    /// An option shown by its text, with the value that it stands for.
    /// </summary>
    internal class TaggedItem
    {
        private readonly string _text;

        internal TaggedItem(string text, object tag)
        {
            _text = text;
            Tag = tag;
        }

        internal object Tag { get; }

        public override string ToString()
        {
            return _text;
        }
    }
}
