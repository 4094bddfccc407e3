/*
 * An immutable key/value pair for combo boxes: the list displays ToString, which returns Value,
 * while code reads the stored Key.
 */
namespace VideoOS.Mobile.Administrator.Admin.Mobile.Exports
{
    public class NameValuePair<TKey, TValue>
    {
        public NameValuePair(TKey key, TValue value)
        {
            this.Key = key;
            this.Value = value;
        }

        public TKey Key { get; private set; }

        public TValue Value { get; private set; }

        public override string ToString()
        {
            return this.Value.ToString();
        }
    }
}
