/*
 * Builds typed keys and values from their string forms; both type parameters are covariant.
 */
namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries {
    public interface IKeyValueFactory<out TKey, out TValue> {
        TKey CreateKey(string key);
        TValue CreateValue(string value);
    }
}
