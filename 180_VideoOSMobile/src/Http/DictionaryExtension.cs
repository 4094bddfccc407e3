/*
 * Copies any generic dictionary into a NameValueCollection, turning each key and value into a
 * string with ToString.
 */
using System.Collections.Generic;
using System.Collections.Specialized;

namespace VideoOS.Mobile.Http
{
    public static class DictionaryExtension
    {
        public static NameValueCollection ToNameValueCollection<TKey, TValue>(
          this IDictionary<TKey, TValue> dict)
        {
            var nameValueCollection = new NameValueCollection();

            foreach (var kvp in dict)
            {
                // A null value becomes an empty string, so an entry "a" with a null value is added
                // as "a" mapped to "".
                string value = "";
                if (kvp.Value != null)
                    value = kvp.Value.ToString();

                nameValueCollection.Add(kvp.Key.ToString(), value);
            }

            return nameValueCollection;
        }
    }
}
