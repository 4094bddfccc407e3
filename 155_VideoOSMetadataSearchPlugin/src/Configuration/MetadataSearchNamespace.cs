/*
 * Binds an XPath prefix to a namespace URI; the prefix must contain non-whitespace text and the
 * URI must be non-null.
 */
using System;

namespace VideoOS.MetadataSearch.Plugin.Configuration
{
    class MetadataSearchNamespace
    {
        public string Prefix { get; private set; }
        public Uri Uri { get; private set; }

        public MetadataSearchNamespace(string prefix, Uri uri)
        {
            if (string.IsNullOrWhiteSpace(prefix))
                throw new ArgumentNullException(nameof(prefix));

            Prefix = prefix;
            Uri = uri ?? throw new ArgumentNullException(nameof(uri));
        }
    }
}
