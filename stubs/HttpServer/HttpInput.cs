// Stand-in for the HttpServer library's request input (query string or form): the named items of a
// request, each with its value, and the text that they make again as a query string.
using System;
using System.Collections.Generic;
using System.Linq;

namespace HttpServer
{
    public class HttpInputItem
    {
        public HttpInputItem(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }

        /// <summary>The item's value; null for an item that the request does not carry.</summary>
        public string Value { get; private set; }
    }

    public class HttpInput
    {
        private readonly List<KeyValuePair<string, string>> _items = new List<KeyValuePair<string, string>>();

        /// <summary>Parses "a=1&amp;b=2"; a name given twice keeps both values.</summary>
        public static HttpInput Parse(string queryString)
        {
            var input = new HttpInput();
            foreach (var pair in (queryString ?? string.Empty).TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string name = Uri.UnescapeDataString((eq < 0 ? pair : pair.Substring(0, eq)).Replace('+', ' '));
                string value = eq < 0 ? string.Empty : Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
                input.Add(name, value);
            }
            return input;
        }

        public void Add(string name, string value)
        {
            _items.Add(new KeyValuePair<string, string>(name, value));
        }

        /// <summary>The item of this name (first value, names matched without case), or one whose value is null.</summary>
        public HttpInputItem this[string name]
        {
            get
            {
                var found = _items.Where(i => string.Equals(i.Key, name, StringComparison.OrdinalIgnoreCase)).ToList();
                return new HttpInputItem(name, found.Count == 0 ? null : found[0].Value);
            }
        }

        /// <summary>The items as text; asQueryString gives "a=1&amp;b=2" with escaped values.</summary>
        public string ToString(bool asQueryString)
        {
            if (!asQueryString)
                return ToString();
            return string.Join("&", _items.Select(i => Uri.EscapeDataString(i.Key) + "=" + Uri.EscapeDataString(i.Value ?? string.Empty)));
        }

        public override string ToString()
        {
            return string.Join(", ", _items.Select(i => i.Key + "=" + i.Value));
        }
    }

    public class HttpRequest
    {
        public HttpRequest()
        {
            QueryString = new HttpInput();
            Form = new HttpInput();
        }

        public HttpInput QueryString { get; set; }

        public HttpInput Form { get; set; }
    }
}
