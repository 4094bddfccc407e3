/*
 * Converts between NameValueCollection and key/value sequences. AsEnumerable and AsKeyValuePairs
 * together flatten a collection into one pair per value, and the dictionary handler uses this to
 * write request headers.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace VideoOS.Mobile.Http
{
    public static class NamedValueCollectionExtensions
    {
        /// <summary>
        /// Enumerates the keys of the collection together with all values of each key.
        /// </summary>
        public static IEnumerable<KeyValuePair<string, string[]>> AsEnumerable(this NameValueCollection that)
        {
            // Casting the collection enumerates its keys, and index i pairs key i with
            // GetValues(i), so "a" holding 1 and 2 gives one entry ("a", [1, 2]).
            return that.Cast<string>()
                .Select((item, index) => new KeyValuePair<string, string[]>(item, that.GetValues(index)));
        }

        /// <summary>
        /// Flattens multi-valued entries into one key/value pair per value.
        /// </summary>
        public static IEnumerable<KeyValuePair<string, string>> AsKeyValuePairs(this IEnumerable<KeyValuePair<string, string[]>> that)
        {
            // For example, ("a", ["1", "2"]) becomes ("a", "1") and ("a", "2"), while a key with
            // an empty value array yields no pairs.
            return that.SelectMany(item => item.Value.Select(value => new KeyValuePair<string, string>(item.Key, value)));
        }

        public static NameValueCollection ToNameValueCollection(this IEnumerable<KeyValuePair<string, string[]>> that)
        {
            return ToNameValueCollection(AsKeyValuePairs(that));
        }

        public static NameValueCollection ToNameValueCollection(this IEnumerable<KeyValuePair<string, string>> that)
        {
            var nameValueCollection = new NameValueCollection();

            // Add appends rather than replaces, so repeated keys are kept as several values under
            // one name.
            foreach (var kvp in that)
            {
                nameValueCollection.Add(kvp.Key, kvp.Value);
            }

            return nameValueCollection;
        }
    }
}
