/*
 * Wraps HTTP headers for the WebSocket code in two ways. A case-insensitive dictionary implements
 * ASP.NET Core's IHeaderDictionary and keeps ContentLength in step with its "Content-Length"
 * entry. An extension method flattens any IHeaderDictionary into a NameValueCollection, which the
 * connection handler passes to header validation.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Net.WebSockets;

using VideoOS.Common.EnvironmentServices.WebSockets;

namespace VideoOS.Common.WebSockets.AspHttp
{
    internal class HeaderDictionary : Dictionary<string, Microsoft.Extensions.Primitives.StringValues>, Microsoft.AspNetCore.Http.IHeaderDictionary
    {
        private const string _contentLenghtKey = "Content-Length";

        /// <summary>
        /// Keys are compared ordinal and case-insensitive, so "content-length" and "Content-Length"
        /// address the same entry.
        /// </summary>
        public HeaderDictionary() : base(StringComparer.OrdinalIgnoreCase)
        {
        }

        /// <summary>
        /// The ContentLength property used by the dictionary.
        /// </summary>
        public long? ContentLength
        {
            get
            {
                // The getter returns a number only when there is exactly one value that parses as
                // a non-negative long. For example, "42" gives 42, while "-1", "abc" or two
                // separate values give null.
                if (this.TryGetValue(_contentLenghtKey, out var values) &&
                    values.Count == 1 &&
                    long.TryParse(values[0], out var parsed) &&
                    parsed >= 0)
                {
                    return parsed;
                }

                return null;
            }
            set
            {
                if (value.HasValue)
                {
                    if (value.Value < 0)
                    {
                        throw new ArgumentOutOfRangeException(nameof(value), value, "Value must be non-negative.");
                    }

                    // The length is stored as its decimal string, replacing any earlier value.
                    this[_contentLenghtKey] = new Microsoft.Extensions.Primitives.StringValues(value.Value.ToString());
                }
                else
                {
                    // Setting null deletes the header instead of storing an empty value.
                    this.Remove(_contentLenghtKey);
                }
            }
        }
    }

    public static class HeaderDictionaryExtensions
    {
        public static System.Collections.Specialized.NameValueCollection ToNameValueCollection(this Microsoft.AspNetCore.Http.IHeaderDictionary dict)
        {
            var result = new System.Collections.Specialized.NameValueCollection();
            foreach (var i in dict)
            {
                string? values = null;
                // StringValues.ToString joins multiple values with commas, so ["a","b"] becomes
                // "a,b". A header with no text is added with a null value rather than an empty
                // string.
                if (i.Value.ToString() != string.Empty)
                {
                    values = i.Value.ToString();
                }
                result.Add(i.Key.ToString(), values);
            }
            return result;
        }
    }
}
